using System;

/// <summary>
/// PvP district screen of the lobby footer; startMenu is raised each time it is shown.
/// </summary>
public class LLState_Lobby_Pvp : LLState_Lobby_Base<Lobby_Pvp>
{
	public bool startMenu = false;

	public LLState_Lobby_Pvp(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void callActive()
	{
		startMenu = true;
		base.callActive();
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
