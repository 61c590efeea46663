/// <summary>
/// A screen inside the quest screen (LLState_Lobby_Dungeon): shown when that state switches to it. Back only sets onBackKey for
/// the screen to see.
/// </summary>
public class LLState_Lobby_DungeonChildBase<T> : LLState_Lobby_ChildBase<T> where T : class
{
	public LLState_Lobby_DungeonChildBase(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
