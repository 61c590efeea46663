using System.Collections.Generic;

/// <summary>
/// Ends the quest being played with its result: the instance, win or loss, and the boss's HP
/// left; the answer (QuestEndResult) holds the rewards.
/// </summary>
public class LoadJsons_QuestEnd : ILoadJsonUserNlib<JsonData_QuestEndDummy, QuestEndResult>
{
	public int send_instanceId;
	public int battle_result;
	public int boss_hp = -1;

	public override void Awake()
	{
		base.Awake();
		QuestManager manager = SystemBase<QuestManager>.Instance;
		if (manager != null)
		{
			send_instanceId = manager.QuestInstanceID;
			battle_result = (int)manager.battleResult;
			boss_hp = manager.lastBossHitpoint;
		}
	}

	public override string getMyApiName()
	{
		return ApiTarget.Name.QuestEnd.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>()
		{
			{ "instance_id", send_instanceId },
			{ "battle_result", battle_result },
			{ "boss_hp", boss_hp },
		};
	}
}
