/*
 * Sends the PvP boss quest start with district, timer, map, part, quest, deck, helper and start
 * ids, and keeps the answer's rows for getPvpBossQuestStartResult. Failures with a server result
 * code can be taken over by the shared quest start error handling, and all others go to the base
 * error path.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Starts a PvP district boss battle.
/// Errors go to QuestStart.startQuestErrorProc as for every quest start call.
/// </summary>
public class LoadJsons_PvpBossQuestStart : ILoadJsonUserNlib<JsonData_PvpBossQuestStart, PvPBossQuestStartResult>
{
	public string district_id;
	public string timer_id;
	public int map_id;
	public int part_id;
	public int quest_id;
	public int select_deck;
	public string helper_id;
	/// <summary>
	/// Sent under the key "start_id".
	/// </summary>
	public string mSendStartID;
	public QuestCheckTelegram telegram;
	public System.Action errorFunc;

	public override string getMyApiName()
	{
		return ApiTarget.Name.PvpBossQuestStart.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>()
		{
			{ "district_id", district_id },
			{ "timer_id", timer_id },
			{ "map_id", map_id },
			{ "part_id", part_id },
			{ "quest_id", quest_id },
			{ "select_deck", select_deck },
			{ "helper_id", helper_id },
			{ "start_id", mSendStartID },
		};
	}

	/// <summary>The first row of the answer, or null before one has come.</summary>
	public static PvPBossQuestStartResult getPvpBossQuestStartResult()
	{
		var list = ILoadJsonUserNlib<JsonData_PvpBossQuestStart, PvPBossQuestStartResult>.GetInstance().GetAll<PvPBossQuestStartResult>();
		// "First" means the first entry that GetAll enumerates. Both a null list and an empty one
		// give null.
		return (list != null && list.Count() > 0) ? list.First().Value : null;
	}

	public override void OnError(object message)
	{
		// The error is only absorbed, and kept in error without calling the base, when a response
		// exists, its result code is nonzero and startQuestErrorProc returns true. It is given the
		// telegram, errorFunc and Reload.
		if (response_container != null && response_container.result_code != 0
			&& QuestStart.startQuestErrorProc(response_container.data_status, response_container.result_code, telegram, errorFunc, Reload))
		{
			error = message;
			return;
		}
		base.OnError(message);
	}
}
