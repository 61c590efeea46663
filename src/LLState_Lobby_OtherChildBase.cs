/// <summary>
/// A page inside the other menu (LLState_Lobby_Other): back goes back as the page's own back does (its handler's
/// Event_Select_Back), to the menu where the page has no handler.
/// </summary>
public class LLState_Lobby_OtherChildBase<T> : LLState_Lobby_ChildBase<T> where T : class
{
	public LLState_Lobby_OtherChildBase(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void OnBackButton()
	{
		if (SelectHandlerBack()) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Other));
	}
}
