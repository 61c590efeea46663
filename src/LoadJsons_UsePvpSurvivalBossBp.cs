using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Takes the battle points of a PvP24 survival boss battle.
/// Errors go to QuestStart.startQuestErrorProc as for every quest start call.
/// </summary>
public class LoadJsons_UsePvpSurvivalBossBp : ILoadJsonUserNlib<JsonData_UsePvpSurvivalBossBp, UseBpResult>
{
	public string start_id;
	public int part_id;
	public int quest_id;
	public int ranking_id;
	public QuestCheckTelegram telegram;
	public System.Action errorFunc;

	public override string getMyApiName()
	{
		return ApiTarget.Name.UsePvpSurvivalBossBp.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>()
		{
			{ "start_id", start_id },
			{ "part_id", part_id },
			{ "quest_id", quest_id },
			{ "ranking_id", ranking_id },
		};
	}

	public override void OnError(object message)
	{
		if (response_container != null && response_container.result_code != 0
			&& QuestStart.startQuestErrorProc(response_container.data_status, response_container.result_code, telegram, errorFunc, Reload))
		{
			error = message;
			return;
		}
		base.OnError(message);
	}
}
