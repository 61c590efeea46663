using System;
using System.Collections.Generic;

using LitJson;

public class JsonData_GetPointStatus : JsonData {}

/// <summary>
/// The player's stones (free and paid) and how many rows the stone histories hold.
/// </summary>
[Serializable]
public class PointStatus : ISetting
{
	public int RestPointFree { get; set; }
	public int RestPointPaid { get; set; }
	public int RowCountPointGetPaid { get; set; }
	public int RowCountPointUsed { get; set; }
}

public class PointStatusGetter : ISettingGetter<JsonData_GetPointStatus, PointStatus>
{
	/// <summary>The loaded status, or null before it has loaded.</summary>
	public static PointStatus GetData()
	{
		foreach(var item in GetAll().Values){
			return item;
		}
		return null;
	}
}

/// <summary>
/// 石の所持状況 (API GetPointStatus)
/// </summary>
public class LoadJsons_GetPointStatus : ILoadJsonUserNlib<JsonData_GetPointStatus, PointStatus>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetPointStatus.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
