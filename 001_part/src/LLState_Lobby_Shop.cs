using System;

/// <summary>
/// Shop screen of the lobby footer.
/// </summary>
public class LLState_Lobby_Shop : LLState_Lobby_Base<Lobby_Shop>
{
	public LLState_Lobby_Shop(bool startup_setactive = false) : base(startup_setactive)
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
