using System;

/// <summary>
/// Specified commercial transactions window (web page), closed by its own close button.
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_OtherSpecific : LLState_Lobby_OtherWindowBase<Lobby_OtherSpecific>
{
	public LLState_Lobby_OtherSpecific(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
