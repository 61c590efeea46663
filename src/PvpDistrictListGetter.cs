/*
 * Returns the first PvpDistrictList value yielded by GetAll from the ISettingGetter base, or null
 * when GetAll or its Values is null or empty.
 */
using UnityEngine;

/// <summary>
/// PVP地区リストデータGetter
/// </summary>

public class PvpDistrictListGetter : ISettingGetter<JsonData_GetPvpDistrictList, PvpDistrictList>
{

	/// PVP地区リストデータ取得
    public static PvpDistrictList GetData()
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
