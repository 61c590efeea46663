using System;

/// <summary>
/// Result screen of a gacha draw, added over the gacha screen. Setting holds the draw's result;
/// a further draw from the result screen replaces it. onBackKey tells the screen the back key was
/// pressed.
/// </summary>
public class LLState_Lobby_GachaResult : LLState_Lobby_ChildBase<Lobby_GachaResult>
{
	public GachaMainResult Setting;

	public LLState_Lobby_GachaResult(GachaMainResult setting, bool startup_setactive = false) : base(startup_setactive)
	{
		Setting = setting;
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}

	/// <summary>Back on the gacha screen, its web page shows again.</summary>
	public override void Close()
	{
		base.Close();
		if (GachaTopMenu.getInstance() != null) GachaTopMenu.getInstance().SetWebviewVisible(true);
	}
}
