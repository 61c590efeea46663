/// <summary>
/// Handler of the side story list of the quest screen (location Lobby_DungeonSideStory). objectType names the parts the screen registers in its
/// listObject; the screen's parts give their own names.
/// </summary>
public class APEvent_Lobby_DungeonSideStory : APEvent_Lobby_ChildBase
{
	public enum objectType
	{
	}
}
