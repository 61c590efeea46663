/*
 * Starts a multiplayer quest through the PublishStartQuest API. Before the request, map_id,
 * part_id, quest_id, stamina_type and helper_id are filled in, and getNlibPostParameter posts them
 * with the stamina type as its integer value. The static getQuestStartResult reads the first
 * stored PublishStartQuestResult from the shared loader instance. OnError sends non-zero result
 * codes to QuestStart.startQuestErrorProc with telegram, errorFunc and Reload, and uses the base
 * handling when that call returns false.
 */
using UnityEngine;
using LitJson;

using System;
using System.Collections.Generic;

using System.Linq;

/// <summary>
/// ILoadJson:マルチクエストのクエストスタート
/// </summary>
public class LoadJsons_PublishStartQuest : ILoadJsonUserNlib<JsonData_PublishStartQuest, PublishStartQuestResult>
{
	//ステータス情報
	public enum DataStatus
	{
		// 独自エラー
		quest_error = 160000,


		// エラーコード
		// 現在のユーザは、別インスタンスでクエスト実行中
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
		quest_master_data_not_found_1 = 1699961,
		quest_master_data_not_found_2 = 1699962,
		quest_master_data_not_found_3 = 1699963,
		quest_master_data_not_found_4 = 1699964,
		quest_master_data_not_found_5 = 1699965,
		//UserDataの更新失敗
		quest_falied_to_update_userdata = 169998,
		//クエストデータの更新失敗
		quest_falied_to_update_questdata = 169999,
	}

	/// スタミナ種類
	public enum StaminaType{
	    /// <summary>
	    /// The values are 0, 1 and 2 in this order, and that integer is what is posted as
	    /// stamina_type.
	    /// </summary>
	    Invalid,
	    AP,
		BP,
	}
	
	private QuestStart.ErrFunc errFunc;
	
	public int map_id;
	public int part_id;
	public int quest_id;
	public StaminaType stamina_type;
	/// <summary>
	/// Sent under the key helper_ids as a single string.
	/// </summary>
	public string helper_id;
	
	public QuestCheckTelegram telegram;
	public System.Action errorFunc;

	/// <summary>
	/// API名の取得用
	/// </summary>
	/// <returns>API名</returns>
	public override string getMyApiName()
	{
		return ApiTarget.Name.PublishStartQuest.ToString();
	}	
	
	/// <summary>
	/// ポスト用のパラメーター設定
	/// </summary>
	/// <returns>ポストのパラメータ</returns>
	protected override Dictionary<string, object> getNlibPostParameter()
	{
		
		Dictionary<string,object> jsonDic = new Dictionary<string, object>()
		{
			{"map_id", map_id},
			{"part_id", part_id},
			{"quest_id", quest_id},
			{"stamina_type", (int)stamina_type},
			{"helper_ids", helper_id},
		};
		return jsonDic;
	}
	
	//とりあえず、0番目を取ってくる処理
	//イベント中など、選択順位の違うデータを取る場合は
	//ここのデータ取得処理を書き換える
	public static PublishStartQuestResult getQuestStartResult()
	{
		var list = 	ILoadJsonUserNlib<JsonData_PublishStartQuest, PublishStartQuestResult>.GetInstance().GetAll<PublishStartQuestResult>();
		// A null or empty collection gives null; otherwise the first entry in the dictionary's
		// enumeration order is returned.
		if (list != null && list.Count() > 0)
		{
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
		// With result code 0 only the base error handling runs.
		if ( response_container.result_code == 0 )
	    {
			base.OnError(message);	
			return;
		}
		
		//エラー対応●●●
		if(QuestStart.startQuestErrorProc(response_container.data_status, response_container.result_code, telegram, errorFunc, Reload) == true)
		{
			// startQuestErrorProc handled the error: it is logged and kept in error without
			// calling the base handler.
			Debug.LogWarning("www.error : {0}", message);
		   	error = message;
			return;
		}
		//返回の無いエラーの場合はベースで弾く
		base.OnError(message);

	}
}
