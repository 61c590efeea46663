using System;

/// <summary>
/// Profile screen of the other menu. Clearing isReload makes ProfileTop fetch the titles again.
/// </summary>
public class LLState_Lobby_OtherProfile : LLState_Lobby_OtherChildBase<Lobby_OtherProfile>
{
	public bool isReload = false;

	public LLState_Lobby_OtherProfile(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
