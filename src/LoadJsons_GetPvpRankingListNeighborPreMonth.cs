using System.Collections.Generic;

/// <summary>
/// 前月ランキング近傍取得 (API GetPvpRankingListNeighborPreMonth): the players ranked around the player last month.
/// </summary>
public class LoadJsons_GetPvpRankingListNeighborPreMonth : ILoadJsonUserNlib<JsonData_GetPvpRankingListNeighborPreMonth, PvpRankingListNeighborPreMonth>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetPvpRankingListNeighborPreMonth.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
