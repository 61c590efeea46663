using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Takes the stamina (AP) of the quest started with the start id.
/// Errors go to QuestStart.startQuestErrorProc as for every quest start call.
/// </summary>
public class LoadJsons_UseQuestAp : ILoadJsonUserNlib<JsonData_UseQuestAp, UseQuestApResult>
{
	public int map_id;
	public int part_id;
	public int quest_id;
	public string start_id;
	public QuestCheckTelegram telegram;
	public System.Action errorFunc;

	public override string getMyApiName()
	{
		return ApiTarget.Name.UseQuestAp.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>()
		{
			{ "map_id", map_id },
			{ "part_id", part_id },
			{ "quest_id", quest_id },
			{ "start_id", start_id },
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
