using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Result codes of the last API answer: result_code is non-zero when the call failed, data_status
/// when it ran with a business status (friend_max and the like).
/// </summary>
public class LoadStreamResponse
{
	public int result_code;
	public int data_status;
}

/// <summary>
/// Base of every loader component. Loading starts with Load (the table loaders call it from Start,
/// so fields set right after AddComponent are in place); the text is fetched with WWW, parsed by an
/// ILoadStreamingAssets and handed to setParams, then OnLoad runs. A transport or parse failure
/// goes to OnError instead.
/// </summary>
public abstract class ILoadStreamUser : MonoBehaviour
{
	/// <summary>Set on failure; LoadRecoverActions sets and clears it too.</summary>
	public object error;
	/// <summary>Recover actions taken for this loader, in order.</summary>
	public List<LoadRecoverActions.ActionType> RecoverActions = new List<LoadRecoverActions.ActionType>();
	/// <summary>Codes of the last API answer; null for tables and before the first answer.</summary>
	public LoadStreamResponse response_container;

	protected bool _isLoaded = false;
	/// <summary>True while a request is in flight.</summary>
	protected bool isRequesting = false;

	public virtual void Awake(){}

	public virtual void OnDestroy(){
		setLoadingView(false);
	}

	public abstract void Load();

	/// <summary>Loads again from the start, forgetting the previous result and error.</summary>
	public virtual void Reload(){
		StopAllCoroutines();
		setLoadingView(false);
		_isLoaded = false;
		error = null;
		Load();
	}

	public virtual LoaderSetting.pathType getStreamType(){ return LoaderSetting.pathType.Json; }

	public virtual bool isLoaded(){ return _isLoaded; }

	public void setLoaded(bool flag){ _isLoaded = flag; }

	public bool isRequest(){ return isRequesting; }

	/// <summary>Stores the parsed result; the loader counts as loaded from here on.</summary>
	public virtual void setParams<Tresult>(Tresult val){
		_isLoaded = true;
	}

	public virtual void OnLoad(){}

	/// <summary>
	/// Transport or parse failure: logged and kept in error. Loaders override it to add their own
	/// handling (callbacks, recover actions).
	/// </summary>
	public virtual void OnError(object message){
		error = message;
		Debug.LogWarning("www.error : {0} {1}", GetType(), message);
		AppLogger.Write(LoaderSetting.LoggerType.ERROR, string.Format("{0}:{1}", GetType(), message));
	}

	/// <summary>False hides the loading dialog while this loader requests.</summary>
	protected virtual bool isLoadingDialogView(){ return true; }

	/// <summary>Full URL of a path that getApiPath built for the given stream type.</summary>
	public static string getUrl(string path, LoaderSetting.pathType type){
		if(LoaderSetting_Method.isWwwAccessContents(type, path)){
			return LoaderSetting_Method.getUrl_OfApi(path);
		}
		return LoaderSetting_Method.getUrl_OfFile(path);
	}

	/// <summary>
	/// Fetches path (as built by getApiPath) with TLoader's parsing and hands the result to
	/// setParams, then calls OnLoad.
	/// </summary>
	public void Load<T, TLoader>(string path) where T : class where TLoader : ILoadStreamingAssets, new(){
		StartCoroutine(Request<T, TLoader>(getUrl(path, getStreamType()), null, setParams<T>));
	}

	protected IEnumerator Request<T, TLoader>(string url, WWWForm form, Action<T> callback) where T : class where TLoader : ILoadStreamingAssets, new(){
		isRequesting = true;
		setLoadingView(true);
		var www = (form != null) ? new WWW(url, form) : new WWW(url);
		yield return www;
		isRequesting = false;
		setLoadingView(false);
		if(!string.IsNullOrEmpty(www.error)){
			OnError(www.error);
			yield break;
		}
		try{
			new TLoader().Parse<T>(callback, www);
		}catch(Exception e){
			// A failure reported while parsing (such as a result code) is not reported twice.
			if(error == null){
				OnError(string.Format("parse error {0}", e.Message));
			}else{
				Debug.LogWarning("{0}: {1}", GetType(), e);
			}
			yield break;
		}
		if(error == null){
			OnLoad();
		}
	}

	bool loadingView = false;
	void setLoadingView(bool flag){
		if(flag && !isLoadingDialogView()){
			return;
		}
		if(loadingView != flag){
			loadingView = flag;
			LoadBase.isLoading(flag, this);
		}
	}
}
