using System;
using System.Collections.Generic;
using LitJson;

public class JsonData_GetNavicharaList : JsonData {}

/// <summary>
/// The navigator characters the player has (API GetNavicharaList): one row with the list.
/// </summary>
[Serializable]
public class NavicharaList : ISetting
{
	public NavicharaTrn[] list { get; set; }
}

/// <summary>
/// 相棒ナビ一覧 (API GetNavicharaList)
/// </summary>
public class LoadJsons_GetNavicharaList : ILoadJsonUserNlib<JsonData_GetNavicharaList, NavicharaList>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetNavicharaList.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}

public class NavicharaListGetter : ISettingGetter<JsonData_GetNavicharaList, NavicharaList>
{
	/// <summary>The navigator characters of the first row, or null while none is loaded.</summary>
	public static List<NavicharaTrn> GetNavicharaList()
	{
		foreach (var d in GetAll().Values)
		{
			return new List<NavicharaTrn>(d.list ?? new NavicharaTrn[0]);
		}
		return null;
	}
}
