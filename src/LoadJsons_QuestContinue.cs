using System.Collections.Generic;

/// <summary>
/// Buys a continue of the quest being played with the continue id published for it
/// (PublishQuestContinueId); mDataStatus keeps the business status of the answer (0 when none).
/// </summary>
public class LoadJsons_QuestContinue : ILoadJsonUserNlib<JsonData_QuestContinue, QuestContinueSetting>
{
	// ポスト用
	public string mSendContinueID;
	public int send_instanceId;
	public int mDataStatus;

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
		return ApiTarget.Name.QuestContinue.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>()
		{
			{ "instance_id", send_instanceId },
			{ "continue_id", mSendContinueID },
		};
	}

	public override void OnDataStatus(int status)
	{
		mDataStatus = status;
		base.OnDataStatus(status);
	}
}
