/*
 * Holds the character master rows, one per monster card keyed by index, loaded through the default
 * JSON loader. Lookups go through ISettingGetter, with MstMonsterGetter turning a missing id into
 * null.
 */
using System;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// キャラクターマスター (Json/LoadJsons_MstMonster.txt)
/// </summary>
public class LoadJsons_MstMonster : ILoadJsonUserDefault<MstMonster>
{
}

/// <summary>
/// One monster (character card) of the master table, keyed by index (the master id).
/// </summary>
[Serializable]
public class MstMonster : ISetting
{
	public string card_id { get; set; }
	public string name { get; set; }
	public string short_name { get; set; }
	public string base_name { get; set; }
	public int card_type { get; set; }
	public int chara_book_id { get; set; }
	public int chara_rare { get; set; }
	public int chara_race { get; set; }
	public int chara_element { get; set; }
	public int atktype { get; set; }
	public string weapon_type { get; set; }
	public int chara_grow_type_id { get; set; }
	public int chara_mini_hp { get; set; }
	public int chara_max_hp { get; set; }
	public int chara_mini_atk { get; set; }
	public int chara_max_atk { get; set; }
	public int chara_mini_speed { get; set; }
	public int chara_max_speed { get; set; }
	public int chara_range { get; set; }
	public int chara_assist_range { get; set; }
	public string chara_leader_s_id { get; set; }
	public string chara_sp_s_id { get; set; }
	public string chara_special_s_id { get; set; }
	public string chara_icon { get; set; }
	public string chara_model { get; set; }
	public string icon_atlas { get; set; }
	public string image { get; set; }
	public string sex_id { get; set; }
	public string group { get; set; }
	public string group1 { get; set; }
	public string group2 { get; set; }
	public string group3 { get; set; }
	public string awake_key { get; set; }
	public int awake_item_use { get; set; }
	public int cost { get; set; }
	public int cont_point { get; set; }
	public int first_weapon_slot { get; set; }
	public int limit_num { get; set; }
	public int max_level { get; set; }
	public int qs_flag { get; set; }
	public int regene { get; set; }
	public int sell_base { get; set; }
	public int sale_item_a { get; set; }
	public int sale_item_b { get; set; }
	public int sale_item_c { get; set; }
	public float push_power { get; set; }
	public float push_coefficient { get; set; }
	public float scale { get; set; }
	public float stamina { get; set; }

	/// <summary>True when the card has a special skill.</summary>
	public bool isSpecialSkill {
		// An empty id, "0" and JSON_NULL_PARAM all mean no special skill. JSON_NULL_PARAM is the
		// text that LoaderSetting_Method.GetWWWText writes in place of a JSON null.
		get { return !string.IsNullOrEmpty(chara_special_s_id) && chara_special_s_id != "0" && chara_special_s_id != LoaderSetting_Method.JSON_NULL_PARAM; }
	}

	/// <summary>
	/// Both statics forward to ISettingGetter, so they see the same loaded table.
	/// </summary>
	public static Dictionary<string, MstMonster> GetAll(){ return ISettingGetter<MstMonster>.GetAll(); }
	public static MstMonster table(string index){ return ISettingGetter<MstMonster>.table(index); }
}

public class MstMonsterGetter : ISettingGetter<MstMonster>
{
	/// <summary>The master row of id, or null when the table lacks it.</summary>
	public static MstMonster GetMstMonster(string id)
	{
		MstMonster v;
		// A null id gives null without touching the table.
		return (id != null && GetAll().TryGetValue(id, out v)) ? v : null;
	}
}
