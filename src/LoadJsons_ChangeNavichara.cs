/*
 * Sends the ChangeNavichara call with navichara_id as its only post parameter. The answer uses the
 * same empty JSON type as the request.
 */
using System.Collections.Generic;
using LitJson;

public class JsonData_ChangeNavichara : JsonData {}

/// <summary>
/// 相棒ナビ変更 (API ChangeNavichara): sets the player's navigator to navichara_id.
/// </summary>
public class LoadJsons_ChangeNavichara : ILoadJsonUserNlib<JsonData_ChangeNavichara, JsonData_ChangeNavichara>
{
	public string navichara_id;

	public override string getMyApiName(){ return ApiTarget.Name.ChangeNavichara.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("navichara_id", navichara_id);
		return param;
	}
}
