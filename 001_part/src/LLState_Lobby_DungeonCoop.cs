/// <summary>
/// Coop quest list of the quest screen.
/// </summary>
public class LLState_Lobby_DungeonCoop : LLState_Lobby_DungeonChildBase<Lobby_DungeonCoop>
{
	public LLState_Lobby_DungeonCoop()
	{
	}
}
