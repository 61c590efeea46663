using System;

/// <summary>
/// Shop screen of the lobby footer. Its product list runs on the screen's root, added as soon as
/// the screen exists, so the parts of the view hand themselves to it as they are made.
/// </summary>
public class LLState_Lobby_Shop : LLState_Lobby_Base<Lobby_Shop>
{
	public LLState_Lobby_Shop(bool startup_setactive = false) : base(startup_setactive)
	{
		this.callback += () => {
			LocationEntityBase<Lobby_Shop>.getInstance().gameObject.AddComponent<ShopListUIGrid>();
		};
	}

	/// <summary>
	/// Nothing on this screen watches onBackKey: back returns home as the footer's back does.
	/// </summary>
	public override void OnBackButton()
	{
		APEvent_Lobby.requestBackButton();
	}
}
