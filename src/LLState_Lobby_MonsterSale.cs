using System;

/// <summary>
/// Sale screen inside the monster menu. startMenu is raised each time it is shown, for the screen to build its lists.
/// </summary>
public class LLState_Lobby_MonsterSale : LLState_Lobby_ChildBase<Lobby_MonsterSale>
{
	public bool startMenu = false;
	public bool returnFromShop = false;

	public LLState_Lobby_MonsterSale(bool startup_setactive = false) : base(startup_setactive)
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
