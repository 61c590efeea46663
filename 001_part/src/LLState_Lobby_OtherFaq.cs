using System;

/// <summary>
/// FAQ window of the other menu (web page).
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_OtherFaq : LLState_Lobby_ChildBase<Lobby_OtherFaq>
{
	public LLState_Lobby_OtherFaq(bool startup_setactive = true) : base(startup_setactive)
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
