/// <summary>
/// Handler of the area select popup of the quest screen (location Lobby_DungeonAreaSelectPopup). objectType names the parts the screen registers in its
/// listObject; the screen's parts give their own names.
/// </summary>
public class APEvent_Lobby_DungeonAreaSelectPopup : APEvent_Lobby_ChildBase
{
	public enum objectType
	{
	}
}
