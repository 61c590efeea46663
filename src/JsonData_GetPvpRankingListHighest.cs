/*
 * Shapes for the top ranking list data: PvpRankingListHighest carries a ranking id, an open flag,
 * a calculation date and an array of PvpRankingData. PvpRankingData is declared here and reused by
 * both neighbor list types and the previous-month top list.
 */
using UnityEngine;
using LitJson;

public class JsonData_GetPvpRankingListHighest : JsonData { };

/// <summary>
/// PVPランキングトップ100リストデータ
/// </summary>

[System.Serializable]
public class PvpRankingListHighest : ISetting
{
    public int currentRankingId { get; set; }
    public bool rankingOpenFlag { get; set; }
    public MyDateTime rankingCalculatedDate { get; set; }
    public PvpRankingData[] rankingList { get; set; }
}

/// <summary>
/// PvPランキングデータ
/// </summary>
[System.Serializable]
public class PvpRankingData
{
    /// <summary>プレイヤーID</summary>
    public string gameuserId { get; set; }
    /// <summary>プレイヤー名</summary>
    public string nickname { get; set; }
    /// <summary>RankingPoint</summary>
    public int rankingPoint { get; set; }
    /// <summary>ランキング順位</summary>
    public int rank { get; set; }
    /// <summary>称号IDリスト</summary>
    public int[] honorIdList { get; set; }
    /// <summary>リーダーキャラ在庫ID</summary>
    public string leaderInventoryId { get; set; }

}
