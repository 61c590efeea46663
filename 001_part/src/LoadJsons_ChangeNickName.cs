using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>The name the server gave the player (with its suffix when one was asked for).</summary>
[Serializable]
public class ChangeNickName : ISetting
{
	public string nickname { get; set; }
}

public class JsonData_ChangeNickName : JsonData {}

/// <summary>
/// ニックネーム変更 (API ChangeNickName): posts nickname and send_auto_suffix; data_status tells a
/// refused name (121001 empty, 121003 too long …), 0 is done.
/// </summary>
public class LoadJsons_ChangeNickName : ILoadJsonUserNlib<JsonData_ChangeNickName, ChangeNickName>
{
	public string nickname;
	public int send_auto_suffix;

	/// <summary>The server's status of the change (0: changed).</summary>
	public int data_status { get { return response_container != null ? response_container.data_status : 0; } }

	public override string getMyApiName(){ return ApiTarget.Name.ChangeNickName.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("nickname", nickname);
		param.Add("send_auto_suffix", send_auto_suffix);
		return param;
	}

	/// <summary>The name of the last change, or null.</summary>
	public static ChangeNickName getChangeNickNameResult()
	{
		return instance != null ? instance.GetAll().Values.FirstOrDefault() : null;
	}
}
