/*
 * Builds the request for the FixPvpSurvivalProgress API and defines the progress record it
 * returns. getNlibPostParameter applies no checks, so difficulty_point and boss_arrival_percent
 * are posted on every call, with untouched defaults going out as 0. FixPvpSurvivalProgressGetter
 * returns the first stored result, or null when nothing is stored.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class JsonData_FixPvpSurvivalProgress : JsonData
{
}

public class LoadJsons_FixPvpSurvivalProgress : ILoadJsonUserNlib<JsonData_FixPvpSurvivalProgress,FixPvpSurvivalProgressResult>
{
	public float send_difficulty = 0;
	public float send_arrival_percent = 0;
	public override string getMyApiName() {return ApiTarget.Name.FixPvpSurvivalProgress.ToString();}
	protected override Dictionary<string,object> getNlibPostParameter()
	{
		var post_data = new Dictionary<string, object>();
			// Both floats are added unconditionally; the post always has exactly these two keys.
			post_data.Add("difficulty_point", this.send_difficulty);
		post_data.Add("boss_arrival_percent", this.send_arrival_percent);
		return post_data;
	}
}

/// <summary>
/// フィックスPVP討伐進捗状況
/// </summary>
[Serializable]
public class FixPvpSurvivalProgressResult : ISetting
{
	/// <summary>
	/// ゲームプレイヤーID
	/// </summary>
	public string gameuser_id{ get; set; }

	/// <summary>
	/// 討伐ランキングID
	/// </summary>
	public int ranking_id{ get; set; }

	/// <summary>
	/// 勝率低下ポイント
	/// </summary>
	public float difficulty_point{ get; set; }

	/// <summary>
	/// PVP討伐状況残量
	/// </summary>
	public float boss_arrival_percent{ get; set; }

	/// <summary>
	/// PVP討伐完了後%チェック最終日
	/// </summary>
	public MyDateTime percent_last_downed_date { get; set; }
}

public class FixPvpSurvivalProgressGetter : ISettingGetter<JsonData_FixPvpSurvivalProgress,FixPvpSurvivalProgressResult>
{
	/// <summary>
	/// Takes the first value the dictionary enumerates, which is only meaningful when a single
	/// progress record is stored; null comes back if GetAll or Values is null or the dictionary is
	/// empty.
	/// </summary>
	public static FixPvpSurvivalProgressResult GetData()
	{
		var resultAPI = ISettingGetter<JsonData_FixPvpSurvivalProgress,FixPvpSurvivalProgressResult>.GetAll();
		if(resultAPI != null && resultAPI.Values != null) {
			foreach(var d in resultAPI.Values)
				return d;
		}
		return null;
	}
}
