/*
 * A MonoBehaviour singleton that runs the PvP quest result flow. Six UI prefabs arrive through the
 * Attatch_ handlers. Once all six are present, Update's INIT step instantiates them under this
 * transform and loads the quest-end result, then shows the result view. Each view component gets
 * this object as its receiver and calls the public Req methods, which set mStep and choose the
 * single visible view through SetViewMode. Update polls mStep for asynchronous work: the rival
 * list load, the shop prompt and friend dialog closing. In END it hides the object, finalizes the
 * quest and raises IsEnd for callers.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Awake stores the instance in the static mInstance, so getInstance serves only the most recently
/// awakened object and returns null after OnDestroy.
/// </summary>
public class Pvp24QuestResultRoot : MonoBehaviour {

	/// <summary>
	/// Filled by InitParam from the entry keyed "0". It stays null if InitParam stops with an
	/// error, which is why the Req methods check it before reading isBossArrival.
	/// </summary>
	private Pvp24QuestEndResult _pvp24QuestEndResult;

	/// <summary>
	/// Set only by ReqStartQuest and read by ReqBattleStart when battlemode is 0.
	/// </summary>
	private PvpSurvivalRivalData battleRivaldata;

	/// <summary>
	/// 0 starts a rival battle using battleRivaldata, and 1 starts a boss battle using the boss
	/// fields of the quest-end result. It is set by ReqStartQuest or ReqStartBossQuest just before
	/// ReqBattleStart.
	/// </summary>
	private int battlemode;

	/// <summary>
	/// View controllers created in InitObject. They stay null until the INIT step finds every
	/// prefab attached, so SetViewMode checks each one for null.
	/// </summary>
	protected Pvp24QuestResult pvp24QuestResult;
	protected Pvp24Popup pvp24Popup;
	protected Pvp24EnemyPlayMenu pvp24EnemyPlayMenu;
	protected Pvp24EnemyCombatSelection pvp24EnemyCombatSelection;
	protected Pvp24StrongEnemy pvp24StrongEnemy;
	protected MaskLvUpBonusDialog maskLvUpBonusDialog;

	/// <summary>
	/// Prefab GameObjects stored by the matching Attatch_ handlers. IsReadyPrefab holds the flow in
	/// INIT until all six are set.
	/// </summary>
	protected GameObject prefabPvp24QuestResult;
	protected GameObject prefabPvp24Popup;
	protected GameObject prefabPvp24EnemyPlayMenu;
	protected GameObject prefabPvp24EnemyCombatSelection;
	protected GameObject prefabPvp24StrongEnemy;
	protected GameObject prefabMaskLvUpBonusPopup;


	
	private int							mGetCoin = 0;
	private int							mGetRankingPoint = 0;
	private int							mGetExp = 0;

	/// <summary>
	/// Several steps (QuestResult, StrongEnemy, Popup, SelectRival, ERROR) do nothing in Update.
	/// They advance only when a view or dialog callback calls a Req method. WaitPvpStaminaRecovery
	/// and WaitGoToShopDialog also have no Update case and are left the same way.
	/// </summary>
	private enum eStep {
		INIT = 0,
		QuestResult,
		StrongEnemyDrama,
		StrongEnemy,
		Popup,
		WaitPvpStaminaRecovery,
		CheckGoToShop,
		WaitGoToShopDialog,
		WaitGetPvpSurvivalRivals,
		SelectRival,
		FRIEND,
		END,
		ERROR,
	}
	private eStep						mStep = eStep.INIT;
	
	/// <summary>
	/// Each value except None makes exactly one view controller visible in SetViewMode, and None
	/// hides them all.
	/// </summary>
	private enum eViewMode
	{
		None = 0,
		QuestResult,
		StrongEnemy,
		EnemyPlayMenu,
		Popup,
		EnemyCombatSelection,
	}
	private eViewMode					mViewMode = eViewMode.None;
	
	/// <summary>
	/// The values line up by index with anmName: NONE maps to null, FLASH to "flash" and END to
	/// "end".
	/// </summary>
	public	enum eAnim{
		NONE = 0,
		FLASH = 1,
		END
	}
	
	//アニメ情報.
	private string[] anmName =
	{
		null,
		"flash",
		"end",
	};
	
	
	//--------------------------------------------------------------
	/// <summary>
	/// ローディングプレハブがアタッチされた.
	/// </summary>
	protected bool IsReadyPrefab
	{
		get
		{
			// Unity's implicit bool conversion treats unassigned or destroyed objects as false, so
			// this is true only when all six prefabs are live.
			return (prefabPvp24QuestResult && prefabPvp24Popup && prefabPvp24EnemyPlayMenu && prefabPvp24EnemyCombatSelection && prefabPvp24StrongEnemy && prefabMaskLvUpBonusPopup);
		}
	}
	//--------------------------------------------------------------
	private bool						mIsLoadok = false;
	
	//--------------------------------------------------------------
	private bool						mIsEnd;
	//--------------------------------------------------------------
	private bool						mIsCallLevelUpDialog;
	/// <summary>
	/// Set true in InitParam when no friend was chosen before the quest or the chosen friend has
	/// type 2. Otherwise it keeps its default false, and ReqFriendRequestWindow then opens the
	/// friend request dialog.
	/// </summary>
	private bool						mIsMyFriend;
	
	//--------------------------------------------------------------
	//!< ---- Static ----

	//!< Instanceアクセッサ.
	private static Pvp24QuestResultRoot mInstance = null;

	/// <summary>
	/// Returns null before Awake has run or after OnDestroy.
	/// </summary>
	public static Pvp24QuestResultRoot getInstance()
	{
		return mInstance;
	}
	
	/// <summary>
	/// When a boss has arrived, the strong-enemy animation is shown and played first, with mStep
	/// set to StrongEnemyDrama. Otherwise, or when no result was loaded, control goes straight to
	/// ReqStrongEnemy.
	/// </summary>
	public void ReqStrongEnemyDrama()
	{
		if( _pvp24QuestEndResult != null )
		{
			if( _pvp24QuestEndResult.isBossArrival )
			{
				SetViewMode(eViewMode.StrongEnemy);
				mStep = eStep.StrongEnemyDrama;
				pvp24StrongEnemy.Play();
			}
			else
			{
				ReqStrongEnemy();
			}
		}
		else
		{
			ReqStrongEnemy();
		}
	}
	
	/// <summary>
	/// Chooses the next screen. An arrived boss shows the enemy play menu (step StrongEnemy), and
	/// anything else shows the popup (step Popup). This is also the common return point after
	/// stamina recovery, a cancelled dialog or a return from the shop.
	/// </summary>
	public void ReqStrongEnemy()
	{
		if( _pvp24QuestEndResult != null )
		{
			if( _pvp24QuestEndResult.isBossArrival )
			{
				SetViewMode(eViewMode.EnemyPlayMenu);
				pvp24EnemyPlayMenu.SetParam(_pvp24QuestEndResult);
				mStep = eStep.StrongEnemy;
			}
			else
			{
				SetViewMode(eViewMode.Popup);
				pvp24Popup.SetParam(_pvp24QuestEndResult);
				mStep = eStep.Popup;
			}
		}
		else
		{
			// With no result loaded, the popup receives a null parameter.
			SetViewMode(eViewMode.Popup);
			pvp24Popup.SetParam(_pvp24QuestEndResult);
			mStep = eStep.Popup;
		}
	}
	
	public void ReqCancelBattle()
	{
		// Update performs the END work on its next frame.
		mStep = eStep.END;
	}
	
	public void ReqFriendRequestWindow()
	{
	    // A player who is already a friend, or who used no friend, skips the request dialog and
	    // goes directly to END.
	    if ( mIsMyFriend )
	    {
		    mStep = eStep.END;
	    }
	    else
		{
			FriendRequestDialogController.setActive();
			// The FRIEND step polls the dialog every frame and moves to END once it closes.
			mStep = eStep.FRIEND;
	    }
	}
	
	public void ReqPvpStaminaRecoveryWindow()
	{
		// One dialog callback starts ReqPvpStaminaRecovery and the other returns to
		// ReqStrongEnemy.
		DialogController.openCommonDialog( "CommonDialog.NotEnoughPvpStamina", ReqPvpStaminaRecovery, ReqStrongEnemy );
	}
	
	public void ReqRivalSelectWindow()
	{
		ReqGetPvpSurvivalRivals();
	}

	// 強敵とのバトル開始
	public void ReqStartBossQuest()
	{
		battlemode = 1;
		ReqBattleStart();
	}

	// ライバルとのバトル開始
	public void ReqStartQuest(PvpSurvivalRivalData data)
	{
		battleRivaldata = data;
		battlemode = 0;
		ReqBattleStart();
	}

	public void ReqBattleStart()
	{
		// The quest-check telegram from the finished quest supplies the friend, deck and ranking
		// id for the next battle.
		QuestCheckTelegram telegram = QuestManager.Instance.mQuestCheckTelegram;
		// Rival mode builds the quest-check state with the rival's gameuserId. Boss mode uses the
		// arrived boss part id and the quest id from its enemy setting. Assigning additive_state
		// is what launches the next state, and both callbacks are empty.
		if( battlemode == 0 )
		{
			System.Action callback = () => { };
			BackGroundFrame.additive_state = new LLState_QuestCheck(telegram.friend, "２４区戦", telegram.selectDeck, telegram.ranking_id, battleRivaldata.gameuserId, string.Empty, callback);
		}
		else
		{
			System.Action callback = () => { };
			BackGroundFrame.additive_state = new LLState_QuestCheck(_pvp24QuestEndResult.arrivalBossPartId, _pvp24QuestEndResult.arrivalBossEnemySetting.questId, telegram.friend, "２４区戦", telegram.selectDeck, telegram.ranking_id, callback);
		}
	}
	
	/// <summary>
	/// Each Attatch_ handler only stores the delivered GameObject. They can arrive in any order,
	/// because INIT waits until all six are present.
	/// </summary>
	private void Attatch_Pvp24QuestResult(VALVORIASendMessageTelegram args)
	{
		prefabPvp24QuestResult = args.gameObject;
	}
	
	private void Attatch_Pvp24Popup(VALVORIASendMessageTelegram args)
	{
		prefabPvp24Popup = args.gameObject;
	}
	
	private void Attatch_Pvp24EnemyPlayMenu(VALVORIASendMessageTelegram args)
	{
		prefabPvp24EnemyPlayMenu = args.gameObject;
	}
	
	private void Attatch_Pvp24EnemyCombatSelection(VALVORIASendMessageTelegram args)
	{
		prefabPvp24EnemyCombatSelection = args.gameObject;
	}
	
	private void Attatch_Pvp24StrongEnemy(VALVORIASendMessageTelegram args)
	{
		prefabPvp24StrongEnemy = args.gameObject;
	}
	
	private void Attatch_MaskLvUpBonusPopup(VALVORIASendMessageTelegram args)
	{
		prefabMaskLvUpBonusPopup = args.gameObject;
	}
	
	
	//--------------------------
	//MonoBehavior関連.
	public void OnDestroy()
	{
		// Clears the static accessor so getInstance does not return a destroyed object.
		mInstance = null;
	}
	
	private void Awake()
	{
		mInstance = this;
	
		// Update does nothing while this flag is false, so this line enables the step machine.
		mIsLoadok = true;
		mIsEnd = false;
		mIsCallLevelUpDialog = false;
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
		if (mIsLoadok == false)
		{
			return;
		}
		
		switch( mStep )
		{
		case eStep.INIT:
			// Polled every frame until the last prefab arrives. Because mStep leaves INIT
			// afterwards, the objects are created only once.
			if( IsReadyPrefab == true )
			{
				InitObject();
				// InitParam can set mStep to ERROR. In that case the error dialog is left on its
				// own and the result view is not shown.
				InitParam();
				// InitParam sets ERROR on a bad response. The result view is then never shown, and
				// only the error dialog's submit callback can move the flow to END.
				if( mStep == eStep.ERROR )
				{
					break;
				}
				
				SetViewMode(eViewMode.QuestResult);
				pvp24QuestResult.SetParam(_pvp24QuestEndResult);
				mStep = eStep.QuestResult;
			}
			break;
		case eStep.QuestResult:
			break;
		case eStep.StrongEnemyDrama:
			break;
		case eStep.StrongEnemy:
			break;
		case eStep.WaitGetPvpSurvivalRivals:
			{
				// Polls the shared loader singleton that the component added in
				// ReqGetPvpSurvivalRivals fills in.
				if( ILoadJsonUserNlib<JsonData_GetPvpSurvivalRivals, PvpSurvivalRivals>.GetInstance().isLoaded() == true )
				{
					// 生存戦ブロック切れ
					if( ILoadJsonUserNlib<JsonData_GetPvpSurvivalRivals, PvpSurvivalRivals>.GetInstance().response_container.data_status == 310028 )
					{
						// No dialog is opened here, and the ERROR step is idle, so the flow stays
						// at this step.
						mStep = eStep.ERROR;
					}
					else
					{
		                // The rival list is built from the freshly loaded data before the
		                // SelectRival step waits for the player's choice.
		                SetViewMode(eViewMode.EnemyCombatSelection);
						pvp24EnemyCombatSelection.SetParam(_pvp24QuestEndResult);
						pvp24EnemyCombatSelection.UpdateRivalList();
						mStep = eStep.SelectRival;
					}
				}
			}
			break;
		// Opens the shop prompt, then moves immediately to WaitGoToShopDialog so the dialog is not
		// reopened on the next frame.
		case eStep.CheckGoToShop:
			DialogController.openCommonDialog
			(
				"CommonDialog.NotEnoughPaidPoint", 
				() => 
				{
					// Runs when the player comes back from the shop. It reloads the owner profile,
					// then tears down the purchase state by closing the shop, destroying the state
					// and removing its location, in that order, before returning to
					// ReqStrongEnemy.
					System.Action goBackAction = () =>
					{
						AudioManager2.Instance.ReqSE("se_Cancel", null);
						
						// 購入ステートから戻ってきたときにプロフィール情報を再取得する
						LoadStreamPolling.Create<LoadJsons_OwnerProfile>( ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile, 0f);

						LLState_Purchase state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Purchase)) as LLState_Purchase;
						state.changeState(typeof(LLState_Purchase.OnCloseShop));
						state.changeState(typeof(LLState_Purchase.OnDestroy));
						LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
						ReqStrongEnemy();
					};
					// ショップへ遷移
					SetViewMode(eViewMode.None);
					// All views are hidden first, because the purchase state is pushed as an
					// additive state on top of this screen.
					BackGroundFrame.additive_state = new LLState_Purchase(goBackAction);
				}, 
				ReqStrongEnemy
			);
			mStep = eStep.WaitGoToShopDialog;
			break;
		case eStep.SelectRival:
			break;
		case eStep.Popup:
			break;
		case eStep.FRIEND:
			// Polled every frame until the friend request dialog reports that it has closed.
			if (FriendRequestDialogController.IsClose()) {
				mStep = eStep.END;
			}
			break;
		case eStep.END:
			// Deactivating the GameObject stops Update, so this block normally runs once. Callers
			// see completion through IsEnd.
			mInstance.gameObject.SetActive(false);
			mIsEnd = true;
			
			QuestManager.Instance.QuestFinalize(); // NOTE : ★負チェックしないので、クエストデータの破棄はここで行う

			break;
		case eStep.ERROR:
			break;
		}
	}
		
	//--------------------------------------------------------------
	/// <summary>
	/// プレハブからGameObject生成.
	/// </summary>
	private void InitObject()
	{
		// Each prefab is instantiated under this transform, given its controller component with
		// this object as receiver, and hidden. SetViewMode later decides which view shows.
		GameObject temp;

		//-------------
		//クエスト演出
		temp = (GameObject)UnityEngine.Object.Instantiate( prefabPvp24QuestResult );
		UIControllBase.SetParent( temp, transform );
		
		pvp24QuestResult = temp.AddComponent<Pvp24QuestResult>();
		pvp24QuestResult.SetReceiver(this);
		pvp24QuestResult.SetView(false);
		
		//-------------
		//ストーリー確認ポップアップ
		temp = (GameObject)UnityEngine.Object.Instantiate( prefabPvp24Popup );
		UIControllBase.SetParent( temp, transform );
		
		pvp24Popup = temp.AddComponent<Pvp24Popup>();
		pvp24Popup.SetReceiver(this);
		pvp24Popup.SetView(false);
		
		//-------------
		//ストーリー演出
		temp = (GameObject)UnityEngine.Object.Instantiate( prefabPvp24EnemyPlayMenu );
		UIControllBase.SetParent( temp, transform );
		
		pvp24EnemyPlayMenu = temp.AddComponent<Pvp24EnemyPlayMenu>();
		pvp24EnemyPlayMenu.SetReceiver(this);
		pvp24EnemyPlayMenu.SetView(false);
		
		//-------------
		//強敵
		temp = (GameObject)UnityEngine.Object.Instantiate( prefabPvp24StrongEnemy );
		UIControllBase.SetParent( temp, transform );
		
		pvp24StrongEnemy = temp.AddComponent<Pvp24StrongEnemy>();
		pvp24StrongEnemy.SetReceiver(this);
		pvp24StrongEnemy.SetView(false);
		
		//-------------
		//対戦相手選択
		temp = (GameObject)UnityEngine.Object.Instantiate( prefabPvp24EnemyCombatSelection );
		UIControllBase.SetParent( temp, transform );
		
		pvp24EnemyCombatSelection = temp.AddComponent<Pvp24EnemyCombatSelection>();
		pvp24EnemyCombatSelection.SetReceiver(this);
		pvp24EnemyCombatSelection.SetView(false);

		//-------------
		//スカウトダイアログ
		temp = (GameObject)UnityEngine.Object.Instantiate( prefabMaskLvUpBonusPopup );
		UIControllBase.SetParent( temp, transform );
		
		maskLvUpBonusDialog = temp.AddComponent<MaskLvUpBonusDialog>();
		// This dialog gets no receiver. Instead it is handed to the result view, which holds the
		// only reference besides this field.
		maskLvUpBonusDialog.SetView(false);

		pvp24QuestResult.SetMaskLvUpBonusDialog(maskLvUpBonusDialog);
	}
	/// <summary>
	/// Reads every quest-end entry and checks the response result code. On success it saves the
	/// quest end, takes the entry keyed "0" and works out mIsMyFriend.
	/// </summary>
	private void InitParam()
	{
		Debug.Log("PvpResultDialogController : InitParam --------------------------------" );
		if( mInstance == null )
		{
			return;
		}

		// The new dictionary is replaced at once by the result of GetAll.
		System.Collections.Generic.Dictionary<string/*quest_id*/, Pvp24QuestEndResult> questEndList = new System.Collections.Generic.Dictionary<string, Pvp24QuestEndResult>();
		questEndList = ISettingGetter<JsonData_Pvp24QuestEndDummy, Pvp24QuestEndResult>.GetAll();

		// クエスト設定が無効
		if( ILoadJsonUserNlib<JsonData_Pvp24QuestEndDummy, Pvp24QuestEndResult>.GetInstance().response_container.result_code == 160002 )
		{
			string message = Messages.get(LocationEntityBase<Pvp24Result>.getInstance().transform, "PvpResultDialogController.no_quest");
			if( message != null )
			{
				string[] converted_message = message.Split(",".ToCharArray());
				var buttonEvent = new System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize>();
				buttonEvent.Add(DialogController.selector.submit, new DialogController.Customize(){ text = converted_message[2], action =	delegate 
				{
					mStep = eStep.END;
					DialogController.setActive(false, false);
				}});
				DialogController.setActive(new string[]{ converted_message[0], converted_message[1] }, buttonEvent);
			}
			// ERROR is set even when the message lookup returns null. In that case no dialog opens
			// and the flow stays in ERROR.
			mStep = eStep.ERROR;
			return;
		}
		// 正常終了でなかった場合、もしくは、クエスト情報にIDが1つも使われていなかったら
		if( ILoadJsonUserNlib<JsonData_Pvp24QuestEndDummy, Pvp24QuestEndResult>.GetInstance().response_container.result_code != 0 || 
			questEndList.ContainsKey("0") == false )
		{
			// Any other nonzero code, or a response with no "0" entry, shows the generic error
			// message. The result code is passed as the message argument, and the text is split
			// the same way as above.
			string message = Messages.get(LocationEntityBase<Pvp24Result>.getInstance().transform, "PvpResultDialogController.quest_error", ILoadJsonUserNlib<JsonData_Pvp24QuestEndDummy, Pvp24QuestEndResult>.GetInstance().response_container.result_code);
			if( message != null )
			{
				string[] converted_message = message.Split(",".ToCharArray());
				var buttonEvent = new System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize>();
				buttonEvent.Add(DialogController.selector.submit, new DialogController.Customize(){ text = converted_message[2], action =	delegate 
				{
					mStep = eStep.END;
					DialogController.setActive(false, false);
				}});
				DialogController.setActive(new string[]{ converted_message[0], converted_message[1] }, buttonEvent);
			}
			mStep = eStep.ERROR;
			return;
		}
		
		// Runs only after both checks pass, so a failed response is never saved.
		QuestManager.Instance.QuestEndSave();
	
		// ゲスト情報取得
		_pvp24QuestEndResult = questEndList["0"];

		// クエスト開始前に使用したフレンド選択
		if (QuestManager.Instance.mQuestCheckTelegram.friend == null) {
			mIsMyFriend = true;
		} else {
			if( QuestManager.Instance.mQuestCheckTelegram.friend.type == 2 )//フォロー先にtypeを利用してます
			{
				mIsMyFriend = true;
			}
		}
	}
	
	//View切り替え
	private void SetViewMode(eViewMode mode)
	{
		// Stores the mode and shows only the matching controller. Every branch writes all five
		// views, so no earlier view stays visible. The mask level-up dialog is not managed here.
		mViewMode = mode;
		
		switch(mViewMode)
		{
		case eViewMode.None:
			if(pvp24QuestResult != null)
			{
				pvp24QuestResult.SetView(false);
			}
			if(pvp24Popup != null)
			{
				pvp24Popup.SetView(false);
			}
			if(pvp24EnemyPlayMenu != null)
			{
				pvp24EnemyPlayMenu.SetView(false);
			}
			if (pvp24StrongEnemy != null)
			{
				pvp24StrongEnemy.SetView(false);
			}
			if (pvp24EnemyCombatSelection != null)
			{
				pvp24EnemyCombatSelection.SetView(false);
			}
			break;

		case eViewMode.QuestResult:
			if(pvp24QuestResult != null)
			{
				pvp24QuestResult.SetView(true);
			}
			if(pvp24Popup != null)
			{
				pvp24Popup.SetView(false);
			}
			if(pvp24EnemyPlayMenu != null)
			{
				pvp24EnemyPlayMenu.SetView(false);
			}
			if (pvp24StrongEnemy != null)
			{
				pvp24StrongEnemy.SetView(false);
			}
			if (pvp24EnemyCombatSelection != null)
			{
				pvp24EnemyCombatSelection.SetView(false);
			}
			break;
		
		case eViewMode.StrongEnemy:
			if(pvp24QuestResult != null)
			{
				pvp24QuestResult.SetView(false);
			}
			if(pvp24Popup != null)
			{
				pvp24Popup.SetView(false);
			}
			if(pvp24EnemyPlayMenu != null)
			{
				pvp24EnemyPlayMenu.SetView(false);
			}
			if (pvp24StrongEnemy != null)
			{
				pvp24StrongEnemy.SetView(true);
			}
			if (pvp24EnemyCombatSelection != null)
			{
				pvp24EnemyCombatSelection.SetView(false);
			}
			break;

		case eViewMode.EnemyPlayMenu:	
			if(pvp24QuestResult != null)
			{
				pvp24QuestResult.SetView(false);
			}
			if(pvp24Popup != null)
			{
				pvp24Popup.SetView(false);
			}
			if(pvp24EnemyPlayMenu != null)
			{
				pvp24EnemyPlayMenu.SetView(true);
			}
			if (pvp24StrongEnemy != null)
			{
				pvp24StrongEnemy.SetView(false);
			}
			if (pvp24EnemyCombatSelection != null)
			{
				pvp24EnemyCombatSelection.SetView(false);
			}
			break;
			
		case eViewMode.Popup:
			if(pvp24QuestResult != null)
			{
				pvp24QuestResult.SetView(false);
			}
			if(pvp24Popup != null)
			{
				pvp24Popup.SetView(true);
			}
			if(pvp24EnemyPlayMenu != null)
			{
				pvp24EnemyPlayMenu.SetView(false);
			}
			if (pvp24StrongEnemy != null)
			{
				pvp24StrongEnemy.SetView(false);
			}
			if (pvp24EnemyCombatSelection != null)
			{
				pvp24EnemyCombatSelection.SetView(false);
			}
			break;
		case eViewMode.EnemyCombatSelection:
			if(pvp24QuestResult != null)
			{
				pvp24QuestResult.SetView(false);
			}
			if(pvp24Popup != null)
			{
				pvp24Popup.SetView(false);
			}
			if(pvp24EnemyPlayMenu != null)
			{
				pvp24EnemyPlayMenu.SetView(false);
			}
			if (pvp24StrongEnemy != null)
			{
				pvp24StrongEnemy.SetView(false);
			}
			if (pvp24EnemyCombatSelection != null)
			{
				pvp24EnemyCombatSelection.SetView(true);
			}
			break;
		}
	}

	//生存戦ライバルリスト取得
	private void ReqGetPvpSurvivalRivals()
	{
		// Any previous loader component is destroyed before a new one is added. Unity defers
		// Destroy to the end of the frame, so both can exist briefly. The WaitGetPvpSurvivalRivals
		// step then polls the shared loader for the result.
		LoadJsons_GetPvpSurvivalRivals pvpSurvivalRival = gameObject.GetComponent<LoadJsons_GetPvpSurvivalRivals>();
		if( pvpSurvivalRival != null )
		{
			GameObject.Destroy( pvpSurvivalRival );
		}
		
		pvpSurvivalRival = gameObject.AddComponent <LoadJsons_GetPvpSurvivalRivals>();
		// 生存戦ライバルリスト生成が呼ばれた時
		mStep = eStep.WaitGetPvpSurvivalRivals;	
	}

	// PTスタミナ回復要求
	private void ReqPvpStaminaRecovery()
	{
		// Recovery needs at least the defined paid-point cost. For example, a cost of 5 with a
		// total of exactly 5 passes, while a total of 4 leads to the shop prompt.
		if ( Define._paid_point_needed_to_pvp_stamina_recover <= QuestManager.Instance.mQuestCheckTelegram.profile.totalPaidPoint )
		{
			// The request component lives on the Pvp24Result object rather than on this one, and
			// any previous instance is destroyed first.
			LoadJsons_RecoveryPvpEnergy request = LocationEntityBase<Pvp24Result>.getInstance().gameObject.GetComponent<LoadJsons_RecoveryPvpEnergy>();
			if( request != null )
			{
				GameObject.Destroy( request );
			}
			request = LocationEntityBase<Pvp24Result>.getInstance().gameObject.AddComponent <LoadJsons_RecoveryPvpEnergy>();
			// The loader reports completion through this callback, which returns the flow to
			// ReqStrongEnemy.
			request.onFinish = (result) =>
			{
				OnFinishPvpStaminaRecovery(result);
			};
			SetViewMode(eViewMode.None);
			mStep = eStep.WaitPvpStaminaRecovery;	
		}
		else
		{
			// The next Update turns this step into the shop prompt.
			mStep = eStep.CheckGoToShop;
		}
	}

	// PTスタミナ回復要求完了
	private void OnFinishPvpStaminaRecovery(RecoveryPvpEnergy result)
	{
		// A null result leaves the stored stamina unchanged, but the flow still returns to
		// ReqStrongEnemy.
		if(result != null)
		{
			QuestManager.Instance.mQuestCheckTelegram.profile.pvpStamina = result.pvpStamina;
		}
		ReqStrongEnemy();
	}

	/// <summary>
	/// Becomes true only when Update has processed the END step.
	/// </summary>
	public bool IsEnd()
	{
		return mIsEnd;
	}
}
