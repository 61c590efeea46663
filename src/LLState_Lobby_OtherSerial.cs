using System;

/// <summary>
/// Serial code campaign list of the other menu. isInit tells whether the screen has bound the footer's back button since it was loaded.
/// </summary>
public class LLState_Lobby_OtherSerial : LLState_Lobby_OtherChildBase<Lobby_OtherSerial>
{
	public bool isInit = false;

	public LLState_Lobby_OtherSerial(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
