using System.Collections.Generic;

/// <summary>
/// PVP quest end (API PvpQuestEnd): reports the result of the battle against a district rival
/// (ghost) for the quest instance the battle runs.
/// </summary>
public class LoadJsons_PvpQuestEnd : ILoadJsonUserNlib<JsonData_PvpQuestEndDummy, PvpQuestEndResult>
{
	int send_instanceId;
	int send_result;

	public override void Awake()
	{
		base.Awake();
		// The battle is read when the loader is added, before the quest manager moves on.
		if(SystemBase<QuestManager>.Instance != null){
			send_instanceId = SystemBase<QuestManager>.Instance.QuestInstanceID;
			send_result = (int)SystemBase<QuestManager>.Instance.battleResult;
		}
	}

	public override string getMyApiName(){ return ApiTarget.Name.PvpQuestEnd.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("instance_id", send_instanceId);
		param.Add("battle_result", send_result);
		return param;
	}

	public override void OnLoad()
	{
		if(SystemBase<QuestManager>.Instance != null){
			SystemBase<QuestManager>.Instance.IsPlayBattle = false;
		}
		base.OnLoad();
	}
}
