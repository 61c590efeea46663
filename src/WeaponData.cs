using System;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// 武器マスター (Json/LoadJsons_WeaponData.txt): quinques and masks.
/// </summary>
public class LoadJsons_WeaponData : ILoadJsonUserDefault<WeaponData>
{
}

/// <summary>
/// One equipment card of the master table, keyed by index (the master id).
/// </summary>
[Serializable]
public class WeaponData : ISetting
{
	public string card_id { get; set; }
	public string name { get; set; }
	public string weapon { get; set; }
	public int weapontype { get; set; }
	public string weapon_book_id { get; set; }
	public int rare { get; set; }
	public int equip_rare { get; set; }
	/// <summary>Team cost of the equipment (UtilityGame.CalcCost, as MstMonster.cost).</summary>
	public int cost { get; set; }
	public int mask_rare { get; set; }
	public int chara_race { get; set; }
	public int atktype { get; set; }
	public string attribute { get; set; }
	public int grow_type_id { get; set; }
	public int add_mini_hp { get; set; }
	public int add_max_hp { get; set; }
	public int add_mini_atk { get; set; }
	public int add_max_atk { get; set; }
	public int add_mini_speed { get; set; }
	public int add_max_speed { get; set; }
	public int add_range { get; set; }
	public int add_assist_range { get; set; }
	public string active_s_id { get; set; }
	public string passive_s_id { get; set; }
	public string special_s_id { get; set; }
	public string congenial { get; set; }
	public string congenial2 { get; set; }
	public string congenial3 { get; set; }
	public string icon_atlas { get; set; }
	public string image { get; set; }
	public int limit_num { get; set; }
	public int max_level { get; set; }
	public int mask_support_effect_level { get; set; }
	public int parts_release_level_1 { get; set; }
	public int parts_release_level_2 { get; set; }
	public int parts_release_level_3 { get; set; }
	public int parts_release_level_4 { get; set; }
	public string mask_param_effect_1 { get; set; }
	public string mask_param_effect_2 { get; set; }
	public string mask_param_effect_3 { get; set; }
	public string mask_param_condition_1 { get; set; }
	public string mask_param_condition_2 { get; set; }
	public string mask_param_condition_3 { get; set; }
	public float push_power { get; set; }
	public float push_coefficient { get; set; }
	public int sell_base { get; set; }
	public int sale_item_a { get; set; }
	public int sale_item_b { get; set; }
	public int sale_item_c { get; set; }

	/// <summary>Library number: the book id without its type offset (100000).</summary>
	public int library_id { get { int id; return int.TryParse(weapon_book_id, out id) ? id % 100000 : 0; } }

	/// <summary>True when the equipment has a special skill.</summary>
	public bool isSpecialSkill {
		get { return !string.IsNullOrEmpty(special_s_id) && special_s_id != "0" && special_s_id != LoaderSetting_Method.JSON_NULL_PARAM; }
	}
}

public class WeaponDataGetter : ISettingGetter<WeaponData>
{
	/// <summary>The master row of id, or null when the table lacks it.</summary>
	public static WeaponData GetWeaponData(string id)
	{
		WeaponData v;
		return (id != null && GetAll().TryGetValue(id, out v)) ? v : null;
	}
}
