using System;

/// <summary>
/// Friend notice screen (requests received), opened from the friend screen.
/// </summary>
public class LLState_Lobby_FriendNotice : LLState_Lobby_FriendChildBase<Lobby_FriendNotice>
{
	public LLState_Lobby_FriendNotice(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
