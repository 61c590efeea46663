using System.Collections.Generic;

/// <summary>
/// PVP boss quest end (API PvpBossQuestEnd): reports the result of the battle against the
/// district's boss (win or lose, the boss's remaining hit points) for the quest instance the
/// battle runs.
/// </summary>
public class LoadJsons_PvpBossQuestEnd : ILoadJsonUserNlib<JsonData_PvpBossQuestEndDummy, PvpQuestEndResult>
{
	int send_instanceId;
	int send_result;
	int send_boss_hp = -1;

	public override void Awake()
	{
		base.Awake();
		// The battle is read when the loader is added, before the quest manager moves on.
		if(SystemBase<QuestManager>.Instance != null){
			send_instanceId = SystemBase<QuestManager>.Instance.QuestInstanceID;
			send_result = (int)SystemBase<QuestManager>.Instance.battleResult;
			send_boss_hp = SystemBase<QuestManager>.Instance.lastBossHitpoint;
		}
	}

	public override string getMyApiName(){ return ApiTarget.Name.PvpBossQuestEnd.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("instance_id", send_instanceId);
		param.Add("battle_result", send_result);
		param.Add("boss_hp", send_boss_hp);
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
