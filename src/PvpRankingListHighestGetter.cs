/*
 * Returns the first PvpRankingListHighest value yielded by GetAll from the ISettingGetter base, or
 * null when GetAll or its Values is null or empty.
 */
using UnityEngine;

/// <summary>
/// PVPランキングトップ100リストデータGetter
/// </summary>

public class PvpRankingListHighestGetter : ISettingGetter<JsonData_GetPvpRankingListHighest, PvpRankingListHighest>
{
    /// PVPランキングトップ100リストデータ取得
	public static PvpRankingListHighest GetData()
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
