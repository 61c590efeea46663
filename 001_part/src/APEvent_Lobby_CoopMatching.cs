/// <summary>
/// Handler of the coop matching screen (location Lobby_CoopMatching). objectType names the parts the screen registers in its
/// listObject; the screen's parts give their own names.
/// </summary>
public class APEvent_Lobby_CoopMatching : APEvent_Lobby_ChildBase
{
	public enum objectType
	{
	}
}
