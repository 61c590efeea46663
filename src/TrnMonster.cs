using LitJson;

public class JsonData_TrnMonster : JsonData {
	/// <summary>Every card of the player, keyed by index.</summary>
	public static System.Collections.Generic.Dictionary<string, TrnMonster> GetAll(){ return ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll(); }
}

/// <summary>
/// Loads TrnMonster records through the shared settings reader.
/// </summary>
public class TrnMonsterGetter : ISettingGetter<JsonData_TrnMonster,TrnMonster>
{
}

/// <summary>
/// One monster card the player owns (inventory row from the server), keyed by index.
/// </summary>
[System.Serializable]
public class TrnMonster : ISetting
{
	public int userInventoryId { get; set; }
	public int inventoryId { get; set; }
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
	public int speedMax { get; set; }
	/// <summary>What the awakenings add to hit points, attack and speed.</summary>
	public int awkLife { get; set; }
	public int awkAttack { get; set; }
	public int awkSpeed { get; set; }
	/// <summary>Deck cost of the card.</summary>
	public int cost_point { get; set; }
	public int chara_element { get; set; }
	public string skillId { get; set; }
	public int skillLevel { get; set; }
	string activeSkill, leaderSkill;
	/// <summary>The card's skills; a card the client makes from its master (a drawn card, a prize) has the master's at level 1, as a new card of the server.</summary>
	public string active_s_id { get { return activeSkill ?? (master() != null ? master().chara_sp_s_id : null); } set { activeSkill = value; } }
	public int active_s_lv { get; set; } = 1;
	public string leader_s_id
	{
		get
		{
			string leader = leaderSkill ?? (master() != null ? master().chara_leader_s_id : null);
			return string.IsNullOrEmpty(leader) || leader == "0" ? "Ldr_skl_None" : leader;
		}
		set { leaderSkill = value; }
	}
	public int weaponType { get; set; }
	public int weaponType2 { get; set; }
	public int price { get; set; }
	public bool locked { get; set; }
	public bool autoCombineLock { get; set; }
	public bool isNew { get; set; }

	MstMonster master()
	{
		MstMonster mst;
		return mstId != null && ISettingGetter<JsonData, MstMonster>.GetAll().TryGetValue(mstId, out mst) ? mst : null;
	}
}

/// <summary>
/// 所持キャラクター一覧 (API TrnMonster)
/// </summary>
public class LoadJsons_TrnMonster : ILoadJsonUserNlib<JsonData_TrnMonster, TrnMonster>
{
	public override string getMyApiName(){ return ApiTarget.Name.TrnMonster.ToString(); }
	protected override System.Collections.Generic.Dictionary<string, object> getNlibPostParameter(){ return new System.Collections.Generic.Dictionary<string, object>(); }
}
