/*
 * Returns the first PvpDistrictRivals value yielded by GetAll from the ISettingGetter base, or
 * null when GetAll or its Values is null or empty.
 */
using UnityEngine;

/// <summary>
/// PVP地区ライバルデータGetter
/// </summary>

public class PvpDistrictRivalsGetter : ISettingGetter<JsonData_GetPvpDistrictRivals, PvpDistrictRivals>
{
    /// PVP地区ライバルデータ取得
    public static PvpDistrictRivals GetData()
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
