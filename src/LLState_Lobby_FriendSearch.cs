using System;

/// <summary>
/// Friend search screen, opened from the friend screen.
/// </summary>
public class LLState_Lobby_FriendSearch : LLState_Lobby_FriendChildBase<Lobby_FriendSearch>
{
	public LLState_Lobby_FriendSearch(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
