/*
 * Builds the request for the FixPvpSurvivalBossArrival API and defines the record it reads back.
 * The caller sets the send_ fields, and getNlibPostParameter turns them into a post dictionary. It
 * leaves out each value that fails its range or length check, so unchanged defaults (0 and empty
 * strings) are never posted. FixPvpSurvivalBossArrivalResult mirrors the returned record, and
 * FixPvpSurvivalBossArrivalGetter hands back the first such record from the ISettingGetter store.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class JsonData_FixPvpSurvivalBossArrival : JsonData
{
} 

public class LoadJsons_FixPvpSurvivalBossArrival : ILoadJsonUserNlib<JsonData_FixPvpSurvivalBossArrival,FixPvpSurvivalBossArrivalResult>
{
	public int send_part_id = 0;
	public int send_quest_id = 0;
    public int send_type = 0;
    public int send_boss_hp = 0;
    public string send_arrived_date = string.Empty;
    public string send_arrival_end_date = string.Empty;
	/// <summary>
	/// Only the length of this template is used, 14 characters, and it is the sole format check on
	/// the two date strings; the letters are never compared with the values.
	/// </summary>
	static string tmpstr = "YYYYmmddHHiiss";
	int datelength = tmpstr.Length;
	public override string getMyApiName() {return ApiTarget.Name.FixPvpSurvivalBossArrival.ToString();}
	protected override Dictionary<string,object> getNlibPostParameter()
	{
		var post_data = new Dictionary<string, object>();
		// Zero or negative IDs are treated as unset and omitted from the post rather than sent.
		if(0 < this.send_part_id){
			post_data.Add("part_id", this.send_part_id);
		}
		if(0 < this.send_quest_id){
			post_data.Add("quest_id", this.send_quest_id);
		}
		// Only types 1 to 5 are posted; for example, 0 and 6 are both dropped.
		if(0 < this.send_type && this.send_type < 6){
			post_data.Add("type", this.send_type);
		}
		// A positive HP or exactly -1 is posted; 0 and any other negative value, such as -2, are
		// omitted.
		if(0 < this.send_boss_hp || this.send_boss_hp == -1){
			post_data.Add("boss_hp", this.send_boss_hp);
		}
		// A 14-character string is posted as given; null, empty, 13-character or 15-character
		// strings are dropped without any error.
		if(!String.IsNullOrEmpty(this.send_arrived_date) && this.send_arrived_date.Length == datelength){
			post_data.Add("arrived_date", this.send_arrived_date);
		}
		if(!String.IsNullOrEmpty(this.send_arrival_end_date) && this.send_arrival_end_date.Length == datelength){
			post_data.Add("arrival_end_date", this.send_arrival_end_date);
		}
		return post_data;
	}
}


/// <summary>
/// フィックスPVP討伐開始
/// </summary>
[Serializable]
public class FixPvpSurvivalBossArrivalResult : ISetting
{
    /// <summary>
    /// ゲームプレイヤーID
    /// </summary>
    public string gameuser_id { get; set; }

    /// <summary>
    /// 討伐ランキングID
    /// </summary>
    public int ranking_id { get; set; }

	/// <summary>
    /// パートID
    /// </summary>
    public int part_id { get; set; }

    /// <summary>
    /// クエストID
    /// </summary>
    public int quest_id { get; set; }

	/// <summary>
	/// 吸収区分	
	/// </summary>
	public int type{ get; set; }

    /// <summary>PVP討伐敵Hp</summary>
    public int boss_hp { get; set; }

    /// <summary>討伐数カウント</summary>
    public int try_count { get; set; }

    /// <summary>
    /// 討伐開始年月日時
    /// </summary>
    public MyDateTime arrived_date { get; set; }

    /// <summary>
    /// 討伐完了予定年月日時
    /// </summary>
    public MyDateTime arrival_end_date { get; set; }
};





public class FixPvpSurvivalBossArrivalGetter : ISettingGetter<JsonData_FixPvpSurvivalBossArrival,FixPvpSurvivalBossArrivalResult>
{
	public static FixPvpSurvivalBossArrivalResult GetData()
	{
		var resultAPI = ISettingGetter<JsonData_FixPvpSurvivalBossArrival,FixPvpSurvivalBossArrivalResult>.GetAll();
		// Returns whichever record the dictionary enumerates first, and null when the store, its
		// Values or the dictionary itself is empty.
		if(resultAPI != null && resultAPI.Values != null) {
			foreach(var d in resultAPI.Values)
				return d;
		}
		return null;
	}
}
