/*
 * Runs the battle's main flow as a step machine. InitMainStep sets up whichever step mMainStep
 * holds, and the Mstep methods do a step's ongoing work by advancing the shared counter
 * mMainStepSub. Timed waits are queued on QueboxCollection as callbacks that later move
 * mMainStepSub or OrderMainStep forward, while empty cases act as idle states until a callback
 * fires. Outside cooperative matching, a turn passes through SYNC, GAME_END, ONEMORE_DEMO_CHECK,
 * PL_TURN, INPUT_WAIT or PL_ATTACK, the enemy steps and TURN_END, then returns to SYNC. The first
 * tutorial stage and cooperative matching add branches driven by TutorialWindowController and
 * WSCoopBattle.
 */
using UnityEngine;
using System;

public partial class BattleSystem : SystemBase<BattleSystem>
{
    //=========================
    // ゲームMainStep
    //=========================

    /// <summary>
    /// メインステップ初期化
    /// </summary>
    private void InitMainStep()
    {
        // mMainStep is the step being set up. SYNC, ONEMORE_DEMO_CHECK and EM_ATTACK_PRE request
        // their successor at once, as does TURN_END outside matching. TUTORIAL_RESTART and
        // PL_ATTACK_END make their request from queued callbacks. The other steps leave the
        // transition to their Mstep method or to later code.
        switch (mMainStep)
        {
            case eMSTEP.SYNC:
                {
                    // Saving comes before the sync parameters are reflected, and GAME_END is
                    // requested whether or not mIsSync is set.
                    Debug.Log("main step: 同期処理 開始");
                    // セーブ
                    Debug.Log(string.Format ("<color=teal> LocalSave : Progress[ {0} ]</color>", QuestManager.Instance.battleProgress));
                    APEvent_QuestMainMenu.Event_SaveGame_Store ();
                    // パラメーター反映
                    if (mIsSync)
                    {
                        // Runs only when mIsSync is set. Without it, the step goes from the save
                        // straight to requesting GAME_END.
                        ReflectionSyncParam();
                    }

                    // GAME_END's own setup below only logs. The win, lose or continue decision is
                    // made each time MstepGameEnd runs.
                    OrderMainStep = eMSTEP.GAME_END;
                }
                break;
            case eMSTEP.GAME_END:
                Debug.Log("main step: ゲーム終了判定 開始");
                break;
            case eMSTEP.ONEMORE_DEMO_CHECK:
                // A null TurnStartChr goes straight to PL_TURN. Otherwise bit 4 of its mStateF,
                // which the existing comment marks as "one more", chooses ONEMORE_DEMO_WAIT
                // instead of a new player turn.
                if (TurnStartChr != null)
                {
                    if (Utility.tstFLAG(TurnStartChr.mStateF, 4u))
                    {
                        // もう一回
                        OrderMainStep = eMSTEP.ONEMORE_DEMO_WAIT;
                    }
                    else
                    {
                        // 通常通り
                        OrderMainStep = eMSTEP.PL_TURN;
                    }
                }
                else
                {
                    OrderMainStep = eMSTEP.PL_TURN;
                }
                break;
            case eMSTEP.TUTORIAL_RESTART:
                {
                    // Runs after the first screen transition reports its end. It picks the failure
                    // play-log index, loads it into a fresh LoadJsons_SetPlaylog component, and
                    // runs tutorial_replay only after that component reports loaded. TurnStartChr
                    // is dereferenced inside without a null check, so this restart depends on a
                    // turn having set it.
                    System.Action fadeOut = () =>{
                        // リプレイ処理
                        System.Action tutorial_replay = () =>
                        {
                            // 攻防ゲージを0に
                            ComboCount = 0;
                            ComboDamage = 0;
                            // 最後に攻撃した敵をスキル対象外にする
                            SystemBase<BattleSystem>.Instance.LastDamageEnemy = null;
                            // プレイヤー攻撃にする
                            mIsPlayerAtk = true;

                            // 準備ターン継続は解除する
                            if (TurnStartChr.mIsSkillUsed)
                            {
                                TurnStartChr.mIsSkillUsed = false;
                            }

                            // ボタン類を有効にする
                            setBattleButtonActive(true);
                            // マーカーエフェクト
                            SystemBase<EffectControlSystem>.Instance.RemoveEft(mPlChr1_Ctrl.gameObject, "eff_cm_6000_00", 0f);
                            // The marker is removed before it is recreated, so the player
                            // character carries a single "eff_cm_6000_00" instance. The new handle
                            // is kept in PlMarker.
                            SystemBase<BattleSystem>.Instance.PlMarker = SystemBase<EffectControlSystem>.Instance.CreateEft(mPlChr1_Ctrl.gameObject, "eff_cm_6000_00", "Infinite");
                            // The Y_null joint effect is added on the first tutorial stage except
                            // in category 6. This is the same condition MstepPlTurn uses at
                            // sub-step 4 when a normal player turn begins.
                            if ((LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) && (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 6))
                            {
                                // プレイヤーUIエフェクト
                                Transform trans = mPlChr1_Ctrl.transform.Find(ChrDefine.GetJointPath("Y_null"));
                                SystemBase<EffectControlSystem>.Instance.CreateEft(mPlChr1_Ctrl.gameObject, trans.gameObject, "eff_cm_6502_00", "Infinite");
                            }

                            // 敵の相殺ゲージは戻す
                            SystemBase<EnemyGaugeListController>.Instance.ReqOutAnim();

                            // カウンターフラグを消す
                            foreach (AppCharacter chr in PlList1)
                            {
                                Utility.clrFLAG(ref chr.mStateF, 2u);
                            }
                            // 学習帳排出スキル再装填
                            if (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 3)
                            {
                                // The reload applies only in tutorial category 3, and only while
                                // the turn-start character is not at isExtendMax.
                                if (!TurnStartChr.isExtendMax)
                                {
                                    // A parameter of zero or less adds nothing, because the loop
                                    // below runs only for a positive value.
                                    int skillCount = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("FinishBrowSkillReloadUp");
                                    if (skillCount > 0)
                                    {
                                        foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.EmList)
                                        {
                                            if (chr.isDead())
                                            {
                                                // SkillCount grows once per dead enemy in EmList.
                                                // For example, with FinishBrowSkillReloadUp at 1 and
                                                // two of three enemies dead, it rises by 2.
                                                TurnStartChr.Status.SkillCount += skillCount;
                                            }
                                        }
                                    }
                                }
                            }

                            // ちょっと待つ
                            System.Action FadeIn = () =>
                            {
                                // ポジション開放
                                mPlChr1_Ctrl.ResetParamOfTurnBegin();

                                // カメラを上にしておく
                                SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);

                                // 命令待ち
                                OrderMainStep = eMSTEP.INPUT_WAIT;
                            };

                            // チュートリアルワンド再配置
                            SystemBase<TutorialWindowController>.Instance.replaceCharacterPosition();

                            // フェードアウトアニメを開始する
                            SystemBase<SceneChangeController>.Instance.ChangeOut();
                            // FadeIn waits on the end of the ChangeOut transition started just
                            // above. INPUT_WAIT is therefore requested only after that transition
                            // finishes, following the turn reset and character repositioning.
                            QueboxCollection.createQueboxAndAddQue(
                                "fadeout",
                                () => { return SystemBase<SceneChangeController>.Instance.IsChangeEnd(); },
                                FadeIn
                            );
                        };

                        // チュートリアルのプレイログは違う
                        int playlog_correct = SystemBase<TutorialWindowController>.Instance.playlog_failed[SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep];
                        // スライドバトルで敵撃破後にユーザーが負けると、大回りのプレイログを使用する必要がある
                        if (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 3 &&
                            SystemBase<TutorialWindowController>.Instance.TutorialPartStep >= 5) { // 滑り台戦
                            // In the slide battle from part step 5 onward, the failure index moves
                            // by 2. For example, if playlog_failed[3] holds 10, the play log for
                            // index 12 is loaded.
                            playlog_correct += 2; // 大ルート
                        }

                        // Any LoadJsons_SetPlaylog already on the background frame is destroyed
                        // before a new one is added. The isLoaded check below then watches the
                        // component filled by this restart, not one kept from an earlier run.
                        LoadJsons_SetPlaylog comp_LoadJsons_SetPlaylog = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.GetComponent<LoadJsons_SetPlaylog>();
                        if (comp_LoadJsons_SetPlaylog != null) { UnityEngine.GameObject.Destroy(comp_LoadJsons_SetPlaylog); }
                        comp_LoadJsons_SetPlaylog = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<LoadJsons_SetPlaylog>();
                        // The key and value arrays are written straight into the new component's
                        // fields through the out parameters.
                        PlayLog.getTutorialProgress(playlog_correct, out comp_LoadJsons_SetPlaylog.playlog_keys, out comp_LoadJsons_SetPlaylog.playlog_values);
                        // tutorial_replay is held back until the new component's isLoaded returns
                        // true.
                        QueboxCollection.createQueboxAndAddQue(
                            "TutorialPlayLogSet",
                            () =>{ return comp_LoadJsons_SetPlaylog.isLoaded(); },
                            () =>{ tutorial_replay(); }
                            );
                    };

                    // フェードアウト開始直後、フェードイン開始
                    SystemBase<SceneChangeController>.Instance.ChangeIn();
                    // The restart chain begins here. ChangeIn starts the first transition, and the
                    // fadeOut lambda is queued behind its IsChangeEnd check.
                    QueboxCollection.createQueboxAndAddQue(
                        "fadein",
                        () => { return SystemBase<SceneChangeController>.Instance.IsChangeEnd(); },
                         fadeOut
                        );
                }
                break;
            // The alive list is refreshed and SetNextCurrentPl is called before TurnStartChr is
            // read from mPlChr1_Ctrl. The voice request, PlayerTurnControl setup and confusion
            // check that follow all use that value.
            case eMSTEP.PL_TURN:
                Debug.Log("main step: プレイヤーターン 開始");

