/*
 * Keeps a table of settings rows of type T keyed by string, filled from a JSON array that the base
 * stream loader fetches. Awake registers the component as the static instance. Start calls Load
 * unless rows already exist, and the loaded result arrives in setParams, which keys each row by
 * its index field or by its position. AddJsonData replaces the whole table, and the Get methods
 * read it back.
 */
using System.Collections.Generic;
using System.Linq;

using LitJson;
using UnityEngine;

public class ILoadJsonUserDefault<T> : ILoadStreamUser where T : class
{
	public static LoaderSetting.pathType mytype = LoaderSetting.pathType.Json;

	/// <summary>
	/// Counts the live components of this closed generic type; instance is cleared only when the
	/// last one is destroyed.
	/// </summary>
	private static int instanceCount = 0;

	protected static ILoadJsonUserDefault<T> instance;
	public int data_count;
	public string text;
	protected Dictionary<string, T> data = new Dictionary<string, T>();
	public static ILoadJsonUserDefault<T> GetInstance(){ return instance; }
	public override void OnDestroy (){
		instanceCount--;
		if(instanceCount <= 0){
			instance = null;
		}
		base.OnDestroy ();
	}
	public static void Reset(){
		instanceCount = 0;
		instance = null;
	}

	public virtual string getMyApiName(){ return typeof(T).ToString(); }
	public virtual string getApiName(){ return LoaderSetting_Method.getApiPath(getMyApiName(),mytype,null); }
	public override LoaderSetting.pathType getStreamType(){ return mytype; }

	/// <returns>設定情報を返す.</returns>
	/// <param name="index">Index.</param>
	public virtual T Get(string index){
		// A missing key is logged and gives null, while the generic Get below returns null
		// silently, including when the row is not a Tr.
		if(data.ContainsKey(index) == false){
			Debug.LogError("data is not containsKey! @ {0}, {1}",typeof(T),index);
			return null;
		}
		return data[index];
	}



	public virtual Dictionary<string, T> GetAll(){ return data; }

	public virtual Tr Get<Tr>(string index) where Tr : class{
		if (data.ContainsKey (index))
			return data[index] as Tr;
		else
			return null;
	}
	[System.Obsolete("Use 'GetAll'(non generic)")]
	public virtual Dictionary<string, Tr> GetAll<Tr>() where Tr : class{ return data.ToDictionary(c => c.Key, c => c.Value as Tr); }
	public Dictionary<string, object> GetAll(bool flag){ return null; }

	/// <summary>
	/// Null keys and keys already present are ignored, so the first row for a key wins and
	/// data_count grows only on a real insert.
	/// </summary>
	public void Add(string k, T v){
		if(k == null){
			return;
		}
		if(data.ContainsKey (k) == false){
			data [k] = v as T;
			data_count++;
		}
	}
	public virtual void Add<Ttarget>(string k, Ttarget v){ Add (k, v as T); }

	#region extension
	protected virtual void setParamExtension(ref ISetting val){}
	#endregion

	#region Unity_Event
	public override void setParams<Tresult> (Tresult val){

		if(isLoaded() == false){
			var json = val as T [];
			var i = 0;
			foreach (var item in json) {
				var v = item as ISetting;
				setParamExtension (ref v);
				// A null or empty index falls back to the row's position: rows with index null,
				// "a" and "" get the keys "0", "a" and "2".
				v.index = string.IsNullOrEmpty (v.index) ? i.ToString () : v.index;
				Add (v.index, v as T);
				i++;
			}
		}
		base.setParams<Tresult> (val);
	}
	
	public override void Awake(){
		base.Awake ();
		instance = this;
		instanceCount++;

	}

	void Start(){
		if(data.Count == 0){
			data.Clear();
			Load();
		} else {
			Debug.Log ("use cache as '{0}'", typeof(T));
		}
	}
	public override void Load(){
		Load<T[], LoadJsons>(getApiName ());
	}
	#endregion

	public void AddJsonData(LitJson.JsonData json, string key){
		
		T[] tmpData = null;
		//一時的にデータを作る
		try {
			tmpData = JsonMapper.ToObject<T[]> (json [key].ToJson ());
		} catch (System.Exception) {
			Debug.LogError ("AddJsonData no json key {0}", key);
			return;
		}
		Dictionary<string,T> tmpDict = new Dictionary<string,T>();
		foreach (T item in tmpData) {
			var v = item as ISetting;
			// Rows without an index are skipped here; the string overload keys them by position.
			if (v.index == null) {
				continue;
			}
			tmpDict [v.index] = item;
		}

		AddData (tmpDict);
	}

	public void AddJsonData(string json){
		var tmpData = default(T[]);
		//一時的にデータを作る
		try {
			tmpData = JsonMapper.ToObject<T[]> (json);
		} catch (System.Exception e) {
			Debug.LogError ("AddJsonData exception {0}", e);
			return;
		}

		var tmpDict = new Dictionary<string,T>();
		var i = 0;
		foreach (T item in tmpData) {
			var v = item as ISetting;
			// Unlike setParams, only null falls back to the position; an empty index stays as the
			// key "", and a later row with the same key overwrites an earlier one.
			tmpDict [v.index == null ? i.ToString () : v.index] = item;
			i++;
		}
		AddData (tmpDict);
	}

	protected void AddData(Dictionary<string, T> d){
		// The old dictionary is cleared before it is dropped, so a dictionary obtained earlier
		// from GetAll ends up empty.
		data.Clear ();
		data = d;
	}
}
