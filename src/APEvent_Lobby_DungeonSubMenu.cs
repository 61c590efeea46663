/*
 * Drives one quest entry in the dungeon lobby submenu. Each tagged UI object reports itself
 * through SetTarget_QuestListSub, which stores it in a per-screen registry keyed by objectType and
 * fills it from the current QuestListSub (AP cost, level, name, round info, new/clear badges).
 * Choosing the entry runs Event_Select_EntryOf_MenuSub_Item, which checks unit and equipment box
 * capacity and AP, offers recovery or a purchase prompt when AP is short, and otherwise forwards
 * to the co-op load step. A static IsSelected flag, cleared in OnEnable, stops entry and back
 * presses from firing more than once across all instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class APEvent_Lobby_DungeonSubMenu : IAPEvent_Lobby_Dungeon {

	/// <summary>
	/// Names are parsed from the first comma-separated field of a telegram parameter, and each
	/// value keys one registered UI object.
	/// </summary>
	public enum objectType{
		quest_menu_sub_label,
		MenuSub ,
		MenuSub_Window,
		MenuSub_Item,
		condition,achievement_bronze,achievement_gold,achievement_silver,btn_remunerate,
		level,AP,time,
		quest_name,
		limiting_condition,
		remain,
		state_new,state_clear,continue_not
		,round_num,round_bonus,limit_base
	}
	public static int time_temp = 0;
	/// <summary>
	/// Shared by every instance, so one accepted start or back press blocks further ones until
	/// OnEnable resets it.
	/// </summary>
	static bool IsSelected = false;

	/// <summary>
	/// Resolved from the active Lobby_DungeonSubMenu location on each read; it is null when that
	/// location does not exist.
	/// </summary>
	static Dictionary <objectType,GameObject > listObject{
		get{
			if(LocationEntityBase<Lobby_DungeonSubMenu>.getInstance() !=null){
				return LocationEntityBase<Lobby_DungeonSubMenu>.getInstance().listObject;
			}
			return null;
		}
	}

	/// <summary>
	/// Builds the round-count label; it stays empty unless the current data is a QuestListSub with
	/// roundClearFlag set.
	/// </summary>
	private string GetRoundCountText()
	{
		string text = string.Empty;
		QuestListSub questListSub = this.currentdata as QuestListSub;
		if (questListSub != null && questListSub.roundClearFlag)
		{
			text = Messages.get(base.transform, "APEvent_Lobby_DungeonSubMenu.RoundNum", new object[]
			{
				questListSub.roundClearCount
			});
		}
		return text;
	}

	/// <summary>
	/// Describes the reward of the first round-clear entry: its first present becomes a label
	/// according to its category, then the label is combined with remainingClearCount through the
	/// RoundBonus message. The result is empty when the flag is off or the info list is null or
	/// empty.
	/// </summary>
	private string GetRoundBonusText()
	{
		string text = string.Empty;
		QuestListSub questListSub = this.currentdata as QuestListSub;
		if (questListSub != null && questListSub.roundClearFlag && questListSub.roundClearInfoList != null && 0 < questListSub.roundClearInfoList.Length)
		{
			int remainingClearCount = questListSub.roundClearInfoList[0].remainingClearCount;
			string presentLabel = string.Empty;
			string presentNameText = Messages.get(base.transform, "APEvent_Lobby_DungeonSubMenu.PresentName", new object[0]);
			// PresentName is a comma-separated list with newlines removed first. Index 0 labels
			// points, index 1 money and index 2 friend points.
			presentNameText = presentNameText.Replace("\n", string.Empty);
			string[] presentNames = presentNameText.Split(new char[]
			{
				','
			});
			// Only present[0] of entry [0] is shown; any category not listed here leaves
			// presentLabel empty.
			switch (questListSub.roundClearInfoList[0].present[0].category)
			{
			case PresentData.DataCategory.Card:
			{
				int itemId = questListSub.roundClearInfoList[0].present[0].itemId;
				string itemKey = itemId.ToString();
				// A card id is tried as a monster id, then an equipment id, then an item id, each
				// against its own master table; an id matching none of them leaves the label
				// empty.
				if (MonsterManager.IsCharaId(itemId))
				{
					MstMonster mstMonster = ISettingGetter<LitJson.JsonData, MstMonster>.table(itemKey);
					presentLabel = mstMonster.name;
				}
				else
				{
					if (MonsterManager.IsEquipId(itemId))
					{
						WeaponData weaponData = ISettingGetter<LitJson.JsonData, WeaponData>.table(itemKey);
						presentLabel = weaponData.name;
					}
					else
					{
						if (MonsterManager.IsItemId(itemId))
						{
							ItemData itemData = ISettingGetter<LitJson.JsonData, ItemData>.table(itemKey);
							presentLabel = itemData.non_attribute_name;
						}
					}
				}
				break;
			}
			case PresentData.DataCategory.Item:
			{
				int itemId = questListSub.roundClearInfoList[0].present[0].itemId;
				string itemKey = itemId.ToString();
				if (MonsterManager.IsItemId(itemId))
				{
					ItemData itemData = ISettingGetter<LitJson.JsonData, ItemData>.table(itemKey);
					presentLabel = itemData.non_attribute_name;
				}
				else
				{
					// When the id is not in the item range, the raw id is shown in place of a
					// name.
					presentLabel = string.Format("アイテム(id={0})", itemId);
				}
				break;
			}
			case PresentData.DataCategory.ChargePoint:
			case PresentData.DataCategory.NoChargePoint:
				// Points read as name × count, while money and friend points put the count before
				// the name from the list.
				presentLabel = string.Format("{0}×{1}個", presentNames[0], questListSub.roundClearInfoList[0].present[0].count);
				break;
			case PresentData.DataCategory.Money:
				presentLabel = string.Format("{0}{1}", questListSub.roundClearInfoList[0].present[0].count, presentNames[1]);
				break;
			case PresentData.DataCategory.FriendPoint:
				presentLabel = string.Format("{0}{1}", questListSub.roundClearInfoList[0].present[0].count, presentNames[2]);
				break;
			}
			text = Messages.get(base.transform, "APEvent_Lobby_DungeonSubMenu.RoundBonus", new object[]
			{
				remainingClearCount,
				presentLabel
			});
		}
		return text;
	}

	/// <summary>
	/// Called once per tagged UI object. The parameter has the form "typeName[,active]": the object
	/// is stored under typeName, optionally shown or hidden by the bool, then filled according to
	/// its type. An unknown name or a malformed bool makes parsing throw.
	/// </summary>
	void SetTarget_QuestListSub(VALVORIASendMessageTelegram args){
		QuestListSub current_data = currentdata as QuestListSub;
		GameObject current_gm = args.gameObject;
		string[] array_param=  args.Parameter.Split(',');
		listObject [ MyRefretion.parseEnum<objectType>  (array_param[0] ) ] = args.gameObject;
		if( array_param.Length >1) args.gameObject.SetActive( bool.Parse(array_param[1]) );
		
		// Turns null into an empty string so that ToString never runs on null and the label shows
		// blank.
		Func<object,string> zeroCheck = delegate(object _inparam) {
			if( _inparam==null)_inparam = string.Empty;
			return _inparam.ToString();
			};
		
		switch(MyRefretion.parseEnum<objectType>(array_param[0] )  ){
		case objectType.MenuSub_Item:
			break;
		case objectType.time:
			current_gm.SetActive(false);
			break;
		case objectType.AP:
		{
			// Under an AP boost the cost is halved and rounded up, e.g. stamina 15 → Ceil(7.5) =
			// 8. Event_Select_EntryOf_MenuSub_Item applies the same rule, so the shown cost and
			// the checked cost agree.
			int _spend = current_data.stamina;
			if ( APEvent_Lobby_Dungeon.current_quest.getBootType == QuestList.boostTypeEnum.ap ) {
				Debug.Log( "************ boostTypeEnum.ap {0}" ,_spend);
				_spend = (int)Mathf.Ceil( _spend /2f); 
				Debug.Log( "************                  {0}" ,_spend);
			}
			// The cost is padded to width 2 and wrapped in NGUI color markup.
			string text = string.Format("必要AP[add8e6]{0,2}[-]" ,_spend);
			current_gm.GetComponentInChildren<UILabel>().text = text;
			break;
		}
		case objectType.level:
			current_gm.GetComponentInChildren<UILabel>().text = zeroCheck(current_data.level).ToString();

			break;
		case objectType.quest_name:
			current_gm.GetComponentInChildren<UILabel>().text = zeroCheck(current_data.name);
			break;

		case objectType.limiting_condition:
			current_gm.GetComponentInChildren<UILabel>().text = string.Empty;
			break;
			
		case objectType.remain:
			current_gm.GetComponentInChildren<UILabel>().text = zeroCheck( current_data.remain );
			break;

		case objectType.state_new:
			break;
		case objectType.state_clear:
			// Badges are set only for enabled quests: a cleared quest gets the clear badge and a
			// never-played one gets the new badge. A played but uncleared quest keeps the activity
			// set from the parameter. The state_new object must already be registered, because
			// getListObject returns null for it otherwise.
			if( current_data.isEnabled ){
				if( current_data.clear != 0 ){
					getListObject(objectType.state_new).SetActive(false);
					getListObject(objectType.state_clear).SetActive(true);
				}else if( current_data.playCount == 0 ){
					getListObject(objectType.state_new).SetActive(true);
					getListObject(objectType.state_clear).SetActive(false);
				}
			}
			break;
		case objectType.quest_menu_sub_label:
			current_gm.GetComponentInChildren<UILabel>().text = string.Empty;
			break;
		case objectType.condition:
			current_gm.SetActive( false );
			break;
		case objectType.continue_not:
			// Shown only when noContinue is nonzero.
			current_gm.SetActive(current_data.noContinue != 0);
			break;
		case objectType.round_num:
			current_gm.GetComponentInChildren<UILabel>().text = GetRoundCountText();
			break;
		case objectType.round_bonus:
			current_gm.GetComponentInChildren<UILabel>().text = GetRoundBonusText();
			break;
		case objectType.limit_base:
			// Shown only when criteria info exists; clicks are routed to OnLimitButton.
			NGUITools.SetActive(current_gm, current_data.criteriaInfo != null);
			LPDNGUI.AddEventTrigger(current_gm,this,"OnLimitButton","onClick");
			break;
		}
	}
	
	/// <summary>
	/// Returns the registered object, or null when the registry is missing or the type has not
	/// registered yet.
	/// </summary>
	public static  GameObject getListObject( objectType type){
		if( listObject==null){
			return null;
		}
		if( listObject.ContainsKey( type) ){
			return listObject[type];
		}
		return null;
	}

	/// <summary>
	/// Parses the name into objectType, which throws on unknown names, then defers to the enum
	/// overload.
	/// </summary>
	public static  GameObject getListObject( string typename){
		if( listObject==null){
			return null;
		}
		objectType type = (objectType) objectType.Parse( typeof(objectType) , typename );
		return getListObject( type);
	}


	/// <summary>
	/// Asks the parent to load the remuneration view and passes the parent's own
	/// APEvent_Lobby_DungeonSubMenu component.
	/// </summary>
	void Event_Select_Remunerate(){
		transform.parent.SendMessage( APEvent_Lobby_Dungeon.methodname_Load_Remunerate ,  transform.parent.GetComponent<APEvent_Lobby_DungeonSubMenu>() );
	}

	/// <summary>
	/// The popup is opened with this quest's criteria info only if a popup instance exists.
	/// </summary>
	void OnLimitButton()
	{
		if (QuestListLimitPopup.getInstance() != null)
		{
			QuestListSub questListSub = this.currentdata as QuestListSub;
			QuestListLimitPopup.getInstance().setActive(questListSub.criteriaInfo);
		}
	}
	
	/// <summary>
	/// Re-arms selection each time the menu is shown and points the footer back button at
	/// Event_Select_Prev.
	/// </summary>
	void OnEnable(){
		IsSelected = false;
		LobbyFooterPartsController.SetBackBtnMethod(base.gameObject, "Event_Select_Prev");
	}

	/// <summary>
	/// The checks run in this order: full unit box, full equipment box, cost above maximum AP, cost
	/// above current AP. The first that applies opens its dialog and the quest does not start. Only
	/// when all of them pass does IsSelected allow a single start.
	/// </summary>
	void Event_Select_EntryOf_MenuSub_Item(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		QuestListSub current_questsub = this.currentdata as QuestListSub;
		int spend = current_questsub.stamina;
		if( APEvent_Lobby_Dungeon.current_quest.getBootType == QuestList.boostTypeEnum.ap ) {
			Debug.Log( "************ boostTypeEnum.ap {0}" ,spend);
			spend = (int)Mathf.Ceil( spend /2f); 
			Debug.Log( "************                  {0}" ,spend);
		}

		// フルアイコンチェック
		if( UtilityGame.IsFullUnitBox() == true)
		{
			// Confirming goes to the monster screen and cancelling goes home; the quest is not
			// started either way.
			DialogController.openCommonDialog( "CommonDialog.FullUnitBoxToHome", ( ) => {
				APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Monster)); // 上下段切り替え(pushStateしないから下段に戻りたい場合も使える)
				APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Monster)); // pushStateするそのままProfile関連画面に行きたいような時はこっち
			}, ( ) => {
				NaviCharacterController.CharaLoadCancel = false; // キャンセルで上キャラ描画ロード止めてるので狙ったキャラを描画できるように
				APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Home));
				APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Home));
			} );
	    }
		// フルアイコンチェック
		else if( UtilityGame.IsFullEquipBox() == true)
		{
			DialogController.openCommonDialog( "CommonDialog.FullEquipBoxToHome", ( ) => {
				APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Monster)); // 上下段切り替え(pushStateしないから下段に戻りたい場合も使える)
				APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Monster)); // pushStateするそのままProfile関連画面に行きたいような時はこっち
			}, ( ) => {
				NaviCharacterController.CharaLoadCancel = false; // キャンセルで上キャラ描画ロード止めてるので狙ったキャラを描画できるように
				APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Home));
				APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Home));
			} );
	    }
		// AP最大溢れチェック
		else if( spend > ParameterUserProfile.OwnerProfile .maxStamina){
			CreateSubmitDialog( "APEvent_Lobby_DungeonSubMenu.Max_Stamina_Not_Enough" );
		}else if( spend > ParameterUserProfile.OwnerProfile .stamina){
			// Parts 0 and 1 are the dialog text and parts 2 and 3 the yes and no labels, so the
			// message needs at least four comma-separated parts.
			string[] array_message =  Messages.get(transform ,"APEvent_Lobby_DungeonSubMenu.Event_Select_RecoveryEnergy").Split(',');
			
			Dictionary <  DialogController.selector
			,DialogController.Customize> dialog_setting = new Dictionary < DialogController.selector, DialogController.Customize >() {
				{ DialogController.selector.yes , new DialogController.Customize(){
					text = array_message[2],
					action=()=>{
						Action recovery =()=>{
							// With no paid points the purchase prompt is started; otherwise a
							// recovery request component is added, and its result goes to
							// RecoveryEnergyDelegate.
							if(ParameterUserProfile.OwnerProfile .totalPaidPoint <=0){
								StartCoroutine(CreateBuyItemDialog());
							}else{
								LoadJsons_RecoveryEnergy loadJson = gameObject.AddComponent<LoadJsons_RecoveryEnergy>();
								loadJson.onFinish = (RecoveryEnergy result)=>{
									RecoveryEnergyDelegate( result);
								};
							}
						};
						// The recovery action runs as the dialog's close callback, after the
						// dialog closes.
						DialogController.setActive(false, recovery );
					}
				}},
				{ DialogController.selector.no , new DialogController.Customize(){
					text = array_message[3],
					action=()=>{DialogController.setActive(false,false);}
				}}
			};
			string[] message=new string[]{array_message[0],array_message[1]};
			DialogController.setActive( message ,dialog_setting );
			
			Debug.Log( "SetActive APEvent_Lobby_DungeonSubMenu.Event_Select_RecoveryEnergy ================================================================" );
		}else if( IsSelected == true ){ return;
		}else{
			IsSelected = true;	// パーティ変更に戻ってきたら、もう一度項目選択可能とする
			// The tutorial quest is recognised by comparing its string ids with the tutorial
			// constants.
			if( current_questsub.mapId == Define.Tutorial_mapId.ToString() 
			   && current_questsub.partId == Define.Tutorial_partId.ToString() ){
				
				string[] array_message =  Messages.get(transform ,"APEvent_Lobby_DungeonSubMenu.AWhile_TutorialQuest_TeamCheck").Split(',');
				
				Dictionary <  DialogController.selector
				,DialogController.Customize> dialog_setting = new Dictionary < DialogController.selector, DialogController.Customize >() {
					{ DialogController.selector.submit , new DialogController.Customize(){
						text = array_message[2],
						action=()=>{
							DialogController.setActive(false,false);
							SendMessage( APEvent_Lobby_Dungeon.methodname_Load_Coop  , this);
						}
					}}
				};
				DialogController.setActive(new string[]{array_message[0],array_message[1]} ,dialog_setting );
			}else{
				SendMessage( APEvent_Lobby_Dungeon.methodname_Load_Coop  , this);
			}
		}
	}

	/// <summary>
	/// Binds the parent's button for this event type. The enabled state is read from isEnabled
	/// once, here, and passed as a string.
	/// </summary>
	void Start() {
		if(currentdata!=null ){
		new LPDNGUI().Ready(
				transform.parent , new UriElement()
				{
				APEvent=this.GetType().ToString()
				,UIButton_isEnabled= ( ((Func<bool> )(()=>{

						IAPEvent_Lobby_Dungeon comp2;
						if(currentdata!=null){
							return (currentdata as QuestListSub).isEnabled ;
						}else if( (comp2=(transform.parent.GetComponent( GetType() ) as IAPEvent_Lobby_Dungeon)  ) != null){
							return (comp2.currentdata as QuestListSub).isEnabled ;
						}
			
						return false;} ))()  ).ToString()
				} 
		).Execute(gameObject);
		}
	}

	/// <summary>
	/// Uses the same shared flag as entry, so a back press and a start cannot both go through.
	/// </summary>
	void Event_Select_Prev(){
		if( IsSelected == true ){ return;}
		IsSelected = true;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
	}
	
	/// <summary>
	/// Writes the returned stamina back into the owner profile, resets LocalPush.maxLifeTime, shows
	/// the completion dialog and queues a fresh owner-profile load. A null result does nothing.
	/// </summary>
	void RecoveryEnergyDelegate( RecoveryEnergy result ) { 
		if( result==null)return;

		UserProfile profile	= ParameterUserProfile.OwnerProfile;
		profile.stamina	= result.stamina;
		ParameterUserProfile.OwnerProfile = profile;
		LocalPush.maxLifeTime = 0;
		
		CreateSubmitDialog( "APEvent_Lobby_DungeonSubMenu.RecoveryEnergy_Complete" );
		//データ再取得
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>( ILoadJsonUserNlib<JsonData_OwnerProfile , UserProfile>.GetInstance() as LoadJsons_OwnerProfile ,0);
	}

	/// <summary>
	/// Builds a one-button dialog from a comma-separated message: parts 0 and 1 are the text and
	/// part 2 is the button label.
	/// </summary>
	void CreateSubmitDialog( string MessageName ){
		string[] array_message =  Messages.get(transform ,MessageName).Split(',');
		
		Dictionary <  DialogController.selector
		,DialogController.Customize> dialog_setting = new Dictionary < DialogController.selector, DialogController.Customize >() {
			{ DialogController.selector.submit , new DialogController.Customize(){
				text = array_message[2],
				action=()=>{DialogController.setActive(false,false);}
			}}
			};
		DialogController.setActive(new string[]{array_message[0],array_message[1]} ,dialog_setting );
		Debug.Log( "SetActive CreateSubmitDialog : {0}================================================================" ,MessageName );
	}
	
	/// <summary>
	/// Started from the recovery dialog's close callback; it waits 0.1 s before opening the
	/// purchase prompt.
	/// </summary>
	IEnumerator CreateBuyItemDialog(){
		yield return new WaitForSeconds (0.1f);
		
		string[] Message =  Messages.get(transform ,"APEvent_Lobby_DungeonSubMenu.Buy_Item").Split(',');
		Dictionary <  DialogController.selector
		,DialogController.Customize> dialog_setting = new Dictionary < DialogController.selector, DialogController.Customize >() {
			{ DialogController.selector.yes , new DialogController.Customize(){
				text = Message[2],
				action=()=>{
					// Handed to LLState_Purchase. When run, it steps the purchase state through
					// goods and then menu, removes the added state and shows the stone text again,
					// undoing the hide below.
					Action function = ()=>{
						SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
						LLState_Purchase _additionState = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Purchase) ) as LLState_Purchase ;
						_additionState.changeState(typeof(LLState_Purchase_Goods));
						_additionState.changeState(typeof(LLState_Purchase_Menu) );
						LocationEntityBase<BackGroundFrame>.RemoveLocation(_additionState); //追加ステートを破棄(メモリ削減
						APEvent_Lobby.StoneTextB_SetActive(true);
					};
					BackGroundFrame.additive_state = new LLState_Purchase(function);
					APEvent_Lobby.StoneTextB_SetActive( false);
					DialogController.setActive(false,false);
				}
			}},
			{ DialogController.selector.no , new DialogController.Customize(){
				text = Message[3],
				action=()=>{DialogController.setActive(false,false);}
			}}
			};
		DialogController.setActive(new string[]{Message[0],Message[1]} ,dialog_setting );
		Debug.Log( "SetActive CreateBuyItemDialog : APEvent_Lobby_DungeonSubMenu.Buy_Item================================================================" );
		yield break;
	}
	
}
