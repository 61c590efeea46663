using System;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// Location of the login check (LLState_LoginCheck); error dialogs of a failed login open on it.
/// </summary>
public class LoginCheck : LocationDefault<LoginCheck> {
	public LoginCheck () {
	}
}

/// <summary>
/// The account as the device saves it (gameuser_id, password, app_id) together with the session
/// the login hands out (session_key, server and capture types, receipt verification mode).
/// </summary>
[Serializable]
public class LoginCheckparams : ISetting
{
	public string gameuser_id { get; set; }
	public string password { get; set; }
	public string app_id { get; set; }
	public string session_key { get; set; }
	public string sv_type { get; set; }
	public string cpt_type { get; set; }
	public int receipt_verif_mode { get; set; }
	/// <summary>True when the player logs in after a long absence.</summary>
	public bool login_in_awhile { get; set; }
	/// <summary>The player id shown on the title screen.</summary>
	public string userUidD12 { get; set; }

	public override string ToString()
	{
		return string.Format("gameuser_id={0} app_id={1} session_key={2} sv_type={3} cpt_type={4}", gameuser_id, app_id, session_key, sv_type, cpt_type);
	}
}

/// <summary>
/// The session part of a login answer.
/// </summary>
[Serializable]
public class LoginCheckresponse : ISetting
{
	public string session_key { get; set; }
	public string sv_type { get; set; }
	public string cpt_type { get; set; }
	public int receipt_verif_mode { get; set; }
}

public class JsonData_CreateAccount : JsonData {}
public class JsonData_LoginCheck : JsonData {}

/// <summary>
/// アカウント作成 (API CreateAccount): the server makes a new account for this install. The
/// answer (gameuser_id, password, app_id) becomes Account.createTmp and is saved on the device.
/// </summary>
public class LoadJsons_CreateAccount : ILoadJsonUserNlib<JsonData_CreateAccount, LoginCheckparams>
{
	public Action onFinish;
	public Action onError;

	/// <summary>Id of this install, sent with the request and kept with the account.</summary>
	public string app_id = Guid.NewGuid().ToString("N");

	public override string getMyApiName(){ return ApiTarget.Name.CreateAccount.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("app_id", app_id);
		param.Add("platform", LoaderSetting_Method.getPlatformName());
		param.Add("client_version", LoaderSetting.instance.CLIENT_VERSION);
		return param;
	}

	public override void OnLoad()
	{
		LoginCheckparams account;
		if(GetAll().TryGetValue("0", out account)){
			Account.createTmp = account;
			Account.SaveAccount();
			Account.SetUserUid(account.userUidD12);
		}
		if(onFinish != null){
			onFinish();
		}
		base.OnLoad();
	}

	public override void OnError(object message)
	{
		if(onError != null){
			onError();
		}
		base.OnError(message);
	}
}

/// <summary>
/// ログインチェック (API LoginCheck): logs the saved account in. The answer's session is
/// activated on Account; result_code 100001 (no such account) offers to reset the account.
/// </summary>
public class LoadJsons_LoginCheck : ILoadJsonUserNlib<JsonData_LoginCheck, LoginCheckparams>
{
	public Action onFinish;
	public Action onError;

	public override string getMyApiName(){ return ApiTarget.Name.LoginCheck.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var account = Account.Param;
		var param = new Dictionary<string, object>();
		param.Add("gameuser_id", account.gameuser_id);
		param.Add("password", account.password);
		param.Add("app_id", account.app_id);
		param.Add("platform", LoaderSetting_Method.getPlatformName());
		param.Add("client_version", LoaderSetting.instance.CLIENT_VERSION);
		return param;
	}

	public override void OnLoad()
	{
		LoginCheckparams session;
		if(GetAll().TryGetValue("0", out session)){
			Account.Activate(session);
			if(!string.IsNullOrEmpty(session.userUidD12)){
				Account.SetUserUid(session.userUidD12);
			}
		}
		if(onFinish != null){
			onFinish();
		}
		base.OnLoad();
	}

	public override void OnError(object message)
	{
		if(onError != null){
			onError();
		}
		base.OnError(message);
	}
}
