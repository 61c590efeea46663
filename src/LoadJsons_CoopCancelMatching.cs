using System.Collections.Generic;
using LitJson;

/// <summary>
/// マッチング取消 (API CoopCancelMatching): leaving the coop start check cancels the player's
/// matching on the server. The answer carries no rows.
/// </summary>
public class LoadJsons_CoopCancelMatching : ILoadJsonUserNlib<JsonData_CoopCancelMatching, CoopCancelMatching>
{
	public override string getMyApiName(){ return ApiTarget.Name.CoopCancelMatching.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}

public class JsonData_CoopCancelMatching : JsonData {}
public class CoopCancelMatching : ISetting {}
