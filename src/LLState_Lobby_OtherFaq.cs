using System;

/// <summary>
/// FAQ window of the other menu (web page).
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_OtherFaq : LLState_Lobby_OtherWindowBase<Lobby_OtherFaq>
{
	public LLState_Lobby_OtherFaq(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
