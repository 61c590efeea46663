using System;

/// <summary>
/// A chapter of the main story as the story list shows it (table QuestList_001): its number (index) and name; on the
/// quest screen an area (map), with the card shown on it (inventoryId, a part of a card id).
/// </summary>
[Serializable]
public class QuestList_001 : ISetting
{
	public string name { get; set; }
	public string inventoryId { get; set; }
}

/// <summary>
/// An episode of a story chapter (table QuestListSub_001): chapter (partId), quest id, name and
/// whether it has a story part (adv_part 0: none).
/// </summary>
[Serializable]
public class QuestListSub_001 : ISetting
{
	public string partId { get; set; }
	public string questId { get; set; }
	public string name { get; set; }
	public int adv_part { get; set; }
}

public class LoadJsons_QuestList_001 : ILoadJsonUserDefault<QuestList_001> {}
public class LoadJsons_QuestListSub_001 : ILoadJsonUserDefault<QuestListSub_001> {}
