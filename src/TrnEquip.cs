using System.Collections.Generic;

using LitJson;

public class JsonData_TrnEquip : JsonData
{
}

/// <summary>
/// One equipment (quinque / mask) the player owns (inventory row from the server), keyed by index.
/// </summary>
[System.Serializable]
public class TrnEquip : ISetting
{
	/// <summary>One part of a mask: whether its release succeeded.</summary>
	[System.Serializable]
	public class MaskParts
	{
		public int successType { get; set; }
	}

	public int userEquipId { get; set; }
	public string equipId { get; set; }
	public string mstId { get; set; }
	public int level { get; set; }
	public int exp { get; set; }
	public int limitbreakCount { get; set; }
	public int maxLimitbreakCount { get; set; }
	public int awakeCount { get; set; }
	/// <summary>Same value as awakeCount.</summary>
	public int awkCount { get { return awakeCount; } set { awakeCount = value; } }
	public int hitPoint { get; set; }
	public int attack { get; set; }
	public int speed { get; set; }
	public string active_s_id { get; set; }
	public int active_s_lv { get; set; }
	public int price { get; set; }
	public bool locked { get; set; }
	/// <summary>Kept out of automatic combining (as TrnMonster.autoCombineLock).</summary>
	public bool autoCombineLock { get; set; }
	public bool isNew { get; set; }
	public string passive_s_id { get; set; }
	/// <summary>What the awakenings add to hit points, attack and speed.</summary>
	public int awkLife { get; set; }
	public int awkAttack { get; set; }
	public int awkSpeed { get; set; }
	/// <summary>Release state of each mask part.</summary>
	public MaskParts[] partsList { get; set; }
	/// <summary>Values the three mask parts add through awakening.</summary>
	public int mask_awk_hp_1 { get; set; }
	public int mask_awk_hp_2 { get; set; }
	public int mask_awk_hp_3 { get; set; }
	public int mask_awk_atk_1 { get; set; }
	public int mask_awk_atk_2 { get; set; }
	public int mask_awk_atk_3 { get; set; }
	public int mask_awk_speed_1 { get; set; }
	public int mask_awk_speed_2 { get; set; }
	public int mask_awk_speed_3 { get; set; }
	/// <summary>Values the three mask parts add once released.</summary>
	public int mask_add_hp_1 { get; set; }
	public int mask_add_hp_2 { get; set; }
	public int mask_add_hp_3 { get; set; }
	public int mask_add_atk_1 { get; set; }
	public int mask_add_atk_2 { get; set; }
	public int mask_add_atk_3 { get; set; }
	public int mask_add_speed_1 { get; set; }
	public int mask_add_speed_2 { get; set; }
	public int mask_add_speed_3 { get; set; }

	/// <summary>Hit points the mask gives the monster wearing it: its own plus its released parts.</summary>
	public int GetMaskTotalHitpoint(MstMonster mst){ return hitPoint + partsTotal(mask_add_hp_1, mask_add_hp_2, mask_add_hp_3); }
	/// <summary>Attack the mask gives the monster wearing it: its own plus its released parts.</summary>
	public int GetMaskTotalAttack(MstMonster mst){ return attack + partsTotal(mask_add_atk_1, mask_add_atk_2, mask_add_atk_3); }
	/// <summary>Speed the mask gives the monster wearing it: its own plus its released parts.</summary>
	public int GetMaskTotalSpeed(MstMonster mst){ return speed + partsTotal(mask_add_speed_1, mask_add_speed_2, mask_add_speed_3); }

	/// <summary>Sum of the part values whose release level the mask has reached.</summary>
	int partsTotal(int part1Value, int part2Value, int part3Value){
		var mst = WeaponDataGetter.GetWeaponData(mstId);
		if(mst == null){ return 0; }
		return (level >= mst.parts_release_level_1 ? part1Value : 0)
			+ (level >= mst.parts_release_level_2 ? part2Value : 0)
			+ (level >= mst.parts_release_level_3 ? part3Value : 0);
	}
}

/// <summary>
/// 所持装備一覧 (API TrnEquip)
/// </summary>
public class LoadJsons_TrnEquip : ILoadJsonUserNlib<JsonData_TrnEquip, TrnEquip>
{
	public override string getMyApiName(){ return ApiTarget.Name.TrnEquip.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
