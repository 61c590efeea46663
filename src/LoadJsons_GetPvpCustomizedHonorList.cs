/*
 * Calls GetPvpCustomizedHonorList with no parameters and holds its rows as PvpCustomixedHonorList.
 */
using System.Collections.Generic;

/// <summary>
/// カスタマイズ称号取得 (API GetPvpCustomizedHonorList)
/// </summary>
public class LoadJsons_GetPvpCustomizedHonorList : ILoadJsonUserNlib<JsonData_GetPvpCustomizedHonorList, PvpCustomixedHonorList>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetPvpCustomizedHonorList.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
