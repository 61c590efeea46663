/*
 * Previous-month neighbor ranking data: the user's nickname, points and rank beside a
 * PvpRankingData array, with a calculation date but no ranking id or open flag.
 */
using UnityEngine;
using LitJson;

public class JsonData_GetPvpRankingListNeighborPreMonth : JsonData { };

/// <summary>
/// PVPランキング近傍前月リストデータ
/// </summary>

[System.Serializable]
public class PvpRankingListNeighborPreMonth : ISetting
{
	public MyDateTime rankingCalculatedDate { get; set; }
	public string userNickname { get; set; }
	public int userRankingPoint { get; set; }
	public int userRank { get; set; }
	public PvpRankingData[] rankingList { get; set; }
}
