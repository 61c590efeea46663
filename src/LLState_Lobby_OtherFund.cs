using System;

/// <summary>
/// Fund settlement law window of the other menu.
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_OtherFund : LLState_Lobby_OtherWindowBase<Lobby_OtherFund>
{
	public LLState_Lobby_OtherFund(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
