using System;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// A member of the player's deck as the quest start answer gives it to the battle: character,
/// level and stats, the two weapons and the mask (kamen) it carries.
/// </summary>
[Serializable]
public class PlayerSetting : ISetting
{
	public int chrMstID { get; set; }
	public int level { get; set; }
	public int limitLevel { get; set; }
	public int skillLevel { get; set; }
	/// <summary>Hit points of the member (the battle's status takes it from here).</summary>
	public int hitpoint { get; set; }
	public float attack { get; set; }
	public float defence { get; set; }
	public float speedMax { get; set; }
	public int addRegene { get; set; }
	public string addSkill { get; set; }
	public string addSkill2 { get; set; }
	public string addSkill3 { get; set; }
	public string weaponID { get; set; }
	public string weaponID2 { get; set; }
	public WeaponSetting weaponset { get; set; }
	public WeaponSetting weaponset2 { get; set; }
	public KamenSetting kamenSet { get; set; }
}

/// <summary>
/// Names the battle needs of the deck: the leader's and the helping friend's, and the PvP
/// evaluation of the fight.
/// </summary>
public class PlayersettingGetter : ISettingGetter<PlayerSetting>
{
	/// <summary>The leader is the deck's first member; the helper is renamed Helper01 when it joins (VALVORIAAppPlayer).</summary>
	public static string leaderName = "Player01";
	public static string friendName = "Helper01";
	public static PvpEvaluationParameter EvaluationParameter;
}

/// <summary>
/// A weapon (quinque) as carried into battle: its master id (type), level, limit break, stats
/// and the skills it adds.
/// </summary>
[Serializable]
public class WeaponSetting
{
	public string type { get; set; }
	public string weaponName { get; set; }
	public int level { get; set; }
	public int limitLevel { get; set; }
	public int skillLevel { get; set; }
	public float attack { get; set; }
	public float hitPoint { get; set; }
	public float speed { get; set; }
	public string SupportSkill { get; set; }
	public string addSkill { get; set; }
	public string addSkill2 { get; set; }
	public string addSkill3 { get; set; }

	public WeaponSetting(){}

	/// <summary>Reads a weapon from a player row of the server (friends, rivals).</summary>
	public WeaponSetting(JsonData v)
	{
		var w = JsonMapper.ToObject<WeaponSetting>(v.ToJson());
		foreach(var p in typeof(WeaponSetting).GetProperties()){
			p.SetValue(this, p.GetValue(w, null), null);
		}
	}
}

/// <summary>
/// The mask (kamen) a ghoul wears in battle: its kind, stats, ranges and skills.
/// </summary>
[Serializable]
public class KamenSetting
{
	public string type { get; set; }
	public int hitPoint { get; set; }
	public int attack { get; set; }
	public int speed { get; set; }
	public int attackRange { get; set; }
	public int assistRange { get; set; }
	public int pushPower { get; set; }
	public string kamenSkill { get; set; }
	public string addSkill { get; set; }
	public string addSkill2 { get; set; }
	public string addSkill3 { get; set; }
}
