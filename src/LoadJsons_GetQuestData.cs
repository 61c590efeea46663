using System.Collections.Generic;

/// <summary>
/// Reads again the data of the quest being played (its instance), to resume a broken-off battle.
/// </summary>
public class LoadJsons_GetQuestData : ILoadJsonUserNlib<JsonData_GetQuestDataDummy, GetQuestDataResult>
{
	public int send_instanceId;

	public override void Awake()
	{
		base.Awake();
		if (LocationEntityBase<Quest>.getInstance() != null)
		{
			send_instanceId = LocationEntityBase<Quest>.getInstance().QuestInstanceID;
		}
	}

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetQuestData.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>()
		{
			{ "instance_id", send_instanceId },
		};
	}
}
