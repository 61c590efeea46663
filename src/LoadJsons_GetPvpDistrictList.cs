using System.Collections.Generic;

/// <summary>
/// PVP地区リスト取得 (API GetPvpDistrictList): the districts of the map with the player's progress, BP, the district timer and the suppression and boss arrival dialogs; the PvP menu adds it each time the map opens.
/// </summary>
public class LoadJsons_GetPvpDistrictList : ILoadJsonUserNlib<JsonData_GetPvpDistrictList, PvpDistrictList>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetPvpDistrictList.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
