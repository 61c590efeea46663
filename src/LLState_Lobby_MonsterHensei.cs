using System;

/// <summary>
/// Team edit screen inside the monster menu. requestGetDeck is raised each time it is shown, for the screen to fetch the decks again.
/// </summary>
public class LLState_Lobby_MonsterHensei : LLState_Lobby_ChildBase<Lobby_MonsterHensei>
{
	public bool requestGetDeck = false;
	public bool returnFromShop = false;

	public LLState_Lobby_MonsterHensei(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void callActive()
	{
		requestGetDeck = true;
		base.callActive();
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
