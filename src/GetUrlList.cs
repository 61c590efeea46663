using System;
using System.Collections.Generic;

using LitJson;
using UnityEngine;

public class JsonData_UrlList : JsonData {}

/// <summary>
/// A web page of the game (information, help, terms…), keyed by its name; version changes when
/// the page does.
/// </summary>
[Serializable]
public class GetUrlList : ISetting
{
	public string url { get; set; }
	public string version { get; set; }
}

/// <summary>
/// ウェブページ一覧 (API GetUrlList)
/// </summary>
public class LoadJsons_GetUrlList : ILoadJsonUserNlib<JsonData_UrlList, GetUrlList>
{
	/// <summary>When the list was last (re)loaded.</summary>
	public static DateTime pre_load_time = DateTime.Now;

	public override string getMyApiName(){ return ApiTarget.Name.GetUrlList.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}

/// <summary>
/// Web pages by name, and which version of each the player has read (kept in PlayerPrefs).
/// </summary>
public class UrlDataGetter : ISettingGetter<JsonData_UrlList, GetUrlList>
{
	static readonly string READED_KEY = "UrlDataGetter.readed.{0}";

	public static GetUrlList GetData(string key)
	{
		GetUrlList v;
		return (key != null && GetAll().TryGetValue(key, out v)) ? v : null;
	}

	/// <summary>True when the player has read the current version of page key (or it is unknown).</summary>
	public static bool IsReaded(string key)
	{
		var data = GetData(key);
		if(data == null){
			return true;
		}
		return PlayerPrefs.GetString(string.Format(READED_KEY, key), null) == data.version;
	}

	/// <summary>Marks the current version of page key as read.</summary>
	public static void UpdateReaded(string key)
	{
		var data = GetData(key);
		if(data == null){
			return;
		}
		PlayerPrefs.SetString(string.Format(READED_KEY, key), data.version);
		PlayerPrefs.Save();
	}
}
