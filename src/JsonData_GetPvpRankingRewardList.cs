/*
 * Shapes for the ranking reward list data: PvpRankingRewardList holds one array of rank-range
 * rewards and two arrays of point-threshold rewards, monthly and total, which share the
 * PvpRewadPointData type. Each rank entry bounds its range with upperRank and lowerRank. Entries
 * of either kind carry a PresentData array.
 */
using UnityEngine;
using LitJson;

public class JsonData_GetPvpRankingRewardList : JsonData { };

/// <summary>
/// PVPランキング報酬リストデータ
/// </summary>

[System.Serializable]
public class PvpRankingRewardList : ISetting
{
    /// <summary>ランキング順位報酬リスト</summary>
    public PvpRewadRankData[] rewardRankList { get; set; }
    /// <summary>獲得ポイント報酬リスト（月）</summary>
    public PvpRewadPointData[] rewardMonthlyRpList { get; set; }
    /// <summary>獲得ポイント報酬リスト（累計）</summary>
    public PvpRewadPointData[] rewardTotalRpList { get; set; }
}

/// <summary>
/// 順位報酬情報
/// </summary>
[System.Serializable]
public class PvpRewadRankData
{
    /// <summary>順位上限</summary>
    public int upperRank { get; set; }
    /// <summary>順位下限</summary>
    public int lowerRank { get; set; }
    /// <summary>報酬</summary>
    public PresentData[] reward { get; set; }

}

/// <summary>
/// 獲得ポイント報酬情報
/// </summary>
[System.Serializable]
public class PvpRewadPointData
{
    /// <summary>ポイント</summary>
    public int achievePoint { get; set; }
    /// <summary>報酬</summary>
    public PresentData[] reward { get; set; }

}
