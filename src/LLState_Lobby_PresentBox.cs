using System;

/// <summary>
/// Present box, opened from the home screen.
/// </summary>
public class LLState_Lobby_PresentBox : LLState_Lobby_ChildBase<Lobby_PresentBox>
{
	public LLState_Lobby_PresentBox(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
