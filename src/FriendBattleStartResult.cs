using UnityEngine;
using System;
using LitJson;
#pragma warning disable

/// <summary>
/// フレンドバトルのクエスト開始に必要な情報
/// </summary>
[System.SerializableAttribute]
public class FriendBattleStartResult : ISetting
{
#pragma warning restore

	/// <summary>
	/// インスタンスID
	/// </summary>
	public int instanceId{set;get;}

	/// <summary>
	/// Mapped straight from the start response, as in PvPQuestStartResult.
	/// </summary>
	public int clear{set;get;}

	/// <summary>
	/// 戦闘開始結果
	/// </summary>
	public ApiRes_QuestStatus status{set;get;}

	/// <summary>
	/// 戦闘前演出信号情報
	/// </summary>
	public DisplayInfo displayInfo{set;get;}

	public JsonData QuestData {set;get;}

	public JsonData battleTableSetting {set;get;}

}
