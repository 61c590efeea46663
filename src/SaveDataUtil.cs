/// <summary>Values of the quest resume saves.</summary>
public class SaveDataUtil
{
	/// <summary>Progress saved in BreakParamSaveData.BattleProgress; END marks a quest that has ended.</summary>
	public enum eBattleProgressMode
	{
		END = 100,
	}
}
