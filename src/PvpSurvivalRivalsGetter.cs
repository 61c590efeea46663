/*
 * Returns the first PvpSurvivalRivals value yielded by GetAll from the ISettingGetter base, or
 * null when GetAll or its Values is null or empty.
 */
using UnityEngine;

/// <summary>
/// PVPサバイバルライバルデータGetter
/// </summary>

public class PvpSurvivalRivalsGetter : ISettingGetter<JsonData_GetPvpSurvivalRivals, PvpSurvivalRivals>
{
	/// PVPサバイバルライバルデータ取得
    public static PvpSurvivalRivals GetData()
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
