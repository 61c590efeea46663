using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// A mission of the player: what to do, how far it has come (progress of goal), its reward and
/// whether it is done.
/// </summary>
[Serializable]
public class MissionDetail : ISetting
{
	public string title { get; set; }
	public string description { get; set; }
	public int progress { get; set; }
	public int goal { get; set; }
	public bool cleared { get; set; }
	public PresentData[] reward { get; set; }
}

public class JsonData_MissionDetail : JsonData {}

/// <summary>
/// ミッション一覧 (API MissionDetail): the player's missions with their progress.
/// </summary>
public class LoadJsons_MissionDetail : ILoadJsonUserNlib<JsonData_MissionDetail, MissionDetail>
{
	public override string getMyApiName(){ return ApiTarget.Name.MissionDetail.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
