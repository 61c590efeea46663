using System.Collections.Generic;

/// <summary>
/// ランキング近傍取得 (API GetPvpRankingListNeighbor): the players ranked around the player this month.
/// </summary>
public class LoadJsons_GetPvpRankingListNeighbor : ILoadJsonUserNlib<JsonData_GetPvpRankingListNeighbor, PvpRankingListNeighbor>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetPvpRankingListNeighbor.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
