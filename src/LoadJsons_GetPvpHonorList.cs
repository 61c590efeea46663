using System.Collections.Generic;

/// <summary>
/// 称号リスト取得 (API GetPvpHonorList): every honor with whether the player has it; onFinish runs
/// once the list has loaded.
/// </summary>
public class LoadJsons_GetPvpHonorList : ILoadJsonUserNlib<JsonData_GetPvpHonorList, PvpHonorList>
{
	public System.Action onFinish;

	public override string getMyApiName(){ return ApiTarget.Name.GetPvpHonorList.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }

	public override void OnLoad()
	{
		base.OnLoad();
		if (onFinish != null) onFinish();
	}
}
