using System;

/// <summary>
/// One thing given to the player (present box entry, reward of a stage, ranking or login bonus):
/// what kind, which one and how many.
/// </summary>
[Serializable]
public class PresentData : ISetting
{
	public enum DataCategory
	{
		None = 0,
		Card,
		Item,
		ChargePoint,
		NoChargePoint,
		Money,
		FriendPoint,
		NaviChara,
		Honer,
	}

	public DataCategory category { get; set; }
	/// <summary>Master id of the card or item.</summary>
	public int itemId { get; set; }
	/// <summary>Key of a navigator character or honor.</summary>
	public string itemKey { get; set; }
	public int count { get; set; }
}
