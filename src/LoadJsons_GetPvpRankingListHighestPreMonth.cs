using System.Collections.Generic;

/// <summary>
/// 前月ランキング上位取得 (API GetPvpRankingListHighestPreMonth): the top of last month's ranking.
/// </summary>
public class LoadJsons_GetPvpRankingListHighestPreMonth : ILoadJsonUserNlib<JsonData_GetPvpRankingListHighestPreMonth, PvpRankingListHighestPreMonth>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetPvpRankingListHighestPreMonth.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
