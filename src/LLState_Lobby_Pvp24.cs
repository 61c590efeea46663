using System;

/// <summary>
/// PvP24 survival screen of the lobby footer.
/// </summary>
public class LLState_Lobby_Pvp24 : LLState_Lobby_Base<Lobby_Pvp24>
{
	public LLState_Lobby_Pvp24(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	/// <summary>Pvp24Root watches onBackKey: one view back, or home from the menu.</summary>
	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
