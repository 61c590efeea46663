using System;

/// <summary>
/// Prize window of PvP24 survival.
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_Pvp24Prize : LLState_Lobby_ChildBase<Lobby_Pvp24Prize>
{
	public LLState_Lobby_Pvp24Prize(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
