using System;

using LitJson;

public class JsonData_QuestCooper : JsonData {}

/// <summary>
/// A player who can help in a quest (friend or other player): who it is, its leader card, the
/// friend points a help gives, and when it last played.
/// </summary>
[Serializable]
public class QuestCooper : FriendData
{
	public string gameuserId { get; set; }
	public string nickname { get; set; }
	public int level { get; set; }
	public int[] honorIdList { get; set; }
	/// <summary>Leader card of the player's main deck.</summary>
	public TrnMonster inventoryLeader { get; set; }
	/// <summary>Friend points a help gives.</summary>
	public int point { get; set; }
	/// <summary>Kind of helper (friend or other player).</summary>
	public int type { get; set; }
	/// <summary>When it last played, as the server words it ("3 hours ago").</summary>
	public string timeAgoString { get; set; }
}
