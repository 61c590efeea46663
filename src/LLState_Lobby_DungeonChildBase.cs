/// <summary>
/// A screen inside the quest screen (LLState_Lobby_Dungeon): shown when that state switches to it. Back is the lobby's back
/// button, which the screen points at its own back (Event_Select_Prev).
/// </summary>
public class LLState_Lobby_DungeonChildBase<T> : LLState_Lobby_ChildBase<T> where T : class
{
	public LLState_Lobby_DungeonChildBase(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void OnBackButton()
	{
		APEvent_Lobby.requestBackButton();
	}
}
