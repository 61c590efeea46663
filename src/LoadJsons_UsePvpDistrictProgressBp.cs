using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Takes the battle points of a PvP district battle against a rival.
/// Errors go to QuestStart.startQuestErrorProc as for every quest start call.
/// </summary>
public class LoadJsons_UsePvpDistrictProgressBp : ILoadJsonUserNlib<JsonData_UsePvpDistrictProgressBp, UseBpResult>
{
	public string start_id;
	public string district_id;
	public string timer_id;
	public QuestCheckTelegram telegram;
	public System.Action errorFunc;

	public override string getMyApiName()
	{
		return ApiTarget.Name.UsePvpDistrictProgressBp.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>()
		{
			{ "start_id", start_id },
			{ "district_id", district_id },
			{ "timer_id", timer_id },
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
