/*
 * Previous-month top ranking data: a calculation date and PvpRankingData entries, without the
 * ranking id and open flag of the current list.
 */
using UnityEngine;
using LitJson;

public class JsonData_GetPvpRankingListHighestPreMonth : JsonData { };

/// <summary>
/// PVPランキング前月トップ100リストデータ
/// </summary>

[System.Serializable]
public class PvpRankingListHighestPreMonth : ISetting
{
	public MyDateTime rankingCalculatedDate { get; set; }
	public PvpRankingData[] rankingList { get; set; }
}
