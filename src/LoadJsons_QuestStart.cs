using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Starts the quest of the start id with the chosen team and helper; the answer holds the instance, the stage and the battle table.
/// Errors go to QuestStart.startQuestErrorProc as for every quest start call.
/// </summary>
public class LoadJsons_QuestStart : ILoadJsonUserNlib<JsonData_QuestStart, QuestStartResult>
{
	public int map_id;
	public int part_id;
	public int quest_id;
	public string gameUserId;
	public int select_deck;
	public string mSendStartID;
	public QuestCheckTelegram telegram;
	public System.Action errorFunc;

	public override string getMyApiName()
	{
		return ApiTarget.Name.QuestStart.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>()
		{
			{ "map_id", map_id },
			{ "part_id", part_id },
			{ "quest_id", quest_id },
			{ "helper_id", gameUserId },
			{ "select_deck", select_deck },
			{ "start_id", mSendStartID },
		};
	}

	/// <summary>The first row of the answer, or null before one has come.</summary>
	public static QuestStartResult getQuestStartResult()
	{
		var list = ILoadJsonUserNlib<JsonData_QuestStart, QuestStartResult>.GetInstance().GetAll<QuestStartResult>();
		return (list != null && list.Count() > 0) ? list.First().Value : null;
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
