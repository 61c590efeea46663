/*
 * Handles the team-select step of the dungeon lobby. Tagged UI objects register themselves in a
 * per-screen registry through SetTarget_Teamselect. Event_Select_Entry checks the team and
 * equipment cost of the chosen deck, plays one of two start voices at random and forwards to the
 * confirm load step. A static IsSelected flag, reset in OnEnable and when a cost dialog closes,
 * stops entry and back from firing twice. Event_Quest_Result chains a quest-start request and a
 * quest-end request through the quebox queue and logs the experience and drops.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
public class APEvent_Lobby_DungeonTeamselect : IAPEvent_Lobby_Dungeon {
	public QuestListSub quest{ set;get;}

	public enum objectType{
		Teamselect,Teamselect_Window,Teamselect_Item,
		Label,
	};
	
	/// <summary>
	/// Shared across instances and set by the first accepted entry or back press.
	/// </summary>
	static bool IsSelected = false;
	
	static Dictionary <objectType,GameObject > listObject{
		get{
			if(LocationEntityBase<Lobby_DungeonTeamselect>.getInstance() !=null){
				return LocationEntityBase<Lobby_DungeonTeamselect>.getInstance().listObject;
			}
			return null;
		}
	}
	

	void SetTarget_Teamselect(VALVORIASendMessageTelegram args){
		DeckCharacter current_data = currentdata as DeckCharacter;
		// Without deck data, a placeholder carrying a fixed sample name is used so that labels
		// still have a value.
		if(current_data==null){current_data = new DeckCharacter{name="チーム ※チーム選択はサンプルです"};}
		GameObject current_gm = args.gameObject;
		string[] array_param=  args.Parameter.Split(',');
		Func<object,string> zeroCheck = delegate(object _inparam) {
			if( _inparam==null)_inparam = string.Empty;
			return _inparam.ToString();
		};
		
		// Stores the object under the type named in the first field and applies the optional
		// active flag from the second.
		listObject [ MyRefretion.parseEnum<objectType>  (array_param[0] ) ] = args.gameObject;
		if( array_param.Length >1) args.gameObject.SetActive( bool.Parse(array_param[1]) );
		
		switch(MyRefretion.parseEnum<objectType>(array_param[0] )  ){
		case objectType.Teamselect_Item:
			// Hides the window when the item registers; the window must already be registered,
			// because getListObject returns null otherwise.
			getListObject(objectType.Teamselect_Window  ).SetActive(false);
			
			break;
		}
	}
	
	static public GameObject getListObject( objectType type){
		if( listObject==null){
			return null;
		}
		if( listObject.ContainsKey( type) ){
			return listObject[type];
		}
		return null;
	}
	
	static public GameObject getListObject( string typename){
		if( listObject==null){
			return null;
		}
		objectType type = (objectType) objectType.Parse( typeof(objectType) , typename );
		return getListObject( type);
	}

	// 画面遷移をStateVersionbにしました
	void Event_Select_Prev(){
		if( IsSelected == true ){ return;}
		IsSelected = true;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
	}
	void OnEnable(){
		IsSelected = false;
		LobbyFooterPartsController.SetBackBtnMethod(base.gameObject, "Event_Select_Prev");
	}
	
	/// <summary>
	/// The guard is set before the cost checks and is cleared again when a cost warning dialog
	/// is closed.
	/// </summary>
	void Event_Select_Entry(){
		if( IsSelected == true ){ return;}
		IsSelected = true;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// デッキ編成コストチェック
	    var lstDeck = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll().Values.ToList();
		// 選択されているデッキを見つければOK
		DeckData selectDeck = lstDeck.Find(c => c.deckId == APEvent_Lobby_Dungeon.current_deck);
		if( UtilityGame.CheckDeckTeamCostOver(selectDeck) == true)
		{
			DialogController.openCommonDialog( "CommonDialog.TeamCostOver", ( ) => { IsSelected = false; } );
			return;
		}
		if( UtilityGame.CheckDeckEquipCostOver(selectDeck) == true)
		{
			DialogController.openCommonDialog( "CommonDialog.EquipCostOver", ( ) => { IsSelected = false; } );
			return;
		}

		// Range(0,2) yields 0 or 1, giving an even choice between the two voices.
		if(  UnityEngine.Random.Range(0,2)  == 0 ){
			SystemBase<AudioManager2>.Instance.ReqVoice("Voice_BattleStart_01");
		}else{
			SystemBase<AudioManager2>.Instance.ReqVoice("Voice_BattleStart_02");
		}
		SendMessage( APEvent_Lobby_Dungeon.methodname_Load_Confirm , this);
	}
	
	public void Event_SkillDialog_OK(){
		CardDetailSkillDialog.CardDetailSkillActionClose();
	}
	
	public void Event_SkillWindow_OK(){
		SkillWindow_Eq_Que.SkillWindowClose();
	}
	
	/// <summary>
	/// While this is false, Event_Quest_Result returns at once.
	/// </summary>
	bool mIsQuestResultEnd = true;
	void Event_Quest_Result(){
		if( mIsQuestResultEnd == false ) return;
		
		// Needs at least one co-op entry, and the first one supplies the gameUserId for the
		// request.
		if( APEvent_Lobby_DungeonCoop.Cooper.Count == 0 )
		{
			Debug.LogError("Event_Quest_Result cooper not found!!!");
			return;
		}
		
		// APイベントのIntanceを取得
		APEvent_Lobby_DungeonCoop refComp = APEvent_Lobby_DungeonCoop.Cooper[0];
		QuestCooper quest_cooper = refComp.currentdata as QuestCooper;
		
		// リクエストを作成する
		LoadJsons_QuestStart start_c = LocationEntityBase<Lobby_DungeonTeamselect>.getInstance().GetComponent<LoadJsons_QuestStart>();
		// A previous start component is destroyed so that only one is present before a new one is
		// added and filled from the current quest and deck.
		if( start_c != null ) { Destroy(start_c); }
		start_c = LocationEntityBase<Lobby_DungeonTeamselect>.getInstance().gameObject.AddComponent<LoadJsons_QuestStart>();
		start_c.map_id = int.Parse( APEvent_Lobby_Dungeon.current_questsub.mapId );
		start_c.part_id = int.Parse( APEvent_Lobby_Dungeon.current_questsub.partId );
		start_c.quest_id = int.Parse( APEvent_Lobby_Dungeon.current_questsub.questId );
		start_c.gameUserId = quest_cooper.gameuserId;
		start_c.select_deck = APEvent_Lobby_Dungeon.current_deck;
		
		// クエボリクエスト登録
		QueboxCollection.createQueboxAndAddQue("callQuestStart", ()=>{ return start_c.isLoaded() ; }, ()=>{
			// クエストリクエスト0.2秒待たないと、response_status:3 max_base_stamina undefinedになる(LBD-312)
			// 問題の原因：クエストスタートリクエストが3回送られているため
			QueboxCollection.Que.Add( new QueEntity_Default (() => {
				LoadJsons_QuestEnd end_c = LocationEntityBase<Lobby_DungeonTeamselect>.getInstance().GetComponent<LoadJsons_QuestEnd>();
				if( end_c != null ) { Destroy(end_c); }
				QuestStartResult startResult = LoadJsons_QuestStart.getQuestStartResult();
				
				// A null start result ends the chain here, before any end request is made.
				if( startResult == null )
				{
					mIsQuestResultEnd = true;
					Debug.LogWarning( "******************** Start Error *************************" );
					return;
				}
				
				// 終了用リクエスト作成
				end_c = LocationEntityBase<Lobby_DungeonTeamselect>.getInstance().gameObject.AddComponent<LoadJsons_QuestEnd>();
				end_c.send_instanceId = startResult.instanceId;
				
				// クエボリクエスト登録
				QueboxCollection.createQueboxAndAddQue("callQuestEnd", ()=>{ return end_c.isLoaded() ; }, ()=>{
					var data = ISettingGetter<JsonData_QuestEndDummy, QuestEndResult>.GetAll();
					if( data.Count == 0 )
					{
						mIsQuestResultEnd = true;
						Debug.LogWarning( "******************** Result Error *************************" );
						return;
					}
					
					var result = data["0"];
					var mstMonster = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
					Debug.LogWarning( "******************** Result Start *************************" );
					// Experience is logged as a gain, result exp minus the profile exp from before
					// the reload.
					Debug.LogWarning( "exp={0}, money={1}", result.status.exp - ParameterUserProfile.OwnerProfile.exp, result.status.money );
					int debugCnt = 0;
					if( result.commonDropList != null )
					{
						foreach( var itr in result.commonDropList ) {
							// Only drops whose inventory id is a monster master key are logged.
							if( mstMonster.ContainsKey( itr.inventoryId.ToString() ) == true )
							{
								var table = mstMonster[itr.inventoryId.ToString()];
								Debug.LogWarning( "{0}: id={1}, rare={2}, name={3}", ++debugCnt, itr.inventoryId, table.chara_rare, table.name );
							}
						}
					}
					// クエストでコスト50の仲間が無くなっていないか調べるためオーナプロフも再取得オオオオ
					OwnerProfileManager.Reload();
					Debug.LogWarning( "******************** Result End ***************************" );
					mIsQuestResultEnd = true;
				});
			}), 0.2f, true);
		});
		
	} // void Event_Quest_Result(){
	
} // public class APEvent_Lobby_DungeonTeamselect : IAPEvent_Lobby_Dungeon {
