/// <summary>
/// Home screen of the lobby, loaded first (LLState_Lobby.awake_states). The present box and the
/// mission list open inside it.
/// </summary>
public class LLState_Lobby_Home : LLState_Lobby_Base<Lobby_Home>
{
	ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_PresentBox(),
		new LLState_Lobby_MissionList(),
	};

	/// <summary>
	/// Raised each time home is shown; HomeBannerController rebuilds the banners and clears it.
	/// </summary>
	public bool resetBanner = true;

	public LLState_Lobby_Home(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override ILocationLoaderOnState[] subStateArray() { return states; }


	public override void callActive()
	{
		resetBanner = true;
		base.callActive();
	}

	/// <summary>
	/// Home goes without the footer's back and home buttons (the login bonus over it hides them,
	/// as returning to home from the purchase does); the screen the player goes to shows them again.
	/// Leaving closes an open card detail.
	/// </summary>
	public override void callNonActive()
	{
		CardDetailRoot detail = location_instance != null ? location_instance.GetComponentInChildren<CardDetailRoot>() : null;
		if (detail != null) detail.SetView(false);
		LobbyFooterPartsController.SetBtnVisibiltyBack(true);
		LobbyFooterPartsController.SetBtnVisibiltyHome(true);
		base.callNonActive();
	}
}
