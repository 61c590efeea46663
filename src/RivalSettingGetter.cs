/// <summary>The RivalSetting table, and the name of the rival leader's character in the battle.</summary>
public class RivalSettingGetter : ISettingGetter<RivalSetting>
{
	public static string leaderName = "Rival01";
}
