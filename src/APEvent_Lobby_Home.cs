/*
 * Handles input on the lobby home screen. Menu buttons check that no other window is open, play
 * the accept sound, switch the lobby state and then show an information window whose message key
 * comes from a table keyed by state name. Horizontal swipes on one named collider start coroutines
 * that rotate the leader character among three slots. Banners either open a landing state as the
 * additive state or jump to a game state resolved from a type name. The Attach handlers pass
 * telegrams to the owner profile or set the visibility of the banner arrows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

#pragma warning disable 0108
#pragma warning disable 0219
#pragma warning disable 0414

/// <summary>
/// ロビー用ステート入力基底クラス ホーム.
/// </summary>
class APEvent_Lobby_Home : APEvent_Lobby_ChildBase
{
	#region Information Messages
	/// <summary>
	/// Maps the ToString() text of a state type to its information message key, and several quest
	/// states share one key. States that are not listed get no information window.
	/// </summary>
	public static readonly Dictionary<String, String> InfomationMessage = new Dictionary<String, String>() {
		{ "LLState_Lobby_Home",                    "APEvent_Lobby.Event_Select_Home"},
		{ "LLState_Lobby_QuestMode",               "APEvent_Lobby.Event_Select_QuestMode"},
		{ "LLState_Lobby_Dungeon",                 "APEvent_Lobby.Event_Select_QuestMode"},
		{ "LLState_Lobby_Coop",					   "APEvent_Lobby.Event_Select_QuestMode"},
		{ "LLState_Lobby_Monster",                 "APEvent_Lobby.Event_Select_Monster"},
		{ "LLState_Lobby_Shop",                    "APEvent_Lobby.Event_Select_Shop"},
		{ "LLState_Lobby_Gasha",                   "APEvent_Lobby.Event_Select_Gasha"},
		{ "LLState_Lobby_Friend",                  "APEvent_Lobby.Event_Select_Friend"},
		{ "LLState_Lobby_PresentBox",              "APEvent_Lobby.Event_Select_Present"},
		{ "LLState_Lobby_Other",                   "APEvent_Lobby.Event_Select_Other"},
		{ "LLState_Lobby_Pvp",                     "APEvent_Lobby.Event_Select_PvpMode"},
		{ "LLState_Lobby_Pvp24",                   "APEvent_Lobby.Event_Select_Pvp24Mode"},
		{ "LLState_Lobby_MonsterZukan",            "APEvent_Lobby.Event_Select_Library"},
		{ "LLState_Lobby_OtherProfile",            "APEvent_Lobby.Event_Select_Profile"},
		{ "LLState_Lobby_OtherTwitter",            "APEvent_Lobby.Event_Select_Twitter"},
		{ "LLState_Lobby_OtherAdvList",            "APEvent_Lobby.Event_Select_AdvList"},
		{ "LLState_Lobby_OtherIdIssued",           "APEvent_Lobby.Event_Select_Takeover"},
		{ "LLState_PurchaseHistory",               "APEvent_PurchaseSelectProduct.Event_Select_History"},
	};
	#endregion

	/// <summary>
	/// Only an object with this name records a touch start, so presses on other objects never begin
	/// a swipe.
	/// </summary>
	private static readonly string colliderObj;

	static APEvent_Lobby_Home()
	{
		colliderObj = "chara_01";
	}

	void Start()
	{
	}

	private Vector2 firstTouchPos = Vector2.zero;
	/// <summary>
	/// On press, stores the touch position for the named collider. On release, a horizontal move of
	/// at least a tenth of the screen width starts a rotation. For example, on a 1080-pixel-wide
	/// screen the integer threshold is 108, so dragging from x 600 to x 450 rotates left.
	/// </summary>
	void OnPress(bool isDown)
	{
		if (isDown == true)
		{
			if (gameObject.name == colliderObj)
			{
				firstTouchPos = UICamera.currentTouch.pos;
			}
		}
		else
		{
			// A zero start position means no press was recorded, so the release is ignored. The
			// position is reset only after a swipe fires, and a shorter drag leaves it set.
			if (firstTouchPos.magnitude < 0.0001f)
				return;

			if (Math.Abs(UICamera.currentTouch.pos.x - firstTouchPos.x) >= Screen.width / 10)
			{
				if (firstTouchPos.x >= UICamera.currentTouch.pos.x)
				{
					// The coroutine runs on the BackGroundFrame instance rather than on this
					// object.
					LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(charaLeftRotation());
				}
				else
				{
					LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(charaRightRotation());
				}
				firstTouchPos = Vector2.zero;
			}
		}
	}


	/// <summary>
	/// ステートに対応したインフォメーションウィンドウの呼び出し（末端からは使用不可）
	/// </summary>
	/// <param name="index">メッセージテーブルのキー（Event_Select_xxx）</param>
	public static void callInformationWindow(string index)
	{
		// Resolves the key to message text against the Lobby instance's transform and shows it in
		// the lobby information window.
		LobbyInformationController.setActive(Messages.get(LocationEntityBase<Lobby>.getInstance().transform, index));
	}

	//ステートに対応したインフォメーションウィンドウの呼び出し（finishとかの後処理が必要な状態に使用）
	public static void callInformationWindow(System.Type state)
	{
		//ステート表示
		if (InfomationMessage.ContainsKey(state.ToString()))
		{
			// The key is the type's ToString() text, which is matched against InfomationMessage; a
			// state that is not listed shows nothing.
			callInformationWindow(InfomationMessage[state.ToString()]);
		}
	}

	IEnumerator charaLeftRotation()
	{
		var btc = HomeCharacterController.getInstance();

		btc.ReqFlickLAnim();

		// Yields every frame until the left flick animation reaches its end state.
		while(!btc.IsFlickLEndState())
		{
			yield return true;
		}

		btc.charaLeaderIdx++;
		// The leader index steps forward through three slots, so 2 wraps to 0. The list is then
		// rebuilt under this object's parent before the change animation starts.
		if (3 <= btc.charaLeaderIdx) {
			btc.charaLeaderIdx = 0;
		}

		btc.setCharaList(this.gameObject.transform.parent.gameObject);

		btc.ReqChangeLAnim();
	}

	IEnumerator charaRightRotation()
	{
		var btc = HomeCharacterController.getInstance();

		btc.ReqFlickRAnim();

		while(!btc.IsFlickREndState())
		{
			yield return true;
		}

		btc.charaLeaderIdx--;
		// The leader index steps backward, so 0 wraps to 2, mirroring the left rotation.
		if (btc.charaLeaderIdx < 0) {
			btc.charaLeaderIdx = 2;
		}

		btc.setCharaList(this.gameObject.transform.parent.gameObject);

		btc.ReqChangeRAnim();
	}

	void Event_Select_Giftbox()
	{
		// Another open window blocks the button before any sound is played.
		if (APEvent_Lobby.IsOtherWindowActive())
			return;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		//残念ながらAlpha Romでは下記の項目がウインドウ開いたまま進まないと思われるため
		//リリース前にはFalseにして動作確認してください
		if (!LoaderSetting.instance.Alpha_Rom)
		{
			changeState(typeof(LLState_Lobby_PresentBox));
			callInformationWindow(typeof(LLState_Lobby_PresentBox));
		}
	}
	
	void Event_Select_Mission()
	{
		if (APEvent_Lobby.IsOtherWindowActive())
			return;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_MissionList));
	}
	
	void Event_Select_Telegram()
	{
		if (APEvent_Lobby.IsOtherWindowActive())
			return;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// Returns when a login notice state already exists, so at most one is opened from here.
		LLState_LoginNotice state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_LoginNotice>();
		
		if (state != null) {
			return;
		}
		
		BackGroundFrame.additive_state = new LLState_LoginNotice();
	}

	void Event_Select_Bannar(BannerList banner) // パネル情報
	{
		if (APEvent_Lobby.IsOtherWindowActive())
			return;

		// A null banner returns before the sound plays.
		if( banner == null ){ 
			return;
		}
		
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		
		// Only the landing and game types act. Any other type only plays the sound.
		switch (banner.type)
		{
		case "landing" :
			BackGroundFrame.additive_state = new LLState_BannerLanding(banner.State);
			break;
		case "game" :
			// For game banners, State holds a type name resolved with Type.GetType. The
			// information window appears only when the table gives a non-empty key for that type.
			changeState(Type.GetType(banner.State));
			String infoMsg = null;
			//ステート表示の整形（FullName表示に修正）
			var infoStateCast = Type.GetType(banner.State).ToString();
			
			if (InfomationMessage.ContainsKey(infoStateCast))
			{
				infoMsg = InfomationMessage[infoStateCast];
			}
			if (!string.IsNullOrEmpty(infoMsg))
			{
				callInformationWindow(infoMsg);
			}
			break;
		}
	}

	public static bool ChangeState(string state)
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// Works only while a home state instance exists as an additional state. It returns false
		// otherwise, and the accept sound plays in both cases.
		var targetState = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(Type.GetType("LLState_Lobby_Home"));
		if (targetState == null)
		{
			Debug.Log("LLState_Lobby_Homeが存在しません\n");
			return false;
		}
		
		changeState(Type.GetType(state));
		String infoMsg = null;
		//ステート表示の整形（FullName表示に修正）
		var infoState = Type.GetType(state).ToString();

		if (InfomationMessage.ContainsKey(infoState))
		{
			infoMsg = InfomationMessage[infoState];
		}

		//メッセージ指定が必要なBannerに遷移したかの確認
		switch (infoState)
		{
			// Entering the dungeon state this way also stores a reserved message name in
			// APEvent_Lobby_Dungeon.
			case "LLState_Lobby_Dungeon":
				APEvent_Lobby_Dungeon.reserve_massage = "Event_Select_EventQuest_Type1";
			break;
		}

		// States missing from the table switch without any information window.
		if (infoMsg != null)
		{
			callInformationWindow(infoMsg);
		}
		return true;
	}

	void Event_Select_Bannar_Arrow_L()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		var hbc = HomeBannerController.getInstance();
		hbc.moveLeft();
	}

	void Event_Select_Bannar_Arrow_R()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		var hbc = HomeBannerController.getInstance();
		hbc.moveRight();
	}
	
	void Event_Select_Friend()
	{
		if (APEvent_Lobby.IsOtherWindowActive())
			return;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if (!LoaderSetting.instance.Alpha_Rom)
		{
			changeState(typeof(LLState_Lobby_Friend));
			String message = "APEvent_Lobby.Event_Select_Friend";
			callInformationWindow(message);
		}
	}
	
	void Event_Select_Other()
	{
		if (APEvent_Lobby.IsOtherWindowActive())
			return;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if (!LoaderSetting.instance.Alpha_Rom)
		{
			changeState(typeof(LLState_Lobby_Other));
			String message = "APEvent_Lobby.Event_Select_Other";
			callInformationWindow(message);
		}
	}
	
	#region 追加パネル

	void Event_Select_Dungeon()
	{
		if (APEvent_Lobby.IsOtherWindowActive())
			return;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_Dungeon));
		String message = "APEvent_Lobby.Event_Select_QuestMode";
		callInformationWindow(message);
	}

	void Event_Select_Pvp24()
	{
		if (APEvent_Lobby.IsOtherWindowActive())
			return;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_Pvp24));
	}

	#endregion

	#region AttachParameter設定
	void Attach_Giftbox ( VALVORIASendMessageTelegram args )
	{
		ParameterUserProfile.instance.AttachParameter(args);
	}
	
	void Attach_Friend ( VALVORIASendMessageTelegram args )
	{
		ParameterUserProfile.instance.AttachParameter(args);
	}

	void Attach_Banner_Arrow_L(VALVORIASendMessageTelegram args)
	{
		// The left arrow is always shown.
		args.gameObject.SetActive(true);
	}

	void Attach_Banner_Arrow_R(VALVORIASendMessageTelegram args)
	{
		// The right arrow is hidden when there are zero or one banners. Example: with 1 banner the
		// count check is true and the arrow is deactivated.
		if (getBanner().Count <= 1) {
			args.gameObject.SetActive(false);
			return;
		}

		args.gameObject.SetActive(true);
	}

	#endregion

	/// <summary>
	/// バナー
	/// </summary>
	public Dictionary<string, BannerList> getBanner()
	{
		// Returns every banner setting, keyed by string.
		return ISettingGetter<JsonData_BannerList, BannerList>.GetAll();
	}

	/// <summary>
	/// ホームボタン 現在のキャラクターのカードの詳細
	/// </summary>
	void Event_Select_CardDetail()
	{
		Debug.Log("=================================== Event_Select_CardDetail");
		// Without a home character controller the card click is skipped.
		if (HomeCharacterController.getInstance() == null) {
			return;
		}
		HomeCharacterController.getInstance().OnCardClick();
	}
}
