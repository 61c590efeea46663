/// <summary>Data the coop room broadcasts about its players.</summary>
public class WSUserBCData
{
	/// <summary>A matched player as the check screen shows it.</summary>
	public class MatchingUserDataNotify
	{
	}
}
