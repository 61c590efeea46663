using System.Collections.Generic;

/// <summary>
/// PVPサバイバルトップ取得 (API GetPvpSurvivalTop): the month's ranking points and rank, the deadline, the boss gauge and an arrived boss, and the prize dialogs.
/// </summary>
public class LoadJsons_GetPvpSurvivalTop : ILoadJsonUserNlib<JsonData_GetPvpSurvivalTop, PvpSurvivalTop>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetPvpSurvivalTop.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
