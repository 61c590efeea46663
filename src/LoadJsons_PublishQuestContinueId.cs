/*
 * Requests a continue ID for the current quest through the PublishQuestContinueId API. Awake takes
 * the instance ID from the Quest location entity when one exists, getNlibPostParameter posts it as
 * instance_id, and setParamExtension keeps the parsed PublishContinueIdSetting in PCIDsetting for
 * later reads.
 */
using UnityEngine;

using System.Collections.Generic;

using LitJson;

///<summary>
///挑戦用ID発行URL
///</summary>
 
public class LoadJsons_PublishQuestContinueId : ILoadJsonUserNlib<JsonData_PublishQuestContinueId, PublishContinueIdSetting >
{

	//ポスト用
	public string mSendContinueID;
	//任意引数
	public int send_instanceId;
	//任意引数取得に使用
	public int mDataStatus;
	//返答
	public PublishContinueIdSetting PCIDsetting;

	/// クエストの結果
	public enum ResultCode{
		//QUEST_QUEST_NO_QUEST	指定したinstance_idがユーザのクエストに登録されていない
		QUEST_NO_QUEST = 160002,
		//QUEST_ILLEGAL_QUEST.not_found	no_quest	存在しないクエストIDを指定した
		QUEST_ILLEGAL_QUEST = 160006,
		//QUEST_ILLEGAL_INSTANCE	別インスタンスで戦闘中
		QUEST_ILLEGAL_INSTANCE = 160010,

	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake(){
		base.Awake();

		// Without a Quest entity, send_instanceId stays at 0 and that value is posted.
		if(LocationEntityBase<Quest>.getInstance() != null){
			send_instanceId= LocationEntityBase<Quest>.getInstance().QuestInstanceID;
		}
	}	

	/// <summary>
	/// API名の取得用
	/// </summary>
	/// <returns>API名</returns>
	public override string getMyApiName()
	{
		return ApiTarget.Name.PublishQuestContinueId.ToString();
	}	
	
	/// <summary>
	/// ポスト用のパラメーター設定
	/// </summary>
	/// <returns>ポストのパラメータ</returns>
	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string,object> jsonDic = new Dictionary<string, object>()
		{
			{"instance_id", send_instanceId}
		};
		return jsonDic;
	}

	protected override void setParamExtension( ref ISetting val )
	{
		// The base extension runs first; the as-cast leaves PCIDsetting null when the result is
		// some other ISetting type.
		base.setParamExtension( ref val );

		//返答を細かく分ける必要がるので
		this.PCIDsetting = val as PublishContinueIdSetting;
	}
	
}
