using System;

/// <summary>
/// Terms of use window of the other menu.
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_OtherUserAgreement : LLState_Lobby_OtherWindowBase<Lobby_OtherUserAgreement>
{
	public LLState_Lobby_OtherUserAgreement(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
