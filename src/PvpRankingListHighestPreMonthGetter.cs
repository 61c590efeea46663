/*
 * Returns the first PvpRankingListHighestPreMonth value yielded by GetAll from the ISettingGetter
 * base, or null when GetAll or its Values is null or has no entries.
 */
using UnityEngine;

/// <summary>
/// PVPランキング前月トップ100リストデータGetter
/// </summary>

public class PvpRankingListHighestPreMonthGetter : ISettingGetter<JsonData_GetPvpRankingListHighestPreMonth, PvpRankingListHighestPreMonth>
{
    /// PVPランキング前月トップ100リストデータ取得
	public static PvpRankingListHighestPreMonth GetData()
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
