using System.Collections.Generic;

/// <summary>
/// 強敵見送り (API CancelPvpSurvivalBossBattle): the player lets the boss that has arrived go; the
/// survival top is loaded again after it.
/// </summary>
public class LoadJsons_CancelPvpSurvivalBossBattle : ILoadJsonUserNlib<JsonData_CancelPvpSurvivalBossBattle, JsonData_CancelPvpSurvivalBossBattle>
{
	public override string getMyApiName(){ return ApiTarget.Name.CancelPvpSurvivalBossBattle.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
