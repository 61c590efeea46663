using System;
using System.Collections.Generic;

/// <summary>
/// PVP24 quest end (API Pvp24QuestEnd): reports the result of the survival battle (win or lose,
/// the boss's remaining hit points) for the quest instance the battle runs; onFinish runs when the
/// server has answered.
/// </summary>
public class LoadJsons_Pvp24QuestEnd : ILoadJsonUserNlib<JsonData_Pvp24QuestEndDummy, Pvp24QuestEndResult>
{
	public Action onFinish;

	int send_instanceId;
	int send_result;
	int send_boss_hp = -1;

	public override void Awake()
	{
		base.Awake();
		// The battle is read when the loader is added, before the quest manager moves on: the running battle's
		// instance (a lost battle sends its end before the quest manager has taken the battle's result info).
		if(SystemBase<QuestManager>.Instance != null){
			Quest quest = LocationEntityBase<Quest>.getInstance();
			send_instanceId = quest != null ? quest.QuestInstanceID : SystemBase<QuestManager>.Instance.QuestInstanceID;
			send_result = (int)SystemBase<QuestManager>.Instance.battleResult;
			send_boss_hp = SystemBase<QuestManager>.Instance.lastBossHitpoint;
		}
	}

	public override string getMyApiName(){ return ApiTarget.Name.Pvp24QuestEnd.ToString(); }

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
		if(onFinish != null){
			onFinish();
		}
		base.OnLoad();
	}
}
