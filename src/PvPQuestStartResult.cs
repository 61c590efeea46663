using UnityEngine;
using System;
using LitJson;
#pragma warning disable

/// <summary>
/// API結果を有効化するためのスクリプト　JSONの結果がこの形であることを示す
/// </summary>
[System.SerializableAttribute]
public class PvPQuestStartResult : ISetting
{
	#pragma warning restore

	/// <summary>
	/// encrypted and random are filled straight from the response JSON.
	/// </summary>
	public string encrypted{set;get;}

	public string random{set;get;}

	/// <summary>
	/// インスタンスID
	/// </summary>
	public int instanceId{set;get;}

	public int clear{set;get;}

	/// <summary>
	/// 戦闘開始結果
	/// </summary>
	public ApiRes_QuestStatus status{set;get;}

	/// <summary>
	/// 戦闘前演出信号情報
	/// </summary>
	public DisplayInfo displayInfo{set;get;}

	/// <summary>
	/// Kept as raw JsonData so the quest structure is read later rather than mapped here.
	/// </summary>
	public JsonData QuestData {set;get;}

	public JsonData battleTableSetting {set;get;}

	public QuestCooper helperList {set;get;}

	/// <summary>
	/// 現在選択中のモード
	/// </summary>
	public int currentSelectMode {set;get;}

	/// <summary>
	/// CurrentDistrict.timerId
	/// </summary>
	public int currentDistrictTimerId {set;get;}

	/// <summary>
	/// NextDistrict.timerId
	/// </summary>
	public int nextDistrictTimerId {set;get;}

	/// <summary>
	/// CurrentDistrict.DateTime
	/// </summary>
	public MyDateTime currentDistrictTimerStartDate {set;get;}

	/// <summary>
	/// NextDistrict.DateTime
	/// </summary>
	public MyDateTime nextDistrictTimerStartDate {set;get;}

	/// <summary>
	/// 秒数
	/// </summary>
	public int secondsToNextDistrictTimer {set;get;}

	/// <summary>
	/// 消耗スタミナ
	/// </summary>
	public int consumableCost {set;get;}

	/// <summary>
	/// (参考)消耗スタミナ最終回復日時
	/// </summary>
	public MyDateTime costLastRecoveredDate {set;get;}

	/// <summary>
	/// Signature string returned by quest start, kept as sent by the server.
	/// </summary>
	public string startSignature{set;get;}

	/// <summary>
	/// 現在の攻略率分子
	/// </summary>
	public int userCurrentProgress { set; get; }

	/// <summary>
	/// 分母
	/// </summary>
	public int districtTotalProgress { set; get; }
}
