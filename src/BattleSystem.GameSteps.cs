/*
 * Drives a battle's top-level step machine and the main-step machine nested inside it.
 * InitGameStep does one-time entry work for whatever mGameStep currently holds. The Gstep handlers
 * poll timers, taps, dialogs, network sync and character state, and request the next step by
 * writing OrderGameStep. Many transitions are deferred: lambdas are queued on QueboxCollection.Que
 * with a delay, registered as tap callbacks, or attached to the onFinish of newly added LoadJsons
 * components, so a step often ends when one of these fires rather than in its own handler.
 * GstepMain drives MoveMainStep, which applies a pending OrderMainStep once, runs InitMainStep and
 * then calls the per-frame handler for the current main step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

using HitData = AttackMenusetting_Getter.HitData;
using Target = AttackMenusetting_Getter.Target;
using Irekae = AttackMenusetting_HitData_YokoIrekae.Irekae;

public partial class BattleSystem : SystemBase<BattleSystem>
{
    //======================================================
    //■■■ゲームステップ■■■//
    
    void InitGameStep(){
        // Entry work for the step just entered. EXIT and RETURN_TITLE have no case here and there
        // is no default, so entering them does nothing in this method; their handlers do all the
        // work.
        switch( mGameStep ){
            case eGSTEP.SETUP:
                CreateSupportSkillRate();
                CreatePairSupportIndexList();
                // Restores saved option settings. When Read returns null, the three volumes, the
                // effect and camera flags, auto mode and tactics all keep their current values.
                SaveGame save_data = LocationDefault<BackGroundFrame>.getSaveInstance();
                Savedata_OtherSettings other_settings
                    = save_data.Read<Savedata_OtherSettings>();
                if( other_settings != null ){
                    SystemBase<AudioManager2>.Instance.SetCustomVolume( 
                        AudioManager2.eOptionKind.BGM,
                        other_settings.bgm_volume );
                    SystemBase<AudioManager2>.Instance.SetCustomVolume( 
                        AudioManager2.eOptionKind.SE,
                        other_settings.se_volume );
                    SystemBase<AudioManager2>.Instance.SetCustomVolume( 
                        AudioManager2.eOptionKind.Voice,
                        other_settings.voice_volume );
                    mOptionDrawEffect = other_settings.on_effect;
                    mOptionFixCamera  = other_settings.on_camera;
                    mbAutoMode
                        = other_settings.on_auto_mode;
                    // Enum.ToObject does not validate, so a tactics_id with no matching eTactics
                    // member becomes an unnamed eTactics value instead of throwing.
                    mTacticsType
                        = (eTactics)Enum.ToObject(
                            typeof(eTactics),
                            other_settings.tactics_id );
                }
                Debug.Log( "game step: 初期化中 開始" );
                break;
                
            case eGSTEP.APPEAR_BOSS:
                Debug.Log( "game step: ボス登場中 開始" );
                ClearStageWallEft();
                SceneBossAppearInitialize( BossChr );
                break;
                
            case eGSTEP.READY:
                Debug.Log( "game step: 登場処理中 開始" );
                // The wait reported through eft_push_wait is not used here. Both branches only
                // start the appear sequence: the rival one in ghost mode, the enemy one otherwise.
                float eft_push_wait;
                if( SystemBase<QuestManager>.Instance.isGhostMode ){
                    SystemBase<BattleSystem>.Instance.SceneRivalAppearInitialize( out eft_push_wait );
                }else{
                    SystemBase<BattleSystem>.Instance.SceneEnemyAppearInitialize( out eft_push_wait );
                }
                break;
                
            case eGSTEP.WAVE_CUTIN:
                Debug.Log( "game step: ウェーブ演出中 開始" );
                // In 24 PvP mode no cut-in is started, so mCutinWait keeps its old value;
                // GstepWaveCutin never reads it on that path. Otherwise the tap callback is
                // cleared, and GstepWaveCutin polls isTapOn so that a tap can skip the cut-in.
                if( !LocationEntityBase<Quest>.getInstance().is24PvpMode ){
                    mCutinWait = APEvent_QuestMainMenu.Event_WaveCutIn();
                    SystemBase<TapEventController>.Instance.setTapEvent( null );
                }
                break;

            case eGSTEP.ROULETTE24:
                Debug.Log( "game step: ルーレット開始" );
                int spin_count = 0;
                // The roulette result spin_count is added to each enemy's AtkCount. Entries that
                // test false, such as null or destroyed Unity objects, are skipped. A spin_count
                // of 0 leaves every count unchanged.
                SystemBase<RouletteController>.Instance.SetActive( out spin_count );
                foreach( AppCharacter work_em in EmList ){
                    if( work_em ){
                        work_em.Status.AtkCount += spin_count;
                    }
                }
                break;
                
            case eGSTEP.INIT:
                Debug.Log( "game step: 初期化処理 開始" );
                // Marks the quest as playing and in game before loading is ended.
                SystemBase<QuestManager>.Instance.IsPlayBattle = true;
                SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.INGAME;
                // In a matched game this client announces that it reached INIT. GstepInit then
                // holds the step until syncCheckStep for GAME_STEP with 6 succeeds, and only then
                // moves to MAIN.
                APEvent_QuestMainMenu.EndLoad();                if( LocationEntityBase<Quest>.getInstance().matchingflg ){
                    SystemBase<WSCoopBattle>.Instance.sendGameStep(
                        BattleSystem.eGSTEP.INIT, true, SystemBase<WSCoopBattle>.Instance.mIsHost
                    );
                }
                break;
                
            case eGSTEP.MAIN:
                Debug.Log( "game step: メイン処理 開始" );
                // Entering MAIN queues the SYNC main step. MoveMainStep, called from GstepMain,
                // applies it on the first MAIN frame.
                OrderMainStep = eMSTEP.SYNC;
                break;
                
            case eGSTEP.CLEAR:
                // Wave clear: in a matched game the coop panel and chat are hidden. Then alive
                // players are put in the KAMAE pose, the wave-clear dialog animates in and the
                // WaveEnd camera demo plays.
                if( LocationEntityBase<Quest>.getInstance().matchingflg ){
                    SystemBase<TeamCooperationUIController>.Instance.SetActive( false );
                    WSMatchingBattleUI.chat_state = WSMatchingBattleUI.ChatState.CHAT_UI_OFF;
                }
                Debug.Log( "game step: クリア 開始" );
                ClearStageWallEft();
                int iPlNum = mAlivePlList1.Count;
                for( int i = 0; i < iPlNum; ++i ){
                    AppCharacter work_chr = mAlivePlList1[ i ];
                    if( work_chr == null ){
                        continue;
                    }
                    work_chr.animReq( AnimBase.eANIMNO.KAMAE, 0.0f, false );
                }
                WaveClearDialogController.getInstance().ReqInAnim();
                float click_wait;
                SystemBase<BattleCameraSystem>.Instance.PlayDemoCamera(
                    DemoCamera.GetDemoCamName( DemoCamera.eBDemoID.WaveEnd ),
                    out click_wait );
                // The step is handed straight to CLEAR_TAP_WAIT, whose handler moves on to
                // STAGE_CLEAR once the wave-clear dialog reports its wait state. The camera's
                // click_wait is not used.
                this.OrderGameStep = eGSTEP.CLEAR_TAP_WAIT;
                break;

            case eGSTEP.CLEAR_TAP_WAIT:
                Debug.Log( "game step: クリアのタップ待ち 開始" );
                break;
                
            case eGSTEP.STAGE_CLEAR:
                Debug.Log( "game step: ステージクリア 開始" );
                AddBattleUIControl.getInstance().setActionEnd();
                SystemBase<BattleSystem>.Instance.SetUIEnable(
                    BattleSystem.eSituation.eBossDrecting,
                    false );
                SystemBase<QuestManager>.Instance.stopQuestBgm( 0.0f );
                StageClearDialogController.getInstance().ReqInAnim();
                SystemBase<AudioManager2>.Instance.ReqSE( "jingle_Win", null );
                float clear_demo_time;
                SystemBase<BattleCameraSystem>.Instance.PlayDemoCamera(
                    DemoCamera.GetDemoCamName( DemoCamera.eBDemoID.End_01 ),
                    out clear_demo_time );
                // Two routes lead to STAGE_CLEAR_DEMO_NEXT: this lambda, queued to fire after
                // clear_demo_time (the length reported by the End_01 camera demo), and the tap
                // callback registered below. Until one of them fires, the step sits in
                // STAGE_CLEAR_DEMO_WAIT, which has no polling of its own.
                System.Action BattleSystemOrderNextDemo = () => {
                    OrderGameStep = eGSTEP.STAGE_CLEAR_DEMO_NEXT;
                };
                QueboxCollection.Que.Add(
                        new QueEntity_Default( BattleSystemOrderNextDemo ),
                        clear_demo_time,
                        true
                );
                OrderGameStep = eGSTEP.STAGE_CLEAR_DEMO_WAIT;
                if( LocationEntityBase<Quest>.getInstance().matchingflg ){
                    // A matched game ends its coop quest at this point, before the clear demo
                    // finishes.
                    SystemBase<WSCoopBattle>.Instance.endQuest();
                }
                System.Action BattleSystemOrderNextDemoTap = () => {
                    OrderGameStep = eGSTEP.STAGE_CLEAR_DEMO_NEXT;
                };
                SystemBase<TapEventController>.Instance.setTapEvent( BattleSystemOrderNextDemoTap );
                break;
            case eGSTEP.STAGE_CLEAR_DEMO_WAIT:
                Debug.Log( "game step: ステージクリアのデモタップ待ち 開始" );
                break;
            case eGSTEP.STAGE_CLEAR_DEMO_NEXT:
                // Clearing the tap callback first stops a further tap from requesting this step
                // again. The End_02 demo targets PlList1[0], so PlList1 needs at least one entry
                // here.
                SystemBase<TapEventController>.Instance.clearTapEvent();
                SystemBase<AudioManager2>.Instance.ReqVoice( 
                    AudioManager2.eSituation.clear_voice, mLeaderCharacter ); 
                float clear_demo_next_time;
                SystemBase<BattleCameraSystem>.Instance.PlayDemoCamera(
                    DemoCamera.GetDemoCamName( DemoCamera.eBDemoID.End_02 ),
                    out clear_demo_next_time,
                    SystemBase<BattleSystem>.Instance.PlList1[0].gameObject );
                // Only the first player is revived and plays WIN; every other player is hidden, so
                // the demo shows a single character.
                foreach( AppCharacter work_player in SystemBase<BattleSystem>.Instance.PlList1 ){
                    if( work_player == SystemBase<BattleSystem>.Instance.PlList1[0] ){
                        work_player.ReviveCharaModel();
                        work_player.animReq( AnimBase.eANIMNO.WIN, 0.0f, false );
                    }else{
                        work_player.setDraw( false );
                    }
                }
                ClearStageWallEft();
                setAllGimmickActive( false );
                ClearCharacterEftAll();

                StageClearDialogController.getInstance().ReqOutAnim();
                // Two routes leave STAGE_CLEAR_TAP_WAIT: this coroutine, after a tap or about 3
                // seconds, and GstepStageClearTapWait, once the stage-clear dialog reports its
                // wait state. The coroutine checks the step before acting, so it orders nothing if
                // the dialog route already moved on.
                StartCoroutine( StageClearTapOrTimer() );
                OrderGameStep = eGSTEP.STAGE_CLEAR_TAP_WAIT;
                 
                break;

            case eGSTEP.STAGE_CLEAR_TAP_WAIT:
                Debug.Log( "game step: ステージクリアのタップ待ち 開始" );
                break;

            case eGSTEP.STAGE_CLEAR_GET_WAIT:
                Debug.Log( "game step: ステージクリアのトレジャー取得待ち 開始" );

                SystemBase<TapEventController>.Instance.clearTapEvent();
                // Get-wait sub-steps start at REVIVE. When CheckClear is already true, the revive
                // sub-step is skipped and the sequence starts at FALL_UI instead. MoveGetWaitStep
                // runs these sub-steps from GstepStageClearGetWait.
                OrderGetWaitStep = eGWSTEP.REVIVE;
                if (CheckClear()) {
                    OrderGetWaitStep = eGWSTEP.FALL_UI;
                }
                break;
                
            case eGSTEP.NEXT_BLOCK:
                Debug.Log( "game step: 次のブロックに進める処理 開始" );
                // The next-block sequence restarts at INIT, and GstepNextBlock runs it through
                // MoveNextBlockStep.
                OrderNextBlockStep = eNBSTEP.INIT;
                break;

            case eGSTEP.ALL_REVIVE:
                break;
                
            case eGSTEP.TURN_UPDATE:
                break;
            
            case eGSTEP.CONTINUE_END:
                // After a continue, MAIN is requested 2 seconds later through the queue.
                // GstepContinueEnd does nothing, so the step waits here until the queued action
                // fires.
                System.Action BattleSystemOrderMainStep = () => {
                    OrderGameStep = eGSTEP.MAIN;
                };
                QueboxCollection.Que.Add(
                        new QueEntity_Default( BattleSystemOrderMainStep ),
                        2.0f,
                        true
                );
                break;
            
            case eGSTEP.FAILED:
                Debug.Log( "game step: 失敗 開始" );
                // Everything after the loss is wrapped in this action. The first tutorial stage
                // runs it only after its tutorial window; other quests run it at once.
                System.Action PlayerLoseAtFinalAction = () => {
                    //Progress Save
                    SystemBase<QuestManager>.Instance.IsPlayBattle = false;
                    SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.LOSE;
                    // The first tutorial stage records STARTUP rather than LOSE before the
                    // progress is logged and stored.
                    if( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() ){
                        SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.STARTUP;
                    }
                    Debug.Log(
                        "<color=teal> LocalSave : Progress[ {0} ]</color>",
                        SystemBase<QuestManager>.Instance.battleProgress );

                    // Progress is stored before the game-over event, the BGM stop and the lose
                    // jingle.
                    APEvent_QuestMainMenu.Event_SaveGame_Store();

                    //Telop Item Over
                    APEvent_QuestMainMenu.Event_Game_Over();
                    
                    SystemBase<QuestManager>.Instance.stopQuestBgm( 0.0f );
                    SystemBase<AudioManager2>.Instance.ReqSE( "jingle_Lose", null );
                    
                    if( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() ){
                        SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.STARTUP;
                        // The failed playlog id is looked up by the current tutorial category
                        // step. It is then turned into the key and value arrays of a newly added
                        // LoadJsons_SetPlaylog.
                        int failed_log = SystemBase<TutorialWindowController>.Instance.playlog_failed[
                            SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep ];
                        LoadJsons_SetPlaylog tutorial_playlog = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.GetComponent<LoadJsons_SetPlaylog>();
                        if( tutorial_playlog != null ){
                            // Unity's Destroy is deferred to the end of the frame, so the old
                            // component still exists alongside the one added next until then.
                            Destroy( tutorial_playlog );
                        }
                        tutorial_playlog = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<LoadJsons_SetPlaylog>();
                        PlayLog.getTutorialProgress( failed_log, out tutorial_playlog.playlog_keys, out tutorial_playlog.playlog_values );
                        // After mTurnWaitTime, the tutorial category and part steps reset to 0 and
                        // the next state becomes a new quest built from mQuestCheckTelegram.
                        System.Action toTutorialQuest = () => {
                            SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 0;
                            SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 0;
                            BackGroundFrame.next_state = new LLState_Quest( SystemBase<QuestManager>.Instance.mQuestCheckTelegram, false );
                        };
                        QueboxCollection.Que.Add(
                                new QueEntity_Default( toTutorialQuest ),
                                mTurnWaitTime,
                                true
                        );
                    }else if( SystemBase<QuestManager>.Instance.isContinueEnable ){
                        // With continue allowed, CONTINUE_WAIT is requested after mTurnWaitTime.
                        // Its entry work shows the continue dialog or starts the coop sync.
                        System.Action BattleSystemOrderContinueWait = () => {
                            OrderGameStep = eGSTEP.CONTINUE_WAIT;
                        };
                        QueboxCollection.Que.Add(
                                new QueEntity_Default( BattleSystemOrderContinueWait ),
                                mTurnWaitTime, //コンテニューメニューを出力する　ボタンで押せないようにすることで時間を稼ぐ
                                true
                        );
                    }else{
                        // The game-over chain runs in this order. Progress is set to GAMEOVER,
                        // auto mode is turned off and the game is stored. For the two 24 PvP
                        // modes, a LoadJsons_Pvp24QuestEnd runs gameoverAction on finish; other
                        // modes call it at once. gameoverAction adds a LoadJsons_SetPlaylog whose
                        // onFinish runs retire, and retire plays the failed voice and queues the
                        // lobby change after mTurnWaitTime.
                        System.Action retire = () => {
                            SystemBase<AudioManager2>.Instance.ReqVoice( "Voice_QuestFailed", null, null );
                            
                            //Lobby Change
                            System.Action ToLobbyAction = () => {
                                SystemBase<BackGroundManager>.Instance.setActive( true );
                                // Offline quests go to RETURN_TITLE, whose handler sets
                                // LLState_BootFrame as the next state and then orders END. Online
                                // quests pick the lobby state here and order END directly.
                                if( LoaderSetting.instance.Use_Offline_Quest ){ // Dummy Mode 

                                    OrderGameStep = eGSTEP.RETURN_TITLE;
                                    
                                } else { //Select Lobby by game mode
                                    if( LocationEntityBase<Quest>.getInstance().is24PvpMode ){
                                        System.Action pvp24Action = () => {
                                            APEvent_Lobby_ChildBase.changeState(typeof( LLState_Lobby_Pvp24 ) );
                                        };
                                        // For 24 PvP, the lobby is told to enter its Pvp24 child
                                        // state and navi character loading is cancelled. Other
                                        // modes get the plain lobby with loading allowed.
                                        NaviCharacterController.CharaLoadCancel = true;
                                        BackGroundFrame.next_state = new LLState_Lobby( pvp24Action );
                                    }else{
                                        NaviCharacterController.CharaLoadCancel = false;
                                        BackGroundFrame.next_state = new LLState_Lobby();
                                    }
                                    OrderGameStep = eGSTEP.END;
                                }
                            };
                            QueboxCollection.Que.Add(
                                new QueEntity_Default( ToLobbyAction ),
                                mTurnWaitTime, //ロビーに戻る　ボタンで押せないようにすることで時間を稼ぐ
                                true
                            );
              
                        };

                        SystemBase<QuestManager>.Instance.IsPlayBattle = false;
                        SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.GAMEOVER;
                        //ゲームオオバー終了時点で解除
                        DisableAutoMode();

                        //Retire Save
                        APEvent_QuestMainMenu.Event_SaveGame_Store();
                        
                        System.Action gameoverAction = () => {
                            
                            LoadJsons_SetPlaylog retireSave_setPlaylog = SystemBase<QuestManager>.Instance.gameObject.GetComponent<LoadJsons_SetPlaylog>();
                            if( retireSave_setPlaylog != null ){
                                Destroy( retireSave_setPlaylog );
                            }
                            retireSave_setPlaylog = SystemBase<QuestManager>.Instance.gameObject.AddComponent<LoadJsons_SetPlaylog>();
                            retireSave_setPlaylog.onFinish = retire;
                            
                        };
                        
                        switch( LocationEntityBase<Quest>.getInstance().gameMode ){
                            case Define.eGameMode.Pvp24Ghost:
                            case Define.eGameMode.Pvp24Boss:

                                SystemBase<QuestManager>.Instance.battleResult = Define.eBattleResult.LOSE;
                                // The loss is recorded with the boss's remaining hit points, or -1
                                // when BossChr is null.
                                SystemBase<QuestManager>.Instance.lastBossHitpoint = BossChr != null ? BossChr.Status.HitPoint : -1;
                                // Any existing LoadJsons_Pvp24QuestEnd is destroyed and a new one
                                // is added, whose onFinish continues the chain with
                                // gameoverAction.
                                LoadJsons_Pvp24QuestEnd _24 = SystemBase<QuestManager>.Instance.gameObject.GetComponent<LoadJsons_Pvp24QuestEnd>();
                                if( _24 != null ){
                                    Destroy( _24 );
                                }
                                _24 = SystemBase<QuestManager>.Instance.gameObject.AddComponent<LoadJsons_Pvp24QuestEnd>();
                                _24.onFinish = gameoverAction;
                                    
                                break;
                                
                            default:
                                gameoverAction();
                                break;
                                
                        }      
                    }
                };

                //チュートリアルステージの1戦目終了時にチュートリアルに返す
                if( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() ){
                    // The tutorial window opens at the next part step of the current category and
                    // runs PlayerLoseAtFinalAction as its callback.
                    SystemBase<TutorialWindowController>.Instance.SetActive(
                            SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep,
                            SystemBase<TutorialWindowController>.Instance.TutorialPartStep + 1,
                            PlayerLoseAtFinalAction
                    );
                }else{
                    PlayerLoseAtFinalAction();
                }

                break;
                
            case eGSTEP.CONTINUE_WAIT:
                Debug.Log( "game step: コンティニュー待ち 開始" );
                // In a matched game only the step is announced, and GstepContinueWait shows the
                // dialog once syncCheckStep with 20 succeeds. A solo game plays the wait voice and
                // shows the dialog now.
                if( LocationEntityBase<Quest>.getInstance().matchingflg ){ //CoOp変更点
                    SystemBase<WSCoopBattle>.Instance.sendGameStep(
                        BattleSystem.eGSTEP.CONTINUE_WAIT, false, SystemBase<WSCoopBattle>.Instance.mIsHost
                    );
                }else{
                    SystemBase<AudioManager2>.Instance.ReqVoice( "Voice_ContinueWait", null, null );
                    ContinueDialogController.setActive();
                }
                break;
                
            case eGSTEP.RETIRE:
                Debug.Log( "game step: リタイア 開始" );
                {
                    SystemBase<QuestManager>.Instance.IsPlayBattle = false;
                    SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.GAMEOVER;
                    //リタイア終了時点で解除
                    DisableAutoMode();
                    Debug.Log(
                        "<color=teal> LocalSave : Progress[ {0} ]</color>",
                        SystemBase<QuestManager>.Instance.battleProgress );

                    //Retire Save
                    APEvent_QuestMainMenu.Event_SaveGame_Store();
                    // Retire marks GAMEOVER, stores the game and disables the retire UI up front,
                    // then hands the rest to RetireAtFinalAction through the playlog component.
                    SystemBase<BattleSystem>.Instance.SetUIEnable( eSituation.Retire, false );
                    
                    //失敗によるデータ送信含めた最終処理
                    System.Action RetireAtFinalAction = () => {
                        System.Action toLobby = () => {
                            //Telop Item Over
                            APEvent_QuestMainMenu.Event_Retire();
                            
                            //Sound Stop Start at Leave //LLState_Quest
                            SystemBase<QuestManager>.Instance.stopQuestBgm( 0.0f );
                            // StopAll runs before the lose jingle and the failed voice are
                            // requested, so it does not cut off those two sounds.
                            SystemBase<AudioManager2>.Instance.StopAll();
                            SystemBase<AudioManager2>.Instance.ReqSE( "jingle_Lose", null );
                            SystemBase<AudioManager2>.Instance.ReqVoice( "Voice_QuestFailed", null, null );

                            //Lobby Change
                            System.Action ToLobbyAction = () => {
                                SystemBase<BackGroundManager>.Instance.setActive( true );
                                if( LoaderSetting.instance.Use_Offline_Quest ){ // Dummy Mode 
                                    
                                    OrderGameStep = eGSTEP.RETURN_TITLE;
                                    
                                } else { //Select Lobby by game mode

                                    if( LocationEntityBase<Quest>.getInstance().is24PvpMode ){
                                        System.Action pvp24Action = () => {
                                            NaviCharacterController.CharaLoadCancel = true;
                                            APEvent_Lobby_ChildBase.changeState(typeof( LLState_Lobby_Pvp24 ) );
                                        };
                                        BackGroundFrame.next_state = new LLState_Lobby( pvp24Action );
                                    }else{
                                        NaviCharacterController.CharaLoadCancel = false;
                                        BackGroundFrame.next_state = new LLState_Lobby();
                                    }
                                    OrderGameStep = eGSTEP.END;
                                }
                            };
                            QueboxCollection.Que.Add(
                                    new QueEntity_Default( ToLobbyAction ),
                                    mTurnWaitTime, //ロビーに戻る　ボタンで押せないようにすることで時間を稼ぐ
                                    true
                            );
                            
                        };
                        // The 24 PvP modes record the loss with the boss hit points (or -1 without
                        // a boss) and reach toLobby through LoadJsons_Pvp24QuestEnd's onFinish.
                        // Other modes call toLobby at once.
                        switch( LocationEntityBase<Quest>.getInstance().gameMode ){
                            case Define.eGameMode.Pvp24Ghost:
                            case Define.eGameMode.Pvp24Boss:

                                SystemBase<QuestManager>.Instance.battleResult = Define.eBattleResult.LOSE;
                                SystemBase<QuestManager>.Instance.lastBossHitpoint = BossChr != null ? BossChr.Status.HitPoint : -1;
                                LoadJsons_Pvp24QuestEnd _24 = SystemBase<QuestManager>.Instance.gameObject.GetComponent<LoadJsons_Pvp24QuestEnd>();
                                if( _24 != null ){
                                    Destroy( _24 );
                                }
                                _24 = SystemBase<QuestManager>.Instance.gameObject.AddComponent<LoadJsons_Pvp24QuestEnd>();
                                _24.onFinish = toLobby;

                            break;
                            default:
                                toLobby();
                            break;
                        }
                    };
                    // The chain starts here with a newly added LoadJsons_SetPlaylog, whose
                    // onFinish runs RetireAtFinalAction; any previous one is destroyed first.
                    LoadJsons_SetPlaylog retireSave_setPlaylog = SystemBase<QuestManager>.Instance.gameObject.GetComponent<LoadJsons_SetPlaylog>();
                    if( retireSave_setPlaylog != null ){
                        Destroy( retireSave_setPlaylog );
                    }
                    retireSave_setPlaylog = SystemBase<QuestManager>.Instance.gameObject.AddComponent<LoadJsons_SetPlaylog>(); //最後にもう一度走らせる
                    retireSave_setPlaylog.onFinish = RetireAtFinalAction;
                    // A matched game also sends the retire and ends the coop quest immediately,
                    // without waiting for the playlog chain.
                    if( LocationEntityBase<Quest>.getInstance().matchingflg ){
                        SystemBase<WSCoopBattle>.Instance.sendRetire();
                        SystemBase<WSCoopBattle>.Instance.endQuest();
                    }
                }
                break;
                
            case eGSTEP.RESULT:
                Debug.Log( "game step: リザルト 開始" );
                break;
                
            case eGSTEP.END:
                Debug.Log( "game step: ゲーム終了 開始" );
                // When END is entered, a matched game requests to leave its room.
                if( LocationEntityBase<Quest>.getInstance().matchingflg ){
                    SystemBase<WSCoopBattle>.Instance.requestRoomOut();
                }
                break;
        }
    }
    
    /// <summary>
    /// Caches the NaviLine objects by scene path, counting from 1, so slot 0 looks up NaviLine1.
    /// Only empty slots are searched, and a found object is hidden at once. A slot that is still
    /// not found stays empty and is searched again on the next call.
    /// </summary>
    void GstepSetup(){
        for( int i = 0; i < NaviLineNum ; ++i ){
            if( !mNaviLine[i] ){
                mNaviLine[i] = GameObject.Find( "/QuestMainMenu/Otherbox/NaviLine" + (i+1) );
                if( mNaviLine[i] ){
                    mNaviLine[i].SetActive( false );
                }
            }
        }
    }
    
    void GstepAppearBoss(){
    }
    
    void GstepReady(){
    }
    
    void GstepWaveCutin(){
        // 24 PvP skips the cut-in timing. Ghost mode goes straight to INIT; the other 24 PvP modes
        // go through ROULETTE24 first.
        if( LocationEntityBase<Quest>.getInstance().is24PvpMode ){
            if( LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.Pvp24Ghost ){
                OrderGameStep = BattleSystem.eGSTEP.INIT;
            }else{
                OrderGameStep = BattleSystem.eGSTEP.ROULETTE24;
            }
        }else{
            // The cut-in ends after its start wait plus its move time, for example 1.0 + 0.5 = 1.5
            // seconds of mGameStepTime, or on a tap. The Wave telop is then hidden if it exists.
            float eft_max_time = mCutinWait.tween_movetime + mCutinWait.tween_start_waittime;
            if( mGameStepTime > eft_max_time || SystemBase<TapEventController>.Instance.isTapOn ){
                OrderGameStep = BattleSystem.eGSTEP.INIT;
                SystemBase<TapEventController>.Instance.clearTapEvent();
                GameObject lpGo = getTelopInstance().Get( TelopDefines.Telop.Wave.ToString() );
                if( lpGo ){
                    lpGo.SetActive( false );
                }
            }
        }
    }

    void GstepRoulette(){
        // The step stays in ROULETTE24 until the roulette reaches End.
        if( SystemBase<RouletteController>.Instance.mState == RouletteController.State.End ){
            OrderGameStep = eGSTEP.INIT;
        }
    }
 
    void GstepInit(){
        // Matched games wait for the GAME_STEP sync with 6 before going to MAIN. Solo games go to
        // MAIN on the first call.
        if( LocationEntityBase<Quest>.getInstance().matchingflg ){ // CoOp
            if( SystemBase<WSCoopBattle>.Instance.syncCheckStep(
                WSCoopBattle.SyncStepType.GAME_STEP, 6
            )){
                OrderGameStep = eGSTEP.MAIN;
            }
        }else{
            OrderGameStep = eGSTEP.MAIN;
        }
    }
    
    void GstepMain(){
        // The main step advances first, and then loss, clear and retire are checked in that order.
        // Only the first check that holds is applied, so a frame where both fail and clear hold
        // ends as a failure.
        MoveMainStep();
        if( CheckFail() ){
            SetQuestFail();
            return;
        }
        if( CheckClear() ){
            SetQuestClear();
            return;
        }
        if( CheckRetire() ){
            SetQuestRetire();
            return;
        }
    }
    
    void GstepClear(){
    }
    
    void GstepClearTapWait(){
        // Waits for the wave-clear dialog to report its wait state.
        if( WaveClearDialogController.getInstance().IsWaitState() ){
            OrderGameStep = eGSTEP.STAGE_CLEAR;
        }
    }
    
    void GstepStageClear(){
    }
    
    void GstepStageClearTapWait(){
        // This is the same exit as the coroutine started in STAGE_CLEAR_DEMO_NEXT; whichever comes
        // first orders STAGE_CLEAR_GET_WAIT.
        if( StageClearDialogController.getInstance().IsWaitState() ){
            OrderGameStep = eGSTEP.STAGE_CLEAR_GET_WAIT;
        }
    }
    
    IEnumerator StageClearTapOrTimer(){
        // Waits about 3 seconds or until a tap. Time.deltaTime is summed once per frame after
        // rendering, and the wait ends only when the sum exceeds 3.0, so at a steady 60 fps it
        // takes around 181 frames.
        SystemBase<TapEventController>.Instance.setTapEvent( null );
        float countTime = 0.0f;
        float limitTime = 3.0f;
        SystemBase<TapEventController>.Instance.setTapEvent( null );
        while(true){
            yield return new WaitForEndOfFrame();
            countTime += Time.deltaTime;
            if( countTime > limitTime ){
                break;
            }
            if( SystemBase<TapEventController>.Instance.isTapOn ){
                break;
            }
        }
        // If the step changed in the meantime, for example because the dialog route already
        // advanced it, the coroutine ends without ordering anything.
        if( mGameStep != eGSTEP.STAGE_CLEAR_TAP_WAIT ){
            yield break;
        }
        // The tap flag is cleared so that the tap which ended the wait is not seen by later code
        // that polls isTapOn.
        SystemBase<TapEventController>.Instance.isTapOn = false;
        SystemBase<TapEventController>.Instance.clearTapEvent();
        OrderGameStep = eGSTEP.STAGE_CLEAR_GET_WAIT;
    }
    
    void GstepStageClearGetWait(){
        MoveGetWaitStep();
    }
    
    void GstepNextBlock(){
        MoveNextBlockStep();
    }
    
    /// <summary>
    /// Waits until every non-null player is in the idle stance (KAMAE, the motion a revive requests) before
    /// ending the continue. One player in any other animation keeps the step waiting.
    /// </summary>
    void GstepAllRevive(){
        bool allStandOrRun = true;
        int iPlNum = mPlList1.Count;
        for( int i = 0; i < iPlNum; ++i ){
            AppCharacter work_chr = mPlList1[ i ];
            if( work_chr == null ){
                continue;
            }
            // The first player not in KAMAE stops the scan. With no players, or only null entries,
            // the flag stays true and CONTINUE_END is ordered at once.
            if( work_chr.CurrentAnim.getAnimNo() != AnimBase.eANIMNO.KAMAE ){
                allStandOrRun = false;
                break;
            }
        }
        if( allStandOrRun ){
            OrderGameStep = eGSTEP.CONTINUE_END;
        }
    }
    
    void GstepTurnUpdate(){
        // Turn update has no work of its own and goes straight on to CONTINUE_END.
        OrderGameStep = eGSTEP.CONTINUE_END;
    }
    
    void GstepContinueEnd(){
    }
    
    void GstepFailed(){
    }
    
    void GstepContinueWait(){
        // Only matched games act here. In a solo game this handler does nothing, and the step
        // changes only when something else writes OrderGameStep.
        if( LocationEntityBase<Quest>.getInstance().matchingflg ){ // CoOp
            // Once the GAME_STEP sync with 20 succeeds, the coop continue starts along with its
            // timer. The host gets the continue dialog; other players get a waiting panel.
            if( SystemBase<WSCoopBattle>.Instance.syncCheckStep(
                WSCoopBattle.SyncStepType.GAME_STEP, 20
            )){
                SystemBase<WSCoopBattle>.Instance.startContinue();
                SystemBase<TeamCooperationUIController>.Instance.SetActiveContinueTimer( true );
                if( SystemBase<WSCoopBattle>.Instance.mIsHost ){
                    ContinueDialogController.setActive();
                }else{
                    SystemBase<TeamCooperationUIController>.Instance.SetActiveContinueWait( true );
                }
            }
            if( SystemBase<WSCoopBattle>.Instance.mIsContinue ){ // CoOp Continue
                // When syncContinue returns CONTINUE_WAIT, nothing changes; any other step is
                // adopted and both continue panels are hidden.
                eGSTEP continueStep = SystemBase<WSCoopBattle>.Instance.syncContinue();
                if( continueStep != eGSTEP.CONTINUE_WAIT ){ // 待機中にメッセージを受けなくても反映しない（botで反映して欲しくないときに使う）
                    OrderGameStep = continueStep;
                    SystemBase<TeamCooperationUIController>.Instance.SetActiveContinueWait( false );
                    SystemBase<TeamCooperationUIController>.Instance.SetActiveContinueTimer( false );
                    // A decision to end leaves the quest directly: the coop quest is ended, audio
                    // is stopped, the plain lobby is set as the next state and dialogs are closed.
                    if( continueStep == eGSTEP.END ){
                        SystemBase<BackGroundManager>.Instance.setActive( true );
                        SystemBase<WSCoopBattle>.Instance.endQuest();
                        SystemBase<AudioManager2>.Instance.StopAll();
                        NaviCharacterController.CharaLoadCancel = false;
                        BackGroundFrame.next_state = new LLState_Lobby();
                        DialogController.setActive( false, false );
                    }
                }
            }
        }
    }

    void GstepRetire(){
    }
    
    void GstepResult(){

        // Each of the three result screens is checked only if its instance exists, and any one
        // that reports IsEnd orders EXIT.
        if( QuestResultDialogController.getInstance() != null && QuestResultDialogController.getInstance().IsEnd() ){
            OrderGameStep = eGSTEP.EXIT;
        }
        if( PvpResultDialogController.getInstance() != null && PvpResultDialogController.getInstance().IsEnd() ){
            OrderGameStep = eGSTEP.EXIT;
        }
        if( Pvp24QuestResultRoot.getInstance() != null && Pvp24QuestResultRoot.getInstance().IsEnd() ){
            OrderGameStep = eGSTEP.EXIT;
        }
    }
    
    void GstepExit(){
		// Adds quest checking for the current quest as an additive state, stops all audio and
		// finishes with END.
		SystemBase<BackGroundManager>.Instance.setActive( true );
		BackGroundFrame.additive_state = new LLState_QuestCheck( LocationEntityBase<Quest>.getInstance() );
		SystemBase<AudioManager2>.Instance.StopAll();
		OrderGameStep = eGSTEP.END;
    }
    
    void GstepEnd(){
    }

	void GstepReturnTitle(){
		// Works like GstepExit, but replaces the state with LLState_BootFrame instead of adding
		// quest checking.
		SystemBase<BackGroundManager>.Instance.setActive( true );
		BackGroundFrame.next_state = new LLState_BootFrame();
		SystemBase<AudioManager2>.Instance.StopAll();
		OrderGameStep = eGSTEP.END;
    }

    //======================================================
    //■■■メインステップ メインの進行に関わる処理フロー■■■//
    public eMSTEP MainStep{
        // The main step currently running; it changes only when MoveMainStep applies an order.
        get{
            return( mMainStep );
        }
    }
    public eMSTEP OrderMainStep{
        get{
            // The pending main step. Writing it only schedules the change, which MoveMainStep
            // applies on its next call, so if there are several writes before then, only the last
            // one is kept.
            return( mMainStepOrder );
        }
        set{
            mMainStepOrder = value;
        }
    }
    public float MainStepTime{
        // Seconds since the current main step was applied, capped by MoveMainStep.
        get{
            return( mMainStepTime );
        }
    }

    void MoveMainStep(){
        // A non-negative order is pending and becomes the current step once. The order is reset to
        // UNKNOWN, and the time and sub-step counter restart at 0. Then InitMainStep does the
        // entry work, and DoStepChangeCaller is called with mMainStepCaller and the new step.
        if( (int)mMainStepOrder >= 0 ){
            mMainStep = mMainStepOrder;
            mMainStepOrder = eMSTEP.UNKNOWN;
            mMainStepTime = 0.0f;
            mMainStepSub = 0;
            
            InitMainStep();
            this.DoStepChangeCaller( mMainStepCaller, this.mMainStep );
        }
        // The new step's handler runs in the same call as its entry work. UNKNOWN has no case, so
        // it falls through to the error log.
        switch( mMainStep ){
            case eMSTEP.SYNC:                   MstepSync();                    break;
            case eMSTEP.GAME_END:               MstepGameEnd();                 break;
            case eMSTEP.ONEMORE_DEMO_CHECK:     MstepOneMoreDemoCheck();        break;
            case eMSTEP.ONEMORE_DEMO_WAIT:      MstepOneMoreDemoWait();         break;
            case eMSTEP.PL_TURN:                MstepPlTurn();                  break;
            case eMSTEP.TUTORIAL_RESTART:       MstepTutorialRestart();         break;
            case eMSTEP.INPUT_WAIT:             MstepInputWait();               break;
            case eMSTEP.DEMO_WAIT:              MstepDemoWait();                break;
            case eMSTEP.COMMONACTION_DEMO_WAIT: MstepCommonActionDemoWait();    break;
            case eMSTEP.PL_ATTACK:              MstepPlAttack();                break;
            case eMSTEP.PL_ATTACK_END:          MstepPlAttackEnd();             break;
            case eMSTEP.GET_ITEM:               MstepGetItem();                 break;
            case eMSTEP.EM_ATTACK_PRE:          MstepPreEmAttack();             break;
            case eMSTEP.EM_ATTACK:              MstepEmAttack();                break;
            case eMSTEP.TURN_END:               MstepTurnEnd();                 break;
            default: Debug.LogError( "MoveMainStep : Unknown Step {0}", mMainStep );     break;
        }
        // Time is not counted while the step is UNKNOWN.
        if( mMainStep != eMSTEP.UNKNOWN ){
            mMainStepTime += Time.deltaTime;
            // The cap is one tenth of float.MaxValue (3.4028235e+38), which keeps the running time
            // finite.
            if( mMainStepTime > 3.4028235e+37f ){
                mMainStepTime = 3.4028235e+37f;
            }
        }
    }
}
