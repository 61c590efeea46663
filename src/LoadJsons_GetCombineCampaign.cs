using System.Collections.Generic;

using LitJson;

public class JsonData_GetCombineCampaign : JsonData {}

/// <summary>A strengthening campaign: its name, whether it runs now (isCampaign > 0) and when it ends.</summary>
public class CombineCampaignData : ISetting
{
	public string name { get; set; }
	public int isCampaign { get; set; }
	public MyDateTime toDate { get; set; }
}

/// <summary>
/// 合成キャンペーン取得 (API GetCombineCampaign): the running strengthening campaigns; onFinish runs once
/// they have loaded.
/// </summary>
public class LoadJsons_GetCombineCampaign : ILoadJsonUserNlib<JsonData_GetCombineCampaign, CombineCampaignData>
{
	public System.Action onFinish;

	public override string getMyApiName(){ return ApiTarget.Name.GetCombineCampaign.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }

	public override void OnLoad()
	{
		base.OnLoad();
		if (onFinish != null) onFinish();
	}
}
