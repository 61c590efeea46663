using System.Collections.Generic;

/// <summary>
/// 称号設定 (API SetPvpHonorIdList): sends the honor ids of the three slots, comma separated
/// (send_id_list); onFinish runs once the server has saved them.
/// </summary>
public class LoadJsons_SetPvpHonorIdList : ILoadJsonUserNlib<JsonData_SetPvpHonorIdList, ResultHonorIdList>
{
	public List<int> send_id_list;
	public System.Action onFinish;

	public override string getMyApiName(){ return ApiTarget.Name.SetPvpHonorIdList.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("send_id_list", string.Join(",", send_id_list));
		return param;
	}

	public override void OnLoad()
	{
		base.OnLoad();
		if (onFinish != null) onFinish();
	}
}
