using LitJson;

/// <summary>
/// Answer of the quest start: the instance of the quest, its stage (QuestData, read later as the
/// battle builds it), the battle table, and the helper who joins.
/// </summary>
[System.Serializable]
public class QuestStartResult : ISetting
{
	public int instanceId { set; get; }

	public JsonData QuestData { set; get; }

	public JsonData battleTableSetting { set; get; }

	public QuestCooper helperList { set; get; }
}
