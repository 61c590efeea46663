/// <summary>
/// A web page window of the other menu (help, FAQ, credits, fund settlement law, terms, specified commercial
/// transactions): added straight as an additive state and opened anew each time.
/// </summary>
public class LLState_Lobby_OtherWindowBase<T> : LLState_Lobby_ChildBase<T> where T : class
{
	public LLState_Lobby_OtherWindowBase(bool startup_setactive = true) : base(startup_setactive)
	{
	}

	/// <summary>A window that closes is gone (it is opened anew each time), so the menu takes taps again.</summary>
	public override void callNonActive()
	{
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}

	/// <summary>Back closes the window.</summary>
	public override void OnBackButton()
	{
		callNonActive();
	}
}
