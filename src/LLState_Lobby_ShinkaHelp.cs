using System;

/// <summary>
/// Help window of evolution, shown over the monster menu; ShinkaHelp closes it on back.
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_ShinkaHelp : LLState_Lobby_ChildBase<Lobby_ShinkaHelp>
{
	public LLState_Lobby_ShinkaHelp(bool startup_setactive = true) : base(startup_setactive)
	{
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
