/*
 * Returns the first PvpRankingRewardList value yielded by GetAll from the ISettingGetter base, or
 * null when GetAll or its Values is null or empty.
 */
using UnityEngine;

/// <summary>
/// PVPランキング報酬リストデータGetter
/// </summary>

public class PvpRankingRewardListGetter : ISettingGetter<JsonData_GetPvpRankingRewardList, PvpRankingRewardList>
{
	//PVPランキング報酬リストデータ取得
    public static PvpRankingRewardList GetData()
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
