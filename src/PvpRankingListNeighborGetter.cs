/*
 * Returns the first PvpRankingListNeighbor value yielded by GetAll from the ISettingGetter base,
 * or null when GetAll or its Values is null or empty.
 */
using UnityEngine;

/// <summary>
/// PVPランキング近傍リストデータGetter
/// </summary>

public class PvpRankingListNeighborGetter : ISettingGetter<JsonData_GetPvpRankingListNeighbor, PvpRankingListNeighbor>
{
    /// PVPランキング近傍リストデータ取得
    public static PvpRankingListNeighbor GetData()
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
