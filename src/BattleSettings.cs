using System;

/// <summary>
/// Element numbers of the battle tables.
/// </summary>
public class BattleDefines
{
	public enum eElement
	{
		NONE = 0,
	}
}

/// <summary>
/// A quest's win condition: kind, its two values and the text shown for it.
/// </summary>
[Serializable]
public class ConditionList : ISetting
{
	public string win_condition_id { get; set; }
	public string win_value1 { get; set; }
	public string win_value2 { get; set; }
	public string condition_text { get; set; }
	public bool isContinue { get; set; }
}

/// <summary>
/// Extra settings of a wave: the boss's message and the achievement it counts for.
/// </summary>
[Serializable]
public class WaveOptionData : ISetting
{
	public string BossMessage { get; set; }
	public string Achievement { get; set; }
}

/// <summary>
/// A rival (PvP ghost) as the battle builds it: its character and weapon kind, and its stats as an enemy's.
/// </summary>
[Serializable]
public class RivalSetting : EnemySetting
{
	public int chrMstID { get; set; }
}

/// <summary>
/// Voice asset bundle of a character.
/// </summary>
[Serializable]
public class VoiceSetting : ISetting
{
	public string assetbundle { get; set; }
}

/// <summary>
/// The player's status a quest answer reports: total experience, money and level after it.
/// </summary>
[Serializable]
public class ApiRes_QuestStatus
{
	public int exp { get; set; }
	public int money { get; set; }
	public int level { get; set; }
}
