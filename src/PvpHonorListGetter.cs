/*
 * Flattens the honor list records from GetAll into lists of honor ids: one list keeps only entries
 * whose has flag is true, and the other keeps every entry. Both methods walk every record and
 * every entry in enumeration order and keep duplicate ids. Each returns an empty list, never null,
 * when GetAll returns null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PVP称号リストデータGetter
/// </summary>

public class PvpHonorListGetter : ISettingGetter<JsonData_GetPvpHonorList, PvpHonorList>
{
    /// <summary>
    /// 所持称号リスト取得
    /// </summary>
    public static List<int> GetHasHonorList()
    {
        var all = GetAll();

        List<int> hasHonorList = new List<int>();

        if(all != null)
        {
            foreach (var instance in all)
                foreach (var honor in instance.Value.list)
                    if (honor.has)
                        hasHonorList.Add(honor.honorId);
        }

        return hasHonorList;
    }

	/// <summary>
	/// 全ての称号リストを取得（所持しているか否かに関わらず）
	/// </summary>
	public static List<int> GetHasHonorListAll()
	{
        var all = GetAll();
		List<int> hasHonorList = new List<int>();

        if(all != null)
        {
            foreach (var instance in all)
                foreach (var honor in instance.Value.list)
                    hasHonorList.Add(honor.honorId);
        }

        return hasHonorList;
	}
}
