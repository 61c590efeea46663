/*
 * Declares an empty JSON container, a record holding an array of honor IDs, and a getter returning
 * the first stored record.
 */
using UnityEngine;
using LitJson;
using System;

public class JsonData_GetPvpCustomizedHonorList : JsonData
{
}


/// <summary>
/// プレイヤーカスタマイズ称号リスト
/// </summary>
[Serializable]
public class PvpCustomixedHonorList : ISetting
{
	/// <summary>
	/// カスタマイズ称号情報
	/// </summary>
	public int[] honorIdList { get; set; }
};

public class PvpCustomizedHonorListGetter : ISettingGetter<JsonData_GetPvpCustomizedHonorList,PvpCustomixedHonorList>
{
    public static PvpCustomixedHonorList GetCustomizedHonorList()
    {
		var resultAPI = ISettingGetter<JsonData_GetPvpCustomizedHonorList,PvpCustomixedHonorList>.GetAll();
        // Only the dictionary itself is null-checked here; an empty dictionary falls through the
        // loop and yields null.
        if (resultAPI != null)
        {
			foreach(var d in resultAPI.Values)
                return d;
        }
        return null;
    }
}
