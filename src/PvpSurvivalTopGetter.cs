/*
 * Returns the first PvpSurvivalTop value yielded by GetAll from the ISettingGetter base, or null
 * when GetAll or its Values is null or empty.
 */
using UnityEngine;

/// <summary>
/// PVPサバイバルトップデータGetter
/// </summary>

public class PvpSurvivalTopGetter : ISettingGetter<JsonData_GetPvpSurvivalTop, PvpSurvivalTop>
{
    /// PVPサバイバルトップデータ取得
    public static PvpSurvivalTop GetData()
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
