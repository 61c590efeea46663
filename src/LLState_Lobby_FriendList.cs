using System;

/// <summary>
/// Friend list screen, opened from the friend screen. Leaving closes an open friend's detail.
/// </summary>
public class LLState_Lobby_FriendList : LLState_Lobby_FriendChildBase<Lobby_FriendList>
{
	public LLState_Lobby_FriendList(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void callNonActive()
	{
		FriendUnitDetail detail = location_instance != null ? location_instance.GetComponentInChildren<FriendUnitDetail>() : null;
		if (detail != null) detail.Close();
		base.callNonActive();
	}
}
