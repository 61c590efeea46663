/// <summary>
/// Sub-quest list of the quest screen.
/// </summary>
public class LLState_Lobby_DungeonSubMenu : LLState_Lobby_DungeonChildBase<Lobby_DungeonSubMenu>
{
	public LLState_Lobby_DungeonSubMenu()
	{
	}

	/// <summary>The sub-quest table (QuestListSub) and the player's states of the area's stages (QuestListSubTrn) are loaded before the rows are built.</summary>
	public override void Execute()
	{
		UnityEngine.GameObject frame = LocationEntityBase<BackGroundFrame>.getInstance().gameObject;
		QuestDataUtility.LoadToMasterAndTransaction<LoadJsons_QuestListSub, LoadJsons_QuestListSubTrn>(frame, new QuestDataCombine() { quest = APEvent_Lobby_Dungeon.current_quest }, base.Execute);
	}
}
