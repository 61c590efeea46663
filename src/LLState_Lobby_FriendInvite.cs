using System;

/// <summary>
/// Friend invite screen, opened from the friend screen.
/// </summary>
public class LLState_Lobby_FriendInvite : LLState_Lobby_FriendChildBase<Lobby_FriendInvite>
{
	public LLState_Lobby_FriendInvite(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
