using System;

/// <summary>
/// Help window of the other menu.
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_OtherHelp : LLState_Lobby_OtherWindowBase<Lobby_OtherHelp>
{
	public LLState_Lobby_OtherHelp(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
