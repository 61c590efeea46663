/// <summary>A drop of the quest end: the master id of the card got, and whether it is new to the library.</summary>
[System.Serializable]
public class EndQuestResultCommonDropList
{
	public int inventoryId { get; set; }

	public bool newFlag { get; set; }
}
