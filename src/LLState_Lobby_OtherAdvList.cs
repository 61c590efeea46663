using System;

/// <summary>
/// Story list of the other menu: the chapters (QuestList_001), built by VALVORIAOtherAdvList as the
/// list is made, so the chapter and episode tables are loaded first.
/// </summary>
public class LLState_Lobby_OtherAdvList : LLState_Lobby_OtherChildBase<Lobby_OtherAdvList>
{
	public LLState_Lobby_OtherAdvList(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void Execute()
	{
		LoadTables(base.Execute);
	}

	/// <summary>Loads the story tables (chapters, episodes) once, then goes on.</summary>
	public static void LoadTables(Action next)
	{
		UnityEngine.GameObject frame = LocationEntityBase<BackGroundFrame>.getInstance().gameObject;
		ILoadStreamUser chapters = (ILoadStreamUser)ILoadJsonUserDefault<QuestList_001>.GetInstance() ?? frame.AddComponent<LoadJsons_QuestList_001>();
		ILoadStreamUser episodes = (ILoadStreamUser)ILoadJsonUserDefault<QuestListSub_001>.GetInstance() ?? frame.AddComponent<LoadJsons_QuestListSub_001>();
		QueboxCollection.createQueboxAndAddQue("LLState_Lobby_OtherAdvList.LoadTables", () => chapters.isLoaded() && episodes.isLoaded(), next);
	}
}
