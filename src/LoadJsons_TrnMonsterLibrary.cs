/*
 * Calls TrnMonsterLibrary with no parameters and holds its rows as TrnMonsterLibrary.
 */
using System.Collections.Generic;

/// <summary>
/// キャラクター図鑑 (API TrnMonsterLibrary)
/// </summary>
public class LoadJsons_TrnMonsterLibrary : ILoadJsonUserNlib<JsonData_TrnMonsterLibrary, TrnMonsterLibrary>
{
	public override string getMyApiName(){ return ApiTarget.Name.TrnMonsterLibrary.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
