/// <summary>
/// Handler of the quest menu (location Lobby_DungeonMenu). objectType names the parts the screen registers in its
/// listObject; the screen's parts give their own names.
/// </summary>
public class APEvent_Lobby_DungeonMenu : APEvent_Lobby_ChildBase
{
	public enum objectType
	{
	}
}
