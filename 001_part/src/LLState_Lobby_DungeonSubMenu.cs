/// <summary>
/// Sub-quest list of the quest screen.
/// </summary>
public class LLState_Lobby_DungeonSubMenu : LLState_Lobby_DungeonChildBase<Lobby_DungeonSubMenu>
{
	public LLState_Lobby_DungeonSubMenu()
	{
	}
}
