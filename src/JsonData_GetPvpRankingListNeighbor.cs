/*
 * Neighbor ranking data: the current list's header fields, plus the user's own nickname, points
 * and rank, held apart from the PvpRankingData entries.
 */
using UnityEngine;
using LitJson;

public class JsonData_GetPvpRankingListNeighbor : JsonData { };

/// <summary>
/// PVPランキング近傍リストデータ
/// </summary>

[System.Serializable]
public class PvpRankingListNeighbor : ISetting
{
    public int currentRankingId { get; set; }
    public bool rankingOpenFlag { get; set; }
    public MyDateTime rankingCalculatedDate { get; set; }
    public string userNickname { get; set; }
    public int userRankingPoint { get; set; }
    public int userRank { get; set; }
    public PvpRankingData[] rankingList { get; set; }
}
