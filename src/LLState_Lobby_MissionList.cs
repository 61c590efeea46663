using System;

/// <summary>
/// Mission list, opened from the home screen.
/// </summary>
public class LLState_Lobby_MissionList : LLState_Lobby_ChildBase<Lobby_MissionList>
{
	public LLState_Lobby_MissionList(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
