/// <summary>
/// Side story list of the quest screen.
/// </summary>
public class LLState_Lobby_DungeonSideStory : LLState_Lobby_DungeonChildBase<Lobby_DungeonSideStory>
{
	public LLState_Lobby_DungeonSideStory()
	{
	}
}
