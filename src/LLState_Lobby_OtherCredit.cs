using System;

/// <summary>
/// Credits window of the other menu.
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_OtherCredit : LLState_Lobby_OtherWindowBase<Lobby_OtherCredit>
{
	public LLState_Lobby_OtherCredit(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
