using System;

/// <summary>
/// Story list of the other menu: the chapters (QuestList_001) built by VALVORIAOtherAdvList.
/// </summary>
public class LLState_Lobby_OtherAdvList : LLState_Lobby_ChildBase<Lobby_OtherAdvList>
{
	public LLState_Lobby_OtherAdvList(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
