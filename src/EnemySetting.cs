/*
 * Holds one enemy's settings as serializable get/set properties, read from and written to as plain
 * values with no checks of their own. GetAll returns every entry as a dictionary keyed by string.
 * Skills, weapons, AI type, treasure kind and boss appearance are referred to by string ids or
 * names, while stats, turns and money are plain numbers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// An enemy of a quest's waves, keyed by the enemy object's name: character, stats, weapons,
/// AI and attack turns, skills, treasure and, for a boss, its appearance.
/// </summary>
[Serializable]
public class EnemySetting : ISetting
{
	public int mstId { get; set; }
	public string title { get; set; }
	public int hitpoint { get; set; }
	public int nowHitpoint { get; set; }
	public float attack { get; set; }
	public float defence { get; set; }
	public float speedMax { get; set; }
	public int healPower { get; set; }
	public string aiType { get; set; }
	public string appEnemyType { get; set; }
	public int attackType { get; set; }
	public int atkTurnFirst { get; set; }
	public int atkTurnMax { get; set; }
	public int limitCount { get; set; }
	public string activeSkillId { get; set; }
	public string leaderSkillId { get; set; }
	public string addSkill { get; set; }
	public string addSkill2 { get; set; }
	public string addSkill3 { get; set; }
	public string weaponType { get; set; }
	public string weaponType2 { get; set; }
	public int weaponLimitLevel { get; set; }
	public int weaponLimitLevel2 { get; set; }
	public float weaponHp { get; set; }
	public float weaponAttack { get; set; }
	public float weaponDefence { get; set; }
	public float weaponSpeed { get; set; }
	public string treasureKindID { get; set; }
	public int treasureMoney { get; set; }
	public string conditionId { get; set; }
	public string bossAppearId { get; set; }
	public string bossAppearBgm { get; set; }

	/// <summary>
	/// Each call goes straight to ISettingGetter&lt;EnemySetting&gt;.GetAll, so this class only
	/// names the type to read.
	/// </summary>
	public static Dictionary<string, EnemySetting> GetAll(){ return ISettingGetter<EnemySetting>.GetAll(); }
}
