using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Starts a PvP24 survival battle against a rival (and its helper).
/// Errors go to QuestStart.startQuestErrorProc as for every quest start call.
/// </summary>
public class LoadJsons_Pvp24QuestStart : ILoadJsonUserNlib<JsonData_Pvp24QuestStart, PvP24QuestStartResult>
{
	public int map_id;
	public int part_id;
	public int quest_id;
	public int select_deck;
	public string rival_gameuser_id;
	public string rival_helper_id;
	public string helper_id;
	public string mSendStartID;
	public int ranking_id;
	public QuestCheckTelegram telegram;
	public System.Action errorFunc;

	public override string getMyApiName()
	{
		return ApiTarget.Name.Pvp24QuestStart.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>()
		{
			{ "map_id", map_id },
			{ "part_id", part_id },
			{ "quest_id", quest_id },
			{ "select_deck", select_deck },
			{ "rival_gameuser_id", rival_gameuser_id },
			{ "rival_helper_id", rival_helper_id },
			{ "helper_id", helper_id },
			{ "start_id", mSendStartID },
			{ "ranking_id", ranking_id },
		};
	}

	/// <summary>The first row of the answer, or null before one has come.</summary>
	public static PvPQuestStartResult getPvpQuestStartResult()
	{
		var list = ILoadJsonUserNlib<JsonData_Pvp24QuestStart, PvP24QuestStartResult>.GetInstance().GetAll<PvPQuestStartResult>();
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
