using System.Collections.Generic;

/// <summary>
/// PVP地区ライバル取得 (API GetPvpDistrictRivals): the rivals (and a rival's helper) of the district the player is taking.
/// </summary>
public class LoadJsons_GetPvpDistrictRivals : ILoadJsonUserNlib<JsonData_GetPvpDistrictRivals, PvpDistrictRivals>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetPvpDistrictRivals.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
