using System;

/// <summary>
/// Card box screen inside the monster menu. The device's back is the screen's (MonsterCardBox watches onBackKey):
/// it closes an open card detail first.
/// </summary>
public class LLState_Lobby_MonsterCardBox : LLState_Lobby_ChildBase<Lobby_MonsterCardBox>
{
	public LLState_Lobby_MonsterCardBox(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
