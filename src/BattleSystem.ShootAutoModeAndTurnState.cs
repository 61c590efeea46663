/*
 * Handles the player's shot launch, the auto-mode logic that picks a shot or skill, and the turn
 * and combo bookkeeping over the player, enemy, support and gimmick lists. A drag release goes to
 * SetShootParam, and a forced shot goes to CurrentChrForceShoot. Both close open dialogs, rotate
 * the direction if the lead character is confused, hand it to mPlChr1_Ctrl, report it to the coop
 * server when matching, and end by setting OrderMainStep to PL_ATTACK. AutoModeProc and
 * AutoModeSkillProc share mAutoModeBeginTimer and the mAutoShotDir plan, and the timed auto shot
 * reuses SetShootParam. SetNextCurrentPl rotates the lead through mAlivePlList1, which
 * UpdateAlivePlList rebuilds from mPlList1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class BattleSystem : SystemBase<BattleSystem>
{
    /// <summary>
    /// Either cancels the aim or launches the lead character. A release inside the cancel circle
    /// counts as a cancel. In that case the character returns to its stance and the top camera
    /// comes back, and OrderMainStep is left alone so aiming can go on. Otherwise the character is
    /// launched along dir. Only orgvec's length is used: it becomes the second argument of the
    /// character's SetShootParam. AutoModeProc passes mAutoShotDir for both arguments.
    /// </summary>
    private void SetShootParam(Vector3 dir,Vector3 orgvec)
    {
        // Clears the touch-start and flick sound flags for both outcomes, so the next drag begins
        // from a reset state.
        mIsTouchStart = false;
        mIsFlickSE = false;
        if (CameraLockMode)
        {
            // クイックモード時はキャンセルゾーン消す
            CancelCircleControl.getInstance().clearCancelCircle();
        }

        // The navi line and every battle dialog close before the cancel check, so even a cancelled
        // shot leaves no dialog open.
        NaviLineSetActive(false);
        SkillDialogController.closeWindow();
        SystemBase<StatusCheckDialogController>.Instance.closeWindow();
        SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();
        BattleMenuDialogController.CloseWindowNoSE();
        BattleOptionDialogController.CloseWindowNoSave();

        //フキダシ画像停止
        DialogController.setActive(false, false);

        // IsCancelCircle returns false while auto mode is on, so an automated shot always takes
        // the launch branch.
        if (IsCancelCircle())
        {
            // キャンセルゾーンに入っていたらキャンセル扱い

            // 先頭キャラの構え直しアニメーションにする
            mPlChr1_Ctrl.animReq(AnimBase.eANIMNO.KAMAE, 0.0f, false);

            //---
            if (AttackOrderListController.Instance != null)
            {
                // On cancel, the attack order list animates back in because the same character
                // will aim again.
                AttackOrderListController.Instance.ReqInAnim();
            }

            // 上からの見下ろしカメラ
            BattleCameraSystem.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP,null,null);

            // Stops the looping sound effect that was running while aiming.
            SystemBase<AudioManager2>.Instance.StopSELoop();
        }
        else
        {
            if (AttackOrderListController.Instance != null)
            {
                // On launch, the attack order list animates out before the shot plays.
                AttackOrderListController.Instance.ReqOutAnim();
            }

            // キャラ吹き出しを消す
            if (mPlMarker != null)
            {
                // The bool conversion uses Unity's object test, which is false for a destroyed
                // GameObject, so an already removed marker is not destroyed again.
                if ((bool)mPlMarker.gameObject)
                {
                    GameObject.Destroy(mPlMarker.gameObject);
                }
            }

            // ボイス再生
            SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.shot_voice, TurnStartChr);


            //混乱の場合は角度補正をかける
            checkConfusionState(ref dir, mPlChr1_Ctrl);

            // 撃ち出す方向をキャラにセット
            mPlChr1_Ctrl.SetShootParam(dir, orgvec.magnitude);

            ClearRegeneFlag();

            // セーブデータから退避ではデータが古くなるので
            // 退避レベル２の場合はゲーム開始の退避は行わない
            // 直前で攻撃した内容を、このタイミングで退避する
            saveTactics();

            // オンラインならサーバにレポート
            if ( LocationEntityBase<Quest>.getInstance().matchingflg )
            {
                // endInput is called for every matched battle, but the launch is sent only on this
                // client's own turn. The log and the send use the same clamped, post-confusion
                // direction.
                WSCoopBattle.Instance.endInput();
                if (WSCoopBattle.Instance.mIsMyTurn)
                {
                    // 自分のターンでshoot/penetrateが送信される
                    Debug.Log("==================================== send dir:{0}", ClampDirAng(dir));
                    WSCoopBattle.Instance.sendLaunch(ClampDirAng(dir));

                }
            }


            // 打ち出しカメラへ切り替え
            BattleCameraSystem.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE, mPlChr1, null);

            // Setting the step last starts the attack phase only after the direction, the server
            // report and the camera are in place.
            OrderMainStep = eMSTEP.PL_ATTACK;
        }
    }


    /// <summary>
    /// Fires the lead character along its current facing with no cancel check. It passes -1 instead
    /// of a drag length as the second shot argument. Unlike SetShootParam, it always stops the
    /// looping sound effect, and it does not save tactics or switch the camera.
    /// </summary>
    public void CurrentChrForceShoot()
    {
        mIsTouchStart = false;
        mIsFlickSE = false;
        if (CameraLockMode)
        {
            // クイックモード時はキャンセルゾーン消す
            CancelCircleControl.getInstance().clearCancelCircle();
        }

        NaviLineSetActive(false);
        SkillDialogController.closeWindow();
        SystemBase<StatusCheckDialogController>.Instance.closeWindow();
        SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();
        BattleMenuDialogController.CloseWindowNoSE();
        BattleOptionDialogController.CloseWindowNoSave();

        //フキダシ画像停止
        DialogController.setActive(false, false);


        // ボイス停止
        SystemBase<AudioManager2>.Instance.StopSELoop();

        if (AttackOrderListController.Instance != null)
        {
            AttackOrderListController.Instance.ReqOutAnim();
        }

        // キャラ吹き出しを消す
        if (mPlMarker != null)
        {
            if ((bool)mPlMarker.gameObject)
            {
                GameObject.Destroy(mPlMarker.gameObject);
            }
        }

        //現在の方向を撃ち出す
        Vector3 shootdir = mPlChr1_Ctrl.GetDir();

        //混乱の場合は角度補正をかける
        checkConfusionState(ref shootdir, mPlChr1_Ctrl);

        // 撃ち出す方向をキャラにセット
        mPlChr1_Ctrl.SetShootParam(shootdir, -1.0f);

        ClearRegeneFlag();

        // オンラインならサーバにレポート
        if (LocationEntityBase<Quest>.getInstance().matchingflg)
        {
            WSCoopBattle.Instance.endInput();
            if (WSCoopBattle.Instance.mIsMyTurn)
            {
                // 自分のターンでshoot/penetrateが送信される
                WSCoopBattle.Instance.sendLaunch(ClampDirAng(mPlChr1_Ctrl.GetDir()));
            }
        }

        OrderMainStep = eMSTEP.PL_ATTACK;
    }


    //混乱中かどうかチェックして角度補正をかける
    private void checkConfusionState(ref Vector3 dir, AppCharacter chr)
    {
        // 混乱していたらランダムで８方向に角度補正をかける
        if (Utility.tstFLAG(chr.mStateF, ChrDefine.STATEF.CONFUSION))
        {
            // Seeds Unity's global random generator from ShootRandomSeed and stores the next draw
            // back into it, so the sequence of confusion angles follows from the stored seed.
            // Range with int bounds excludes the upper bound, which gives 0 to 78.
            UnityEngine.Random.seed = ShootRandomSeed;
            ShootRandomSeed = UnityEngine.Random.Range(0, 79); // 0～78
            // The draw picks one of eight 45-degree steps. For example, 78 % 8 = 6 gives 270
            // degrees, and any multiple of 8 gives 0, which leaves the direction unchanged.
            float angle = ((ShootRandomSeed % 8) * 45.0f);
            // Rotates around the world up axis, so only the horizontal heading changes.
            dir = Quaternion.AngleAxis(angle, Vector3.up) * dir;

            // 混乱エフェクト消去
            ClearConfuseEft();
        }
    }


    // オートモード時は次のキャラ位置に持っていく
    private void CalcInputBufferDir(ref Vector3 dir)
    {
        // Replaces dir with the third queued input only when at least three are queued. With two
        // or fewer entries, dir is left as it was.
        if (mInputQueueList.Count > 2)
        {
            dir = mInputQueueList[2];
        }
    }

    /// <summary>
    /// Runs the auto-mode state machine using mbAutoMode and the previous call's value in
    /// mbOldAutoMode. On the first call after auto turns on, it builds a plan. The plan is a skill
    /// of another player, or the turn starter's own skill attack, or a plain AI shot. It then
    /// confirms the skill or waits AUTOMODE_START_TIME of accumulated deltaTime before shooting.
    /// Early returns skip the final copy into mbOldAutoMode, which is how the next call is made to
    /// plan again.
    /// </summary>
    private void AutoModeProc()
    {
        //オートモードのする処理しない処理はここに書く
        if (mbAutoMode)
        {
            //初回突入
            if (!mbOldAutoMode)
            {
                // Set once any candidate yields a skill action. It stops both the teammate search
                // and the turn-starter check.
                bool skillSetup = false;

                //スキル発動チェック
                mAutoSkillSetup = false;
                // Skill planning happens only when mTacticsType is 0. Any other tactics type goes
                // straight to the plain AI shot.
                if (mTacticsType == 0)//バランスのみ
                {
                    //プレイヤースキル発動チェック
                    foreach (AppCharacter plchara in AlivePlList1)
                    {
                        // 死んでたらとばす
                        if (plchara.isDead(false))
                        {
                            continue;
                        }

                        // 今撃ってるキャラだったら飛ばす
                        if (plchara.Equals(TurnStartChr))
                        {
                            continue;
                        }

                        // SP発動不可状態なら発動しない
                        if (!plchara.IsSPSkillOK())
                        {
                            continue;
                        }

                        // 1戦闘1回を過ぎていたらぬける
                        if (plchara.mIsSkillUsed)
                        {
                            continue;
                        }

                        // Overwrites the character's AI type before EnemyAIProc, so the shared AI
                        // routine evaluates this character as a player skill user.
                        plchara.mAIType = ChrDefine.eEnemyAIType.Player_AI_skill;
                        AITarget aiTarget;
                        eEnemyAction plAction = EnemyAIProc(plchara, out aiTarget);
                        if (plAction == eEnemyAction.INVALID)
                        {
                            // An INVALID result turns auto mode off and unchecks the auto_button
                            // toggle. It returns before mbOldAutoMode is updated. If BattleUI is
                            // missing, only the flag is cleared.
                            Debug.LogError("{0}, オートモード動作エラー, オートモードを解除します.", plchara.name);
                            mbAutoMode = false;

                            //オートモードチェックをoffにする
                            GameObject battleMainMenu = GameObject.Find("QuestMainMenu");
                            Transform battleUiPanel = battleMainMenu.transform.Find("UILayer/Panel/BattleUI");
                            if (battleUiPanel == null)
                            {
                                return;
                            }
                            GameObject objectbattleuiObj = battleUiPanel.gameObject;
                            Transform autoButton = objectbattleuiObj.gameObject.transform.Find("auto_button");
                            if (autoButton != null)
                            {
                                UIToggle toggle = autoButton.GetComponent<UIToggle>();
                                toggle.value = false;
                            }

                            return;
                        }

                        // スキル発動予定に計算できたらしゅぱーとぶっとび
                        switch (plAction)
                        {
                            // Only these six actions count as a planned skill. Any other result
                            // leaves skillSetup false, and the loop tries the next teammate.
                            case eEnemyAction.SkillUseBuildUp:
                            case eEnemyAction.SkillUseBuildUp_Wait:
                            case eEnemyAction.SkillUseAtkArea:
                            case eEnemyAction.SkillUseAtk:
                            case eEnemyAction.SkillUseAreaBuildUp:
                            case eEnemyAction.SkillUseAreaBuildUp_Wait:
                                mAutoSkillSetup = true;
                                if (aiTarget != null)
                                {
                                    // With no target, mAutoShotDir keeps its previous value, which
                                    // is Vector3.zero after auto mode was off.
                                    mAutoShotDir = aiTarget.shotdir;
                                }
                                mAutoSkillChr = plchara;
                                skillSetup = true;
                                break;
                        }
                        if (skillSetup)
                        {
                            // Leaves the foreach after the first teammate with a skill, so at most
                            // one skill is planned per entry.
                            break;
                        }
                    }
                }
                //ターンスタートプレイヤーSPスキル攻撃
                if (mTacticsType == 0 && !skillSetup && TurnStartChr.IsSPSkillOK() && !TurnStartChr.mIsSkillUsed)
                {
                    // Runs only if no teammate skill was planned and the turn starter can still
                    // use its unused SP skill.
                    TurnStartChr.mAIType = ChrDefine.eEnemyAIType.Player_AI_skillattack;
                    AITarget aiTarget;
                    eEnemyAction plAction = EnemyAIProc(TurnStartChr, out aiTarget);
                    if (plAction == eEnemyAction.INVALID)
                    {
                        Debug.LogError("オートモード動作エラー, オートモードを解除します.");
                        mbAutoMode = false;

                        //オートモードチェックをoffにする
                        GameObject battleMainMenu = GameObject.Find("QuestMainMenu");
                        Transform battleUiPanel = battleMainMenu.transform.Find("UILayer/Panel/BattleUI");
                        if (battleUiPanel == null)
                        {
                            return;
                        }
                        GameObject objectbattleuiObj = battleUiPanel.gameObject;
                        Transform autoButton = objectbattleuiObj.gameObject.transform.Find("auto_button");
                        if (autoButton != null)
                        {
                            UIToggle toggle = autoButton.GetComponent<UIToggle>();
                            toggle.value = false;
                        }

                        return;
                    }

                    // スキル発動予定に計算できたらしゅぱーとぶっとび
                    switch (plAction)
                    {
                        case eEnemyAction.SkillUseBuildUp:
                        case eEnemyAction.SkillUseBuildUp_Wait:
                        case eEnemyAction.SkillUseAtkArea:
                        case eEnemyAction.SkillUseAtk:
                        case eEnemyAction.SkillUseAreaBuildUp:
                        case eEnemyAction.SkillUseAreaBuildUp_Wait:
                            mAutoSkillSetup = true;
                            if (aiTarget != null)
                            {
                                mAutoShotDir = aiTarget.shotdir;
                            }
                            mAutoSkillChr = TurnStartChr;
                            skillSetup = true;
                            break;
                    }
                }
                if (!skillSetup)
                {
                    //スキル未発動時は通常のAI
                    mPlChr1_Ctrl.mAIType = ChrDefine.eEnemyAIType.Boss_AI_hard;
                    AITarget aiTarget;
                    eEnemyAction plAction = EnemyAIProc(mPlChr1_Ctrl, out aiTarget);
                    if (plAction == eEnemyAction.INVALID)
                    {
                        Debug.LogError("オートモード動作エラー, オートモードを解除します.");
                        mbAutoMode = false;

                        //オートモードチェックをoffにする
                        GameObject battleMainMenu = GameObject.Find("QuestMainMenu");
                        Transform battleUiPanel = battleMainMenu.transform.Find("UILayer/Panel/BattleUI");
                        if (battleUiPanel == null)
                        {
                            return;
                        }
                        GameObject objectbattleuiObj = battleUiPanel.gameObject;
                        Transform autoButton = objectbattleuiObj.gameObject.transform.Find("auto_button");
                        if (autoButton != null)
                        {
                            UIToggle toggle = autoButton.GetComponent<UIToggle>();
                            toggle.value = false;
                        }

                        return;
                    }
                    // For wait results, the shot keeps the character's current facing instead of
                    // an AI target direction.
                    if (plAction == eEnemyAction.Wait || plAction == eEnemyAction.SkillUseBuildUp_Wait)
                    {
                        mAutoShotDir = mPlChr1_Ctrl.GetDir();
                    }
                    else
                    {
                        mAutoShotDir = aiTarget.shotdir;
                    }
                }
                // Resets the shared timer so the delay before confirming or shooting counts from
                // the moment the plan is made.
                mAutoModeBeginTimer = 0.0f;
            }

            //スキルモード
            if (mAutoSkillSetup)
            {
                // Skill mode. While the chosen character has neither used the skill nor started
                // it, each call that finds no skill or status dialog open requests the skill check
                // and turns the character toward mAutoShotDir.
                if (!mAutoSkillChr.mIsSkillUsed && !mAutoSkillChr.mIsUseSPSkill)
                {
                    //SPスキル確認
                    if (!IsSkillDialogActive && !StatusCheckDialogController.Instance.IsActive && !StatusCheckDialogController_Quinke.Instance.IsActive)
                    {
                        // mLineIndex is converted to a zero-based slot, 0 to 2 per the existing
                        // comment.
                        APEvent_QuestMainMenu.UseSkillCheck(mAutoSkillChr.mLineIndex - 1);//0 1 2
                        mAutoSkillChr.SetDir(mAutoShotDir);
                        mAutoSkillChr.SetFront(mAutoShotDir);
                    }
                }
                else
                {
                    // Once the skill is in use, UseSPSkillCheck runs and both mbOldAutoMode and
                    // mAutoSkillSetup are cleared. The return below skips the update at the end,
                    // so the next call plans the actual shot afresh.
                    if (mAutoSkillChr.mIsUseSPSkill)
                    {
                        //SPスキル確認
                        mAutoSkillChr.UseSPSkillCheck();

                        //オート設定解除
                        mbOldAutoMode = false;
                        mAutoSkillSetup = false;
                    }

                    //スキルダイアログ確認動作終了
                    return;
                }
            }
            else
            {
                //通常モード
                UpdateNaviLines(mAutoShotDir);

                //一定時間たったらオート
                if (mAutoModeBeginTimer > AUTOMODE_START_TIME)
                {
                    // Once the accumulated deltaTime passes AUTOMODE_START_TIME, the planned shot
                    // fires through the same path as a manual release.
                    SetShootParam(mAutoShotDir, mAutoShotDir);
                    AllCharMiniStatusArrowOff();
                    mAutoModeBeginTimer = 0.0f;

                    //初回突入用
                    mbOldAutoMode = false;
                    return;
                }
            }
            // Reached only when no branch returned, so the timer counts only while a normal plan
            // is still waiting.
            mAutoModeBeginTimer += Time.deltaTime;
        }
        else
        {
            // With auto off, the plan is dropped. The navi line is hidden only when no touch is in
            // progress, so a manual aiming line stays visible.
            mAutoModeBeginTimer = 0.0f;
            mAutoShotDir = Vector3.zero;
            mAutoSkillChr = null;
            mAutoSkillSetup = false;
            if (!mIsTouchStart)
            {
                NaviLineSetActive(false);
            }
        }

        // Stores this call's state, so the next call can tell whether auto mode has just been
        // switched on.
        mbOldAutoMode = mbAutoMode;
    }

    //プレイヤーのスキル発動処理
    private void AutoModeSkillProc()
    {
        // Drives the skill dialog in auto mode. It runs only while a skill plan exists. It keeps
        // the skill navi line pointed at mAutoShotDir while the dialog is open and, after
        // AUTOMODE_START_TIME, confirms with YesAction. The timer is the same mAutoModeBeginTimer
        // that AutoModeProc uses and resets.
        if (!mAutoSkillSetup)
        {
            return;
        }

        if (mbAutoMode)
        {
            //スキルダイアログ確認動作中
            if (mAutoSkillSetup)
            {
                if (SkillDialogController.getInstance().IsActive) UpdateSkillNaviLines(mAutoShotDir);

                //一定時間たったらクローズ
                if (mAutoModeBeginTimer > AUTOMODE_START_TIME)
                {
                    mAutoModeBeginTimer = 0.0f;
                    SkillDialogController.YesAction();
                    return;
                }
            }
            mAutoModeBeginTimer += Time.deltaTime;
        }

        mbOldAutoMode = mbAutoMode;
    }

    //オートモードを強制的に解除する
    public void DisableAutoMode()
    {
        // Clears every piece of auto state, including mbOldAutoMode, so re-enabling auto mode
        // starts with a fresh plan.
        mbAutoMode = false;
        mbOldAutoMode = false;
        mAutoModeBeginTimer = 0.0f;
        mAutoShotDir = Vector3.zero;
        mAutoSkillChr = null;
        mAutoSkillSetup = false;
        if (!mIsTouchStart)
        {
            NaviLineSetActive(false);
        }

        //オート時のカメラ視線の敵をクリア
        BattleSystem.Instance.LastDamageEnemy = null;
        BattleSystem.Instance.ClearSelectNavi();

        //オートモードチェックをoffにする
        GameObject battleMainMenu = GameObject.Find("QuestMainMenu");
        Transform battleUiPanel = battleMainMenu.transform.Find("UILayer/Panel/BattleUI");
        if (battleUiPanel == null)
        {
            return;
        }

        GameObject objectbattleuiObj = battleUiPanel.gameObject;
        Transform autoButton = objectbattleuiObj.transform.Find("auto_button");
        if (autoButton)
        {
            UIToggle toggle = autoButton.GetComponent<UIToggle>();
            if (toggle)
            {
                toggle.value = true;
            }
        }
    }


    public bool FirstTouch
    {
        get { return mbFirstTouch; }
        set { mbFirstTouch = value; }
    }
    public bool TouchEnemy
    {
        get { return mbTouchEnemy; }
        set { mbTouchEnemy = value; }
    }
    public bool FirstAttackEnd
    {
        get { return mIsFirstAttackEnd; }
        set { mIsFirstAttackEnd = value; }
    }

    public void AddPlList1(AppCharacter chara)
    {
        // Adds with no null check. The loops in this class skip null entries in these lists.
        mPlList1.Add(chara);
    }

    public void AddSupportList(AppCharacter chara)
    {
        mSupportList.Add(chara);
    }

    public List<AppCharacter> SupportList
    {
        // Returns the live list, not a copy, so changes made by callers act on the battle's own
        // list.
        get { return mSupportList; }
    }

    public void AddGimmickList(StageGimmick gimmick)
    {
        // Null gimmicks are dropped here, unlike the character add methods.
        if (gimmick == null) return;
        mGimmickList.Add(gimmick);
    }

    public List<StageGimmick> GimmickList
    {
        get { return mGimmickList; }
    }

    public void AddEmList(AppCharacter chara)
    {
        mEmList.Add(chara);
    }

    public List<AppCharacter> EmList
    {
        get { return mEmList; }
    }

    /// <summary>
    /// Rebuilds mAlivePlList1 in mPlList1 order. Other characters are kept only if active and
    /// alive. The current lead is always kept, even when knocked out, so SetNextCurrentPl can still
    /// find its position and advance from it.
    /// </summary>
    private void UpdateAlivePlList()
    {
        // 生きているキャラクターの List 取ってくる
        mAlivePlList1.Clear();
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }

            // 今のキャラがプレイヤーなら
            // プレイヤーが飛ばされて死んでても
            // 配列に登録しておく
            if (mPlChr1_Ctrl != chara)
            {
                // 発射状態じゃなかったら消す
                if (!chara.isActive())
                {
                    continue;
                }
                // 既に死んでいたら消す
                if (chara.isDead(false))
                {
                    continue;
                }
            }
            mAlivePlList1.Add(chara);
        }
    }


    public void setAllGimmickActive(bool active)
    {
        //全ギミック有効か無効にする
        //ギミックにはボスも入っている
        foreach (StageGimmick gimmick in GimmickList)
        {
            // Uses Unity's object test on both the component and its GameObject, so destroyed
            // gimmicks are skipped.
            if (gimmick && gimmick.gameObject) gimmick.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Chooses the next lead mPlChr1_Ctrl and the one after it, mPlChr2_Ctrl, from mAlivePlList1.
    /// The caller is expected to rebuild that list first. If the current lead is not found in the
    /// list, nothing changes.
    /// </summary>
    public void SetNextCurrentPl()
    {
        // 次にターンがくるプレイヤーのキャラクターを設定しておく


        //☆スキル効果 スキル特性
        //メルト 特殊能力
        //バースト 一回のみもう一回
        //スキルあり＆スキル発動前＆一回のみもう一回あり
        if (TurnStartChr != null && Utility.tstFLAG(TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE))
        {
            // 今回のターンは継続で攻撃するため
            // キャラチェンジはしない

            // フラグ落とす
            Utility.clrFLAG(ref TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE);

            // 武器破壊回避付与フェーズへ
            Utility.orFLAG(ref TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE_TURN);

            // １ターン追撃バフを付与
            TurnStartChr.addBuff(Buff.CreateBuff_OneMoreBreakWeapon(TurnStartChr), true, false, false);

            return;
        }



        // プレイヤー配列を回して、キャラを次のキャラに進める
        for (int i = 0; i < mAlivePlList1.Count; i++)
        {
            AppCharacter chara = mAlivePlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }

            // プレイヤーがもういなかったら最初の人からはじめる
            if (mPlChr1_Ctrl == null)
            {
                // With no current lead, the first alive entry becomes the lead. This branch runs
                // at the first non-null entry. UpdateAlivePlList adds no nulls, so that entry is
                // index 0.
                mPlChr1_Ctrl = mAlivePlList1[0];
                mPlChr1Index = 0;
                mPlChr1Name = mPlChr1_Ctrl.gameObject.name;
                mPlChr1 = mPlChr1_Ctrl.gameObject;

                if (mAlivePlList1.Count > 1)
                {
                    mPlChr2_Ctrl = mAlivePlList1[1];
                }
                else
                {
                    mPlChr2_Ctrl = mAlivePlList1[0];
                }
                break;
            }

            // プレイヤーが、探索中のキャラクターだったら
            if (mPlChr1_Ctrl == chara)
            {
                // もし探索中の要素が、配列の最終データだったら
                if (i == (mAlivePlList1.Count - 1))
                {
                    // 配列先頭のキャラクターを次に進めるキャラとしてセットする
                    mPlChr1_Ctrl = mAlivePlList1[0];
                    mPlChr1Index = 0;
                    mPlChr1Name = mPlChr1_Ctrl.gameObject.name;
                    mPlChr1 = mPlChr1_Ctrl.gameObject;
                }
                else
                {
                    // 次要素を次に進めるキャラとしてセットする
                    mPlChr1_Ctrl = mAlivePlList1[i + 1];
                    mPlChr1Index = i + 1;
                    mPlChr1Name = mPlChr1_Ctrl.gameObject.name;
                    mPlChr1 = mPlChr1_Ctrl.gameObject;
                }

                // mPlChr2_Ctrl is two places after the old lead, wrapping around. For [A,B,C] with
                // i=1 it is A, and with i=2 it is B. A one-member list makes the same character
                // both lead and next.
                if (mAlivePlList1.Count == 1)
                {
                    mPlChr2_Ctrl = mAlivePlList1[0];
                }
                else if (i == (mAlivePlList1.Count - 2))
                {
                    mPlChr2_Ctrl = mAlivePlList1[0];
                }
                else if (i == (mAlivePlList1.Count - 1))
                {
                    mPlChr2_Ctrl = mAlivePlList1[1];
                }
                else
                {
                    mPlChr2_Ctrl = mAlivePlList1[i + 2];
                }
                break;
            }
        }
    }


    /// <summary>
    /// Returns true only when every non-null player and enemy reports checkTurnEnd. Enemies are
    /// checked only if all players are done. Empty lists count as ended.
    /// </summary>
    public bool IsAllChrTurnEnd()
    {
        // 全キャラのターンが終わっているかチェック
        bool turnEnd = true;
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            // ターン終わっていたら次のキャラをチェックする
            if (chara.checkTurnEnd())
            {
                continue;
            }
            // 回っていたら回っていると記録して中止
            turnEnd = false;
            break;
        }

        // プレイヤーが生きていたら、たとえ敵ターンでもまだプレイヤーが回っている
        // ということにしておく
        if (!turnEnd) return turnEnd;

        // プレイヤーのターンが終わっていたら、敵の方も見る
        for (int i = 0; i < mEmList.Count; i++)
        {
            AppCharacter chara = mEmList[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            // ターン終わっていたら次のキャラをチェックする
            if (chara.checkTurnEnd())
            {
                continue;
            }
            // 回っていたら回っていると記録して中止
            turnEnd = false;
            break;
        }
        return turnEnd;
    }

    public AppCharacter getTurnTrigerChr()
    {
        // During a player attack this returns the lead character, otherwise the enemy currently
        // attacking.
        if (IsPlayerAtk)
        {
            return this.PlChr1_Ctrl;
        }
        return mCurrentAtkEnemy;
    }

    /// <summary>
    /// Decrements each enemy's AtkCount but never below zero. For example, 2 becomes 1, and 0 stays
    /// 0.
    /// </summary>
    private void UpdateEnemyAtkTurn()
    {
        // 敵の攻撃手数カウントが残っていたら
        // 一つ減らしておく
        for (int i = 0; i < mEmList.Count; i++)
        {
            AppCharacter chara = mEmList[i];
            if (chara == null)
            {
                continue;
            }
            if (chara.getStatus().AtkCount > 0)
            {
                chara.getStatus().AtkCount--;
            }
        }
    }

    //✔クエスト失敗チェック
    private bool CheckFail()
    {
        // The fail, clear and retire checks each test the same bit value 1 through their own flag
        // test.
        if (FailedFTst(1u)) return true;
        return false;
    }

    private void SetQuestFail()
    {
        // The SetQuest methods only set OrderGameStep. The work for each outcome is driven by that
        // step.
        OrderGameStep = eGSTEP.FAILED;
    }




    //✔クエストクリアチェック
    private bool CheckClear()
    {
        if (ClearFTst(1u)) return true;
        return false;
    }


    private void SetQuestClear()
    {
        OrderGameStep = eGSTEP.CLEAR;
    }


    //✔クエスト撤退チェック
    private bool CheckRetire()
    {
        if (RetireFTst(1u)) return true;
        return false;
    }

    private void SetQuestRetire()
    {
        OrderGameStep = eGSTEP.RETIRE;
    }



    public void AddCombo()
    {
        ComboCount++;
    }

    /// <summary>
    /// Damage is summed for both sides. The combo callback and the combo sound effects run only
    /// during a player attack.
    /// </summary>
    public void AddComboDamage(int damage)
    {
        ComboDamage += (int)damage;

        //プレイヤー時にだけ
        if (!SystemBase<BattleSystem>.Instance.IsPlayerAtk) return;

        DoAddComboCB();

        //コンボボイスここで鳴らす
        switch (ComboCount)
        {
            case 10:
                SystemBase<AudioManager2>.Instance.ReqSE("se_Combo1", null);
                break;
            case 20:
                SystemBase<AudioManager2>.Instance.ReqSE("se_Combo2", null);
                break;
            case 30:
                SystemBase<AudioManager2>.Instance.ReqSE("se_Combo3", null);
                break;
            default:
                break;
        }
    }

    public int GetCombo()
    {
        return ComboCount;
    }

    /// <summary>
    /// Decides whether a release is a cancel. In camera lock mode, it compares the screen drag
    /// DragDir against mCancelRadiusScr. Otherwise it compares m3DivClickDir against CancelRadius.
    /// A length equal to the radius is not a cancel.
    /// </summary>
    private bool IsCancelCircle()
    {
        bool bRes = false;

        //オートモードはキャンセルなし
        if (mbAutoMode) return false;

        if (CameraLockMode)
        {
            if (DragDir.magnitude < mCancelRadiusScr)
            {
                bRes = true;
            }
        }
        else
        {
            if (m3DivClickDir.magnitude < CancelRadius)
            {
                bRes = true;
            }
        }

        return bRes;
    }

    private void DecidePair()
    {
    }

    /// <summary>
    /// Clears the pairing bit through ClearPairParam on every non-null player, enemy and support
    /// character.
    /// </summary>
    private void ClearPair()
    {
        // 全キャラから消去
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            ClearPairParam(chara);
        }
        for (int i = 0; i < mEmList.Count; i++)
        {
            AppCharacter chara = mEmList[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            ClearPairParam(chara);
        }
        for (int i = 0; i < mSupportList.Count; i++)
        {
            AppCharacter chara = mSupportList[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            ClearPairParam(chara);
        }
    }

    private void ClearPairParam(AppCharacter chr)
    {
        //"ペアが決まった"フラグクリア
        Utility.clrFLAG(ref chr.mEt2F, 8192u);
    }

    public void CreatePairSupportIndexList()
    {
    }

    public void CreateSupportSkillRate()
    {
    }

    /// <summary>
    /// Returns 1.0 while the rate list is empty. Otherwise it returns the entry at the current
    /// index, which UpdatePairSupportIndex keeps within range.
    /// </summary>
    public float getPairSupportSkillRate()
    {
        //支援攻撃力乱数
        if (mPairSupportSkillRateList.Count <= 0) return 1.0f;
        return mPairSupportSkillRateList[mPairSupportSkillRateIndex];
    }

    private void UpdatePairSupportIndex()
    {
        //支援攻撃力乱数
        mPairSupportSkillRateIndex++;
        if (mPairSupportSkillRateIndex >= mPairSupportSkillRateList.Count)
        {
            mPairSupportSkillRateIndex = 0;
        }

        //ペアリング支援ランダム
        mPairSupportIndex++;
        if (mPairSupportIndex >= mPairSupportIndexList.Count)
        {
            mPairSupportIndex = 0;
        }
    }

    private void UpdateSPSkill()
    {
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            chara.UpdateSPSkill();
        }
    }

    private void UpdateSPSkillEnemyAtkAfter()
    {
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            chara.UpdateSPSkillEnemyAtkAfter();
        }
    }

    //SP受動スキル使用カウント更新
    private void UpdateSPSkillUseCount()
    {
        //仲間キャラ
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            chara.UpdateSPSkillUseCount();
        }
        

        //ボス敵
        foreach (AppCharacter em_chara in EmList)
        {
            if (em_chara.isDead(false)) continue;
            if (!em_chara.IsBoss) continue;
            em_chara.UpdateSPSkillUseCount();
        }
    }
    //SP受動スキル初ダメージ判定フラグクリア
    private void ClearSPSkillFirstTouch()
    {
        // Resets the first-damage flag for players and enemies. Support characters are not
        // touched.
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            chara.mSPSkillFirstTouch = false;
        }
        for (int i = 0; i < mEmList.Count; i++)
        {
            AppCharacter chara = mEmList[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            chara.mSPSkillFirstTouch = false;
        }
    }

    /// <summary>
    /// The player's damage multiplier grows by 0.01 per hit after the first. For example,
    /// ComboCount 1 gives 1.0 and 11 gives 1.10. Enemy attacks always use 1.0.
    /// </summary>
    public float GetNowComboRate()
    {
        //プレイヤー以外はコンボ力無し
        if (!SystemBase<BattleSystem>.Instance.IsPlayerAtk)
        {
            return 1.0f;
        }
        return 1.0f + 0.01f * (ComboCount - 1);
    }

    /// <summary>
    /// The rank B threshold is checked first, so a count meeting both thresholds gets the B rate.
    /// Below the A threshold, and during enemy attacks, the extra rate is 0.
    /// </summary>
    public float GetComboRankRate()
    {
        //プレイヤー以外は０
        if (!SystemBase<BattleSystem>.Instance.IsPlayerAtk)
        {
            return 0.0f;
        }

        if (ComboCount >= SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("ComboRankB_Count"))
        {
            return SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("ComboRankB_DamageRate");
        }
        else if (ComboCount >= SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("ComboRankA_Count"))
        {
            return SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("ComboRankA_DamageRate");
        }

        return 0.0f;
    }

    public void ReturnToOriginParam()
    {
        // Restores original parameters for players and enemies. The support list is not included.
        foreach (AppCharacter chr in mPlList1)
        {
            chr.ReturnToOriginParam();
        }
        foreach (AppCharacter chr in mEmList)
        {
            chr.ReturnToOriginParam();
        }
    }

    /// <summary>
    /// Showing gauges applies only to active characters, while hiding applies to every non-null
    /// character.
    /// </summary>
    public void SetAllChrGaugeVisible(bool b)
    {
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            // 稼働中だったら
            if (b && chara.isActive())
            {
                chara.setVisibleGauge(b);
            }
            else if (!b)
            {
                chara.setVisibleGauge(b);
            }
        }
        for (int i = 0; i < mEmList.Count; i++)
        {
            AppCharacter chara = mEmList[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            // 稼働中だったら
            if (b && chara.isActive())
            {
                chara.setVisibleGauge(b);
            }
            else if (!b)
            {
                chara.setVisibleGauge(b);
            }
        }
    }
    private void ReqAllChrKamae()
    {
        //プレイヤー
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            chara.animReq(AnimBase.eANIMNO.KAMAE, 0.0f, false);
        }

        //敵
        for (int i = 0; i < mEmList.Count; i++)
        {
            AppCharacter chara = mEmList[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            chara.animReq(AnimBase.eANIMNO.KAMAE, 0.0f, false);
        }
    }
    //戦闘中に呼ばれる
    public bool IsAttacker(string tag)
    {
        //指定のチームが攻撃側なら true


        bool bRest = false;

        // Only the exact tags "Players" and "Enemys" are recognised. Any other string returns
        // false.
        if (tag == "Players")
        {
            if (mIsPlayerAtk)
            {
                bRest = true;
            }
            else
            {
                bRest = false;
            }
        }
        else if (tag == "Enemys")
        {
            if (mIsPlayerAtk)
            {
                bRest = false;
            }
            else
            {
                bRest = true;
            }
        }

        return bRest;
    }

    public bool IsAllPlayerDead()
    {
        return IsAllListDead(mPlList1);
    }

    public bool IsAllEnemyDead()
    {
        return IsAllListDead(mEmList);
    }

    /// <summary>
    /// Inactive and null entries are skipped. A list with no active member, or an empty list,
    /// therefore counts as all dead.
    /// </summary>
    private bool IsAllListDead(List<AppCharacter> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            AppCharacter chara = list[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            if (!chara.isActive())
            {
                continue;
            }
            if (!chara.isDead(false))
            {
                return false;
            }
        }
        return true;
    }

    private void StartChrColorAnmAll()
    {
        // Starting player colour animation already stops every character's animation, and the
        // enemy start does nothing.
        StartChrColorAnmPlayer();
        StartChrColorAnmEnemy();
    }


    public void StartChrColorAnmPlayer()
    {
        // Stops all colour animations first, so players blink with COLOR_PLAYER while every enemy
        // animation is stopped.
        StopChrColorAnmAll();
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            CharacterColorAnm anm = chara.GetComponent<CharacterColorAnm>();
            if (anm == null)
            {
                continue;
            }
            anm.StartAnmBlink(ChrDefine.COLOR_PLAYER, false);
        }
    }

    private void StartChrColorAnmEnemy()
    {
    }

    private void StopChrColorAnmAll()
    {
        StopChrColorAnmPlayer();
        StopChrColorAnmEnemy();
    }


    public void StopChrColorAnmPlayer()
    {
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter chara = mPlList1[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            CharacterColorAnm anm = chara.GetComponent<CharacterColorAnm>();
            if (anm == null)
            {
                continue;
            }
            anm.StopAnm();
        }
    }

    private void StopChrColorAnmEnemy()
    {
        for (int i = 0; i < mEmList.Count; i++)
        {
            AppCharacter chara = mEmList[i];
            // キャラがいなかったら何もせず
            if (chara == null)
            {
                continue;
            }
            CharacterColorAnm anm = chara.GetComponent<CharacterColorAnm>();
            if (anm == null)
            {
                continue;
            }
            anm.StopAnm();
        }
    }

    //-------------------------サスペンド---------------------
    public void SetBreakSaveData(BreakParamSaveData savaData)
    {
        mBreakSaveData = savaData;
    }

    public void SetSyncParamData(BreakParamSaveData SyncParamData)
    {
        mSyncParamData = SyncParamData;
    }

    /// <summary>
    /// Also loads the saved play log into the current quest's play log.
    /// </summary>
    public void SetPlayLogSaveData(PlayLogSaveData saveLog)
    {
        mPlayLogSaveData = saveLog;
        LocationEntityBase<Quest>.getInstance().playlog.setPlayLogFromSaveData(saveLog);
    }

    /// <summary>
    /// Decides whether a suspended battle applies to the current quest. This needs break save data,
    /// matching map, area and section ids, and a BattleProgress of 1, 2 or 4. The dedicated first
    /// tutorial stage always returns false.
    /// </summary>
    public bool IsBreakGame()
    {
        bool sameMapId = false;
        bool sameAreaId = false;
        bool sameSectionId = false;
        bool isBreakProgress = false;

        //専用チュートリアルステージは除外
        if(LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
        {
            return false;
        }

        if (mBreakSaveData != null)
        {
            sameMapId = LocationEntityBase<Quest>.getInstance().categ_number == mBreakSaveData.mapId;
            sameAreaId = LocationEntityBase<Quest>.getInstance().stage_number == mBreakSaveData.partId;
            sameSectionId = LocationEntityBase<Quest>.getInstance().stage_sub_number == mBreakSaveData.questId;
            // Uses non-short-circuit |, so all three comparisons run. The result is the same as
            // with ||. For example, a BattleProgress of 3 gives false.
            isBreakProgress = mBreakSaveData.BattleProgress == 1 | mBreakSaveData.BattleProgress == 2 | mBreakSaveData.BattleProgress == 4;
        }

        if (sameMapId && sameAreaId && sameSectionId && isBreakProgress)
        {
            return true;
        }

        return false;
    }
}
