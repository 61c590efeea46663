/// <summary>Answer of UseQuestAp: the stamina left after the quest's cost was taken.</summary>
[System.Serializable]
public class UseQuestApResult : ISetting
{
	public int stamina { get; set; }
}
