using System;

/// <summary>
/// The episodes of the chapter chosen in the story list (QuestListSub_001), built by
/// VALVORIAOtherAdvSubList for that chapter (VALVORIAOtherAdvSubList.index) as the list is made.
/// </summary>
public class LLState_Lobby_OtherAdvSubList : LLState_Lobby_OtherChildBase<Lobby_OtherAdvSubList>
{
	public LLState_Lobby_OtherAdvSubList(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void Execute()
	{
		LLState_Lobby_OtherAdvList.LoadTables(base.Execute);
	}
}
