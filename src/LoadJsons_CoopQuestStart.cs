using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Starts a coop quest with the matched partners.
/// Errors go to QuestStart.startQuestErrorProc as for every quest start call.
/// </summary>
public class LoadJsons_CoopQuestStart : ILoadJsonUserNlib<JsonData_CoopQuestStart, QuestStartResult>
{
	public int map_id;
	public int part_id;
	public int quest_id;
	public int select_deck;
	public string partner_ids;
	public QuestCheckTelegram telegram;
	public System.Action errorFunc;

	public override string getMyApiName()
	{
		return ApiTarget.Name.CoopQuestStart.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>()
		{
			{ "map_id", map_id },
			{ "part_id", part_id },
			{ "quest_id", quest_id },
			{ "select_deck", select_deck },
			{ "partner_ids", partner_ids },
		};
	}

	/// <summary>The first row of the answer, or null before one has come.</summary>
	public static QuestStartResult getQuestStartResult()
	{
		var list = ILoadJsonUserNlib<JsonData_CoopQuestStart, QuestStartResult>.GetInstance().GetAll<QuestStartResult>();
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
