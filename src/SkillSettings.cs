using System;
using System.Collections.Generic;

/// <summary>
/// A skill master table whose rows the screens and the battle look up by id through the table's
/// class (LoadJsons_PassiveSkillSetting.Get(id) and the like).
/// </summary>
public class LoadJsons_SkillSetting<T> : ILoadJsonUserDefault<T> where T : class
{
	/// <summary>The skill of id from the loaded table, or null.</summary>
	public static new T Get(string id){
		T v = null;
		if(instance != null && id != null){
			instance.GetAll().TryGetValue(id, out v);
		}
		return v;
	}
}

/// <summary>
/// パッシブスキルマスター (Json/LoadJsons_PassiveSkillSetting.txt)
/// </summary>
public class LoadJsons_PassiveSkillSetting : LoadJsons_SkillSetting<PassiveSkillSetting>
{
}

/// <summary>
/// リーダースキルマスター (Json/LoadJsons_LeaderSkillSetting.txt)
/// </summary>
public class LoadJsons_LeaderSkillSetting : LoadJsons_SkillSetting<LeaderSkillSetting>
{
}

/// <summary>
/// アクティブ(メンバー)スキルマスター (Json/LoadJsons_MemberSkillSetting.txt)
/// </summary>
public class LoadJsons_MemberSkillSetting : LoadJsons_SkillSetting<MemberSkillSetting>
{
}

/// <summary>
/// 必殺技マスター (Json/LoadJsons_SpecialSkillSetting.txt)
/// </summary>
public class LoadJsons_SpecialSkillSetting : ILoadJsonUserDefault<SpecialSkillSetting>
{
}

/// <summary>
/// A passive skill: up to three effects (id, value, rate, timing, target, count), each active
/// while its conditions (a, b, c) hold.
/// </summary>
[Serializable]
public class PassiveSkillSetting : ISetting
{
	public string name { get; set; }
	public string explain_text { get; set; }
	public int categoly { get; set; }
	public string condition_a { get; set; }
	public string condition_a_value { get; set; }
	public string condition_b { get; set; }
	public string condition_b_value { get; set; }
	public string condition_c { get; set; }
	public string condition_c_value { get; set; }
	public int eft1_id { get; set; }
	public int eft1_value { get; set; }
	public int eft1_rate { get; set; }
	public int eft1_timing { get; set; }
	public int eft1_target { get; set; }
	public int eft1_cnttype { get; set; }
	public int eft1_cntvalue { get; set; }
	public int eft2_id { get; set; }
	public int eft2_value { get; set; }
	public int eft2_rate { get; set; }
	public int eft2_timing { get; set; }
	public int eft2_target { get; set; }
	public int eft2_cnttype { get; set; }
	public int eft2_cntvalue { get; set; }
	public int eft3_id { get; set; }
	public int eft3_value { get; set; }
	public int eft3_rate { get; set; }
	public int eft3_timing { get; set; }
	public int eft3_target { get; set; }
	public int eft3_cnttype { get; set; }
	public int eft3_cntvalue { get; set; }

	public static Dictionary<string, PassiveSkillSetting> GetAll(){ return ISettingGetter<PassiveSkillSetting>.GetAll(); }
	public static PassiveSkillSetting table(string index){ return ISettingGetter<PassiveSkillSetting>.table(index); }
}

/// <summary>
/// A leader skill: a passive skill that works from the deck leader.
/// </summary>
[Serializable]
public class LeaderSkillSetting : PassiveSkillSetting
{
	public static new Dictionary<string, LeaderSkillSetting> GetAll(){ return ISettingGetter<LeaderSkillSetting>.GetAll(); }
	public static new LeaderSkillSetting table(string index){ return ISettingGetter<LeaderSkillSetting>.table(index); }
}

/// <summary>
/// An active skill used in battle: area, target, turns to charge, up to three effects.
/// </summary>
[Serializable]
public class MemberSkillSetting : ISetting
{
	public string name { get; set; }
	public string explain_text { get; set; }
	public int categoly { get; set; }
	public int target { get; set; }
	public int area_type { get; set; }
	public string area_value1 { get; set; }
	public string area_value2 { get; set; }
	public string turn { get; set; }
	public string effect_level { get; set; }
	public int sp_usable_time { get; set; }
	public int auto_use_flag { get; set; }
	public int enemyflag { get; set; }
	public string condition_a { get; set; }
	public string condition_a_value { get; set; }
	public string condition_b { get; set; }
	public string condition_b_value { get; set; }
	public string condition_c { get; set; }
	public string condition_c_value { get; set; }
	public int eft1_id { get; set; }
	public int eft1_value { get; set; }
	public int eft1_rate { get; set; }
	public int eft1_timing { get; set; }
	public int eft1_cnttype { get; set; }
	public int eft1_cntvalue { get; set; }
	public int eft2_id { get; set; }
	public int eft2_value { get; set; }
	public int eft2_rate { get; set; }
	public int eft2_timing { get; set; }
	public int eft2_cnttype { get; set; }
	public int eft2_cntvalue { get; set; }
	public int eft3_id { get; set; }
	public int eft3_value { get; set; }
	public int eft3_rate { get; set; }
	public int eft3_timing { get; set; }
	public int eft3_cnttype { get; set; }
	public int eft3_cntvalue { get; set; }
}

/// <summary>
/// A special (finishing) skill of a character or quinque.
/// </summary>
[Serializable]
public class SpecialSkillSetting : ISetting
{
	public string name { get; set; }
	public string spc_chr { get; set; }
	public string condition_a { get; set; }
	public string condition_a_value { get; set; }
	public string condition_b { get; set; }
	public string condition_b_value { get; set; }
	public int eft1_id { get; set; }
	public int eft1_value { get; set; }
	public int eft1_rate { get; set; }
	public int eft1_timing { get; set; }
	public int eft1_target { get; set; }
	public int eft1_cnttype { get; set; }
	public int eft1_cntvalue { get; set; }
	public int eft2_id { get; set; }
	public int eft2_value { get; set; }
	public int eft2_rate { get; set; }
	public int eft2_timing { get; set; }
	public int eft2_target { get; set; }
	public int eft2_cnttype { get; set; }
	public int eft2_cntvalue { get; set; }
	public int eft3_id { get; set; }
	public int eft3_value { get; set; }
	public int eft3_rate { get; set; }
	public int eft3_timing { get; set; }
	public int eft3_target { get; set; }
	public int eft3_cnttype { get; set; }
	public int eft3_cntvalue { get; set; }
}
