using System;
using System.Collections.Generic;
using System.Linq;

using LitJson;
using UnityEngine;

/// <summary>
/// Base of the server API loaders. Load posts getNlibPostParameter() (plus the session of the
/// saved account) to UrlTarget.Api + "index.php?api=" + getMyApiName(). The answer is
/// {"result_code":n,"data_status":n,"data":rows}, where data is the rows' JSON text (or the rows
/// themselves): result_code other than 0 goes to OnError, data_status other than 0 to
/// OnDataStatus before OnLoad. Rows pass setParamExtensionParseBefore as JsonData, are mapped onto
/// TResult, pass setParamExtension and are kept by index (by position when a row has none). The
/// most recently awakened loader is the shared instance for its type pair.
/// </summary>
public abstract class ILoadJsonUserNlib<TJson, TResult> : ILoadStreamUser where TJson : JsonData, new() where TResult : class, new()
{
	public static readonly string API_PARAM = "api";

	protected static ILoadJsonUserNlib<TJson, TResult> instance;
	public static ILoadJsonUserNlib<TJson, TResult> GetInstance(){ return instance; }

	public int data_count;
	public string text;
	protected Dictionary<string, TResult> data = new Dictionary<string, TResult>();

	public abstract string getMyApiName();
	protected abstract Dictionary<string, object> getNlibPostParameter();

	public virtual string getApiName(){
		return LoaderSetting_Method.getApiPath(getMyApiName(), LoaderSetting.pathType.www, new Dictionary<string, object>(){ { API_PARAM, getMyApiName() } });
	}
	public override LoaderSetting.pathType getStreamType(){ return LoaderSetting.pathType.www; }

	#region data
	public virtual TResult Get(string index){
		TResult v;
		return data.TryGetValue(index, out v) ? v : null;
	}
	public virtual Dictionary<string, TResult> GetAll(){ return data; }
	public Dictionary<string, TResult> GetAll(bool flag){ return data; }
	public virtual Dictionary<string, Tr> GetAll<Tr>() where Tr : class{ return data.ToDictionary(c => c.Key, c => c.Value as Tr); }

	/// <summary>Null keys are ignored; the first value stored under a key wins.</summary>
	public void Add(string k, TResult v){
		if(k == null || data.ContainsKey(k)){
			return;
		}
		data[k] = v;
		data_count++;
	}
	#endregion

	#region extension
	/// <summary>Called with each row as JsonData before it is mapped onto TResult.</summary>
	protected virtual void setParamExtensionParseBefore<Tresult>(ref Tresult val) where Tresult : class{}
	/// <summary>Called with each mapped row that is an ISetting, before it is stored.</summary>
	protected virtual void setParamExtension(ref ISetting val){}
	#endregion

	#region Unity_Event
	public override void Awake(){
		base.Awake();
		instance = this;
	}

	public override void OnDestroy(){
		if(instance == this){
			instance = null;
		}
		base.OnDestroy();
	}

	void Start(){
		Load();
	}

	public override void Load(){
		var form = new WWWForm();
		var param = getNlibPostParameter() ?? new Dictionary<string, object>();
		foreach(var item in param){
			form.AddField(item.Key, item.Value != null ? item.Value.ToString() : string.Empty);
		}
		// The session of the saved account goes with every call that does not send its own.
		if(LocationEntityBase<BackGroundFrame>.getInstance() != null){
			var account = Account.Param;
			if(!param.ContainsKey("gameuser_id") && !string.IsNullOrEmpty(account.gameuser_id)){
				form.AddField("gameuser_id", account.gameuser_id);
			}
			if(!param.ContainsKey("session_key") && !string.IsNullOrEmpty(account.session_key)){
				form.AddField("session_key", account.session_key);
			}
		}
		StartCoroutine(Request<JsonData, LoadJsons>(getUrl(getApiName(), getStreamType()), form, OnResponse));
	}

	protected override bool isLoadingDialogView(){
		return !ILoadStreamingAssets.HiddenLoadingList.Contains(typeof(TJson));
	}

	/// <summary>Reads the answer's envelope: codes first, then the rows.</summary>
	void OnResponse(JsonData json){
		var res = json.IsArray ? json[0] : json;
		response_container = new LoadStreamResponse(){
			result_code = res.Keys.Contains("result_code") ? (int)res["result_code"] : 0,
			data_status = res.Keys.Contains("data_status") ? (int)res["data_status"] : 0,
		};
		if(response_container.result_code != 0){
			AppLogger.Write(LoaderSetting.LoggerType.RESULTCODE, string.Format("{0}:{1}", getMyApiName(), response_container.result_code));
			OnError(string.Format("result_code {0}", response_container.result_code));
			return;
		}
		JsonData rows = new JsonData();
		rows.SetJsonType(JsonType.Array);
		if(res.Keys.Contains("data") && res["data"] != null){
			var d = res["data"];
			if(d.IsString){
				text = LoaderSetting_Method.GetWWWText((string)d);
				rows = (text != null) ? JsonMapper.ToObject(text) : rows;
			}else{
				rows = d.IsArray ? d : JsonMapper.ToObject(LoaderSetting_Method.JsonNest(d.ToJson()));
			}
		}
		setParams<JsonData>(rows);
		if(response_container.data_status != 0){
			OnDataStatus(response_container.data_status);
		}
	}

	/// <summary>A fresh answer replaces the rows of the previous one.</summary>
	public override void setParams<Tresult>(Tresult val){
		var rows = val as JsonData;
		data.Clear();
		data_count = 0;
		for(int i = 0; rows != null && i < rows.Count; i++){
			var row = rows[i];
			setParamExtensionParseBefore(ref row);
			var v = toResult(row);
			var key = i.ToString();
			var s = v as ISetting;
			if(s != null){
				setParamExtension(ref s);
				key = string.IsNullOrEmpty(s.index) ? key : s.index;
			}
			Add(key, v);
		}
		base.setParams<Tresult>(val);
	}

	static TResult toResult(JsonData row){
		if(row == null){
			return new TResult();
		}
		if(typeof(JsonData).IsAssignableFrom(typeof(TResult))){
			return JsonMapper.ToWrapper(() => new TResult() as IJsonWrapper, row.ToJson()) as TResult;
		}
		return JsonMapper.ToObject<TResult>(row.ToJson());
	}

	/// <summary>The call ran but the server reports a business status (e.g. 150001 friend_max).</summary>
	public virtual void OnDataStatus(int status){
		Debug.Log("{0}: data_status {1}", GetType(), status);
	}

	/// <summary>
	/// Logs the failure, then runs the recover action that LoadJsonsNlib_ErrorCode lists for the
	/// result code; a transport error or an unlisted code offers retry or back to title.
	/// </summary>
	public override void OnError(object message){
		base.OnError(message);
		var code = (response_container != null) ? response_container.result_code : 0;
		var info = new ILoadStreamInfo(){ From = this, errorInfo = new ILoadStreamInfo.ErrorInfo(){ code = code.ToString() } };
		Action<ILoadStreamInfo> action;
		if(!LoadJsonsNlib_ErrorCode.List.TryGetValue(code, out action)){
			action = LoadRecoverActions.toTitle;
		}
		action(info);
	}
	#endregion
}
