using System.Collections.Generic;

/// <summary>
/// 生存戦ライバルリスト取得 (API GetPvpSurvivalRivals): the rivals (and the rival's helper) to pick
/// the next survival battle from, for the ranking the player is in. Data status 310028 means the
/// survival block has ended; the screen that adds the loader reads it.
/// </summary>
public class LoadJsons_GetPvpSurvivalRivals : ILoadJsonUserNlib<JsonData_GetPvpSurvivalRivals, PvpSurvivalRivals>
{
	int send_ranking_id;

	public override void Awake()
	{
		base.Awake();
		// The ranking of the battle just played.
		if(SystemBase<QuestManager>.Instance != null && SystemBase<QuestManager>.Instance.mQuestCheckTelegram != null){
			send_ranking_id = SystemBase<QuestManager>.Instance.mQuestCheckTelegram.ranking_id;
		}
	}

	public override string getMyApiName(){ return ApiTarget.Name.GetPvpSurvivalRivals.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("ranking_id", send_ranking_id);
		return param;
	}
}
