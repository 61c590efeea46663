/*
 * Builds and drives the battle's on-screen presentation: the timed, tap-skippable sequence that
 * introduces a rival, the telop (caption) and cut-in animations, the per-character HP gauges,
 * avatar icons and cut-in panels, and the checks that decide whether battle input is accepted.
 * Most telop methods share one path: pick a TelopDefines.Telop value, have mControllerTelop play
 * it, add a Timer component that runs the caller's action after mTurnWaitTime, and return an
 * AttackMenusetting_Getter naming the telop. Lookups of UI objects go through cached properties
 * for the QuestMainMenu root and its chara_offset node. Players are identified by their index in
 * the player list and enemies by their mCutinIndex, and both numbers become two-digit suffixes in
 * object paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DeviceKit;
using UnityEngine;

public partial class BattleSystem : SystemBase<BattleSystem>
{
    /// <summary>
    /// Coroutine that runs the rival entrance in fixed phases: VS info, enemy appearance with
    /// voice, an optional clear-condition panel, a demo camera with VS info, a camera reset, and
    /// finally a wave cut-in step. Each phase waits with the same loop, whose skip window comes
    /// from a Vector2 on mRA. The appearance voice reads EmList[0], so the enemy list must hold at
    /// least one entry by then.
    /// </summary>
    IEnumerator SceneRivalAppear()
    {
        // Shared by every wait loop below. countTime is reset to zero before each phase, and the
        // two bounds are reloaded from mRA each time.
        float countTime = 0f;
        float beginSkipTime = 0f;
        float limitTime = 1f;
        // Fixed waits are divided by PlayBoostRate, so a vs_on of 1.2 with a rate of 2 waits 0.6
        // seconds.
        yield return new WaitForSeconds(mRA.vs_on / PlayBoostRate);

        APEvent_QuestMainMenu.Event_PvpVsInfo();
        SystemBase<AudioManager2>.Instance.ReqSE("se_OneMore", null);

        //ここをタップでスキップ可能にすると軽減できる
        countTime = 0f;
        // For each phase, x is the time before which taps are ignored and y is the time at which
        // the phase ends on its own.
        beginSkipTime = mRA.telop_on.x;
        limitTime = mRA.telop_on.y;
        // Registers an empty tap handler for the phase so that taps only set isTapOn. The handler
        // is removed again by clearTapEvent after the loop.
        SystemBase<TapEventController>.Instance.setTapEvent(null);

        // Worked case with x = 0.5 and y = 2.0: frames up to 0.5 seconds ignore taps, a tap at 1.0
        // seconds ends the phase, and with no tap the loop exits on the first frame past 2.0
        // seconds. If x is not below y, the first frame past x is also past y, so the phase ends
        // without waiting for a tap.
        while(true)
        {
            // Waits one frame per pass. countTime grows by DeltaTime rather than by a fixed step.
            yield return new WaitForEndOfFrame();

            countTime += DeltaTime;
            if(countTime > beginSkipTime)
            {
                if(countTime > limitTime)
                {
                    break;
                }
                else
                {
                    if(SystemBase<TapEventController>.Instance.isTapOn == true)
                        break;
                }
            }
        }
        // Clears the flag so that the tap which ended this phase does not immediately end the next
        // phase, which checks the same isTapOn.
        SystemBase<TapEventController>.Instance.isTapOn = false;
        SystemBase<TapEventController>.Instance.clearTapEvent();
        // 敵が出てくる前にアウトアニメを流す
        SystemBase<PvpVsController>.Instance.ReqOutAnim();

        // 出てくるよ表示
        AttackMenusetting_Getter ams = APEvent_QuestMainMenu.Event_AppearEnemy();
        
        //ゲスト参戦音
        SystemBase<AudioManager2>.Instance.ReqVoice(
            AudioManager2.eSituation.appear_voice,
            SystemBase<BattleSystem>.Instance.EmList[0]);

        //ここをタップでスキップ可能にすると軽減できる
        countTime = 0f;
        // Second phase: the window for the enemy-appear display and the guest voice started just
        // above.
        beginSkipTime = mRA.leaderskill_set.x;
        limitTime = mRA.leaderskill_set.y;
        SystemBase<TapEventController>.Instance.setTapEvent(null);

        while(true)
        {
            yield return new WaitForEndOfFrame();

            countTime += DeltaTime;
            if(countTime > beginSkipTime)
            {
                if(countTime > limitTime)
                {
                    break;
                }
                else
                {
                    if(SystemBase<TapEventController>.Instance.isTapOn == true)
                        break;
                }
            }
        }
        SystemBase<TapEventController>.Instance.isTapOn = false;
        SystemBase<TapEventController>.Instance.clearTapEvent();

        // The clear-condition panel and its wait loop only run when AppearBossControl reports a
        // quest clear condition. Otherwise EndEnemyAppear0 is skipped here and the flow goes
        // straight to EndEnemyAppear1.
        if(SystemBase<AppearBossControl>.Instance.checkQuestClearCondition() == true)
        {
            SystemBase<AppearEnemyControl>.Instance.EndEnemyAppear0();
            ams = APEvent_QuestMainMenu.Event_QuestClearCondition();

            //ここをタップでスキップ可能にすると軽減できる
            countTime = 0f;
            // Third, optional phase, timed by nextcamera_set.
            beginSkipTime = mRA.nextcamera_set.x;
            limitTime = mRA.nextcamera_set.y;
            SystemBase<TapEventController>.Instance.setTapEvent(null);

            while(true)
            {
                yield return new WaitForEndOfFrame();

                countTime += DeltaTime;
                if(countTime > beginSkipTime)
                {
                    if(countTime > limitTime)
                    {
                        break;
                    }
                    else
                    {
                        if(SystemBase<TapEventController>.Instance.isTapOn == true)
                            break;
                    }
                }
            }
            SystemBase<TapEventController>.Instance.isTapOn = false;
            SystemBase<TapEventController>.Instance.clearTapEvent();
        }

        // カメラ切り替え
        SystemBase<AppearEnemyControl>.Instance.EndEnemyAppear1();
        // Receives the demo camera's duration from PlayDemoCamera. The sequence itself times this
        // part with vs_info and camera_revert.
        float CameraTime;
        // Starts the Start_03 demo camera for the VS info part. Its name is resolved through
        // DemoCamera.GetDemoCamName.
        SystemBase<BattleCameraSystem>.Instance.PlayDemoCamera(DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Start_03), out CameraTime);

        // VS間情報などの演出
        yield return new WaitForSeconds(mRA.vs_info/PlayBoostRate);

        //ここをタップでスキップ可能にすると軽減できる
        ams = APEvent_QuestMainMenu.Event_VSInfo();
        // Fourth phase: the VS info stays up for the camera_revert window before the view returns
        // to the UP camera.
        countTime = 0f;
        beginSkipTime = mRA.camera_revert.x;
        limitTime = mRA.camera_revert.y;
        SystemBase<TapEventController>.Instance.setTapEvent(null);

        while(true)
        {
            yield return new WaitForEndOfFrame();

            countTime += DeltaTime;
            if(countTime > beginSkipTime)
            {
                if(countTime > limitTime)
                {
                    break;
                }
                else
                {
                    if(SystemBase<TapEventController>.Instance.isTapOn == true)
                        break;
                }
            }
        }
        // The camera is switched back and the VS info is closed only after this phase ends,
        // whether it ended by tap or by timeout.
        SystemBase<TapEventController>.Instance.isTapOn = false;
        SystemBase<TapEventController>.Instance.clearTapEvent();

        //カメラを元に戻す
        SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);

        // VS 情報の終了
        SystemBase<AppearEnemyControl>.Instance.EndEnemyAppear2();

        //Wave Cutin表示
        //ここをタップでスキップ可能にすると軽減できる
        countTime = 0f;
        // Last phase, timed by wave_cutin and following EndEnemyAppear2.
        beginSkipTime = mRA.wave_cutin.x;
        limitTime = mRA.wave_cutin.y;
        SystemBase<TapEventController>.Instance.setTapEvent(null);

        while(true)
        {
            yield return new WaitForEndOfFrame();

            countTime += DeltaTime;
            if(countTime > beginSkipTime)
            {
                if(countTime > limitTime)
                {
                    break;
                }
                else
                {
                    if(SystemBase<TapEventController>.Instance.isTapOn == true)
                        break;
                }
            }
        }
        SystemBase<TapEventController>.Instance.isTapOn = false;
        SystemBase<TapEventController>.Instance.clearTapEvent();

        // Hands control back to the battle's step handling by requesting the WAVE_CUTIN step once
        // every phase has finished.
        OrderGameStep = eGSTEP.WAVE_CUTIN;

        yield break;
    }

    #region Telop

    /// <summary>
    /// Adds the ActionTelopDefault component that every telop wrapper below uses through
    /// mControllerTelop. Those wrappers depend on this having run first.
    /// </summary>
    public void CreateCtrlTelop()
    {
        // 生成
        mControllerTelop = this.gameObject.AddComponent<ActionTelopDefault>();
    }

    /// <summary>
    /// Returns the telop controller created by CreateCtrlTelop, or null if it has not been created
    /// yet.
    /// </summary>
    public IActionTelop getTelopInstance()
    {
        return mControllerTelop;
    }

    /// <summary>
    /// Plays the telop whose object name is the enum's text, then schedules the action. For
    /// Telop.NONE nothing plays, no timer is added, the action never runs, and null is returned, so
    /// callers must handle a null result.
    /// </summary>
    public AttackMenusetting_Getter CallTelop(IActionTelop telop, TelopDefines.Telop telopname,  System.Action action)
    {
        if(telopname != TelopDefines.Telop.NONE) 
        {
            telop.Play(telopname.ToString());
            // Each call adds a new Timer component to this GameObject, and that timer invokes the
            // action after mTurnWaitTime.
            this.gameObject.AddComponent<Timer>().WaitForCallback(mTurnWaitTime, action);
            // The returned name is the telop name put into the ActionTelopDefault.telop_style_name
            // format.
            return new AttackMenusetting_Getter(string.Format(ActionTelopDefault.telop_style_name, telopname.ToString()));
        }
        return null;
    }

    /// <summary>
    /// Like CallTelop, but it builds the telop name and type by formatting the enum text and calls
    /// ShortPlay. With the default "{0}" both equal the enum text, and a format such as "{0}_b"
    /// would turn Cutin_Player01 into "Cutin_Player01_b".
    /// </summary>
    public AttackMenusetting_Getter CallTelop2(IActionTelop telop, TelopDefines.Telop telopname,  System.Action action, string formatset = "{0}", string type="{0}")
    {
        if (telopname != TelopDefines.Telop.NONE)
        {
            string name = string.Format(formatset, telopname.ToString());
            string telop_type= string.Format(type, telopname.ToString());
            telop.ShortPlay(name, telop_type);
            this.gameObject.AddComponent<Timer>().WaitForCallback(mTurnWaitTime, action);
            // The style name is built from the formatted name, not the raw enum text as CallTelop
            // does.
            return new AttackMenusetting_Getter(string.Format(ActionTelopDefault.telop_style_name, name));
        }
        return null;
    }

    /// <summary>
    /// Same flow as CallTelop, but it plays through PlaytoOut. The cut-in wrappers use this one.
    /// </summary>
    public AttackMenusetting_Getter CallTelop3(IActionTelop telop, TelopDefines.Telop telopname, System.Action action)
    {
        if(telopname != TelopDefines.Telop.NONE)
        {
            telop.PlaytoOut(telopname.ToString());
            this.gameObject.AddComponent<Timer>().WaitForCallback(mTurnWaitTime, action);
            return new AttackMenusetting_Getter(string.Format(ActionTelopDefault.telop_style_name, telopname.ToString()));
        }
        return null;
    }

    /// <summary>
    /// Same flow as CallTelop, but it plays through NoTweenPlay. TelopPlayer and TelopGameEnemy use
    /// this one.
    /// </summary>
    public AttackMenusetting_Getter CallTelop_simple(IActionTelop telop, TelopDefines.Telop telopname, System.Action action)
    {
        if(telopname != TelopDefines.Telop.NONE)
        {
            telop.NoTweenPlay(telopname.ToString());
            this.gameObject.AddComponent<Timer>().WaitForCallback(mTurnWaitTime, action);
            return new AttackMenusetting_Getter(string.Format(ActionTelopDefault.telop_style_name, telopname.ToString()));
        }
        return null;
    }

    /// <summary>
    /// The wrappers below fix the telop value and the play style. Everything else, including the
    /// null result for NONE, comes from the shared CallTelop methods.
    /// </summary>
    public AttackMenusetting_Getter TelopGameStart(System.Action action)
    {
        return CallTelop(mControllerTelop, TelopDefines.Telop.GameStart, action);
    }

    public AttackMenusetting_Getter TelopPlayer(System.Action action)
    {
        return CallTelop_simple(mControllerTelop, TelopDefines.Telop.Player, action);
    }

    public AttackMenusetting_Getter TelopGameOver(System.Action action)
    {
        return CallTelop(mControllerTelop, TelopDefines.Telop.GameOver, action);
    }

    public AttackMenusetting_Getter TelopRetire(System.Action action)
    {
        return CallTelop(mControllerTelop, TelopDefines.Telop.Retire, action);
    }

    public AttackMenusetting_Getter TelopGameClear(System.Action action)
    {
        return CallTelop(mControllerTelop, TelopDefines.Telop.GameClear, action);
    }

    public AttackMenusetting_Getter TelopGameEnemy(System.Action action)
    {
        return CallTelop_simple(mControllerTelop, TelopDefines.Telop.Enemy, action);
    }

    // BOSS戦の場合はWarningの看板が入る
    public AttackMenusetting_Getter TelopBossWarning(System.Action action)
    {
        // アニメ再生
        SystemBase<AppearBossControl>.Instance.PlayWarning();
        // The boss, enemy and PvP panels below are played by their own controllers rather than
        // mControllerTelop. Each still schedules its action after mTurnWaitTime and returns a
        // fixed name.
        this.gameObject.AddComponent<Timer>().WaitForCallback(mTurnWaitTime, action);
        return new AttackMenusetting_Getter("Telop_BossWarning");
    }

    // BOSSが現れる！
    public AttackMenusetting_Getter TelopAppearBoss(System.Action action)
    {
        // アニメ再生
        SystemBase<AppearBossControl>.Instance.Play();
        this.gameObject.AddComponent<Timer>().WaitForCallback(mTurnWaitTime, action);
        return new AttackMenusetting_Getter("Telop_AppearBoss");
    }

    public AttackMenusetting_Getter TelopQuestClearCondition(System.Action action)
    {
        // アニメ再生
        SystemBase<AppearBossControl>.Instance.PlayCondition();
        this.gameObject.AddComponent<Timer>().WaitForCallback(mTurnWaitTime, action);
        return new AttackMenusetting_Getter("Telop_ClearCondition");
    }

    // 敵が出現！
    public AttackMenusetting_Getter TelopAppearEnemy(System.Action action)
    {
        // アニメ再生
        SystemBase<AppearEnemyControl>.Instance.Play();
        this.gameObject.AddComponent<Timer>().WaitForCallback(mTurnWaitTime, action);
        return new AttackMenusetting_Getter("Telop_AppearEnemy");
    }
    // 幻獣からの通り抜け用
    public AttackMenusetting_Getter TelopAppearBossEnemy(System.Action action)
    {
        // アニメ再生
        SystemBase<AppearEnemyControl>.Instance.PlayNear();
        this.gameObject.AddComponent<Timer>().WaitForCallback(mTurnWaitTime, action);
        return new AttackMenusetting_Getter("Telop_AppearBossEnemy");
    }

    public AttackMenusetting_Getter TelopPvpVsInfo(System.Action action)
    {
        // アニメ再生
        SystemBase<PvpVsController>.Instance.Play();
        this.gameObject.AddComponent<Timer>().WaitForCallback(mTurnWaitTime, action);
        return new AttackMenusetting_Getter("Telop_PvpVsInfo");
    }

    // VS間情報
    public AttackMenusetting_Getter TelopVSInfo(System.Action action)
    {
        // ゲームスタートのSEを鳴らす
        SystemBase<AudioManager2>.Instance.ReqSE("se_GameStart", null);
        // The game start sound effect is requested before the VSInfo telop plays.
        return CallTelop(mControllerTelop, TelopDefines.Telop.VSInfo, action);
    }

    #region Cutin

    // カットインにテロップ
    private TelopDefines.Telop GetCutinTerop(AppCharacter Chr)
    {
        // Player cut-in 1 is the fallback for any player that cannot be matched below.
        TelopDefines.Telop result = TelopDefines.Telop.Cutin_Player01;
        if(Chr.tag == "Enemys")
        {
            result = TelopDefines.Telop.Cutin_Enemy01;
            // Enemies are chosen by mCutinIndex. Values outside 1 to 4 keep Cutin_Enemy01.
            switch(Chr.mCutinIndex)
            {
            case 1:
                result = TelopDefines.Telop.Cutin_Enemy01;
                break;
            case 2:
                result = TelopDefines.Telop.Cutin_Enemy02;
                break;
            case 3:
                result = TelopDefines.Telop.Cutin_Enemy03;
                break;
            case 4:
                result = TelopDefines.Telop.Cutin_Enemy04;
                break;
            }
        }
        else
        {
            // idx ends as the last list position holding Chr, and null entries are skipped. If Chr
            // is not in mPlList1, idx stays 0 and Cutin_Player01 is used.
            int idx = 0;
            for(int i = 0; i < mPlList1.Count; i++)
            {
                AppCharacter chr = mPlList1[i];
                if(chr == null)
                    continue;
                if(Chr == chr)
                    idx = i;
            }

            // Position 2 in the list maps to Cutin_Player03. Positions from 4 upward have no case
            // and keep Cutin_Player01.
            switch(idx)
            {
            case 0:
                result = TelopDefines.Telop.Cutin_Player01;
                break;
            case 1:
                result = TelopDefines.Telop.Cutin_Player02;
                break;
            case 2:
                result = TelopDefines.Telop.Cutin_Player03;
                break;
            case 3:
                result = TelopDefines.Telop.Cutin_Player04;
                break;
            }
        }
        return result;
    }

    // カットイン
    public AttackMenusetting_Getter TelopCutIn(System.Action action, AppCharacter Chr)
    {
        // The character's own cut-in slot, chosen by GetCutinTerop, is played through CallTelop3.
        TelopDefines.Telop tt = GetCutinTerop(Chr);
        return CallTelop3(mControllerTelop, tt, action);
    }

    // 壁破壊カットイン
    public AttackMenusetting_Getter TelopWallActionCutIn(System.Action action, AppCharacter Chr)
    {
        // Uses the same slot as the skill cut-in, but with wall_type_name as both the name format
        // and the type format.
        TelopDefines.Telop tt = GetCutinTerop(Chr);
        return CallTelop2(mControllerTelop, tt, action, ActionTelopDefault.wall_type_name, ActionTelopDefault.wall_type_name);
    }

    // 死亡カットイン
    public AttackMenusetting_Getter TelopDeadCutIn(System.Action action, AppCharacter Chr)
    {
        // Uses the same slot, but with dead_type_name as both formats.
        TelopDefines.Telop tt = GetCutinTerop(Chr);
        return CallTelop2(mControllerTelop, tt, action, ActionTelopDefault.dead_type_name, ActionTelopDefault.dead_type_name);
    }
    // 死亡最後カットイン
    public AttackMenusetting_Getter TelopDeadCutInFinal(System.Action action, AppCharacter Chr)
    {
        // Before the shared final-death cut-in plays, its DeadFinalCutinControl is given the
        // character. If the object or the component is missing, the cut-in still plays without
        // that setup.
        GameObject go = mControllerTelop.Get(TelopDefines.Telop.Cutin_DeadFinal.ToString());
        if(go)
        {
            DeadFinalCutinControl dfcc = go.GetComponent<DeadFinalCutinControl>();
            if(dfcc)
            {
                dfcc.SetupCutin(Chr);
            }
        }
        return CallTelop3(mControllerTelop, TelopDefines.Telop.Cutin_DeadFinal, action);
    }
    // 死亡BOSS
    public AttackMenusetting_Getter TelopDeadCutInBoss(System.Action action, AppCharacter Chr)
    {
        // Same setup-then-play order as the final-death cut-in, applied to the boss death cut-in
        // object.
        GameObject go = mControllerTelop.Get(TelopDefines.Telop.Cutin_DeadBoss.ToString());
        if(go)
        {
            DeadBossCutinControl dbcc = go.GetComponent<DeadBossCutinControl>();
            if(dbcc)
            {
                dbcc.SetupCutin(Chr);
            }
        }
        return CallTelop3(mControllerTelop, TelopDefines.Telop.Cutin_DeadBoss, action);
    }

    #endregion

    public AttackMenusetting_Getter TelopWaveCutIn(System.Action action)
    {
        // The wave telop that the wave cut-in step requested at the end of SceneRivalAppear can
        // use.
        return CallTelop(mControllerTelop, TelopDefines.Telop.Wave, action);
    }

    //ワンモアカットイン(演出)
    public AttackMenusetting_Getter TelopOnemoreCutIn(System.Action action)
    {
        // Plays the Onemore telop with the PlaytoOut style.
        return CallTelop3(mControllerTelop, TelopDefines.Telop.Onemore, action);
    }

    #endregion

    #region Init

    /// <summary>
    /// Finds QuestMainMenu by name on first use and caches it. Unity's null comparison also treats
    /// a destroyed object as null, so a destroyed menu is searched for again.
    /// </summary>
    public GameObject getQuestMainMenu
    {
        get
        {
            if(mQuestMainMenu == null)
            {
                mQuestMainMenu = GameObject.Find("QuestMainMenu");
            }

            return mQuestMainMenu;
        }
    }
    
    /// <summary>
    /// Resolves chara_offset under the menu. The result is cached only when it is found, so a
    /// missing node is searched for again on every access and null is returned.
    /// </summary>
    public GameObject getBattleUICharaOffset
    {
        get
        {
            if(mBattleUICharaOffset == null)
            {
                GameObject parent = getQuestMainMenu;
                if(parent)
                {
                    Transform offsettrans = parent.transform.Find("UILayer/Panel/BattleUI/chara_offset");
                    if(offsettrans)
                        mBattleUICharaOffset = offsettrans.gameObject;
                }
                else
                {
                    Debug.LogError("IsPushChrIconButton : parent is null");
                }
            }
            return mBattleUICharaOffset;
        }
    }

    /// <summary>
    /// Returns the child at the given path below parent, or null when no child exists at that path.
    /// </summary>
    protected GameObject findGameObject(GameObject parent, string path)
    {
        Transform trans = parent.transform.Find(path);
        GameObject result = null;
        if(trans != null)
        {
            result = trans.gameObject;
        }
        return result;
    }

    /// <summary>
    /// Raises the UIStatusArea camera's depth to 100 when flag is true and lowers it to 30
    /// otherwise. A camera with greater depth draws after, and so over, lower ones. The call does
    /// nothing if the menu, the child or the Camera is absent.
    /// </summary>
    private void setFrontUIStatusArea(bool flag)
    {
        if(getQuestMainMenu)
        {
            Transform UIStatusCameraTransform = getQuestMainMenu.transform.Find("UIStatusArea/Camera");
            if(UIStatusCameraTransform)
            {
                Camera ucamera = UIStatusCameraTransform.GetComponent<Camera>();
                if(ucamera)
                {
                    ucamera.depth = flag ? 100 : 30;
                }
            }
        }
    }

    // 各ゲージの設定
    public void SetupGaugeSet()
    {
        // Template gauges are looked up under UIStatusArea. Every player gets a gauge, an icon and
        // skill, wall and death cut-ins. Enemies get a gauge, and only bosses also get the enemy
        // skill and wall cut-ins.
        GameObject statusimg_area = GameObject.Find("UIStatusArea");

        //全員
        foreach(AppCharacter chr in mPlList1)
        {
            SetStatus(statusimg_area, chr, "Panel/Gaugebox/HealthGaugePlayer");
            SetBattleIcon(chr);         //アパター表示
            SetSPSkillCutin(chr);       //preでスキルカットイン処理
            SetWallActionCutin(chr);    //preで壁破壊カットイン処理
            SetDeadCutin(chr);          //preで死亡カットイン処理
        }
        foreach(AppCharacter chr in mEmList)
        {
            SetStatus(statusimg_area, chr, "Panel/Gaugebox/HealthGaugeEnemy");
            if(chr.IsBoss)
            {
                SetSPSkillCutinEnemy(chr);
                SetWallActionCutinEnemy(chr);
            }
        }
    }

    /// <summary>
    /// ステータス処理
    /// </summary>
    private void SetStatus(GameObject parent_origin, AppCharacter chr, string gage_asset)
    {
        // A missing template is logged and that character gets no gauge. The other characters are
        // still processed by the caller.
        Transform origin = parent_origin.transform.Find(gage_asset);
        if(origin == null)
        {
            Debug.LogError("SetEnemyStatus: origin not found {0}", gage_asset);
            return;
        }
        // The clone is created under the same parent as the template and named "mini_status@"
        // followed by the character's object name.
        Transform parent = origin.parent;

        // ステータス(HPゲージ)表示
        GameObject status_obj =
            FactoryPrefab.Create(origin.gameObject,
                                 parent,
                                 string.Format("{0}@{1}", StatusController.GaugeType.mini_status, chr.gameObject.name),
                                 true);
        // Stored on the character so that SetCameraDistToMiniStatus can later reach its
        // MiniStatusControll.
        chr.MiniStatusPrefab = status_obj;

        // キャラからの相対座標をつける
        Func<Camera> get_camera = delegate() {
            // The camera is passed as a function rather than a fixed Camera, which leaves the
            // choice of camera to the moment the component calls it.
            return SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
        };
        // Keeps the gauge at the character's screen position, 3.5 units above it, with no camera
        // offset, and starts its in-action.
        status_obj.AddComponent<ACIWorldToScreen>()
            .setTargetObject(chr.gameObject)
            .setTargetCamera(get_camera)
            .setOffsetPosition_3D(new Vector3(0f,3.5f,0f))
            .setCamOffset(new Vector3(0,0,0))
            .toActionOfIn();

        // ゲージをアタッチ
        chr.gameObject.GetComponent<StatusController>().AttachGauge(StatusController.GaugeType.mini_status,
                                                                    status_obj);
    }

    //==================================================
    //アバター

    // BattleIcon表示
    private void SetBattleIcon(AppCharacter chara)
    {
        // Avatar buttons live under chara_offset and are named by list position.
        GameObject parent = getBattleUICharaOffset;
        
        if(parent == null)
        {
            Debug.LogError("SetBattleIcon : chara_offset is null");
            return;
        }

        // The button for list position i is "PlButton" plus i + 1 in two digits, so position 0
        // uses PlButton01.
        for(int i = 0; i < BattleSystem.Instance.PlList1.Count; i++)
        {
            AppCharacter loop_chara = BattleSystem.Instance.PlList1[i];
            if(loop_chara == null)
                continue;
            
            if(loop_chara == chara)
            {
                string name = string.Format("PlButton{0:00}", i+1);
                Transform trans = parent.transform.Find(name);
                if(trans)
                {
                    if(trans.gameObject)
                    {
                        // A button without ChrIconControl stops the whole call after logging.
                        // Otherwise the icon starts loading this character.
                        ChrIconControl icon_ctrl = (ChrIconControl)trans.gameObject.GetComponent("ChrIconControl");
                        if(icon_ctrl == null)
                        {
                            Debug.LogError("SetBattleIcon : script is null");
                            return;
                        }
                        icon_ctrl.StartLoad(chara);
                    }
                }
            }
        }
    }

    // カットイン
    public GameObject GetCutinParent(AppCharacter chara, ChrDefine.eCutinType type)
    {
        // Resolves the panel that hosts a character's cut-in under UILayer/Panel/Telop/Cutin. It
        // returns null, with a log entry, when the menu or the Cutin node is missing.
        GameObject parent = getQuestMainMenu;
        if(parent == null)
        {
            Debug.LogError("SetSPSkillCutin : parent is null");
            return null;
        }

        GameObject telop = findGameObject(parent, "UILayer/Panel/Telop/Cutin");
        if(telop == null)
        {
            Debug.LogError("GetCutinParent : Cutin is null");
            return null;
        }

        // Enemy panels exist only for SPSkill and WallAction. Any other type, including Dead,
        // returns null for an enemy.
        if(chara.tag == "Enemys")
        {
            string name = string.Empty;
            
            switch(type)
            {
            case ChrDefine.eCutinType.SPSkill:
                name = "SkillCutin/Cutin_Enemy";
                break;
            case ChrDefine.eCutinType.WallAction:
                name = "WallActionCutin/Wall_Cutin_Enemy";
                break;
            default:
                return null;
            }
            // The enemy's mCutinIndex becomes a two-digit suffix: SPSkill with index 3 gives
            // "SkillCutin/Cutin_Enemy03".
            name = string.Format(name + "{0:00}", chara.mCutinIndex);
            
            Transform trans = telop.transform.Find(name);
            if(trans)
            {
                return trans.gameObject;
            }
        }
        else
        {
            for(int i = 0; i < BattleSystem.Instance.PlList1.Count; i++)
            {
                AppCharacter loop_chara = BattleSystem.Instance.PlList1[i];
                if(loop_chara == null)
                    continue;
                
                if(loop_chara == chara)
                {
                    // For players, a type outside the switch keeps this starting path, which is
                    // the wall path for every type except SPSkill.
                    string name = type == ChrDefine.eCutinType.SPSkill ? "SkillCutin/Cutin_Player" : "WallActionCutin/Wall_Cutin_Player";
                        switch(type)
                        {
                        case ChrDefine.eCutinType.SPSkill:
                            name = "SkillCutin/Cutin_Player";
                            break;
                        case ChrDefine.eCutinType.WallAction:
                            name = "WallActionCutin/Wall_Cutin_Player";
                            break;
                        // Dead and Dead_Final resolve to the same death panel path.
                        case ChrDefine.eCutinType.Dead:
                            name = "DeadCutin/Dead_Cutin_Player";
                            break;
                        case ChrDefine.eCutinType.Dead_Final:
                            name = "DeadCutin/Dead_Cutin_Player";
                            break;
                        }
                    // The suffix is the list position plus one, so a player at position 1 with
                    // type Dead gives "DeadCutin/Dead_Cutin_Player02".
                    name = string.Format(name + "{0:00}", i+1);
                    
                    Transform trans = telop.transform.Find(name);
                    if(trans)
                    {
                        return trans.gameObject;
                    }
                }
            }
        }

        // Also reached when the player is not in the list or the resolved path does not exist.
        return null;
    }

    // 派生したコントロールスクリプトを取得する
    protected T findCutinControl<T>(AppCharacter chara, ChrDefine.eCutinType skilltype)
        where T : UnityEngine.Component
    {
        // Returns the T component on the character's cut-in panel. Only a missing component is
        // logged, and a missing panel returns null silently.
        GameObject translate_obj = GetCutinParent(chara, skilltype);
        if(translate_obj == null)
            return null;

        T result = translate_obj.GetComponent<T>();
        if(result == null)
        {
            Debug.LogError("script is null");
            return null;
        }
        return result;
    }

    //スキルカットイン
    private void SetSPSkillCutin(AppCharacter chara)
    {
        // Each Set method below loads the character into its panel controller with StartLoad, and
        // each Destroy method calls DestroyChild on that controller. Both do nothing when the
        // panel or the controller cannot be found.
        CharaCutinControl control = findCutinControl<CharaCutinControl>(chara, ChrDefine.eCutinType.SPSkill);
        if(control)
        {
            control.StartLoad(chara);
        }
    }

    private void DestroySPSkillCutin(AppCharacter chara)
    {
        CharaCutinControl control = findCutinControl<CharaCutinControl>(chara, ChrDefine.eCutinType.SPSkill);
        if(control)
        {
            control.DestroyChild();
        }
    }

    //壁破壊カットイン
    private void SetWallActionCutin(AppCharacter chara)
    {
        WallActionCutinControl control = findCutinControl<WallActionCutinControl>(chara, ChrDefine.eCutinType.WallAction);
        if(control)
        {
            control.StartLoad(chara);
        }
    }

    private void DestroyWallActionCutin(AppCharacter chara)
    {
        WallActionCutinControl control = findCutinControl<WallActionCutinControl>(chara, ChrDefine.eCutinType.WallAction);
        if(control)
        {
            control.DestroyChild();
        }
    }

    // 死亡カットイン
    private void SetDeadCutin(AppCharacter chara)
    {
        // Enemies never reach a death panel here, because GetCutinParent returns null for them
        // with this type.
        DeadCutinControl control = findCutinControl<DeadCutinControl>(chara, ChrDefine.eCutinType.Dead);
        if(control)
        {
            control.StartLoad(chara);
        }
    }

    private void DestroyDeadCutin(AppCharacter chara)
    {
        DeadCutinControl control = findCutinControl<DeadCutinControl>(chara, ChrDefine.eCutinType.Dead);
        if(control)
        {
            control.DestroyChild();
        }
    }

    // 幻獣スキルカットイン
    private void SetSPSkillCutinEnemy(AppCharacter chara)
    {
        // The enemy variants only act on characters tagged "Enemys" and use the enemy controller
        // types with StartLoadEnemy.
        if(chara.tag != "Enemys")
            return;

        EnemyCutinControl control = findCutinControl<EnemyCutinControl>(chara, ChrDefine.eCutinType.SPSkill);
        if(control)
        {
            control.StartLoadEnemy(chara);
        }
    }

    private void DestroySPSkillCutinEnemy(AppCharacter chara)
    {
        if(chara.tag != "Enemys")
            return;

        EnemyCutinControl control = findCutinControl<EnemyCutinControl>(chara, ChrDefine.eCutinType.SPSkill);
        if(control)
        {
            control.DestroyChild();
        }
    }

    // 幻獣壁破壊カットイン
    private void SetWallActionCutinEnemy(AppCharacter chara)
    {
        if(chara.tag != "Enemys")
            return;

        WallActionCutinEnemyControl control = findCutinControl<WallActionCutinEnemyControl>(chara, ChrDefine.eCutinType.WallAction);
        if(control)
        {
            control.StartLoadEnemy(chara);
        }
    }

    private void DestroyWallActionCutinEnemy(AppCharacter chara)
    {
        if(chara.tag != "Enemys")
            return;

        WallActionCutinEnemyControl control = findCutinControl<WallActionCutinEnemyControl>(chara, ChrDefine.eCutinType.WallAction);
        if(control)
        {
            control.DestroyChild();
        }
    }

    #endregion Init

    #region 表示限定用

    // 押してよい判定
    public bool IsPushButtonOK()
    {
        //タッチ可能状態の取得//
        bool mFlg = true;

        //入力受付中でない時はタッチ不可
        if(mMainStep != eMSTEP.INPUT_WAIT)
        {
            // Every check below can only clear the flag, so input is accepted only if all of them
            // pass. The first check requires the main step to be INPUT_WAIT.
            mFlg = false;
        }

        //入力中の場合はタッチ不可
        if(mIsTouchStart)
        {
            mFlg = false;
        }

        //ポーズ中の場合はタッチ不可
        if(IsPause)
        {
            mFlg = false;
        }

        //被ダメージ中と死亡中の敵がいるときもタッチ不可
        foreach(AppCharacter cEm in mEmList) 
        {
            // A single active enemy in the DAMAGE_HIGH_BUTT or DEAD animation blocks input. Null
            // and inactive enemies are ignored.
            if(cEm		== null)		{ continue; }
            if(cEm.isActive() == false)	{ continue; }
            if(cEm.CurrentAnim.getAnimNo() == AnimBase.eANIMNO.DAMAGE_HIGH_BUTT ||
               cEm.CurrentAnim.getAnimNo() == AnimBase.eANIMNO.DEAD)
            {
                mFlg = false;
                break;
            }
        }

        //全ての敵が死んだらボタンを押せないようにする
        bool bAllEnemyDead = true;
        // Null entries are skipped. An empty enemy list, or one holding only nulls, leaves
        // bAllEnemyDead true and so blocks input.
        foreach(AppCharacter cEm in mEmList) 
        {
            if(cEm	== null)		{ continue; }
            if(cEm.isDead() == false)
            {
                bAllEnemyDead = false;
                break;
            }
        }
        if(bAllEnemyDead == true)
        {
            mFlg = false;
        }

        //マルチプレイで自分のターンでなければボタンを押せないようにする
        if(( LocationEntityBase<Quest>.getInstance().matchingflg ) &&
           ( SystemBase<WSCoopBattle>.Instance.mIsMyTurn == false ))
        {
            // In a matched game, input is also blocked while it is not this client's turn in
            // WSCoopBattle.
            mFlg = false;
        }

        //初回ストーリーでチュートリアルのセリフ待ちの場合は操作不可
        if( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() && 
            SystemBase<TutorialFrameController>.Instance.gameObject.activeSelf)
        {
            // On the first tutorial stage, input is also blocked while the tutorial frame is
            // active.
            mFlg = false;
        }

        return mFlg;
    }

    // 押されているかどうか
    public bool IsTouchStart()
    {
        return mIsTouchStart;
    }

    // アバターが押されているか検知
    public bool IsPushChrIconButton(AppCharacter SkipChr = null)
    {
        // Reports whether any player's avatar icon is pressed. It returns false when chara_offset
        // cannot be found.
        GameObject parent = getBattleUICharaOffset;
        
        if(parent == null)
        {
            return false;
        }

        bool result = false;        
        foreach(AppCharacter chr in mPlList1)
        {
			// Icons are found by the character's name. The icon whose Chr equals SkipChr is
			// ignored, so with the default null, icons without a character are ignored.
			ChrIconControl ctrl = getIconControl(chr.name);
			if(ctrl)
			{
				if(ctrl.Chr == SkipChr)
					continue;

				if(ctrl.IsPressed == true)
				{
					result = true;
					break;
				}
			}
        }

        return result;
    }

    // BattleUI情報更新
    public void ChrIconDamageDraw(AppCharacter Chr)
    {
        // Plays the damage reaction on every player icon whose Chr is the damaged character.
        // Nothing happens if chara_offset is missing.
        GameObject parent = getBattleUICharaOffset;
        
        if(parent == null)
        {
            return;
        }

        foreach(AppCharacter chr in mPlList1)
        {
			ChrIconControl ctrl = getIconControl(chr.name);
			if(ctrl && ctrl.Chr == Chr)
			{
				ctrl.ReceiveDamage();
			}
        }
    }

    // ミニステータスのカメラのからの距離を近い順の番号を設定する
    public void SetCameraDistToMiniStatus()
    {
        Func<Camera> get_camera = delegate() {
            return SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
        };
        // The current battle camera is fetched once for this pass. Without a camera nothing is
        // updated.
        Camera cam = get_camera();
        if(cam == null)
            return;

        Vector3 CameraPos = cam.transform.position;
        int near_num = 0;
        
        foreach(AppCharacter chr in PlList1)
        {
            // Each character's rank is written into its gauge's MiniStatusControll. Characters
            // without a gauge are skipped, but their rank is still computed.
            near_num = GetNearNumberToCamera(CameraPos, chr);
            if(chr.MiniStatusPrefab &&
               chr.MiniStatusPrefab.gameObject)
            {
                chr.MiniStatusPrefab.gameObject.GetComponent<MiniStatusControll>().mCameraNearNum = near_num;
            }
        }
        foreach(AppCharacter chr in EmList)
        {
            near_num = GetNearNumberToCamera(CameraPos, chr);
            if(chr.MiniStatusPrefab &&
               chr.MiniStatusPrefab.gameObject)
            {
                chr.MiniStatusPrefab.gameObject.GetComponent<MiniStatusControll>().mCameraNearNum = near_num;
            }
        }
    }

    /// <summary>
    /// The rank is the number of other characters, across both lists, that are strictly closer to
    /// the camera. Distances of 5 for this character against 3, 7 and 4 for the others give 2. A
    /// dead character always gets 0.
    /// </summary>
    private int GetNearNumberToCamera(Vector3 CameraPos, AppCharacter chr)
    {
        if(chr.isDead())
            return 0;
        
        int result = 0;
        for(int loop = 0; loop < PlList1.Count; loop++)
        {
            if(chr == PlList1[loop])
                continue;

            float d1 = Vector3.Distance(CameraPos, chr.transform.position);
            float d2 = Vector3.Distance(CameraPos, PlList1[loop].transform.position);

            // Only a strictly greater distance counts, so characters at equal distance are not
            // counted against each other and can share the same rank.
            if(d1 > d2)
                result += 1;
        }

        for(int loop = 0; loop < EmList.Count; loop++)
        {
            if(chr == EmList[loop])
                continue;
            
            float d1 = Vector3.Distance(CameraPos, chr.transform.position);
            float d2 = Vector3.Distance(CameraPos, EmList[loop].transform.position);
            
            if(d1 > d2)
                result += 1;
        }
        return result;
    }

    #endregion
}
