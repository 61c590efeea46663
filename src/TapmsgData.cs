/*
 * Loads tap message records and looks them up by message ID or by tap group. LoadJsons_Tapmsg
 * derives its API name from the static file_name, so that field has to be assigned before a load.
 * TapmsgGetter reads every stored TapmsgData through GetAll and filters the values in memory. Each
 * record carries five numbered slots, each pairing a message type, a navieff ID, an animation ID
 * and a message text.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Linq;

/// <summary>
/// タップメッセージJson取得クラス
/// </summary>
public class LoadJsons_Tapmsg : ILoadJsonUserDefault<TapmsgData>
{
    /// <summary>
    /// Shared by every instance, so setting it once affects all later API name lookups.
    /// </summary>
    public static string file_name;
	/// <summary>
	/// Strips each "LoadJsons_" occurrence, so "LoadJsons_Tapmsg" becomes "Tapmsg"; a null
	/// file_name makes Replace throw.
	/// </summary>
	public override string getMyApiName() {
        return LoadJsons_Tapmsg.file_name.Replace("LoadJsons_", string.Empty);
	}
}

/// <summary>
/// The five slots are separate properties instead of an array, so code walking them must address
/// each numbered name.
/// </summary>
[Serializable]
public class TapmsgData : ISetting
{
	/// <summary>メッセージID取得</summary>
	public string message_id { get; set; }
	/// <summary>VoiceID取得</summary>
	public string voice_id { get; set; }
	/// <summary>タップグループID取得</summary>
	public string tap_group_id { get; set; }
	/// <summary>メッセージ種類ID1取得</summary>
	public int message_type_id_1 { get; set; }
	/// <summary>マユの種類ID1取得</summary>
	public int navieff_id_1 { get; set; }
	/// <summary>アニメーションID1取得</summary>
	public string navi_anim_id_1 { get; set; }
	/// <summary>マユのメッセージ1取得</summary>
	public string navi_message_1 { get; set; }
	/// <summary>メッセージ種類ID2取得</summary>
	public int message_type_id_2 { get; set; }
	/// <summary>マユの種類ID2取得</summary>
	public int navieff_id_2 { get; set; }
	/// <summary>アニメーションID2取得</summary>
	public string navi_anim_id_2 { get; set; }
	/// <summary>マユのメッセージ2取得</summary>
	public string navi_message_2 { get; set; }
	/// <summary>メッセージ種類ID3取得</summary>
	public int message_type_id_3 { get; set; }
	/// <summary>マユの種類ID3取得</summary>
	public int navieff_id_3 { get; set; }
	/// <summary>アニメーションID3取得</summary>
	public string navi_anim_id_3 { get; set; }
	/// <summary>マユのメッセージ3取得</summary>
	public string navi_message_3 { get; set; }
	/// <summary>メッセージ種類ID4取得</summary>
	public int message_type_id_4 { get; set; }
	/// <summary>マユの種類ID4取得</summary>
	public int navieff_id_4 { get; set; }
	/// <summary>アニメーションID4取得</summary>
	public string navi_anim_id_4 { get; set; }
	/// <summary>マユのメッセージ4取得</summary>
	public string navi_message_4 { get; set; }
	/// <summary>メッセージ種類ID5取得</summary>
	public int message_type_id_5 { get; set; }
	/// <summary>マユの種類ID5取得</summary>
	public int navieff_id_5 { get; set; }
	/// <summary>アニメーションID5取得</summary>
	public string navi_anim_id_5 { get; set; }
	/// <summary>マユのメッセージ5取得</summary>
	public string navi_message_5 { get; set; }
}


public class TapmsgGetter : ISettingGetter<TapmsgData>
{
	/// <summary>メッセージ取得</summary>
	/// <returns>TapmsgData</returns>
	/// <param name="messageId">メッセージID</param>
	public static TapmsgData GetMessData(string messageId)
	{
		// The dictionary is not null-checked, so Count is read directly.
		var allDictionary = (ISettingGetter<JsonData, TapmsgData>.GetAll());
		if (0 < allDictionary.Count)
		{
			var allList = allDictionary.Values.ToList();
			// Find returns the first record whose message_id matches exactly, or null when none
			// does.
			return allList.Find(d => d.message_id == messageId);
		}
		return null;
	}
	/// <summary>メッセージ取得</summary>
	/// <returns>List:TapmsgData</returns>
	/// <param name="groupId">グループID</param>
	public static List<TapmsgData> GetMessList(string groupId)
	{
		var allDictionary = (ISettingGetter<JsonData, TapmsgData>.GetAll());
		if (0 < allDictionary.Count)
		{
			var allList = allDictionary.Values.ToList();
			// FindAll returns an empty list when no record matches the group ID.
			return allList.FindAll(d => d.tap_group_id == groupId);
		}
		// An empty store gives null here rather than an empty list, so callers must handle both
		// results.
		return null;
	}
}
