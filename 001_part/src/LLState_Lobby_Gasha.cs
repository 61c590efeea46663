using System;

/// <summary>
/// Gacha screen of the lobby footer. webviewVisible tells whether the gacha's web page is shown.
/// </summary>
public class LLState_Lobby_Gasha : LLState_Lobby_Base<Lobby_Gasha>
{
	public bool webviewVisible = false;

	public LLState_Lobby_Gasha(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
