using System;

/// <summary>
/// Library (Zukan) screen inside the monster menu.
/// </summary>
public class LLState_Lobby_MonsterZukan : LLState_Lobby_ChildBase<Lobby_MonsterZukan>
{
	public LLState_Lobby_MonsterZukan(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
