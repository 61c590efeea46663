using System;

/// <summary>
/// Friend list screen, opened from the friend screen.
/// </summary>
public class LLState_Lobby_FriendList : LLState_Lobby_FriendChildBase<Lobby_FriendList>
{
	public LLState_Lobby_FriendList(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
