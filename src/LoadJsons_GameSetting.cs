using System.Collections.Generic;
using LitJson;

/// <summary>
/// 通知設定 (API GameSetting): sends the push notification choices as "info*lp*event", each 1 (on)
/// or 0 (off), e.g. "1*0*0". The answer carries no rows.
/// </summary>
public class LoadJsons_GameSetting : ILoadJsonUserNlib<JsonData_GameSetting, GameSettingResult>
{
	public string push_notification;
	public override string getMyApiName(){ return ApiTarget.Name.GameSetting.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("push_notification", push_notification);
		return param;
	}
}

public class JsonData_GameSetting : JsonData {}
public class GameSettingResult : ISetting {}
