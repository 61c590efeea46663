/// <summary>
/// Team select before a quest.
/// </summary>
public class LLState_Lobby_DungeonTeamselect : LLState_Lobby_DungeonChildBase<Lobby_DungeonTeamselect>
{
	public LLState_Lobby_DungeonTeamselect()
	{
	}
}
