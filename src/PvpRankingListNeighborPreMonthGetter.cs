/*
 * Returns the first PvpRankingListNeighborPreMonth value yielded by GetAll from the ISettingGetter
 * base, or null when GetAll or its Values is null or has no entries.
 */
using UnityEngine;

/// <summary>
/// PVPランキング近傍前月リストデータGetter
/// </summary>

public class PvpRankingListNeighborPreMonthGetter : ISettingGetter<JsonData_GetPvpRankingListNeighborPreMonth, PvpRankingListNeighborPreMonth>
{
    /// PVPランキング近傍前月リストデータ取得
    public static PvpRankingListNeighborPreMonth GetData()
    {
        var all = GetAll();
        if(all != null && all.Values != null)
        {
            foreach (var e in all.Values)
                return e;//先頭データのみ取得
        }
		return null;
	}
}
