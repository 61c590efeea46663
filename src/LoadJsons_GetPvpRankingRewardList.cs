using System.Collections.Generic;

/// <summary>
/// ランキング報酬一覧取得 (API GetPvpRankingRewardList): the prizes by rank, by the month's points and by the total points.
/// </summary>
public class LoadJsons_GetPvpRankingRewardList : ILoadJsonUserNlib<JsonData_GetPvpRankingRewardList, PvpRankingRewardList>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetPvpRankingRewardList.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
