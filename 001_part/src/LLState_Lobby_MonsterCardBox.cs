using System;

/// <summary>
/// Card box screen inside the monster menu.
/// </summary>
public class LLState_Lobby_MonsterCardBox : LLState_Lobby_ChildBase<Lobby_MonsterCardBox>
{
	public LLState_Lobby_MonsterCardBox(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