                // プレイヤーリストを更新
                UpdateAlivePlList();

                mIsPlayerAtk = true;

                SetNextCurrentPl();

                TurnStartChr = mPlChr1_Ctrl;
                // ボイス再生リクエスト
                SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.turn_voice, TurnStartChr);

                // アタックオーダーリストを更新
                UpdateAttackOrderList();
                // AttackOrderListController and PlayerTurnControl are null-checked here, so the
                // turn still sets up when either instance is absent.
                if (SystemBase<AttackOrderListController>.Instance != null)
                {
                    SystemBase<AttackOrderListController>.Instance.ReqInAnim();
                }

                // The pair-support index is refreshed before DecidePair. EM_ATTACK_PRE later
                // clears the pair with ClearPair.
                UpdatePairSupportIndex();
                DecidePair();

                // 宝箱出現
                ChangeTreasureTag("Players");

                // Kill records for the turn are cleared at each player-turn setup, before the new
                // turn's attacks.
                SystemBase<BattleSystem>.Instance.ClearKillEnemyOfTurn();

                if (SystemBase<PlayerTurnControl>.Instance != null)
                {
                    SystemBase<PlayerTurnControl>.Instance.SetUp(TurnStartChr);
                }

                // mPlTurnNum goes up by one each time PL_TURN is set up, including turns reached
                // through the one-more check.
                mPlTurnNum++;
                // カメラを上にしておく
                SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);
                // 混乱エフェクト
                if (Utility.tstFLAG(TurnStartChr.mStateF, 8u))
                { CreateConfuseEft(); }
                break;
            case eMSTEP.INPUT_WAIT:
                Debug.Log("main step: 入力待機 開始");
                // Gauges and battle buttons are enabled on every input wait, before any tutorial
                // window logic.
                SetAllChrGaugeVisible(true);
                setBattleButtonActive(true);
                // Short-circuiting means MstepInputWait_WinCheck is called only on the first
                // tutorial stage, and the tutorial windows open only when it returns false.
                // Category 1 either jumps to window 4 once part step 3 has been reached or starts
                // the message coroutine.
                if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() &&
                    MstepInputWait_WinCheck() == false)
                {
                    // チュートリアルフローチャート
                    // 基礎講座
                    if (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 1)
                    {
                        // 一度会話シーケンスまで進んでいたら、シーケンスの最後へ
                        if (SystemBase<TutorialWindowController>.Instance.TutorialPartStep >= 3)
                        { SystemBase<TutorialWindowController>.Instance.SetActive(SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, 4); }
                        else
                        {
                            // 会話シーケンス開始
                            StartCoroutine(FirstGameTutorialMessages());
                        }
                    }

                    // スライドバトル
                    if (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 3)
                    {
                        // Category 3 maps the saved part step to a window. Part step 6 or more
                        // shows window 6, exactly 5 shows window 5, 1 to 4 resets the step to 2
                        // and shows window 3, and 0 shows window 1. After this, an mExtendLevel
                        // below 3 is set to 2, so 0 or 1 is raised, 2 stays, and 3 or more is
                        // untouched.
                        if (SystemBase<TutorialWindowController>.Instance.TutorialPartStep >= 6) // 敗北リプレイ以降
                        { SystemBase<TutorialWindowController>.Instance.SetActive(SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, 6); }
                        else if (SystemBase<TutorialWindowController>.Instance.TutorialPartStep == 5) // 敗北リプレイ開始
                        { SystemBase<TutorialWindowController>.Instance.SetActive(SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, 5); }
                        else if (SystemBase<TutorialWindowController>.Instance.TutorialPartStep >= 1) // 「滑り台戦を開始します」以降、リプレイ開始地点まで
                        {
                            SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 2;
                            SystemBase<TutorialWindowController>.Instance.SetActive(SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, 3);
                        }
                        else // 最初からバトル開始にかけて
                        {
                            // The callback moves TutorialPartStep from 0 to 1 before opening
                            // window 2. A later input wait in this category therefore takes the
                            // reset branch and shows window 3 instead of repeating window 1.
                            System.Action callback = () =>{
                                SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
                                SystemBase<TutorialWindowController>.Instance.SetActive(SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, 2);
                            };
                            SystemBase<TutorialWindowController>.Instance.SetActive(SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, 1, callback);
                        }

                        // 拡張ゲージ数を普通のチュートリアルよりも多くする
                        if (TurnStartChr.mExtendLevel < 3)
                        { TurnStartChr.mExtendLevel = 2; }
                    }

                    // 長○○チュートリアル
                    if (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 4 || SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 5)
                    {
                        // Categories 4 and 5 show window 2 once any part step has been reached,
                        // and window 1 at part step 0.
                        if (SystemBase<TutorialWindowController>.Instance.TutorialPartStep >= 1)
                        { SystemBase<TutorialWindowController>.Instance.SetActive(SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, 2); }
                        else // 最初からバトル開始にかけて
                        { SystemBase<TutorialWindowController>.Instance.SetActive(SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, 1); }
                    }

                    // ボス戦チュートリアル
                    if (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 6 && SystemBase<TutorialWindowController>.Instance.TutorialPartStep == 0)
                    {
                        // Category 6 starts its message coroutine only at part step 0. Later input
                        // waits in that category open no window here.
                        StartCoroutine(BossTutorialMessages());
                    }

                    // 短○○チュートリアルのスキルゲージは0にしておく
                    if (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 5 && TurnStartChr.Status.SkillCount != 0)
                    {
                        // In category 5, the turn-start character's SkillCount is forced back to 0
                        // on every input wait, so it cannot carry over between turns.
                        TurnStartChr.Status.SkillCount = 0;
                    }

                    //チュートリアルリプレイ用に、チェックポイントをスーパーに置いておく
                    SystemBase<TutorialWindowController>.Instance.memoryCharacterPosition();
                }

                if(LocationEntityBase<Quest>.getInstance().IsSecondTutorialStage())
                {
                }
                // Under cooperative matching, input is opened through WSCoopBattle and
                // MouseButtonInfo is reset to 0 each time an input wait is set up.
                if (LocationEntityBase<Quest>.getInstance().matchingflg)
                {
                    SystemBase<WSCoopBattle>.Instance.startInput();
                    MouseButtonInfo = 0;
                }
                break;
            case eMSTEP.DEMO_WAIT:
                // Under matching, input is paused when a demo wait is set up. MstepDemoWait turns
                // the chat window off at once and reopens it at sub-step 10.
                if (LocationEntityBase<Quest>.getInstance().matchingflg)
                {
                    SystemBase<WSCoopBattle>.Instance.pauseInput(true);
                }
                break;
            case eMSTEP.PL_ATTACK:
                // Every dialog is closed without sound or save, the selection navigation is
                // cleared and the buttons are disabled before the attack runs. RevTargetDir is
                // reset so the attack camera starts unreversed.
                Debug.Log("main step: プレイヤー攻撃 開始");

                // メニュー類は全て閉じる
                SkillDialogController.closeWindow();
                SystemBase<StatusCheckDialogController>.Instance.closeWindow();
                SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();
                BattleMenuDialogController.CloseWindowNoSE();
                BattleOptionDialogController.CloseWindowNoSave();

                DialogController.setActive(false, false);
                ClearSelectNavi();
                SystemBase<BattleCameraSystem>.Instance.RevTargetDir = false;
                setBattleButtonActive(false);
                if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
                {
                    // The tutorial window stays open only at category 3, part step 4. In every
                    // other first-tutorial state it is hidden for the attack.
                    if (!((SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 3) && (SystemBase<TutorialWindowController>.Instance.TutorialPartStep == 4)))
                    {
                        SystemBase<TutorialWindowController>.Instance.SetActive(false);
                    }
                }
                break;
            case eMSTEP.PL_ATTACK_END:
                {
                    // GET_ITEM is requested 0.5 seconds after PL_ATTACK_END is set up, and the
                    // delay is the same on both stages.
                    System.Action entity = () =>
                    {
                        OrderMainStep = eMSTEP.GET_ITEM;
                    };
                    if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
                    {
                        QueboxCollection.Que.Add(new QueEntity_Default(entity), 0.5f, true);
                    }
                    else
                    {
                        QueboxCollection.Que.Add(new QueEntity_Default(entity), 0.5f, true);
                    }
                }
                break;
            case eMSTEP.GET_ITEM:
                {
                    // SE_flag records whether any gold, silver or bronze treasure arrived. The
                    // drop sound is then requested once even when all three tiers play, and coins
                    // alone never set it.
                    bool SE_flag = false;
                    // アイテムゲットUIドロップのアニメ
                    if (mAddGetTreasureGold > 0)
                    { 
                        ScoreControl.getInstance().ReqTreasureAnim(ChrDefine.eTreasure.SUPER_RARE);
                        SE_flag = true;
                    }
                    if (mAddGetTreasureSilver > 0)
                    {
                        ScoreControl.getInstance().ReqTreasureAnim(ChrDefine.eTreasure.RARE);
                        SE_flag = true;
                    }
                    if (mAddGetTreasureBronze > 0)
                    {
                        ScoreControl.getInstance().ReqTreasureAnim(ChrDefine.eTreasure.NORMAL);
                        SE_flag = true;
                    }
                    // コインはSEは鳴らさない
                    if (mAddGetMoney > 0)
                    {
                        ScoreControl.getInstance().ReqTreasureAnim(ChrDefine.eTreasure.COIN);
                    }

                    if (SE_flag)
                    {
                        System.Action entity = () =>
                        {
                            // 終わったらSE鳴らす
                            SystemBase<AudioManager2>.Instance.ReqSE("se_ItemDrop");
                        };
                        // The drop sound is delayed 0.75 seconds after the treasure animations are
                        // requested.
                        QueboxCollection.Que.Add(new QueEntity_Default(entity), 0.75f, true);
                    }
                }

                break;
            case eMSTEP.EM_ATTACK_PRE:
                Debug.Log("main step: 敵攻撃 開始");
                // Enemy-turn parameters are reset, and the pair chosen in PL_TURN is cleared,
                // before the enemy turn.
                ResetParamEmTurn();
                ClearPair();

                // UpdateEnemyAtkTurn is skipped while bit 4 is set on TurnStartChr, the same bit
                // ONEMORE_DEMO_CHECK tests. UpdateSPSkill runs either way. TurnStartChr must be
                // non-null here.
                if (!Utility.tstFLAG(TurnStartChr.mStateF, 4u))
                {
                    UpdateEnemyAtkTurn();
                }
                UpdateSPSkill();
                OrderMainStep = eMSTEP.EM_ATTACK;
                break;
            case eMSTEP.EM_ATTACK:
                break;
            // Special skills that act after the enemy attack are updated first. Outside matching
            // the turn loops straight back to SYNC. Under matching no step is requested here, and
            // TURN_END is sent together with this client's mIsMyTurn.
            case eMSTEP.TURN_END:
                Debug.Log("main step: ターン終了処理 開始");
                UpdateSPSkillEnemyAtkAfter();
                if (LocationEntityBase<Quest>.getInstance().matchingflg)
                {
					SystemBase<WSCoopBattle>.Instance.sendMainStep(BattleSystem.eMSTEP.TURN_END,true,SystemBase<WSCoopBattle>.Instance.mIsMyTurn);
                }
                else
                {
                    OrderMainStep = eMSTEP.SYNC;
                }
                break;
        }

    }

    private void MstepSync()
    {
        
    }

    /// <summary>
    /// Decides the turn result. A won quest ends once the block counter reaches max and otherwise
    /// moves to the next block. A lost quest calls FailedFOr(1) and saves. Any other state requests
    /// ONEMORE_DEMO_CHECK to continue play. isWinningRun is cleared first in every case.
    /// </summary>
    private void MstepGameEnd()
    {
        // 勝てるかもしレーダーと共通 -->
        isWinningRun = false;

        if (SystemBase<QuestManager>.Instance.isQuestWin())
        {
            QuestOver();

            // For example, with max 3, a current of 3 calls ExecEndQuest, while a current of 1 or
            // 2 goes on to the next block.
            if (StepLoaderController.instance.dataclass.current == StepLoaderController.instance.dataclass.max)
            {
                ExecEndQuest();
            }
            else
            {
                if (LocationEntityBase<Quest>.getInstance().matchingflg)
                {
                    // Under matching, the finished block index is sent first, and the next game
                    // step is whatever syncBlockEnd returns instead of NEXT_BLOCK.
                    SystemBase<WSCoopBattle>.Instance.sendBlockEnd(StepLoaderController.instance.dataclass.current);
                    OrderGameStep = SystemBase<WSCoopBattle>.Instance.syncBlockEnd();
                }
                else
                {
                    OrderGameStep = eGSTEP.NEXT_BLOCK;
                }
            }
        }
        else if (SystemBase<QuestManager>.Instance.isQuestLose())
        {
            FailedFOr(1);

            // セーブ
            Debug.Log(string.Format("<color=teal> LocalSave : Progress[ {0} ]</color>", QuestManager.Instance.battleProgress));
            // The same store call as SYNC runs after FailedFOr. A loss is therefore saved here
            // even though SYNC already saved before this check.
            APEvent_QuestMainMenu.Event_SaveGame_Store();
        }
        else
        {
            OrderMainStep = eMSTEP.ONEMORE_DEMO_CHECK;
        }
    }

    /// <summary>
    /// Plays the start of a player turn as a timed sequence on mMainStepSub. Step 0 checks for
    /// quest over and queues the intro wait, 2 queues the PlayerUpWait delay, 4 refreshes the
    /// marker and turn parameters and queues PlayerUpWait2, and 6 picks the next order. Steps 1, 3
    /// and 5 only wait for their callbacks.
    /// </summary>
    private void MstepPlTurn()
    {
        switch (mMainStepSub)
        {
            case 0:
                // When the quest is already over, mMainStep itself is set to GAME_END instead of
                // OrderMainStep, and mMainStepSub stays at 0.
                if (SystemBase<QuestManager>.Instance.isQuestOver())
                {
                    mMainStep = eMSTEP.GAME_END;
                }
                else
                {
                    AttackMenusetting_Getter info = APEvent_QuestMainMenu.Event_Game_Player();
                    float time = 0.0f;
                    if (info != null)
                    {
                        // The wait is the menu tween's move time plus its start wait. For example,
                        // 0.3 plus 0.2 gives 0.5 seconds. With a null info the callback is queued
                        // with a 0 delay.
                        time = info.tween_movetime + info.tween_start_waittime;
                    }

                    SystemBase<AudioManager2>.Instance.ReqSE("se_TurnPlayer");

                    SystemBase<TeamCooperationUIController>.Instance.SetActive(true);

                    System.Action action = () =>
                    {
                        mMainStepSub = 2;
                    };

                    QueboxCollection.Que.Add(new QueEntity_Default(action), time, true);
                    // mMainStepSub is set to 1 after queueing, so the method idles until the
                    // callback writes 2.
                    mMainStepSub = 1;
                }
                break;
            case 1:
                break;
            case 2:
                {
                    System.Action action = () =>
                    {
                        mMainStepSub = 4;
                    };

                    // The PlayerUpWait delay separates the intro tween from the marker setup in
                    // sub-step 4.
                    QueboxCollection.Que.Add(new QueEntity_Default(action), PlayerTurnCamera.PlayerUpWait, true);
                    mMainStepSub = 3;
                }
                break;
            case 3:
                break;
            case 4:
                SystemBase<EffectControlSystem>.Instance.RemoveEft(mPlChr1_Ctrl.gameObject, "eff_cm_6000_00", 0f);
                // The marker is recreated as in the tutorial replay, so a single marker follows
                // the character now at mPlChr1_Ctrl.
                SystemBase<BattleSystem>.Instance.PlMarker = SystemBase<EffectControlSystem>.Instance.CreateEft(mPlChr1_Ctrl.gameObject, "eff_cm_6000_00", "Infinite");

                AddBattleUIControl.getInstance().setActionBegin(mPlChr1_Ctrl.mLineIndex);

                // ReturnToOriginParam runs before ResetParamPlTurn. Both run before the wait for
                // PlayerUpWait2 and before the input-or-attack choice in sub-step 6.
                ReturnToOriginParam();

                ResetParamPlTurn();

                // プレイヤーUIエフェクト
                if ((LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) &&
                    (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 6))
                {
                    // Same tutorial UI effect and condition as in the tutorial replay. The Y_null
                    // joint is looked up on the current player character.
                    Transform trans = mPlChr1_Ctrl.transform.Find(ChrDefine.GetJointPath("Y_null"));
                    SystemBase<EffectControlSystem>.Instance.CreateEft(mPlChr1_Ctrl.gameObject, trans.gameObject, "eff_cm_6502_00", "Infinite");
                }

                {
                    System.Action action = () =>
                    {
                        mMainStepSub = 6;
                    };

                    QueboxCollection.Que.Add(new QueEntity_Default(action), PlayerTurnCamera.PlayerUpWait2, true);
                    mMainStepSub = 5;
                }
                break;
            case 5:
                break;
            case 6:
                // Bit 524288 on the turn-start character skips input. Dialogs close, the order
                // list animates out, the marker object is destroyed and PL_ATTACK is ordered with
                // the ATK_MOVE camera. Without the bit the camera returns to UP and INPUT_WAIT is
                // ordered. Either way mMainStepSub becomes 7, which matches no case.
                if (Utility.tstFLAG(TurnStartChr.mStateF, 524288u))
                {
                    mIsTouchStart = false;
                    mIsFlickSE = false;
                    SkillDialogController.closeWindow();
                    SystemBase<StatusCheckDialogController>.Instance.closeWindow();
                    SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();
                    BattleMenuDialogController.CloseWindowNoSE();
                    BattleOptionDialogController.CloseWindowNoSave();
                    DialogController.setActive(false, false);

                    // 命令受付してるプレイヤーキャラ消すので再計算させる
                    if (SystemBase<AttackOrderListController>.Instance != null)
                    {
                        SystemBase<AttackOrderListController>.Instance.ReqOutAnim();
                    }

                    if (mPlMarker != null)
                    {
                        // The marker is checked both as a reference and through Unity's bool
                        // conversion of its GameObject, so an already destroyed object is not
                        // destroyed again.
                        if(mPlMarker.gameObject)
                            UnityEngine.GameObject.Destroy(mPlMarker.gameObject);
                    }

                    ClearRegeneFlag();
                    SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE, mPlChr1);

                    //--- ステップを攻撃へ変更 ---
                    mMainStepOrder = eMSTEP.PL_ATTACK;

                    mMainStepSub++;
                }
                else
                {
                    //--- カメラを上にしておく ---
                    SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);

                    //--- ステップを入力へ変更 ---
                    mMainStepOrder = eMSTEP.INPUT_WAIT;

                    mMainStepSub++;
                }
                break;
            default:
                break;
        }
    }

    private void MstepInputWait()
    {
        MstepInputWait_Update();
    }

    /// <summary>
    /// Plays queued special-skill cutins one at a time. Sub-step 0 takes the next SkillQue or jumps
    /// to 10 when the queue is empty, 1 starts the scene camera and hides the others, and 3 shows
    /// the skill name and queues the return to the normal view. Steps 8 and 9 wait for movement
    /// skills and death animations before looping to 0, and 10 restores the UI and chooses the next
    /// step.
    /// </summary>
    private void MstepDemoWait()
    {
        // These hides sit outside the switch, so they run on every call of this step and not only
        // on its first call.
        if (LocationEntityBase<Quest>.getInstance().matchingflg)
        {
            WSMatchingBattleUI.chat_state = WSMatchingBattleUI.ChatState.CHAT_UI_OFF;   // 会話ウィンドウ非表示
            SystemBase<TeamCooperationUIController>.Instance.SetActive(false);
        }
        if (SystemBase<TutorialWindowController>.Instance)
        {
            SystemBase<TutorialWindowController>.Instance.SetActive(false);
        }
        switch (mMainStepSub)
        {
            case 0:
                // An empty queue goes to sub-step 10. This also ends the loop, because sub-step 9
                // returns to 0 and the next call finds the queue drained.
                if (mReqSkillQue.Count == 0)
                {
                    mMainStepSub = 10;
                    break;
                }
                {
                    // mCurrentSkillChr holds the dequeued character for every later sub-step. It
                    // is cleared only in sub-step 10's branch that does not have bit 524288.
                    SkillQue skillQue = mReqSkillQue.Dequeue();
                    mCurrentSkillChr = skillQue.mChr;

                    // UI部分を非表示
                    SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.SkillUse, false);

                    // マーカー排除
                    SystemBase<EffectControlSystem>.Instance.RemoveEft(mPlChr1_Ctrl.gameObject, "eff_cm_6000_00", 0f);
                    // The cutin name is set up before bit 268435456 of mEt2F marks the demo state.
                    // Sub-step 10 clears that bit again.
                    mCurrentSkillChr.setCutinSkillName();

                    // デモ状態
                    Utility.orFLAG(ref mCurrentSkillChr.mEt2F, 268435456u);

                    // カメラ作成
                    SystemBase<BattleCameraSystem>.Instance.Target = mCurrentSkillChr.gameObject;

                    // 編集中の敵の相殺ゲージは戻す
                    SystemBase<EnemyGaugeListController>.Instance.ReqOutAnim();

                    //--- ステップを次へ変更 ---
                    mMainStepSub = 1;
                    break;
                }
            case 1:
                // あまり遠いカメラだと汎用カメラが横ブレしてしまうので、通常の3Dボタンカメラにする
                SystemBase<SceneCameraControl>.Instance.setCameraActive(true);
                float demotime;
                // PlaySceneCamera returns the camera's length through demotime, and that length
                // becomes the delay before sub-step 3.
                SystemBase<SceneCameraControl>.Instance.PlaySceneCamera(DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.SkillCutin_00), out demotime, mCurrentSkillChr.gameObject);

                    // Every other player and enemy, and all gimmicks, are hidden for the cutin.
                    // The callback queued in sub-step 3 shows them again.
                    foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlList1)
                    {
                        if (chr.Equals(mCurrentSkillChr))
                            continue;
                        chr.setDraw(false);
                    }
                    foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.EmList)
                    {
                        if (chr.Equals(mCurrentSkillChr))
                            continue;
                        chr.setDraw(false);
                    }
                    setAllGimmickActive(false);
               
                mCurrentSkillChr.animReq(AnimBase.eANIMNO.SKILL_CUTIN);

                //--- ステップを次へ変更 ---
                {
                    System.Action action = () =>
                    {
                        mMainStepSub = 3;
                    };

                    QueboxCollection.Que.Add(new QueEntity_Default(action), demotime, true);
                    mMainStepSub = 2;
                }
                break;

            case 2:
                break;
            case 3:
                {
                    // カットインスキル名ウインドウ表示
                    AttackMenusetting_Getter info = APEvent_QuestMainMenu.Event_CutIn(mCurrentSkillChr);
                    float time = 0.0f;
                    if (info != null)
                    {
                        // Same delay formula as the player-turn intro. The cutin name tween's move
                        // time plus start wait sets when the view returns, and a null info gives
                        // 0.
                        time = info.tween_movetime + info.tween_start_waittime;
                    }

                    SystemBase<AudioManager2>.Instance.ReqSE("se_SkillStart");

                    SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.skill_voice, mCurrentSkillChr);

                    // Turns the scene camera off and redraws the hidden characters and gimmicks.
                    // It writes sub-step 7 before ActionSPSkill runs, then redraws the navigation
                    // lines in the character's direction while a movement skill is active.
                    System.Action action = () =>
                    {
                        SystemBase<SceneCameraControl>.Instance.setCameraActive(false);

                        // メイン画面でも反映するために
                        foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlList1)
                        {
                            if (chr.Equals(mCurrentSkillChr))
                                continue;
                            chr.setDraw(true);
                        }
                        foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.EmList)
                        {
                            if (chr.Equals(mCurrentSkillChr))
                                continue;
                            chr.setDraw(true);
                        }
                        setAllGimmickActive(true);

                        // 処理は待たずにすぐ次へいく
                        //--- ステップを次へ変更 ---
                        mMainStepSub = 7;

                        //--- 一度終了したキャラはデータの初期化 ---
                        mCurrentSkillChr.ActionSPSkill();

                        // スキルを使用し終わったら経路をリセットする
                        if (mMainStepSub > 0)
                        {
                            if ((mCurrentSkillChr != null) && (SystemBase<BattleSystem>.Instance.IsMoveSkillAction))
                            {
                                UpdateSkillNaviLines(mCurrentSkillChr.GetDir());
                            }
                        }
                    };

                    QueboxCollection.Que.Add(new QueEntity_Default(action), time, true);
                    // Sub-step 4 idles until the callback above moves the sequence to 7.
                    mMainStepSub = 4;
                }
                break;
            case 4:
                break;
            case 5:
                {
                    //--- カメラ作成 ---
                    GameObject camObj = SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.DEMO);
                    // If the DEMO camera object or its DemoCamera component is missing, the error
                    // is logged and the sequence jumps to 10, skipping the wait states.
                    if (camObj == null)
                    {
                        Debug.LogError("MstepDemoWait: camObj not found");
                        mMainStepSub = 10;
                        break;
                    }

                    DemoCamera cam = camObj.GetComponent<DemoCamera>();
                    if (cam == null)
                    {
                        Debug.LogError("MstepDemoWait: cam not found");
                        mMainStepSub = 10;
                        break;
                    }

                    // 元キャラはデモが終わるまでカメラリターンしないようにする
                    SystemBase<BattleCameraSystem>.Instance.Target = null;

                    float time = 0.0f;

                    System.Action action = () =>
                    {
                        //--- ステップを次へ変更 ---
                        mMainStepSub = 7;
                    };

                    // With time at 0 the callback is queued without delay and moves the sequence
                    // to 7.
                    QueboxCollection.Que.Add(new QueEntity_Default(action), time, true);
                    mMainStepSub = 6;
                }
                break;
            case 6:
                break;
            case 7:
                // Sub-step 7 passes straight to 8, so the movement check begins on the following
                // call.
                mMainStepSub = 8;
                break;
            case 8:
                // Holds at 8 for as long as IsMoveSkillAction stays true.
                if (IsMoveSkillAction == false)
                {
                    mMainStepSub = 9;
                }
                break;
            case 9:
                // Both death-animation checks, with true and with false, must report done before
                // the order list is rebuilt. On the first tutorial below category 6 the part step
                // advances. Any surviving enemy then sends the battle to TUTORIAL_RESTART and
                // leaves mMainStepSub at 9, and category 5 with all enemies dead moves to the next
                // tutorial category.
                if ((CheckDeadAnimEnd(true)) &&
                    (CheckDeadAnimEnd(false)))
                {
                    SystemBase<BattleSystem>.Instance.UpdateAttackOrderList();
                    SystemBase<AttackOrderListController>.Instance.UpdateOrderList();

                    if ((LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) && (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep < 6))
                    {
                        SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
                        // プレイヤーのターン終了
                        // バッドエンド？
                        if (!IsAllEnemyDead())
                        {
                            OrderMainStep = eMSTEP.TUTORIAL_RESTART;
                            break;
                        }
                        if (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 5)
                        { SystemBase<TutorialWindowController>.Instance.StepInTutorialCategory(); }
                    }

                    //--- ステップを次へ変更 ---
                    mMainStepSub = 0;
                }
                break;
            case 10:
                {
                    // Under matching, the chat window is reopened only when it is not this
                    // client's turn, while the cooperation UI is always shown again.
                    if (LocationEntityBase<Quest>.getInstance().matchingflg)
                    {
                        if (!SystemBase<WSCoopBattle>.Instance.mIsMyTurn) { WSMatchingBattleUI.chat_state = WSMatchingBattleUI.ChatState.CHAT_UI_ON; }   //会話ウィンドウ表示
                        SystemBase<TeamCooperationUIController>.Instance.SetActive(true);
                    }
                    // Passive skills are updated and the alive list is refreshed once the whole
                    // cutin queue has been drained, before the combo is reset.
                    UpdatePassiveSkill(true);

                    UpdateAlivePlList();

                    // デモ状態
                    Utility.clrFLAG(ref mCurrentSkillChr.mEt2F, 268435456u);

                    // コンボ初期化
                    ComboCount = 0;
                    ComboDamage = 0;
                    // With bit 524288 set, the next action needs no input. A player attack closes
                    // dialogs and orders PL_ATTACK as MstepPlTurn does at sub-step 6. An enemy
                    // attack orders EM_ATTACK at SKILL_USE with SkillUseBuildUp_Wait.
                    if (Utility.tstFLAG(TurnStartChr.mStateF, 524288u))
                    {
                        if (IsPlayerAtk)
                        {
                            mIsTouchStart = false;
                            mIsFlickSE = false;
                            SkillDialogController.closeWindow();
                            SystemBase<StatusCheckDialogController>.Instance.closeWindow();
                            SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();
                            BattleMenuDialogController.CloseWindowNoSE();
                            BattleOptionDialogController.CloseWindowNoSave();
                            DialogController.setActive(false, false);

                            // 命令受付してるプレイヤーキャラ消すので再計算させる
                            if (SystemBase<AttackOrderListController>.Instance != null)
                            {
                                SystemBase<AttackOrderListController>.Instance.ReqOutAnim();
                            }

                            if (mPlMarker != null)
                            {
                                if(mPlMarker.gameObject)
                                    UnityEngine.GameObject.Destroy(mPlMarker.gameObject);
                            }

                            ClearRegeneFlag();
                            SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE, mPlChr1);

                            //--- ステップを攻撃へ変更 ---
                            mMainStepOrder = eMSTEP.PL_ATTACK;
                        }
                        else
                        {
                            //--- ステップを攻撃へ変更 ---
                            mMainStepOrder = eMSTEP.EM_ATTACK;
                            mEnemyAtkStepOrder = eEASTEP.SKILL_USE;
                            mAtkEnemyAction = eEnemyAction.SkillUseBuildUp_Wait;
                        }

                        mMainStepSub++;
                    }
                    else
                    {
                        // 非演出状態であれば、初期構えにする(武器が取れてなかったりするので取り扱いに注意)
                        if (!mCurrentSkillChr.IsImmediateSPSkill())
                        {
                            // Without bit 524288, the skill user returns to the KAMAE stance
                            // unless IsImmediateSPSkill reports its skill as immediate.
                            mCurrentSkillChr.animReq(AnimBase.eANIMNO.KAMAE);
                        }

                        if (IsPlayerAtk)
                        {
                            SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);
                            // 混乱エフェクト
                            if (Utility.tstFLAG(TurnStartChr.mStateF, 8u))
                            { CreateConfuseEft(); }

                            // マーカーエフェクト
                            SystemBase<EffectControlSystem>.Instance.RemoveEft(mPlChr1_Ctrl.gameObject, "eff_cm_6000_00", 0f);
                            SystemBase<BattleSystem>.Instance.PlMarker = SystemBase<EffectControlSystem>.Instance.CreateEft(mPlChr1_Ctrl.gameObject, "eff_cm_6000_00", "Infinite");
                            //--- ステップを入力へ変更 ---
                            mMainStepOrder = eMSTEP.INPUT_WAIT;
                        }
                        else
                        {
                            //--- ステップを攻撃へ変更 ---
                            mMainStepOrder = eMSTEP.EM_ATTACK;
                            mEnemyAtkStepOrder = eEASTEP.SKILL_USE;
                        }

                        // Released only on this branch. On both branches mMainStepSub then moves
                        // to 11, which matches no case.
                        mCurrentSkillChr = null;

                        mMainStepSub++;
                        break;
                    }
                }
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Runs one queued common-action demo. Sub-step 0 dequeues the request and sets up its
    /// character. Sub-step 1 polls callCommonActionDemo on each call until it returns 1, then
    /// orders the follow-up attack step and moves to 2, which matches no case. There is no
    /// empty-queue check before the dequeue, so the step expects a pending request.
    /// </summary>
    private void MstepCommonActionDemoWait()
    {
        switch (mMainStepSub)
        {
            case 0:
                {
                    CommonActionQue commonActionQue = mRequestCommonActionQue.Dequeue();
                    mCurrentSkillChr = commonActionQue.mChr;
                    mCurrentSkillChr.setupCommonActionDemo(commonActionQue);
                    //--- ステップを進める ---
                    mMainStepSub++;
                    break;
                }
            case 1:
                if (mCurrentSkillChr.callCommonActionDemo() == 1)
                {
                    // Only the exact tag "Enemys" continues the enemy flow at ATTACK_AFTER. Any
                    // other tag goes to PL_ATTACK, which the existing comment describes as an
                    // empty pass.
                    if (mCurrentSkillChr.gameObject.tag == "Enemys")
                    {
                        mMainStepOrder = eMSTEP.EM_ATTACK;
                        mEnemyAtkStepOrder = eEASTEP.ATTACK_AFTER;
                    }
                    else
                    {
                        mMainStepOrder = eMSTEP.PL_ATTACK;
                        // 空処理をさせることで、エネミー攻撃からプレイヤー攻撃に移った際の
                        // 誤ダメージ処理を防止
                    }
                    // The character is released as soon as the demo reports 1, so a later sub-step
                    // 0 starts from a fresh dequeue.
                    mCurrentSkillChr = null;
                    //--- ステップを進める ---
                    mMainStepSub++;
                }
                break;
        }
    }

    private void MstepOneMoreDemoCheck()
    {
    }
}
