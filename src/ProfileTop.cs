/*
 * Drives the owner's profile screen. It fills labels from the stored owner profile, draws the main
 * deck's leading monster as a card, and handles name edits, ID copying and changing the partner
 * navi. awakeControll reads the profile and wires up buttons and the name input. updateControll
 * then runs a step machine. It waits for the navi list prefab delivered through
 * Attach_NaviListPrefab, loads the navi list, builds the navi dialog in Init, fetches honors, and
 * rests in View. Req_ChangeNavichara branches off through the change request, a profile reload and
 * UpdateProfile before returning to View. The static mInstance lets SetUserName reach whichever
 * screen is live.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SGFGame;

public class ProfileTop
	: UIControllBase
{
	private static ProfileTop mInstance = null;
	/// <summary>
	/// GetData, UpdateProfile and the waits are polled every frame until their data is ready. Only
	/// SetHonor and UpdateProfile move on to View.
	/// </summary>
	enum ProfileStep
	{
		WaitPrefab,
		WaitGetNavicharaList,
		WaitChangeNavichara,
		WaitOwnerProfile,
		UpdateProfile,
		GetData,
		Wait,
		View
	}
	ProfileStep step;
	UILabel user_name;
	UILabel user_honor;
	UILabel user_id;
	UILabel user_rank;
	UILabel user_exp;
	UILabel user_fightRecords;
	UILabel user_totalWins;
	UILabel user_totalLoses;
	UILabel navi_name;
	UISprite card_base;
	UIInput input;
	bool isInputSelect;
	LLState_Lobby_OtherProfile lobbyclass;
	UnityEngine.Transform navi_change_btn = null;
	protected UnityEngine.Object prefabNaviList;
	NaviCharaDialogControll naviChangeDlg;
	/// <summary>
	/// Uses UnityEngine.Object's bool conversion, so this is true once the prefab is assigned and
	/// not destroyed.
	/// </summary>
	protected bool IsReadyPrefab { get { return prefabNaviList; } }
	protected override void awakeControll()
	{
		mInstance = this;
		lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance()
				.getAdditionStateInstance<LLState_Lobby_OtherProfile>();
		step = ProfileStep.WaitPrefab;
		isInputSelect = false;
		UIButton copyButton = getWidgetContainer<UIButton>( "copy_btn" );
		if( copyButton )
		{
			AddEventTrigger(copyButton.gameObject, this, "OnCopyButton", "onClick" );
		}

		UserProfile profile = ParameterUserProfile.OwnerProfile;
		user_name = getWidget<UILabel>("user_name_text");
		// SetUserName goes through mInstance, so this call must come after mInstance is set above.
		SetUserName( profile.nickname );

		user_honor = getWidget<UILabel>("designation_text");

		user_id = getWidget<UILabel>( "user_id_text" );
		if ( user_id )
		{
			user_id.text = profile.userUidD12;
		}
		
		user_rank = getWidget<UILabel>( "rank_text" );
		if ( user_rank )
		{
			user_rank.text = profile.level.ToString();
		}
		
		user_exp = getWidget<UILabel>( "exp_text" );
		if ( user_exp )
		{
			// Shows current and next-level experience, for example "120/300".
			user_exp.text = profile.exp + "/" + profile.nextExp;
		}

		user_fightRecords = getWidget<UILabel>( "war" );
		user_totalWins = getWidget<UILabel>( "wins" );
		user_totalLoses = getWidget<UILabel>( "loses" );
		SetFightRecords();
		
		card_base = getWidget<UISprite>( "card" );
		if ( card_base )
		{
			SetCard( profile, card_base );
		}

		gameObject.AddComponent<APEvent_Lobby_OtherProfile>();
		LobbyFooterPartsController.SetBackBtnMethod( gameObject, "Event_Select_Back" );
		// 名前入力
		UnityEngine.GameObject modifyButton = findTransform("user_change_btn").gameObject;
		input = modifyButton.GetComponent<UIInput>();
		if(input != null)
		{
			// Limits the name to 10 characters and pre-fills it with the shown name. Submitting
			// the field calls OnChangeName.
			input.characterLimit = 10;
			input.value = user_name.text;
			input.onSubmit.Add( new EventDelegate( this, "OnChangeName" ) );
		}

		// 相棒ナビの名前
		navi_name = getWidget<UILabel>( "navi_name" );
		// The navi name is set only when the label exists, the profile has navi info and the
		// lookup finds it. Otherwise the label keeps its prefab text.
		if( navi_name != null && profile.navicharaInfo != null )
		{
			Navichara_Info navi = NavicharaInfoGetter.GetData(profile.navicharaInfo.navicharaId);
			Debug.Log("profile.navicharaInfo.navicharaId = {0}", profile.navicharaInfo.navicharaId );
			if( navi != null) {
				navi_name.text = navi.chara_name;
			}
		}
		// 相棒ナビ変更
		navi_change_btn = findTransform("navi_change_btn");
		if( navi_change_btn != null)
		{
			AddEventTrigger( navi_change_btn.gameObject, this, "OnNaviChangeBtn", "onClick" );
		}
	}


	protected override void startControll()
	{
                
	}

	protected override void updateControll()
	{
		switch( step )
		{
		case ProfileStep.WaitPrefab:
			// Waits for the prefab sent by message. Any old loader is destroyed before a new one
			// is added, so the list request starts over.
			if( IsReadyPrefab )
			{
				var com = gameObject.GetComponent<LoadJsons_GetNavicharaList>();
				if(com != null) {
					Destroy(com);
				}
				com = gameObject.AddComponent<LoadJsons_GetNavicharaList>();
				step = ProfileStep.WaitGetNavicharaList;
			}
			break;
		case ProfileStep.WaitGetNavicharaList:
			// Init builds the navi dialog only if the loaded list is non-null. Either way the
			// machine moves on to fetching honors.
			if(ILoadJsonUserNlib<JsonData_GetNavicharaList,NavicharaList>.GetInstance().isLoaded()) 
			{
				Init();
				step = ProfileStep.GetData;
			} 
			break;
		case ProfileStep.WaitChangeNavichara:
			// Once the change request completes, the owner profile is reloaded so the new navi
			// shows.
			if(ILoadJsonUserNlib<JsonData_ChangeNavichara,JsonData_ChangeNavichara>.GetInstance().isLoaded())
			{
				// プロフィールを読み込み直す
				OwnerProfileManager.Reload();
				step = ProfileStep.WaitOwnerProfile;
			}
			break;
		case ProfileStep.WaitOwnerProfile:
			if(ILoadJsonUserNlib<JsonData_OwnerProfile,UserProfile>.GetInstance().isLoaded())
			{
				step = ProfileStep.UpdateProfile;
			}
			break;
		case ProfileStep.UpdateProfile:
			// Retried every frame while the profile is null.
			UpdateProfile();
			break;
		// 情報取り始める
		case ProfileStep.GetData:
			// Retried every frame until the honor list exists.
			SetHonor();
			break;
		case ProfileStep.View:
			// Clearing lobbyclass.isReload elsewhere triggers one honor refresh here. Setting it
			// back to true keeps that refresh from repeating.
			if( !lobbyclass.isReload ) {
				step = ProfileStep.GetData;
				lobbyclass.isReload = true;
			}
			break;
		}

		// 名前変更処理の微修正
		if(input.isSelected){
			isInputSelect = true;
		}
		if(isInputSelect && !input.isSelected ){
			SetUserName( ParameterUserProfile.OwnerProfile.nickname );
			isInputSelect = false;
		}
	}

	protected override void destroyControll()
	{
		mInstance = null;
	}

	/// <summary>
	/// codeコピー
	/// </summary>
	void OnCopyButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Click", null );

		// Copyする文字列
		string copyString = user_id.text;

		// 親のオブジェクトのTransform取得
		UnityEngine.Transform parentTran = LocationEntityBase<Lobby_Other>.getInstance().transform;
		// Message取得文字列編集
		string format = Messages.get( parentTran, "ProfileTop.CopyId", copyString );

		// 分割した文字列取得
		string[] param = format.Split(',');
		
		AndroidTools.SetClipBoard( copyString );
		
		var buttons = new System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{ DialogController.selector.submit, new DialogController.Customize(){ text = param[2], action = ()=>
				{
					DialogController.setActive( false, false );
				}}}
		};
		DialogController.setActive( new string[]{ param[0], param[1] }, buttons );
	}

	/// <summary>
	/// 名前の設定
	/// </summary>
	/// <param name="name">ユーザー名</param>
	public static void SetUserName( string name )
	{
		// Does nothing when no screen is live or its name label is missing.
		if ( mInstance != null && mInstance.user_name)
		{
			mInstance.user_name.text = name;
		}
	}

	/// <summary>
	/// カード情報設定
	/// </summary>
	/// <param name="profile">プロフィール</param>
	/// <param name="card_base">カードベース</param>
	void SetCard( UserProfile profile, UISprite card_base )
	{
		DeckData[] deckdatas = ISettingGetter<JsonData_GetDeckDataAll,DeckData>.GetAll().Values.ToArray();
		var listDeck = new List<DeckData>();
		listDeck.Clear();
		// This replaces the empty list, so the card comes from the decks returned by
		// GetUseDeckList.
		listDeck = UtilityGame.GetUseDeckList();
	
		//--------------------------------------------------
		// デッキ情報がなかった時の処理 
		if(listDeck.Count == 0)
		{
			Debug.LogError("listDeck.Count == 0");
			return;
		}

		// Finds the deck whose ID is the profile's main deck. The first entry of that deck is an
		// inventory ID, which is matched against owned monsters that have inventory data.
		int mainDeckIndex = listDeck.FindIndex(obj => obj.deckId == profile.mainDeckId);
		var monsters = MonsterManager.JoinOfHaving()
				.Where( c => c.trn != null );
		var fenders = monsters.ToArray();
		var main = Array.Find(
				fenders,
				obj => obj.trn.userInventoryId == listDeck[mainDeckIndex].deckDataList[0]);

		// If the monster has no master data, the card keeps whatever sprite it already had.
		MstMonster mstChara = main.mst;
		if(mstChara == null)
		{
			return;
		}
		
		#region カード切り替え
		string monsterName;
		// The atlas and sprite name both come from the monster's inventory ID.
		UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas(
				main.trn.inventoryId, out monsterName);

		UISprite sprite = card_base;
		sprite.atlas = atlas;
		sprite.spriteName = monsterName;
		
		UILabel no_label = card_base.transform.Find("No_num").gameObject.GetComponent<UILabel>();
		UnityEngine.GameObject offset_N = card_base.transform.Find("N_R_SR_SSR_offset").gameObject;
		UnityEngine.GameObject offset_UR = card_base.transform.Find("UR_offset").gameObject;
		// レア固有オフセット分
		if( MstDefinesGetter.GetCommon().rare[mstChara.chara_rare] == "UR" )
		{
			no_label.transform.localPosition = offset_UR.transform.localPosition;
		} else {
			no_label.transform.localPosition = offset_N.transform.localPosition;
		}

		// Pads the book number to four digits, for example 7 becomes "No.0007".
		no_label.text = string.Format("No.{0:0000}", mstChara.chara_book_id);
		
		
		UISprite element_sprite = card_base.transform.Find( "icon_attribute" ).gameObject.GetComponent<UISprite>();
		element_sprite.atlas = atlas;
		element_sprite.spriteName = UtilityGame.GetElementSprite( mstChara.chara_element );
		
		// Hides the attribute icon when the element has no sprite name.
		if(element_sprite.spriteName == string.Empty)
		{
			element_sprite.gameObject.SetActive(false);
		} else {
			element_sprite.gameObject.SetActive(true);
		}		
		
		//属性付加確認--------------------------------

		UnityEngine.GameObject sp = element_sprite.transform.Find("icon_attribute_04").gameObject; 
		// The extra attribute mark shows only for monsters with a special skill.
		if( mstChara.isSpecialSkill ) {
			sp.SetActive( true );
		}
		else {
			sp.SetActive( false );			
		}
		
		UISprite r_cardFream = card_base.transform.Find( "R_card_fream" ).gameObject.GetComponent<UISprite>();
		UISprite ssr_cardFream = card_base.transform.Find( "SSR_card_fream" ).gameObject.GetComponent<UISprite>();
		// Only R and SSR get a frame overlay. All other rarities show neither frame.
		if( MstDefinesGetter.GetCommon().rare[mstChara.chara_rare] == "R" )
		{
			r_cardFream.gameObject.SetActive(true);
			ssr_cardFream.gameObject.SetActive(false);
		}
		else if( MstDefinesGetter.GetCommon().rare[mstChara.chara_rare] == "SSR" )
		{
			r_cardFream.gameObject.SetActive(false);
			ssr_cardFream.gameObject.SetActive(true);
		}
		else
		{
			r_cardFream.gameObject.SetActive(false);
			ssr_cardFream.gameObject.SetActive(false);
		}
		
		// 限界突破マーク
		UISprite[] limitbreakSprites = new UISprite[(int)UtilityGame.IconLimitBreak.MAX];
		limitbreakSprites[(int)UtilityGame.IconLimitBreak.ONE] = 
				card_base.transform.Find( "rebith_1000" ).gameObject.GetComponent<UISprite>();
		limitbreakSprites[(int)UtilityGame.IconLimitBreak.TWO] =
				card_base.transform.Find( "rebith_0100" ).gameObject.GetComponent<UISprite>();
		limitbreakSprites[(int)UtilityGame.IconLimitBreak.THREE] = 
				card_base.transform.Find( "rebith_0010" ).gameObject.GetComponent<UISprite>();
		limitbreakSprites[(int)UtilityGame.IconLimitBreak.FOUR] = 
				card_base.transform.Find( "rebith_0001" ).gameObject.GetComponent<UISprite>();
		// Each slot asks for its sprite from the current and maximum limit break counts. A slot
		// with no sprite name is hidden, and a slot with one uses the card's atlas.
		for( int cnt = 0; cnt < (int)UtilityGame.IconLimitBreak.MAX; ++cnt )
		{
			//スプライト名
			string spriteName = string.Empty;
			
			UtilityGame.GetLimitBreakIconSprite( cnt, main.trn.limitbreakCount, main.trn.maxLimitbreakCount, out spriteName );
			if( spriteName == string.Empty )
			{
				limitbreakSprites[cnt].gameObject.SetActive( false );
			} else {
				limitbreakSprites[cnt].gameObject.SetActive( true );
				limitbreakSprites[cnt].atlas = atlas;
				limitbreakSprites[cnt].spriteName = spriteName;
			}
		}
		#endregion
	}

	/// <summary>
	/// 名前変更確定
	/// </summary>
	void OnChangeName()
	{
		// Clearing the flag first stops updateControll from putting the old nickname back when
		// focus leaves after the submit. Only a new selection turns the flag on again.
		isInputSelect = false;
		// Passes the typed text to an Event_Name_Modify handler on this GameObject's components.
		SendMessage( "Event_Name_Modify", input.label.text );
	}
	
	/// <summary>
	/// ナビ変更ボタン押下
	/// </summary>
	void OnNaviChangeBtn()
	{
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
		
		// The dialog exists only after Init found a navi list. Before that, pressing the button
		// only plays the sound.
		if(naviChangeDlg != null) {
			var profile = ParameterUserProfile.OwnerProfile;
			naviChangeDlg.OpenDialog(profile.navicharaInfo.navicharaId,this);
		}
	}

	/// <summary>
	/// 称号情報取得
	/// </summary>
	void SetHonor()
	{
		// A null list leaves the step at GetData for a retry. A list that exists but is empty
		// still goes to CreateTitle and moves on to View.
		PvpCustomixedHonorList honorList = PvpCustomizedHonorListGetter.GetCustomizedHonorList();
		if ( honorList != null )
		{
			// そもそもからっぽの可能性があるので送信
			user_honor.text =  TitleDataGetter.CreateTitle( honorList.honorIdList );
			step = ProfileStep.View;
		}
		
	}

	/// <summary>
	/// ユーザプロフィール情報取得
	/// </summary>
	void UpdateProfile()
	{
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		
		if ( profile != null )
		{
			// 相棒ナビの名前
			if( navi_name != null && profile.navicharaInfo != null )
			{
				Navichara_Info navi = NavicharaInfoGetter.GetData(profile.navicharaInfo.navicharaId);
				if( navi != null) {
					navi_name.text = navi.chara_name;
				}
			}
			step = ProfileStep.View;
		}
	}

	void SetFightRecords()
	{
		UserProfile profile = ParameterUserProfile.OwnerProfile;

		// If any of the three labels is missing, no record text is set.
		if(user_fightRecords == null || user_totalWins == null || user_totalLoses == null) {
			return;
		}

		int wins = profile.pvpTotalWonCount;
		int loses = profile.pvpTotalLostCount;
		// The total is wins plus losses, so 12 wins and 5 losses show "17戦".
		int fightCnt = wins + loses;
		user_totalWins.text = wins.ToString() + "勝";
		user_totalLoses.text = loses.ToString() + "敗";
		user_fightRecords.text = fightCnt.ToString() + "戦";
	}
	
	void Init()
	{
		var list = NavicharaListGetter.GetNavicharaList();
		if(list != null)
		{
			naviChangeDlg = NaviCharaDialogControll.CreateDialog(prefabNaviList,list);
			// Parented under this screen so it lives inside the profile hierarchy.
			SetParent(naviChangeDlg.gameObject, this.transform);
		}
	}
	
	/// <summary>
	/// プレハブ取得用
	/// </summary>
	void Attach_NaviListPrefab( VALVORIASendMessageTelegram arg )
	{
		// Assigning the prefab makes IsReadyPrefab true, which lets the WaitPrefab step move on.
		prefabNaviList = arg.gameObject;
	}
	
	/// <summary>
	/// ナビチャンジ
	/// </summary>
	public void Req_ChangeNavichara( string navicharaId )
	{
		// Replaces any previous loader with a new one and gives it the navi ID. updateControll
		// then waits for the request to finish.
		var com = gameObject.GetComponent<LoadJsons_ChangeNavichara>();
		if(com != null) {
			Destroy(com);
		}
		com = gameObject.AddComponent<LoadJsons_ChangeNavichara>();
		com.navichara_id = navicharaId;
		step = ProfileStep.WaitChangeNavichara;
	}
	
	/// <summary>
	/// 変換後の文字列を設定する
	/// </summary>
	public void SetInputValue( string inputValue )
	{
		// Sets the field's placeholder text, not its value.
		input.defaultText = inputValue;
	}
}
