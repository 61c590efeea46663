/// <summary>
/// Coop quest list of the quest screen.
/// </summary>
public class LLState_Lobby_DungeonCoop : LLState_Lobby_DungeonChildBase<Lobby_DungeonCoop>
{
	public LLState_Lobby_DungeonCoop()
	{
	}

	/// <summary>The helpers (QuestCooper) are asked for before their rows are built.</summary>
	public override void Execute()
	{
		UnityEngine.GameObject frame = LocationEntityBase<BackGroundFrame>.getInstance().gameObject;
		if (frame.GetComponent<LoadJsons_QuestCooper>() != null) UnityEngine.Object.Destroy(frame.GetComponent<LoadJsons_QuestCooper>());
		LoadJsons_QuestCooper helpers = frame.AddComponent<LoadJsons_QuestCooper>();
		QueboxCollection.createQueboxAndAddQue("LLState_Lobby_DungeonCoop.Execute", helpers.isLoaded, base.Execute);
	}
}
