/*
 * Ends a friend battle through the EndFriendBattle API. Awake fills the instance and matching IDs
 * from the QuestManager singleton and the saved other-settings data, and caches that manager's
 * quest check telegram in a static field. Only the instance ID is posted. After the JSON loads,
 * OnLoad clears the manager's battle-playing flag and stores the save game.
 */
using UnityEngine;

using System.Collections.Generic;


using LitJson;

/// <summary>
/// ILoadJson:フレンドバトルのクエスト終了
/// </summary>
public class LoadJsons_FriendBattleEnd : ILoadJsonUserNlib<JsonData_FriendBattleEndDummy, QuestEndResult>
{
	/// <summary>
	/// 終了後の結果
	/// </summary>
	public enum ResultCode{
		//QUEST_QUEST_NO_QUEST	指定したinstance_idがユーザのクエストに登録されていない
		QUEST_NO_QUEST = 160002,
	}

	/// <summary>
	/// フレンドバトルのクエストを終了するのに必要な情報
	/// </summary>
	/// 
	/// クエストインスタンスID
	public int send_instanceId;

	/// ユーザに割り振られたフレンドバトルの識別に使うID
	public uint send_matchingId;

	/// クリアタイム
	public int send_clear_time;

	/// ドロップリスト
	public List<int> send_drop_list;

	/// 結果での報酬配列リスト(キャラ/装備)
	public List<float> send_unit_list = new List<float>();

	/// <summary>
	/// Shared by all instances and replaced each time Awake finds both a QuestManager and saved
	/// settings.
	/// </summary>
	public static QuestCheckTelegram questtelegram;

	public void setCategory( QuestCategList q ){
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake(){
		base.Awake();
		SaveGame sv = LocationDefault< BackGroundFrame >.getSaveInstance();
		Savedata_OtherSettings savedata = sv.Read<Savedata_OtherSettings>();
		// If either the manager or the saved settings is missing, both send fields keep their
		// defaults, so 0 is posted as instance_id.
		if(SystemBase<QuestManager>.Instance != null && savedata != null){
			//instance_id
			Debug.Log ("instanceId : {0}, matchingId : {1}", SystemBase<QuestManager>.Instance.QuestInstanceID, savedata.matching_id);
			send_instanceId= SystemBase<QuestManager>.Instance.QuestInstanceID;
			send_matchingId= savedata.matching_id;
			questtelegram = SystemBase<QuestManager>.Instance.mQuestCheckTelegram;
		}
	}

	/// <summary>
	/// JSON読み込み後
	/// </summary>
	public override void OnLoad(){
		Debug.Log ("LoadJsons_FriendBattleEnd : OnLoad --------------------------------------------------------------- ");
		//戦闘終了した事を戦闘マネージャーに教える
		//（ステートがリザルトに飛ばない場合もあるので。。）
		if ( SystemBase<QuestManager>.Instance != null ) {
			SystemBase<QuestManager>.Instance.IsPlayBattle = false;
		}

		//セーブデータを書き出しておく
		APEvent_QuestMainMenu.Event_SaveGame_Store();
	}

	/// <summary>
	/// API名の取得用
	/// </summary>
	/// <returns>API名</returns>
	public override string getMyApiName()
	{
		return ApiTarget.Name.EndFriendBattle.ToString();
	}

	/// <summary>
	/// ポスト用のパラメーター設定
	/// </summary>
	/// <returns>ポストのパラメータ</returns>
	protected override Dictionary<string, object> getNlibPostParameter()
	{
		// Only the instance ID set in Awake is posted.
		Dictionary<string,object> jsonDic = new Dictionary<string, object>()
		{
			{"instance_id", send_instanceId}
		};

		return jsonDic;
	}
}
