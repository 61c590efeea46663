using System;
using System.Collections.Generic;
using System.Linq;

using LitJson;

public class JsonData_GetPointGetHistoryList : JsonData {}

/// <summary>
/// A purchase of paid stones: when, which product, the stones it gave and its price.
/// </summary>
[Serializable]
public class PointGetHistoryList : ISetting
{
	public string date { get; set; }
	public string productName { get; set; }
	public int paidPoint { get; set; }
	public int price { get; set; }
}

public class PointGetHistoryListGetter : ISettingGetter<JsonData_GetPointGetHistoryList, PointGetHistoryList>
{
	/// <summary>The rows of the loaded page, in the server's order; null when it holds none.</summary>
	public static List<PointGetHistoryList> GetDataList()
	{
		return GetAll().Count == 0 ? null : GetAll().Values.ToList();
	}
}

/// <summary>
/// 有償石の購入履歴 (API GetPointGetHistoryList): limit rows from row offset.
/// </summary>
public class LoadJsons_GetPointGetHistoryList : ILoadJsonUserNlib<JsonData_GetPointGetHistoryList, PointGetHistoryList>
{
	public int offset;
	public int limit;

	public override string getMyApiName(){ return ApiTarget.Name.GetPointGetHistoryList.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("offset", offset);
		param.Add("limit", limit);
		return param;
	}
}
