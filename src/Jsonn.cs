/*
 * Provides static lookups over the settings loaders, plus loader variants that turn fetched text
 * into objects. ISettingGetter reaches a loader's GetInstance through MyRefretion.MethodInvoke and
 * reads rows from it. It also flattens JsonData rows into dictionaries and arrays by a list of
 * keys. LoadJsons, LoadJsonsPlaneType and LoadXmlStream parse text, given as a string or from a
 * WWW, and hand the result to a callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;

using LitJson;
using UnityEngine;

#region ISettinggetter
public class ISettingGetter<T> : ISettingGetter<JsonData,T> where T : class, new(){
}
public class ISettingGetter<TloaderJson,T> : ILoadJsonsUserConverter where TloaderJson : JsonData, new() where T : class,new(){
	/// <summary>
	/// The ILoadJsonUserNlib instance is tried first, and its result is used only when non-empty;
	/// otherwise the default loader's rows are used, and with neither, a new empty dictionary is
	/// returned.
	/// </summary>
	public static Dictionary<string,T> GetAll(){
		var jsonNlib = MyRefretion.MethodInvoke ("GetInstance", (ILoadJsonUserNlib<TloaderJson,T>)null, null);
		if(jsonNlib != null){
			var rtnNlib = jsonNlib.GetAll (true);
			if(rtnNlib.Count > 0){
				return rtnNlib;
			}
		}
		var json = MyRefretion.MethodInvoke ("GetInstance", (ILoadJsonUserDefault<T>)null, null);
		if(json != null){
			var rtn = json.GetAll();
			if(rtn.Count > 0){
				return rtn;
			}
		}
		return new Dictionary<string, T>();
	}
	public static T table(string index){
		// The new T is returned only when no loader instance is found; once a loader exists, Get's
		// null for a missing key overwrites it and null is returned.
		var rtn = new T ();
		var settings = MyRefretion.MethodInvoke ("GetInstance", (ILoadJsonUserDefault<T>)null, null);
		if (settings != null) {
			rtn = settings.Get (index);
			if (rtn != null) {
				return rtn;
			}
		}
		return rtn;
	}
	public static Ttype table<Ttype>(string index) where Ttype : class{
		var settings = MyRefretion.MethodInvoke<ILoadJsonUserDefault<Ttype>> ("GetInstance", null, null);
		if (settings != null) {
			return settings.Get<Ttype>(index);
		}
		return null;
	}
	public static JsonData jsonMulti<Tn>(string index, string key) where Tn : JsonData{
		return ILoadJsonUserDefault<Tn>.GetInstance().Get<JsonData>(index)[key];
	}

	public static JsonData json(string index){
		return table<JsonData> (index);
	}
	public static Dictionary<object,object[]> jsonToMultiArray(JsonData val, string[] keys){
		var rtn = new Dictionary<object,object[]>();
		if(val.Count > 0 && val.IsArray){
			for(int i = 0; i < val.Count; i++){
				// Keys are the running count, so a two-row array gives keys 0 and 1; a non-array
				// or empty value yields an empty dictionary.
				rtn.Add (rtn.Count(), jsonToArray (val[i], keys));
			}
		}
		return rtn;
	}
	public static Dictionary<object,object> jsonToDictionary(JsonData val, string[] keys){
		// An empty value returns null; each listed key is read through the string conversion, and
		// a repeated entry in keys makes Add throw.
		if(val.Count > 0){
			var rtn = new Dictionary<object,object>();
			foreach(var item in keys){
				rtn.Add (item, (string)val[item]);
			}
			return rtn;
		}
		return null;
	}
	public static object[] jsonToArray(JsonData val, string[] keys){
		return jsonToDictionary(val, keys).Values.ToArray();
	}
}
#endregion


#region www Default / multi line

public abstract class ILoadJsonUserWww<T> : ILoadJsonUserDefault<T> where T : class{
	protected ILoadJsonUserWww() : base(){}
}
#endregion



public abstract class ILoadJsonUserPlaneType<T> : ILoadJsonUserDefault <T> where T : class, new(){
	private static readonly string json_index = "index";
	protected ILoadJsonUserPlaneType() : base(){}
	public override void setParams<Tresult> (Tresult val){
		if(isLoaded() == false){
			var json = val as JsonData;
			foreach (JsonData item in json) {
				// Each element goes through the generic Add, which stores it cast to T under its
				// "index" text.
				Add ((string)item[json_index], item);
			}
		}
		base.setParams<Tresult> (val);
	}
	public override void Load(){
		Load<T, LoadJsonsPlaneType>(getApiName ());
	}
}
public class LoadJsonsPlaneType : ILoadStreamingAssets{
	protected override void ExecuteAction<T> (Action<T> callback, string str){
		var json = JsonMapper.ToObject(str);
		callback (JsonMapper.ToObject<T> (str));
	}

	protected override void ExecuteAction<T> (Action<T> callback, WWW www){
		try
		{
			var str = LoaderSetting_Method.GetWWWText(www);
			// Null text is turned into an exception so it shares the catch path, which logs the
			// error, type and text and then throws a new exception without them.
			if(str == null){
				throw new Exception();
			}
			ExecuteAction(callback, LoaderSetting_Method.GetWWWText(www));
		}
		catch (Exception e)
		{
			Debug.Log("www.Execute.Exception! **************************\n{0}\n{1}\n{2}",e, typeof(T), LoaderSetting_Method.GetWWWText(www));
			throw new Exception ();
		}
	}
}


public class LoadJsons : ILoadStreamingAssets{
	protected override void ExecuteAction<T> (Action<T> callback, string str){
		callback (JsonMapper.ToObject<T> (str));
	}

	/// <summary>
	/// ILoadJsonUserDefault.Load uses this loader and asks for T[]; the WWW path works the same way
	/// as in LoadJsonsPlaneType.
	/// </summary>
	protected override void ExecuteAction<T> (Action<T> callback, WWW www){
		try
		{
			var str = LoaderSetting_Method.GetWWWText(www);
			if(str == null){
				throw new Exception();
			}
			ExecuteAction(callback, LoaderSetting_Method.GetWWWText(www));
		}
		catch (Exception e)
		{
			Debug.Log("www.Execute.Exception! **************************\n{0}\n{1}\n{2}",e, typeof(T), LoaderSetting_Method.GetWWWText(www));
			throw new Exception ();
		}
	}
}

public class LoadXmlStream : ILoadStreamingAssets{
	protected override void ExecuteAction<T> (Action<T> callback, string str){
		var xml = new XmlDocument ();
		// A null resolver stops the document from fetching external DTDs or entities while it
		// loads.
		xml.XmlResolver = null;
		// Null text leaves the document empty; the callback gets null if T is not compatible with
		// XmlDocument.
		if(str != null){
			byte[] textAsset = System.Text.Encoding.UTF8.GetBytes(str);
			MemoryStream ms = new MemoryStream(textAsset);
			ms.Flush();
			ms.Position = 0;
			xml.Load(ms);
		}
		callback(xml as T);
	}

	protected override void ExecuteAction<T> (Action<T> callback, WWW www){
		ExecuteAction (callback, www != null ? www.text : string.Empty);
	}
}
