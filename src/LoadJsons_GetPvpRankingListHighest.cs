using System.Collections.Generic;

/// <summary>
/// ランキング上位取得 (API GetPvpRankingListHighest): the top of this month's ranking.
/// </summary>
public class LoadJsons_GetPvpRankingListHighest : ILoadJsonUserNlib<JsonData_GetPvpRankingListHighest, PvpRankingListHighest>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetPvpRankingListHighest.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
