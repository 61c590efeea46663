/// <summary>
/// Experience a party member's mask got in the quest: which member (1-based) and mask, and its
/// level and experience before and after.
/// </summary>
[System.Serializable]
public class EndQuestResultMaskInfoList
{
	public int memberIndex { get; set; }

	public string inventoryMstId { get; set; }

	public string maskMstId { get; set; }

	public int beforeLevel { get; set; }

	public int level { get; set; }

	public int beforeExp { get; set; }

	public int exp { get; set; }

	public bool isLevelUp { get; set; }

	public bool isCongenialMatched { get; set; }
}
