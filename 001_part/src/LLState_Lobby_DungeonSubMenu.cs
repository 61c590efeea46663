/// <summary>
/// Sub-quest list of the quest screen.
/// </summary>
public class LLState_Lobby_DungeonSubMenu : LLState_Lobby_DungeonChildBase<Lobby_DungeonSubMenu>
{
	public LLState_Lobby_DungeonSubMenu()
	{
	}

	/// <summary>The sub-quest table (QuestListSub) is loaded before the rows are built.</summary>
	public override void Execute()
	{
		UnityEngine.GameObject frame = LocationEntityBase<BackGroundFrame>.getInstance().gameObject;
		ILoadStreamUser stages = (ILoadStreamUser)ILoadJsonUserDefault<QuestListSub>.GetInstance() ?? frame.AddComponent<LoadJsons_QuestListSub>();
		QueboxCollection.createQueboxAndAddQue("LLState_Lobby_DungeonSubMenu.Execute", stages.isLoaded, base.Execute);
	}
}
