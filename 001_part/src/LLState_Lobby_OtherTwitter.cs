using System;

/// <summary>
/// Twitter screen of the other menu. isInit tells whether the screen has bound the footer's back button since it was loaded.
/// </summary>
public class LLState_Lobby_OtherTwitter : LLState_Lobby_OtherChildBase<Lobby_OtherTwitter>
{
	public bool isInit = false;

	public LLState_Lobby_OtherTwitter(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
