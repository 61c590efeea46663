/*
 * Starts a friend battle through the StartFriendBattle API by posting the chosen deck and the
 * rival's game user ID, so select_deck and rival_gameuser_id must be set before the post
 * parameters are built. The static getFriendBattleStartResult reads the first stored
 * FriendBattleStartResult. On failure, OnError passes non-zero result codes to
 * QuestStart.startQuestErrorProc together with telegram, errorFunc and Reload, and falls back to
 * the base handling when that call returns false.
 */
using UnityEngine;
using LitJson;

using System;
using System.Collections.Generic;

using System.Linq;

/// <summary>
/// ILoadJson:フレンドバトルのクエストスタート
/// </summary>
public class LoadJsons_FriendBattleStart : ILoadJsonUserNlib<JsonData_FriendBattleStart, FriendBattleStartResult>
{
	//ステータス情報
	public enum DataStatus
	{
		// 独自エラー
		quest_error = 160000,


		// エラーコード
		//現在のユーザは、別インスタンスでクエスト実行中
		quest_on_quest = 160001,
		// 指定したinstance_idがユーザのクエストに登録されていない
		quest_no_quest          = 160002,
		// 指定したクエストがロックまたは回数制限あり
		quest_locked            = 160003,
		// スタミナが足りない
		quest_need_stamina      = 160004,
		// 持ち限界値を超えているアイテム/装備がある
		quest_over_item_count   = 160005,
		// 存在しないクエストID
		quest_illegal_quest     = 160006,
		// 課金ポイントが足りない
		quest_need_paidpoint    = 160007,
		// クエストのイベントスケジュール外にアクセスした
		quest_event_schedule_error = 160008,
		// 再挑戦のidがあっていない(リトライ
		quest_quest_id_mismatch = 160009,
		quest_illegal_instance  = 160010,
		
		//未公開
		quest_invalid = 169994,
		//クエストデータなし
		quest_data_not_found = 169995,
		//マスターデータなし
		quest_master_data_not_found = 169996,
		/// <summary>
		/// Sub-codes of quest_master_data_not_found, formed by appending one digit to 169996.
		/// </summary>
		quest_master_data_not_found_1 = 1699961,
		quest_master_data_not_found_2 = 1699962,
		quest_master_data_not_found_3 = 1699963,
		quest_master_data_not_found_4 = 1699964,
		quest_master_data_not_found_5 = 1699965,
		//UserDataの更新失敗
		quest_falied_to_update_userdata = 169998,
		//クエストデータの更新失敗
		quest_falied_to_update_questdata = 169999,
		quest_no_publish_start_id = 1699997,
		quest_no_use_stamina = 1699999,
	}

	public int map_id;
	public int part_id;
	public int quest_id;
	public int select_deck;
	public string rival_gameuser_id;

	public QuestCheckTelegram telegram;
	/// <summary>
	/// Passed to QuestStart.startQuestErrorProc along with telegram when the request fails.
	/// </summary>
	public System.Action errorFunc;

	/// <summary>
	/// API名の取得用
	/// </summary>
	/// <returns>API名</returns>
	public override string getMyApiName()
	{
		return ApiTarget.Name.StartFriendBattle.ToString();
	}	
	
	/// <summary>
	/// ポスト用のパラメーター設定
	/// </summary>
	/// <returns>ポストのパラメータ</returns>
	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string,object> jsonDic = new Dictionary<string, object>()
		{
			{"deck_id", select_deck},
			{"rival_gameuser_id", rival_gameuser_id},
		};
		return jsonDic;
	}

	
	//とりあえず、0番目を取ってくる処理
	//イベント中など、選択順位の違うデータを取る場合は
	//ここのデータ取得処理を書き換える
	public static FriendBattleStartResult getFriendBattleStartResult()
	{
		// Reads the results held by the shared loader instance for this type pair.
		var list = 	ILoadJsonUserNlib<JsonData_FriendBattleStart, FriendBattleStartResult>.GetInstance().GetAll<FriendBattleStartResult>();
		if (list != null && list.Count() > 0)
		{
			// With several entries, First follows the dictionary's enumeration order; a null or
			// empty collection yields null.
			return list.First().Value;
		}
		return null;		
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake(){
		
		base.Awake();
	}

	public override void OnError(object message)
	{
		// With result code 0 the quest-specific handling is skipped and only the base handler
		// runs.
		if ( response_container.result_code == 0 )
	    {
			base.OnError(message);	
			return;
		}
		
		//エラー対応●●●
		if(QuestStart.startQuestErrorProc(response_container.data_status, response_container.result_code, telegram, errorFunc, Reload) == true)
		{
			// startQuestErrorProc returned true: the error is logged and kept in error, and the
			// base handler is not called.
			Debug.LogWarning("www.error : {0}", message);
		   	error = message;
			return;
		}
		//返回の無いエラーの場合はベースで弾く
		base.OnError(message);
	}
}
