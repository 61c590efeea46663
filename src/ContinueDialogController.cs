/*
 * Drives the battle continue prompt, a single dialog that registers itself in Awake and is reached
 * from static handlers. ContinueActionYes chains two queued requests. The first gets a continue id
 * and saves progress as CONTINUE_WAIT. The second sends the continue and either revives the party
 * or, on a failing status, saves a loss and shows a notice. ContinueActionNo opens a retire
 * confirmation that saves GAMEOVER and ends the quest in one of three ways: a matching message, a
 * direct game step, or a play-log upload. setActive fills the window's labels, after which Update
 * shows the paid point balance and maps Escape to the no path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ContinueDialogController : DialogController
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; ContinueActionYes, ContinueActionNo and the notice
	/// callbacks use it without a null check, so they rely on the dialog object still existing.
	/// </summary>
	static ContinueDialogController mInstance;				//■ 自身のインスタンス
	/// <summary>
	/// Found by setActive; while it is null Update returns at once, so the balance label and the
	/// Escape key do nothing until setActive has run.
	/// </summary>
	Transform mSkillWindow;
	/// <summary>
	/// Balance label; setActive hides it, then Update reactivates it and rewrites its text on every
	/// frame.
	/// </summary>
	UILabel mPayStoneNum;

	//	インスタンス取得
	public static ContinueDialogController getInstance(){
		// Returns null before any Awake has run and after OnDestroy.
		return mInstance;
	}
	//.................................................//
	//	破棄
	public override void OnDestroy(){
		// Clearing the static reference makes setActive return early instead of touching a
		// destroyed object.
		mInstance = null;
		base.OnDestroy();
	}
	//.................................................//

	public static void ContinueActionYes()
	{
		//■ ゲームシステムをポーズ解除
		SystemBase<BattleSystem>.Instance.IsSkillDialogActive = false;				//■ スキル選択中かセットする
		// The window stays hidden while both queued requests run; the cancel buttons of the
		// notices are what show it again.
		mInstance.gameObject.SetActive(false);
		
		//■  SE再生処理
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

        // 既に存在していたら削除する
        if (Quest.getInstance().gameObject.GetComponent<LoadJsons_PublishQuestContinueId>())
        {
            // A component left from an earlier attempt is destroyed so it is not reused for this
            // press.
            UnityEngine.Object.Destroy(Quest.getInstance().gameObject.GetComponent<LoadJsons_PublishQuestContinueId>());
        }
        // The local is not used afterwards; action1 looks the component up again on the quest
        // object.
        LoadJsons_PublishQuestContinueId sendPublishQuestContinueId = Quest.getInstance().gameObject.AddComponent<LoadJsons_PublishQuestContinueId>();

        // 通信キューを作る
        Func<bool> condition1 = () => {
            
            // Polled by the queue; action1 runs only once the continue-id loader instance exists
            // and reports loaded.
            return ILoadJsonUserNlib<JsonData_PublishQuestContinueId, PublishContinueIdSetting>.GetInstance() != null && ILoadJsonUserNlib<JsonData_PublishQuestContinueId, PublishContinueIdSetting>.GetInstance().isLoaded();
        };

        Action action1 = () =>
        {
            LoadJsons_PublishQuestContinueId PCID = Quest.getInstance().gameObject.GetComponent<LoadJsons_PublishQuestContinueId>();
            string tempID = string.Empty;
            if(PCID.PCIDsetting != null)
            {
                // If the setting is null the id stays empty, and that empty id is what the second
                // request later sends.
                tempID = PCID.PCIDsetting.continueId;
            }

            SystemBase<QuestManager>.Instance.ContinueID = tempID;      //コンティニューIDを初期化

            // CONTINUE_WAIT is stored and saved before the continue request is even queued.
            SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.CONTINUE_WAIT;

            ////■ Game.csに保存するためゲーム進行状況を保持しておく
            Debug.Log("<color=teal> LocalSave : Progress[ {0} ] / continueID = {1} </color>", SystemBase<QuestManager>.Instance.battleProgress, tempID);
            APEvent_QuestMainMenu.Event_SaveGame_Store();

            // 通信キューを作る
            string queboxID = mInstance.gameObject.ToString() + mInstance.gameObject.GetHashCode();
            // Second condition: the quest-continue loader must exist and be loaded before action
            // runs.
            Func<bool> condition = () =>
            {
                return ILoadJsonUserNlib<JsonData_QuestContinue, QuestContinueSetting>.GetInstance() != null && ILoadJsonUserNlib<JsonData_QuestContinue, QuestContinueSetting>.GetInstance().isLoaded();
            };

			// A positive status other than 160015 counts as failure; zero, any negative value and
			// 160015 all fall through to the revive path.
			Action action = () => {
                LoadJsons_QuestContinue loadJsons_QuestContine = Quest.getInstance().gameObject.GetComponent<LoadJsons_QuestContinue>();
                if (loadJsons_QuestContine.mDataStatus > 0 && loadJsons_QuestContine.mDataStatus != 160015)
                {
                    // 強制敗北処理
                    Debug.Log("QuestContinue : Failed");

                    // On failure the id is cleared and LOSE is stored and saved before either
                    // notice appears.
                    SystemBase<QuestManager>.Instance.ContinueID = string.Empty;
                    // ゲーム進行状況を引き継ぎ用に保持
                    SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.LOSE;

                    //■ Game.csに保存するためゲーム進行状況を保持しておく
                    Debug.Log("<color=teal> LocalSave : Progress[ {0} ]</color>", SystemBase<QuestManager>.Instance.battleProgress);
                    APEvent_QuestMainMenu.Event_SaveGame_Store();

                    //マッチング系だった場合の結果反映処理
                    if (Quest.getInstance().matchingflg == true)
                    {
                        // Matching quests get a notice whose only button ends the session; other
                        // quests get a notice offering the purchase screen.
                        NoPaymentItem_Matching();
                    }
                    else
                    {
                        //結果表示
                        NoPaymentItem_Normal();
                    }
                    // Returning skips the profile load and revive steps below.
                    return;
                }

                // Creates a polling load of the owner profile before reviving.
                LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile);

                // 課金アイテムが足りていればコンティニュー
                if (Quest.getInstance().matchingflg == true)
                {
                    // In matching quests the revive is sent over the co-op connection with the id
                    // held on the continue component, instead of being set as the local game step.
                    SystemBase<WSCoopBattle>.Instance.sendContinue(Quest.getInstance().gameObject.GetComponent<LoadJsons_QuestContinue>().mSendContinueID, BattleSystem.eGSTEP.ALL_REVIVE);
                }
                else
                {
                    // ゲームステップを決める
                    SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.ALL_REVIVE;
                }

                mInstance.gameObject.SetActive(false);

				// Only this online handler calls QuestContinueProcess; the offline replacement
				// below leaves it out.
				SystemBase<BattleSystem>.Instance.QuestContinueProcess ();
            };

            // 有償ポイントの1を維持する分岐
            if (LoaderSetting.instance.Use_Offline_Quest)
            {
                // 有償ポイントの1を維持しない
                action = () => {

                    // For offline quests the whole handler is replaced: no status check and no
                    // matching branch, only the profile load, the ALL_REVIVE step and hiding the
                    // window.
                    LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile);

                    // ゲームステップを決める
                    SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.ALL_REVIVE;

                    mInstance.gameObject.SetActive(false);
                };
            }

            if (Quest.getInstance().gameObject.GetComponent<LoadJsons_QuestContinue>())
            {
                UnityEngine.Object.Destroy(Quest.getInstance().gameObject.GetComponent<LoadJsons_QuestContinue>());
            }
            LoadJsons_QuestContinue QC = Quest.getInstance().gameObject.AddComponent<LoadJsons_QuestContinue>();

            // The component is recreated on each press, so mSendContinueID carries the id stored
            // just above, either from the first request or empty.
            QC.mSendContinueID = SystemBase<QuestManager>.Instance.ContinueID;


            // The second queue is created only inside action1, so the continue request is awaited
            // only after the continue-id step has finished.
            QueboxCollection.createQueboxAndAddQue(queboxID, condition, action);
        };

        // The prefix keeps this id apart from the inner queue id, which is built from the same
        // name and hash code without it.
        string queboxID1 = "PCID_" + mInstance.gameObject.ToString() + mInstance.gameObject.GetHashCode();
        // Only this outer queue is registered straight away; everything else in the method runs
        // once its condition is met.
        QueboxCollection.createQueboxAndAddQue(queboxID1, condition1, action1);
    }

    /// <summary>
    /// Shows a two-button notice from a comma-separated message: part 0 is the title, part 1 the
    /// body, part 2 the yes label and part 3 the no label, so the message must split into at least
    /// four parts.
    /// </summary>
    public static void NoPaymentItem_Normal()
    {
        string[] messages = Messages.get(BackGroundFrame.getInstance().transform, "ContinueDialogController.NoPaymentItem").Split(',');    //「お知らせ」の文言用の配列
        
        Dictionary<selector, Customize> dictionary = new Dictionary<selector, Customize>
        {
            { 
                //押せるボタンが一つだけの時はsubmitを使用すること
				selector.yes,
                new Customize
                {
					text = messages[2], //画面上のテキスト
                    //Yesをおしたら購入画面へ遷移させる
                    action = () =>
                    {
                        // Runs when the purchase screen ends and undoes the hiding done below: the
                        // purchase state is removed, then the continue window, UI, characters,
                        // gimmicks and stage are shown again and the background is turned off.
                        Action purchaseEndAction = () =>
                        {
                            SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

                            //リロード類
                            LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile);

							// The running purchase state is first moved to the lobby-return state
							// and then to the header-finish state, and only then removed.
							LLState_Purchase purchase_state = BackGroundFrame.getInstance().getAdditionStateInstance(typeof(LLState_Purchase)) as LLState_Purchase;
                            purchase_state.changeState (typeof(LLState_BackLobby));
                            purchase_state.changeState (typeof(LLState_FinishHeader));
							BackGroundFrame.RemoveLocation (purchase_state);

							//表示し直す
							mInstance.gameObject.SetActive (true);

							//バトルのプログレスに戻す
							SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.eBossDrecting,true);
							foreach (AppCharacter item in SystemBase<BattleSystem>.Instance.PlList1)
							{
								item.setDraw (true);
							}
							foreach (AppCharacter item in SystemBase<BattleSystem>.Instance.EmList)
							{
								item.setDraw (true);
							}
							foreach (StageGimmick item in SystemBase<BattleSystem>.Instance.GimmickList)
							{
								item.gameObject.SetActive (true);
							}
							SystemBase<StageController>.Instance.gameObject.SetActive (true);
							SystemBase<BackGroundManager>.Instance.setActive(false);
                        };

                        // Setting additive_state opens the purchase screen with purchaseEndAction
                        // as its end callback, while the steps below hide the battle behind it.
                        BackGroundFrame.additive_state = new LLState_Purchase(purchaseEndAction);

						DialogController.setActive (false);
						mInstance.gameObject.SetActive (false);
						// The boss-directing UI, every player, enemy and gimmick, and the stage
						// are hidden and the background is shown; purchaseEndAction reverses each
						// of these one for one.
						SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.eBossDrecting,false);

                        SystemBase<BackGroundManager>.Instance.setActive(true);

                        //ポーズをかけてバトルを消す
                        foreach (AppCharacter item in SystemBase<BattleSystem>.Instance.PlList1)
						{
							item.setDraw(false);
						}
						foreach (AppCharacter item in SystemBase<BattleSystem>.Instance.EmList)
						{
							item.setDraw(false);
						}
						foreach (StageGimmick item in SystemBase<BattleSystem>.Instance.GimmickList)
						{
							item.gameObject.SetActive(false);
						}
						SystemBase<StageController>.Instance.gameObject.SetActive(false);
                        SystemBase<AudioManager2>.Instance.ReqVoice("Voice_Shop");  //　ボイス追加

                    }
                }
            },
		    {
				selector.no,
                new Customize
				{
                    //画面上のテキスト
                    text = messages[3],
					//クリア
					action = () =>
					{
						//■ポップアップ非表示にする
						DialogController.setActive(false);
                        // Cancelling brings the continue window back so the player can choose yes
                        // or no again.
                        mInstance.gameObject.SetActive(true);
                    },
				}
			}
        };

        string[] texts = new string[]{
            messages[0],
            messages[1],
        };
        DialogController.setActive(texts, dictionary);
    }

    /// <summary>
    /// Single submit button labelled by message part 2; unlike the other notices, the message is
    /// read from the quest main menu.
    /// </summary>
    static void NoPaymentItem_Matching()
    {
        string[] messages = Messages.get(QuestMainMenu.getInstance().transform, "ContinueDialogController.NoPaymentItem_Matching").Split(',');    //「お知らせ」の文言用の配列

        Dictionary<selector, Customize> dictionary = new Dictionary<selector, Customize>
        {
            {
                //押せるボタンが一つだけの時はsubmitを使用すること
                selector.submit,
                new Customize
                {
                    text = messages[2], //画面上のテキスト
                    action = () =>
                    {
                        //マッチング系クエスト対応
                        if (Quest.getInstance().matchingflg == true)
                        {
                            //マッチング終了
                            SystemBase<WSCoopBattle>.Instance.sendContinue(string.Empty, BattleSystem.eGSTEP.END);
                        }
                        else
                        {
                            // Non-matching path: all audio stops, CharaLoadCancel is reset, the
                            // lobby is queued as the next state and the game step is set to END.
                            SystemBase<AudioManager2>.Instance.StopAll();

                            NaviCharacterController.CharaLoadCancel = false;

                            BackGroundFrame.next_state = new LLState_Lobby(null);

                            // マップの終了指示 - MapController.Release
                            SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.END;
                        }

                        // ダイアログの非アクティブ化
                        DialogController.setActive(false);
                    },
                }
            },
        };

        string[] texts = new string[]{
            messages[0],
            messages[1],
        };
        DialogController.setActive(texts, dictionary);
    }

    /// <summary>
    /// Hides the window and asks for retire confirmation; message parts 0 and 1 are the texts, 2
    /// labels yes and 3 labels no.
    /// </summary>
    public static void ContinueActionNo()
    {
        //■ ゲームシステムをポーズ解除
        SystemBase<BattleSystem>.Instance.IsSkillDialogActive = false;				//■ スキル選択中かセットする
        mInstance.gameObject.SetActive(false);
        //■  SE再生処理
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

        //リタイア確認するポップアップ
        string[] messages = Messages.get(BackGroundFrame.getInstance().transform, "ContinueDialogController.CheckRetire").Split(',');    //「お知らせ」の文言用の配列
        Dictionary<selector, Customize> dictionary = new Dictionary<selector, Customize>
        {
            {
                //押せるボタンが一つだけの時はsubmitを使用すること
                selector.yes,
                new Customize
                {
                    text = messages[2], //画面上のテキスト
                    action = () =>
                    {
                        //■ Game.csに保存するためゲーム進行状況を保持しておく
                        SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.GAMEOVER;
                        Debug.Log("<color=teal> LocalSave : Progress[ {0} ]</color>", SystemBase<QuestManager>.Instance.battleProgress);
                        // GAMEOVER is saved before any branch, so matching, offline and online
                        // retires all record it.
                        APEvent_QuestMainMenu.Event_SaveGame_Store();

                        SystemBase<BackGroundManager>.Instance.setActive(true);

                        //マッチング系クエスト対応
                        if (Quest.getInstance().matchingflg == true)
                        {
                            //マッチング終了
                            SystemBase<WSCoopBattle>.Instance.sendContinue(string.Empty, BattleSystem.eGSTEP.END);
                        }
                        else
                        {
                            // Quest用処理かどうかのチェック
                            if (LoaderSetting.instance.Use_Offline_Quest)
                            {
                                // ゲームオーバー指示 - 通信するのMapController.GameOver
                                SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.RETURN_TITLE;
                            }
                            else
                            {
                                //【挑戦中止】プレイログ書き込み完了後戻る
                                Action playlogFinish = () =>
                                {
                                    // Sends the player to the lobby with game step END;
                                    // playlogFinish runs it directly for most modes, or hands it
                                    // to the quest-end request for the two Pvp24 modes.
                                    Action callback = () =>{
                                        // マップの終了指示 - MapController.Release
                                        NaviCharacterController.CharaLoadCancel = false;

                                        BackGroundFrame.next_state = new LLState_Lobby(null);

                                        // マップの終了指示 - MapController.Release
                                        SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.END;
                                    };

                                    switch (Quest.getInstance().gameMode)
                                    {
                                        // 協力PvP
                                        case Define.eGameMode.Pvp24Ghost:
                                        // Both Pvp24 modes store LOSE and the boss hit points, or
                                        // -1 when there is no boss; for example, a boss left at
                                        // 1200 stores 1200.
                                        case Define.eGameMode.Pvp24Boss:
                                            //  リトライはない
                                            SystemBase<QuestManager>.Instance.battleResult = Define.eBattleResult.LOSE;

                                            //ボスのHPを取っておく
                                            SystemBase<QuestManager>.Instance.lastBossHitpoint = ((null != SystemBase<BattleSystem>.Instance.BossChr) ? SystemBase<BattleSystem>.Instance.BossChr.Status.HitPoint : -1);

                                            LoadJsons_Pvp24QuestEnd endPvp24QuestEnd = SystemBase<QuestManager>.Instance.GetComponent<LoadJsons_Pvp24QuestEnd>();
                                            if (endPvp24QuestEnd != null)
                                            {
                                                UnityEngine.Object.Destroy(endPvp24QuestEnd);
                                            }
                                            // A fresh quest-end component replaces any earlier
                                            // one, and callback then runs through its onFinish
                                            // rather than directly.
                                            endPvp24QuestEnd = SystemBase<QuestManager>.Instance.gameObject.AddComponent<LoadJsons_Pvp24QuestEnd>();

                                            // 通信完了時実行処理
                                            endPvp24QuestEnd.onFinish = callback;
                                            break;

                                        default:
                                            // Any other game mode moves on as soon as the play log
                                            // is done.
                                            callback();
                                            break;
                                    }
                                };

                                //戦闘失敗した時のプレイログ
                                SystemBase<AudioManager2>.Instance.ReqVoice("Voice_QuestFailed");

                                //クエスト全体プレイログ処理
                                LoadJsons_SetPlaylog sendPlaylog = SystemBase<QuestManager>.Instance.GetComponent<LoadJsons_SetPlaylog>();
                                if (sendPlaylog != null)
                                {
                                    UnityEngine.Object.Destroy(sendPlaylog);
                                }
                                // The chain runs in this order: the play-log component finishes,
                                // which runs playlogFinish; that may start the Pvp24 end request,
                                // whose completion finally runs callback.
                                sendPlaylog = SystemBase<QuestManager>.Instance.gameObject.AddComponent<LoadJsons_SetPlaylog>();
                                sendPlaylog.onFinish = playlogFinish;
                            }
                        }

                        //■ポップアップ非表示にする
                        DialogController.setActive(false);
                    },
                }
            },
            {
                selector.no,
                new Customize
                {
                    //画面上のテキスト
                    text = messages[3],
                    //クリア
                    action = () =>
                    {
						//■ポップアップ非表示にする
						DialogController.setActive(false);

                        //リタイアをキャンセルしてウィンドウ非表示になるので再度開く
                        mInstance.gameObject.SetActive(true);
                    },
                }
            }
        };

        string[] texts = new string[]{
            messages[0],
            messages[1],
        };
        DialogController.setActive(texts, dictionary);
    }

	// Unity標準関数（初期化時に通る関数）.................................................//
	//	初期化時に通る関数
	void Awake()
	{	
		// A later Awake on another copy would replace this reference.
		mInstance = this;                                                     //■ インスタンスを得る
    }

	//	初期化時に通る関数
	void Start()
	{
	}

	//	毎フレーム呼ばれる
	void Update ()
	{
        // Nothing runs until setActive has found the window, including the Escape handling below.
        if (mSkillWindow == null)
        {
            return;
        }
        if (mPayStoneNum != null)
        {
            mPayStoneNum.gameObject.SetActive(true);
            // The label is read from the owner profile every frame, so a changed paid point total
            // appears without any further call.
            mPayStoneNum.text = string.Format("{0}", ParameterUserProfile.OwnerProfile.totalPaidPoint);

        }

        //■ キー入力があったら、終了処理に移動する
        if (Input.GetKeyDown(KeyCode.Escape) && ! LoadBase.isLoading())
        {
            // Escape acts like the no button, but only while no load is in progress.
            ContinueActionNo();
        }
    }
	//.................................................//

	//	アクティブ
	public static void setActive()
	{
		// Returns silently if no instance has registered yet.
		if(mInstance == null){
			return;
		}
		mInstance.gameObject.SetActive (true);

        // Cached so that Update starts working; every label below is looked up under this window
        // by a fixed path.
        mInstance.mSkillWindow = mInstance.gameObject.transform.Find("UI_layout_continue");

        // Each message is split on commas and only its first part is used.
        string[] titleTest = Messages.get(QuestMainMenu.getInstance().transform, "ContinueDialogController.Continue_Title").Split(',');
        UILabel txtTitle = mInstance.mSkillWindow.Find("continue_window/window/title_base/title").GetComponent<UILabel>();
        if (txtTitle != null)
        {
            txtTitle.text = string.Format("{0}", titleTest[0]);
        }

        string[] message = Messages.get(QuestMainMenu.getInstance().transform, "ContinueDialogController.Continue_Message").Split(',');
        UILabel messageLabel = mInstance.mSkillWindow.Find("continue_window/Label").GetComponent<UILabel>();
        if (messageLabel != null)
        {
            messageLabel.text = string.Format("{0}", message[0]);
        }

        string[] paystone = Messages.get(QuestMainMenu.getInstance().transform, "ContinueDialogController.Continue_Warning").Split(',');
        UILabel warningLabel = mInstance.mSkillWindow.Find("continue_window/Label_jem").GetComponent<UILabel>();
        if (warningLabel != null)
        {
            warningLabel.text = string.Format("{0}", paystone[0]);
        }
        mInstance.mPayStoneNum = mInstance.mSkillWindow.Find("continue_window/jem_num").GetComponent<UILabel>();
        if (mInstance.mPayStoneNum != null)
        {
            // Hidden here and shown again by Update on the next frame, since the dialog object was
            // activated above.
            mInstance.mPayStoneNum.gameObject.SetActive(false);
        }

	}

	//	リフレッシュ
	void Initialize()
	{
		if(mInstance == null){
			return;
		}
		//非表示＆アクティブ解除
		mInstance.gameObject.SetActive (false);
	}
}
