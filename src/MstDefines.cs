/*
 * Loads the shared definitions master as raw JsonData and builds each MstDefines row from it by
 * hand. The name tables come from objects with numeric keys or from arrays, and the switches come
 * from true/false or 0/1. Any field missing from a row gets an empty table, false or 0.
 */
using System;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// 共通定義マスター (Json/LoadJsons_MstDefines.txt). The rows hold name tables keyed by number,
/// which LitJson cannot map onto int-keyed dictionaries, so each row is built from its JsonData.
/// </summary>
public class LoadJsons_MstDefines : ILoadJsonUserDefault<MstDefines>
{
	public override void Load(){
		// The type is read as plain JsonData so that setParams can build the rows itself.
		Load<JsonData, LoadJsonsPlaneType>(getApiName());
	}

	public override void setParams<Tresult>(Tresult val){
		var json = val as JsonData;
		// A JSON array becomes one MstDefines per element. Any other value goes to the base
		// handling unchanged.
		if(json != null){
			var rows = new List<MstDefines>();
			for(int i = 0; i < json.Count; i++){
				rows.Add(new MstDefines(json[i]));
			}
			base.setParams<MstDefines[]>(rows.ToArray());
			return;
		}
		base.setParams<Tresult>(val);
	}
}

/// <summary>
/// Names and switches shared by every screen; row "0" is the common one (MstDefinesGetter).
/// </summary>
[Serializable]
public class MstDefines : ISetting
{
	public enum eElement { NONE = 0, FIRE, WIND, WATER, }
	public enum eAtktype { NONE = 0, FIST, SLAP, FLAME, FREEZE, SPARK, }
	/// <summary>Race class numbers, compared with the int chara_race of the masters.</summary>
	public static class eRaceClassType
	{
		public const int MK = 5;	// ChrDefine.eRace.MASK
	}

	public Dictionary<int, string> rare = new Dictionary<int, string>();
	public Dictionary<int, string> rare_sprite = new Dictionary<int, string>();
	public Dictionary<int, string> race = new Dictionary<int, string>();
	public Dictionary<int, string> attacktype = new Dictionary<int, string>();
	public Dictionary<int, string> attacktype_sprite = new Dictionary<int, string>();
	public Dictionary<int, string> attribute_sprite = new Dictionary<int, string>();
	public Dictionary<int, string> card_type_sprite = new Dictionary<int, string>();
	public Dictionary<int, string> tactics_name = new Dictionary<int, string>();
	public Dictionary<int, string> pvp23_campaign = new Dictionary<int, string>();
	public Dictionary<int, long> awake_coef = new Dictionary<int, long>();
	public Dictionary<string, string> card_info = new Dictionary<string, string>();
	public Dictionary<string, string> param_name = new Dictionary<string, string>();
	public Dictionary<string, string> team_name = new Dictionary<string, string>();
	public Dictionary<string, string> friend_sort_button = new Dictionary<string, string>();
	public bool automode_enable;
	public bool debug_dip_enable;
	public bool friend_invite_enable;
	public bool review_bool;
	public bool pvp23_close_bool;
	public bool pvp24_close_bool;
	public bool pvp24_ranking_bool;
	public bool pvp24_stackpoint_flag;
	public bool shop_history_tab_hide;
	public int event_begin_chapter;

	public MstDefines(){}

	public MstDefines(JsonData v)
	{
		// A row without an index key keeps index null.
		index = has(v, "index") ? v["index"].ToString() : null;
		rare = intTable(v, "rare");
		rare_sprite = intTable(v, "rare_sprite");
		race = intTable(v, "race");
		attacktype = intTable(v, "attacktype");
		attacktype_sprite = intTable(v, "attacktype_sprite");
		attribute_sprite = intTable(v, "attribute_sprite");
		card_type_sprite = intTable(v, "card_type_sprite");
		tactics_name = intTable(v, "tactics_name");
		pvp23_campaign = intTable(v, "pvp23_campaign");
		foreach(var item in intTable(v, "awake_coef")){
			// Each coefficient must be a whole number that fits a long; otherwise long.Parse
			// throws and loading stops.
			awake_coef[item.Key] = long.Parse(item.Value);
		}
		card_info = table(v, "card_info");
		param_name = table(v, "param_name");
		team_name = table(v, "team_name");
		friend_sort_button = table(v, "friend_sort_button");
		automode_enable = flag(v, "automode_enable");
		debug_dip_enable = flag(v, "debug_dip_enable");
		friend_invite_enable = flag(v, "friend_invite_enable");
		review_bool = flag(v, "review_bool");
		pvp23_close_bool = flag(v, "pvp23_close_bool");
		pvp24_close_bool = flag(v, "pvp24_close_bool");
		pvp24_ranking_bool = flag(v, "pvp24_ranking_bool");
		pvp24_stackpoint_flag = flag(v, "pvp24_stackpoint_flag");
		shop_history_tab_hide = flag(v, "shop_history_tab_hide");
		// A missing value gives 0, while a present value that is not an int throws.
		event_begin_chapter = has(v, "event_begin_chapter") ? int.Parse(v["event_begin_chapter"].ToString()) : 0;
	}

	/// <summary>
	/// The key must exist on an object and hold a non-null value.
	/// </summary>
	static bool has(JsonData v, string key){ return v.IsObject && v.Keys.Contains(key) && v[key] != null; }

	/// <summary>A boolean written as true/false or as 0/1.</summary>
	static bool flag(JsonData v, string key){
		if(!has(v, key)){ return false; }
		var s = v[key].ToString();
		// Only "1" or "true" in any case counts as true; "0", "false" and any other text are
		// false.
		return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
	}

	static Dictionary<string, string> table(JsonData v, string key){
		var rtn = new Dictionary<string, string>();
		// Values are turned into text, and a non-object value gives an empty table.
		if(has(v, key) && v[key].IsObject){
			foreach(var k in v[key].Keys){
				rtn[k] = v[key][k].ToString();
			}
		}
		return rtn;
	}

	/// <summary>An object keyed by numbers, or an array keyed by position.</summary>
	static Dictionary<int, string> intTable(JsonData v, string key){
		var rtn = new Dictionary<int, string>();
		if(has(v, key) && v[key].IsArray){
			for(int i = 0; i < v[key].Count; i++){
				rtn[i] = v[key][i].ToString();
			}
		}
		// For an array value table returns nothing, so only one of the two loops ever fills rtn.
		foreach(var item in table(v, key)){
			rtn[int.Parse(item.Key)] = item.Value;
		}
		return rtn;
	}
}
