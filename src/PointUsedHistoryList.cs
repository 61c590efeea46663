using System;
using System.Collections.Generic;
using System.Linq;

using LitJson;

public class JsonData_GetPointUsedHistoryList : JsonData {}

/// <summary>
/// A use of stones: when, on what, and how many paid and free stones it took.
/// </summary>
[Serializable]
public class PointUsedHistoryList : ISetting
{
	public string date { get; set; }
	public string itemName { get; set; }
	public int paidPoint { get; set; }
	public int freePoint { get; set; }
}

public class PointUsedHistoryListGetter : ISettingGetter<JsonData_GetPointUsedHistoryList, PointUsedHistoryList>
{
	/// <summary>The rows of the loaded page, in the server's order.</summary>
	public static List<PointUsedHistoryList> GetDataList()
	{
		return GetAll().Values.ToList();
	}
}

/// <summary>
/// 石の使用履歴 (API GetPointUsedHistoryList): limit rows from row offset.
/// </summary>
public class LoadJsons_GetPointUsedHistoryList : ILoadJsonUserNlib<JsonData_GetPointUsedHistoryList, PointUsedHistoryList>
{
	public int offset;
	public int limit;

	public override string getMyApiName(){ return ApiTarget.Name.GetPointUsedHistoryList.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("offset", offset);
		param.Add("limit", limit);
		return param;
	}
}
