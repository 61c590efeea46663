/// <summary>
/// A screen inside the friend screen (LLState_Lobby_Friend): back goes back as the screen's own back button does (its
/// handler's Event_Select_Back, to the friend screen).
/// </summary>
public class LLState_Lobby_FriendChildBase<T> : LLState_Lobby_ChildBase<T> where T : class
{
	public LLState_Lobby_FriendChildBase(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void OnBackButton()
	{
		SelectHandlerBack();
	}
}
