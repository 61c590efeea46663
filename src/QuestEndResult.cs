using System;

/// <summary>
/// Answer of a quest end: the player's status after it, level up, the drops, the first clear
/// reward, the masks' experience and the round clear rewards.
/// </summary>
[Serializable]
public class QuestEndResult : ISetting
{
	/// <summary>Reward of the first clear of a chapter (category 1 card, 2 item).</summary>
	[Serializable]
	public class FirstClear
	{
		public int category { get; set; }
		public int itemId { get; set; }
		public int count { get; set; }
	}

	public ApiRes_QuestStatus status { get; set; }
	public bool isLevelUp { get; set; }
	public EndQuestResultCommonDropList[] commonDropList { get; set; }
	public FirstClear firstClear { get; set; }
	public EndQuestResultMaskInfoList[] maskInfoList { get; set; }
	public int roundClearCount { get; set; }
	public QuestListSub.RoundClearInfo[] roundClearInfoList { get; set; }
}
