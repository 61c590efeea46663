using System;
using System.Collections.Generic;
using LitJson;

public class JsonData_ChangeNickName : JsonData {}

/// <summary>
/// The name the server has set (API ChangeNickName).
/// </summary>
[Serializable]
public class ChangeNickName : ISetting
{
	public string nickname { get; set; }
}

/// <summary>
/// 名前変更 (API ChangeNickName): sends the new nickname (send_auto_suffix 1 lets the server make
/// it unique). data_status is 0 when it was set, else the server's status.
/// </summary>
public class LoadJsons_ChangeNickName : ILoadJsonUserNlib<JsonData_ChangeNickName, ChangeNickName>
{
	public string nickname;
	public int send_auto_suffix;
	public int data_status;

	public override string getMyApiName(){ return ApiTarget.Name.ChangeNickName.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("nickname", nickname);
		param.Add("send_auto_suffix", send_auto_suffix);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		data_status = status;
		base.OnDataStatus(status);
	}

	/// <summary>The name of the last answer, or null.</summary>
	public static ChangeNickName getChangeNickNameResult()
	{
		foreach (var v in ISettingGetter<JsonData_ChangeNickName, ChangeNickName>.GetAll().Values)
		{
			return v;
		}
		return null;
	}
}
