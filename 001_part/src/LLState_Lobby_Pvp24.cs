using System;

/// <summary>
/// PvP24 survival screen of the lobby footer.
/// </summary>
public class LLState_Lobby_Pvp24 : LLState_Lobby_Base<Lobby_Pvp24>
{
	public LLState_Lobby_Pvp24(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	/// <summary>
	/// Nothing on this screen watches onBackKey: back returns home as the footer's back does.
	/// </summary>
	public override void OnBackButton()
	{
		APEvent_Lobby.requestBackButton();
	}
}
