using System;

/// <summary>
/// Help window of strengthening, shown over the monster menu.
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_KyoukaHelp : LLState_Lobby_ChildBase<Lobby_KyoukaHelp>
{
	public LLState_Lobby_KyoukaHelp(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
