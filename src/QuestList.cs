using System;

using LitJson;

/// <summary>
/// A quest (area) of a map as the quest lists show it: name, period, boost campaign.
/// </summary>
[Serializable]
public class QuestList : ISetting
{
	/// <summary>Campaign running on the quest.</summary>
	public enum boostTypeEnum
	{
		none = 0,
		ap,
		drop,
		exp,
		money,
	}

	public string name { get; set; }
	public bool isEnabled { get; set; }
	/// <summary>Card shown for the quest, as a parts id string.</summary>
	public string inventoryId { get; set; }
	/// <summary>Campaign number; see getBootType.</summary>
	public int boostType { get; set; }
	public MyDateTime endDate { get; set; }

	public boostTypeEnum getBootType { get { return Enum.IsDefined(typeof(boostTypeEnum), boostType) ? (boostTypeEnum)boostType : boostTypeEnum.none; } }
}

/// <summary>
/// A stage (part) of a quest: cost, clears, and the round clear rewards.
/// </summary>
[Serializable]
public class QuestListSub : ISetting
{
	/// <summary>Rewards of clearing the stage a number of times.</summary>
	[Serializable]
	public class RoundClearInfo
	{
		public int remainingClearCount { get; set; }
		public PresentData[] present { get; set; }
	}

	public string mapId { get; set; }
	public string partId { get; set; }
	public string questId { get; set; }
	public string name { get; set; }
	public int level { get; set; }
	public int stamina { get; set; }
	public int clear { get; set; }
	public int playCount { get; set; }
	public int remain { get; set; }
	public bool isEnabled { get; set; }
	public int noContinue { get; set; }
	public bool roundClearFlag { get; set; }
	public int roundClearCount { get; set; }
	public RoundClearInfo[] roundClearInfoList { get; set; }
	public JsonData criteriaInfo { get; set; }
}

/// <summary>
/// Clear state of a stage for the player (API QuestListSubTrn).
/// </summary>
[Serializable]
public class QuestListSubTrn : ISetting
{
	public string mapId { get; set; }
	public string partId { get; set; }
	public string questId { get; set; }
	public int clear { get; set; }
}

public class JsonData_QuestListSubTrn : JsonData {}

/// <summary>
/// ステージ攻略状況 (API QuestListSubTrn) of the category set in target_quest_data.
/// </summary>
public class LoadJsons_QuestListSubTrn : ILoadJsonUserNlib<JsonData_QuestListSubTrn, QuestListSubTrn>
{
	public QuestDataCombine target_quest_data;

	/// <summary>Called through QuestDataUtility with the quest data to load.</summary>
	public void setCategory(QuestDataCombine q){ target_quest_data = q; }

	public override string getMyApiName(){ return ApiTarget.Name.QuestListSubTrn.ToString(); }

	protected override System.Collections.Generic.Dictionary<string, object> getNlibPostParameter()
	{
		var param = new System.Collections.Generic.Dictionary<string, object>();
		if(target_quest_data != null && target_quest_data.categ != null){
			param.Add("type", target_quest_data.categ.type);
		}
		if(target_quest_data != null && target_quest_data.quest != null){
			param.Add("map_id", target_quest_data.quest.index);
		}
		return param;
	}
}
