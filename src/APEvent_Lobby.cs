/*
 * Handles the lobby footer and menu buttons: each tap passes through an optional interception
 * hook, then a guard and a half-second repeat filter, before switching the lobby sub-state through
 * changeState and showing that screen's information message. The repeat filter timestamp, the
 * one-shot back-button target and the stone purchase button reference are static, so all instances
 * and the static back-button entry point share them. Opening the stone purchase screen first
 * records and deactivates the current state and its sub-states, and the close action built there
 * restores them. Stamina recovery runs a confirm dialog, then the recovery API call, then a result
 * or shortage dialog that can lead into the purchase screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class APEvent_Lobby : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// When set, each OnSelect_ handler passes its Event_Select_ method to this hook and skips the
	/// normal call if the hook returns true, so the hook can show something first and run the
	/// handler itself later; changeState resets it to null on every state change.
	/// </summary>
	public static Predicate<Action> InterPredicate = null;
	/// <summary>
	/// One-shot back-button override: Event_BackToMode and requestBackButton send backbuttonMethod
	/// to this object instead of going Home, then clear both fields.
	/// </summary>
	static GameObject backbuttonTarget = null;
	static string backbuttonMethod = null;

	/// <summary>
	/// Time of the last accepted guarded button tap; shared by all Event_Select_ handlers, so a tap
	/// on any one of them blocks every other guarded button for 0.5 seconds.
	/// </summary>
	private static DateTime button_time = DateTime.MinValue;

    /// <summary>
    /// Stone purchase button found in the scene by path; it is null if the path is not found, and
    /// every use checks for that.
    /// </summary>
    private static GameObject mStoneTextB = null;

	// --------------------------------------------------
	//	起動時に一回
	// --------------------------------------------------
	private void Start() {
		// The lookup runs once per instance start and overwrites the static reference, so the last
		// started instance wins.
		mStoneTextB = GameObject.Find("stone_text/button"); // serch

		if( mStoneTextB == null ) {
			return;
		}

		Debug.Log("mStoneTextB　存在している\n");
	}

	// --------------------------------------------------
	//	デストロイ
	// --------------------------------------------------
	public override void OnDestroy()
	{
		// Static fields outlive this object, so they are cleared here to keep a later lobby from
		// sending a back message to, or toggling, an object from this one.
		backbuttonTarget = null;
		backbuttonMethod = string.Empty;
		mStoneTextB = null;

		base.OnDestroy();
	}

    /// <summary>
    /// Called from changeState to hide the button on the shop and purchase screens and show it
    /// everywhere else; does nothing before Start has found the button.
    /// </summary>
    public static void StoneTextB_SetActive( bool isActive ) {
        if( mStoneTextB != null ) {
            mStoneTextB.SetActive( isActive );
        }
    }


	// --------------------------------------------------
	//	画面クリック時
	// --------------------------------------------------
	void Event_The_Touch_Screen() {
	}

	// --------------------------------------------------
	//	メッセージ呼び出し
	// --------------------------------------------------
	void callInformationWindow( string index ) {
		// The message key is built from the given handler name, for example "Event_Select_Shop"
		// becomes "APEvent_Lobby.Event_Select_Shop", and looked up under the Lobby location.
		LobbyInformationController.setActive(
			Messages.get( LocationEntityBase<Lobby>.getInstance().transform, string.Format("APEvent_Lobby.{0}",index) )
		);
	}

	// --------------------------------------------------
	//	最初戻る、指定パネルに移動する処理
	// --------------------------------------------------
	void Change_LobbyPanel( VALVORIASendMessageTelegram args ) {
		// Queues a SendMessage of args.Parameter to this object, run only once the lobby's
		// progress has finished and then stayed finished across several more polls.
		const string hundle_name = "Event_Select_DefaultPanel";
		int counter = 0;
		int countok = 10;
		Func<bool> predicate =
		() => {
			if( LLState_Lobby.isProgressFinishAll() == true ) {
				// The counter only moves while progress is finished and the post-increment
				// compares the old value, so the first polls with the finished flag see 0 through
				// 10 and fail and the twelfth such poll returns true.
				if( counter++ > countok ) {
					return true;
				}
			}
			return false;
		};

		Action callbackfunc =
		() => {
			SendMessage( args.Parameter );
		};

		// The callback runs only after the predicate has returned true, which delays the message
		// until the lobby has settled.
		QueboxCollection.createQueboxAndAddQue(	hundle_name ,predicate , callbackfunc );
	}

	// --------------------------------------------------
	//	ホーム画面切り替え時のボイス呼び出し
	// --------------------------------------------------
	public static void call_HomeStateVoice()
	{
		// Only one voice is requested: pending friend requests take priority over presents, and
		// nothing plays when both counts are zero.
		if( ParameterUserProfile.OwnerProfile.FriendRequest > 0 )
		{	
			SystemBase<AudioManager2>.Instance.ReqVoice("Voice_Letter",null);
		}
		else if( ParameterUserProfile.OwnerProfile.presentNum > 0 )
		{	
			SystemBase<AudioManager2>.Instance.ReqVoice("Voice_Present",null);
		}
	}



	void OnSelect_Home()
	{
		// Same pattern in every OnSelect_ handler: a true result from the hook means it took over
		// the tap, so the handler is not called here.
		if( InterPredicate != null && InterPredicate( Event_Select_Home ) )
		{
			return;
		}
		else
		{
			Event_Select_Home();
		}
	}

	void OnSelect_Dungeon()
	{
		if( InterPredicate != null && InterPredicate( Event_Select_QuestMode ) )
		{
			return;
		}
		else
		{
			Event_Select_QuestMode();
		}
	}

	void OnSelect_PvpMode()
	{
		if( InterPredicate != null && InterPredicate( Event_Select_PvpMode ) )
		{
			return;
		}
		else
		{
			Event_Select_PvpMode();
		}
	}

	void OnSelect_Pvp24Mode()
	{
		if( InterPredicate != null && InterPredicate( Event_Select_Pvp24Mode ) )
		{
			return;
		}
		else
		{
			Event_Select_Pvp24Mode();
		}
	}

	void OnSelect_Monster()
	{
		if( InterPredicate != null && InterPredicate( Event_Select_Monster ) )
		{
			return;
		}
		else
		{
			Event_Select_Monster();
		}
	}

	void OnSelect_Shop()
	{
		if( InterPredicate != null && InterPredicate( Event_Select_Shop ) )
		{
			return;
		}
		else
		{
			Event_Select_Shop();
		}
	}

	void OnSelect_Gasha()
	{
		if( InterPredicate != null && InterPredicate( Event_Select_Gasha ) )
		{
			return;
		}
		else
		{
			Event_Select_Gasha();
		}
	}

	void OnSelect_Friend()
	{
		if( InterPredicate != null && InterPredicate( Event_Select_Friend ) )
		{
			return;
		}
		else
		{
			Event_Select_Friend();
		}
	}

	void OnSelect_Other()
	{
		if( InterPredicate != null && InterPredicate( Event_Select_Other ) )
		{
			return;
		}
		else
		{
			Event_Select_Other();
		}
	}


	void OnSelect_Anime()
	{
		if( InterPredicate != null && InterPredicate( Event_Select_Anime ) )
		{
			return;
		}
		else
		{
			Event_Select_Anime();
		}
	}

    /// <summary>
    /// True while any overlay state listed below is loaded, or a tutorial window is shown over the
    /// screen (as the device's back, LLState_Lobby.OnBackButton). Every guarded footer handler ignores
    /// taps while one is open, so new overlays that must block navigation need adding here.
    /// </summary>
    public static bool IsOtherWindowActive()
    {
        return  LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_GachaDetail>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_Pvp24Prize>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_ShopASCT>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_OtherSpecific>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_OtherHelp>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_OtherFaq>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_OtherUserAgreement>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_OtherCredit>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_OtherFund>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_ServerMaintenance>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_BannerLanding>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_LoginNotice>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_ShinkaHelp>()
        ||      LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_KyoukaHelp>()
        ||      ( SystemBase<TutorialWindowController>.Instance != null && SystemBase<TutorialWindowController>.Instance.GetActive() )
        ;
    }

	void Event_Select_Home()
	{
        // Taps are dropped while the lobby is still moving between screens or while an overlay
        // from IsOtherWindowActive is open; these checks come before the timestamp update, so a
        // dropped tap does not restart the 0.5 second window.
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;


		// Repeat filter: with the last accepted tap at 10.0 s, a tap at 10.3 s gives 0.3 and is
		// ignored, and one at 10.6 s is accepted and becomes the new stamp.
		TimeSpan dif = DateTime.Now - button_time;
		// A negative difference means the clock went back; the stamp is reset to now so the
		// buttons are blocked for only 0.5 seconds instead of until the old time is reached again.
		if( dif.TotalSeconds < 0.5 )
		{
			// 0.5秒未満　＝　直後の連打
			
			if( dif.TotalSeconds < 0.0f )
			{
				// 未来検知...
				button_time = DateTime.Now;
			}
			return;
		}
		button_time = DateTime.Now;


		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		NaviCharacterController.CharaLoadCancel = false;
		// The state change comes before the information message and RemovePurchase, so the message
		// is shown for the new screen.
		changeState( typeof(LLState_Lobby_Home) );

		callInformationWindow("Event_Select_Home");

		RemovePurchase();  // 切り替えた所の下にある購入クエボックスを除去する.

        call_HomeStateVoice();
	}

	void Event_BackToMode(){

        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;

		// A registered target takes over the back action completely: no cancel sound and no change
		// to Home.
		if( backbuttonTarget != null && string.IsNullOrEmpty(backbuttonMethod) == false ){
			GameObject target = backbuttonTarget;
			string method = backbuttonMethod;
			// The registration is cleared before the message is sent, so the target can register a
			// new back action from inside its handler without it being wiped afterwards.
			setBackButtonMethod( null, null );
			target.SendMessage( method );
			return;
		}
		
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);

		NaviCharacterController.CharaLoadCancel = false;	
		changeState( typeof(LLState_Lobby_Home) );

		RemovePurchase();  // 切り替えた所の下にある購入クエボックスを除去する.

		call_HomeStateVoice();
	}

	/// <summary>
	/// Static entry point with the same guards and one-shot target as Event_BackToMode; it changes
	/// to Home without calling the instance method RemovePurchase and without the repeat filter.
	/// </summary>
	public static void requestBackButton()
	{
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;

		if( backbuttonTarget != null && string.IsNullOrEmpty(backbuttonMethod) == false ){
			GameObject target = backbuttonTarget;
			string method = backbuttonMethod;
			setBackButtonMethod( null, null );
			target.SendMessage( method );
			return;
		}
		
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);

		NaviCharacterController.CharaLoadCancel = false;	
		changeState( typeof(LLState_Lobby_Home) );

		call_HomeStateVoice();
	}

	/// <summary>
	/// Passing nulls removes the override; an empty method name is treated as no override.
	/// </summary>
	public static void setBackButtonMethod( GameObject target ,string method){
		backbuttonTarget = target;
		backbuttonMethod = method;
	}
	
	/// <summary>
	/// Home switch without guards, repeat filter or sound, for the first entry into the lobby.
	/// </summary>
	void Event_Select_Home_Frist()
	{
		NaviCharacterController.CharaLoadCancel = false;
		changeState( typeof(LLState_Lobby_Home) );

		callInformationWindow("Event_Select_Home_Frist");
	}

	void Event_Select_QuestMode()
	{
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;

		TimeSpan dif = DateTime.Now - button_time;
		if( dif.TotalSeconds < 0.5 )
		{
			// 0.5秒未満　＝　直後の連打
			
			if( dif.TotalSeconds < 0.0f )
			{
				// 未来検知...
				button_time = DateTime.Now;
			}
			return;
		}
		button_time = DateTime.Now;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		changeState( typeof(LLState_Lobby_Dungeon) );

		callInformationWindow("Event_Select_QuestMode");

		RemovePurchase();  // 切り替えた所の下にある購入クエボックスを除去する.
	}

	void Event_Select_PvpMode()
	{
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;

		TimeSpan dif = DateTime.Now - button_time;
		if( dif.TotalSeconds < 0.5 )
		{
			// 0.5秒未満　＝　直後の連打
			
			if( dif.TotalSeconds < 0.0f )
			{
				// 未来検知...
				button_time = DateTime.Now;
			}
			return;
		}
		button_time = DateTime.Now;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		// Same guard, repeat filter, sound, state change, message and purchase removal sequence as
		// the other footer handlers; only the target state and message key differ.
		changeState( typeof(LLState_Lobby_Pvp) );

		callInformationWindow("Event_Select_PvpMode");

		RemovePurchase();  // 切り替えた所の下にある購入クエボックスを除去する.
	}

	void Event_Select_Pvp24Mode()
	{
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;

		TimeSpan dif = DateTime.Now - button_time;
		if( dif.TotalSeconds < 0.5 )
		{
			// 0.5秒未満　＝　直後の連打
			
			if( dif.TotalSeconds < 0.0f )
			{
				// 未来検知...
				button_time = DateTime.Now;
			}
			return;
		}
		button_time = DateTime.Now;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		changeState( typeof(LLState_Lobby_Pvp24) );

		RemovePurchase();  // 切り替えた所の下にある購入クエボックスを除去する.
 	}

	void Event_Select_Monster()
	{
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;

		TimeSpan dif = DateTime.Now - button_time;
		if( dif.TotalSeconds < 0.5 )
		{
			// 0.5秒未満　＝　直後の連打
			
			if( dif.TotalSeconds < 0.0f )
			{
				// 未来検知...
				button_time = DateTime.Now;
			}
			return;
		}
		button_time = DateTime.Now;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		changeState( typeof(LLState_Lobby_Monster) );

		callInformationWindow("Event_Select_Monster");

		RemovePurchase();  // 切り替えた所の下にある購入クエボックスを除去する.
	}

	void Event_Select_Shop()
	{
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;

		TimeSpan dif = DateTime.Now - button_time;
		if( dif.TotalSeconds < 0.5 )
		{
			// 0.5秒未満　＝　直後の連打
			
			if( dif.TotalSeconds < 0.0f )
			{
				// 未来検知...
				button_time = DateTime.Now;
			}
			return;
		}
		button_time = DateTime.Now;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		// The shop is the only footer handler here that also requests a voice along with the
		// accept sound.
		SystemBase<AudioManager2>.Instance.ReqVoice("Voice_Shop",null);

		changeState( typeof(LLState_Lobby_Shop) );

		callInformationWindow("Event_Select_Shop");

		RemovePurchase();  // 切り替えた所の下にある購入クエボックスを除去する.
	}

    /// <summary>
    /// 購入ボタンを押した時の処理
    /// </summary>
	void Event_Select_Purchase()
	{
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;


		TimeSpan dif = DateTime.Now - button_time;
		if( dif.TotalSeconds < 0.5 )
		{
			// 0.5秒未満　＝　直後の連打
			
			if( dif.TotalSeconds < 0.0f )
			{
				// 未来検知...
				button_time = DateTime.Now;
			}
			return;
		}
		button_time = DateTime.Now;

        // 現在は一つの画面でしか呼び出すことができない
        if( mStoneTextB != null ) {
            // The stone button is hidden while the purchase screen is open, so a hidden button
            // means the screen is already open and this tap is ignored.
            if( NGUITools.GetActive( mStoneTextB ) == false ) {
                Debug.Log("緋水晶購入ボタンが消えているので処理をしない\n");
                return;
            }
            Debug.Log("緋水晶購入ボタンを消す\n");
            mStoneTextB.SetActive( false );
        } else {
            Debug.Log("mStoneTextB 存在しない\n");
        }

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

        // A purchase state that is already loaded means the screen is open; returning here stops a
        // second purchase state and a second saved state.
        LLState_Purchase chk = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( typeof(LLState_Purchase) ) as LLState_Purchase;
        if( chk != null ) {
            Debug.Log("すでに購入管理ステートが起動しているので、すぐにリターン\n");
            return;
        }

		// Back and Home footer buttons are shown for the purchase screen; revertCurrentState hides
		// them again when the saved state is Home.
		LobbyFooterPartsController.SetBtnVisibiltyBack(true);
		LobbyFooterPartsController.SetBtnVisibiltyHome(true);

		// Must run before the close action is used: it fills beforeCurrentState and
		// beforeSubStateArray, which revertBeforeState and the information message read.
		preserveCurrentState();  // 切り替えた所の下にある周りも表示しないようにしなければいけないので、非表示にする.

		// Close action for the purchase screen: restores the saved states, removes the purchase
		// state from the frame, shows the saved screen's message again and re-shows the stone
		// button.
		Action func = () => {
			revertBeforeState();
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);

			var subState = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( typeof(LLState_Purchase) ) as LLState_Purchase;
			subState.changeState( typeof(System.Type) );
			subState.changeState( typeof(System.Type) );

			LocationEntityBase<BackGroundFrame>.RemoveLocation( subState );

			// Uses the state type saved by preserveCurrentState, so the message matches the screen
			// that was under the purchase screen.
			APEvent_Lobby_Home.callInformationWindow( beforeCurrentState.stateType );

			if( mStoneTextB != null ) {
				mStoneTextB.SetActive( true );
			}

		};

		SystemBase<AudioManager2>.Instance.ReqVoice("Voice_Shop",null);

        // "店"から"緋水晶"の画面に遷移
        BackGroundFrame.additive_state = new LLState_Purchase( func );
        
		callInformationWindow("Event_Select_Purchase");
	}

	// 今LobbyStatus.subStateのどの状態かというのを記憶して置く.
	private class revertStateData{
		System.Type _stateType;
		/// <summary>
		/// True when preserveCurrentState found this state active and deactivated it, meaning the
		/// revert step must activate it again; false states are left alone.
		/// </summary>
		bool _revert;
		public System.Type stateType{
			get{
				return this._stateType;
			}
			set{
				this._stateType = value;
			}
		}
		public bool revert{
			get{
				return this._revert;
			}
			set{
				this._revert = value;
			}
		}
	}
	/// <summary>
	/// Filled by preserveCurrentState for the purchase screen and read by its close action; the
	/// array stays null when the current state could not be found or has no sub-states.
	/// </summary>
	revertStateData	beforeCurrentState	= null;
	revertStateData[] beforeSubStateArray	= null;
	
	void preserveCurrentState()
	{
		Debug.Log("currentChildState = {0}\n" , LLState_Base<Lobby>.currentChildState.ToString() );
		
		// Earlier records are dropped first, so a lookup that fails below leaves nothing to
		// revert.
		beforeCurrentState = null;
		beforeSubStateArray = null;

		// 現在のステート保存
		beforeCurrentState = new revertStateData();
		if( beforeCurrentState == null )	return;

		// The lobby's current child state type is what the additional state lookup is done with.
		beforeCurrentState.stateType = LLState_Base<Lobby>.currentChildState;
		
		ILocationLoaderOnState f = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( beforeCurrentState.stateType );
		if( f == null )	return;
		
		// Only states that were active are marked for revert, so the close action does not
		// activate a screen that was already hidden.
		if( f.isActive() )
		{
			beforeCurrentState.revert = true;
			f.callNonActive();
		}
		else
		{
			beforeCurrentState.revert = false;
		}
		
		// その他のステート
		int subarraycount = f.subStateArray().GetLength(0);
		if( subarraycount <= 0 )	return;
		
		beforeSubStateArray = new revertStateData[subarraycount];
		if( beforeSubStateArray == null )	return;
		
		int i = 0;
		foreach( var subState in f.subStateArray() )
		{
			beforeSubStateArray[i] = new revertStateData();
			beforeSubStateArray[i].stateType =  subState.GetType();
			if( subState.isActive() )
			{
				beforeSubStateArray[i].revert = true;
				subState.callNonActive();
			}
			else
			{
				beforeSubStateArray[i].revert = false;
			}
			
			++ i;
		}
	}
	void revertBeforeState()
	{
		// The main state takes priority: when it is reactivated, no sub-state is touched.
		if( revertCurrentState() )	return;
		
		revertSubState();
	}
	
	
	bool revertCurrentState()
	{
		if( beforeCurrentState == null  )	return false;
		if( beforeCurrentState.revert == false )	return false;
		
		ILocationLoaderOnState f = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( beforeCurrentState.stateType );
		if( f == null )	return false;
		
		f.callActive();
		
		// Home shows no Back or Home footer buttons, so the ones shown for the purchase screen are
		// hidden again.
		if( beforeCurrentState.stateType == typeof(LLState_Lobby_Home) )
		{
			LobbyFooterPartsController.SetBtnVisibiltyBack(false);
			LobbyFooterPartsController.SetBtnVisibiltyHome(false);
		}
		
		return true;
	}
	
	/// <summary>
	/// Reactivates the first recorded sub-state marked for revert that can still be found, and
	/// stops there; returns false when there is none.
	/// </summary>
	bool revertSubState()
	{
		if(  beforeSubStateArray == null )	return	false;
		int subarraycount = beforeSubStateArray.GetLength(0);
		if( beforeSubStateArray.GetLength(0) <= 0 )	return	false;
		
		for( int i=0; i<subarraycount; ++ i)
		{
			if( beforeSubStateArray[i] == null )	continue;

			if( beforeSubStateArray[i].revert == false )	continue;
			
			ILocationLoaderOnState f = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( beforeSubStateArray[i].stateType );
			if( f == null )	continue;
			
			f.callActive();
			
			return true;
		}
		return false;
	}


	/// <summary>
	/// Removes a loaded purchase state so it does not stay under the newly selected screen; does
	/// nothing if none is loaded.
	/// </summary>
	void RemovePurchase()
	{
		LLState_Purchase chk = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( typeof(LLState_Purchase) ) as LLState_Purchase;
		if( chk == null )	return;

		LocationEntityBase<BackGroundFrame>.RemoveLocation( chk );
	}


	void Event_Select_Gasha()
	{
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;

		TimeSpan dif = DateTime.Now - button_time;
		if( dif.TotalSeconds < 0.5 )
		{
			// 0.5秒未満　＝　直後の連打
			
			if( dif.TotalSeconds < 0.0f )
			{
				// 未来検知...
				button_time = DateTime.Now;
			}
			return;
		}
		button_time = DateTime.Now;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		// The gacha page is reset to the first page before the state change, so each entry through
		// the footer starts there.
		APEvent_Lobby_Gasha.SetPageNo( 0 );
		changeState( typeof(LLState_Lobby_Gasha) );

		callInformationWindow("Event_Select_Gasha");

		RemovePurchase();  // 切り替えた所の下にある購入クエボックスを除去する.
	}

	void Event_Select_Friend()
	{
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;

		TimeSpan dif = DateTime.Now - button_time;
		if( dif.TotalSeconds < 0.5 )
		{
			// 0.5秒未満　＝　直後の連打
			
			if( dif.TotalSeconds < 0.0f )
			{
				// 未来検知...
				button_time = DateTime.Now;
			}
			return;
		}
		button_time = DateTime.Now;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		changeState( typeof(LLState_Lobby_Friend) );

		callInformationWindow("Event_Select_Friend");
	}

	void Event_Select_Other()
	{
        if( LLState_Lobby.isProgressFinishAll() == false )	return;
        if( IsOtherWindowActive() )     return;

		TimeSpan dif = DateTime.Now - button_time;
		if( dif.TotalSeconds < 0.5 )
		{
			// 0.5秒未満　＝　直後の連打
			
			if( dif.TotalSeconds < 0.0f )
			{
				// 未来検知...
				button_time = DateTime.Now;
			}
			return;
		}
		button_time = DateTime.Now;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		changeState( typeof(LLState_Lobby_Other) );

		callInformationWindow("Event_Select_Other");
	}

	// アニメボタン
	void Event_Select_Anime()
	{
		// This handler and the two below change state without the progress, overlay and repeat
		// checks used by the footer buttons.
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);


		changeState( typeof(LLState_Lobby_Anime) );

		callInformationWindow("Event_Select_Anime");
	}

	// 強化ボタン
	void Event_Select_Kyouka()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		// The information message is chosen by the monster screen type, so enhance and sale show
		// the monster screen's message.
		changeState( typeof(LLState_Lobby_MonsterKyouka) );
		APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Monster));

	}

	// 売却ボタン
	void Event_Select_Sale()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		changeState( typeof(LLState_Lobby_MonsterSale) );
		APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Monster));
	}

	// スタミナ回復ボタンが押下
	void Evemt_Select_RecoverStamina_Confirm() {
		// The localized text is split on commas and needs at least four parts: title, body, yes
		// label and no label.
		string[] message = Messages.get( transform , "APEvent_Lobby.Evemt_Select_RecoverStamina_Confirm" ).Split(',');

		Dictionary< DialogController.selector, DialogController.Customize > customize =
			new Dictionary<DialogController.selector, DialogController.Customize>();
		customize.Add( DialogController.selector.yes, new DialogController.Customize()
			{	text = message[2],
				action = () => {
					Event_Select_RecoverStamina();
				}
			}
		);
		customize.Add( DialogController.selector.no, new DialogController.Customize()
			{	text = message[3],
				action = () => {
					DialogController.setActive(false);
				}
			}
		);
		// Only the first two parts go in as the dialog text; the last two are the button labels
		// set above.
		string[] strings = new string[2] { 
			message[0], 
			message[1]
		};
		DialogController.setActive( strings, customize );
	}

	// スタミナ回復
	void	Event_Select_RecoverStamina(){
		// The text is read before the API call, and the callback uses it when the response
		// arrives; it needs at least three comma-separated parts.
		string[] message = Messages.get( transform , "APEvent_Lobby.Event_Select_RecoverStamina" ).Split(',');
		callAPI<LoadJsons_RecoveryEnergy>(() => {
		// A nonzero status from the recovery response is handled as too few stones and opens the
		// shortage dialog instead of the result.
		if( GetComponent<LoadJsons_RecoveryEnergy>().data_status != 0 ) {
			Event_Select_RecoverStamina_Shortage();
			return;
		}
		Dictionary< DialogController.selector, DialogController.Customize > customize =
			new Dictionary<DialogController.selector, DialogController.Customize>();
		customize.Add( DialogController.selector.submit, new DialogController.Customize()
			{	text = message[2],
				action = () => {
					DialogController.setActive(false);
				}
			}
		);
		string[] strings = new string[2] { 
			message[0], 
			message[1]
		};
		DialogController.setActive( strings, customize );});
	}

	// 石不足: too few stones for the recovery; yes opens the stone purchase.
	void	Event_Select_RecoverStamina_Shortage(){
		// Needs at least four comma-separated parts, like the confirm dialog.
		string[] message = Messages.get( transform , "APEvent_Lobby.Event_Select_RecoverStamina_Shortage" ).Split(',');
		Dictionary< DialogController.selector, DialogController.Customize > customize =
			new Dictionary<DialogController.selector, DialogController.Customize>();
		customize.Add( DialogController.selector.yes, new DialogController.Customize()
			{	text = message[2],
				action = () => {
					DialogController.setActive(false);
					// The dialog is closed first, then the purchase screen opens through the same
					// guards and repeat filter as its footer button.
					Event_Select_Purchase();
				}
			}
		);
		customize.Add( DialogController.selector.no, new DialogController.Customize()
			{	text = message[3],
				action = () => {
					DialogController.setActive(false);
				}
			}
		);
		DialogController.setActive( new string[2] { message[0], message[1] }, customize );
	}
}
