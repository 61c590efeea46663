/*
 * Runs the enemy side of a battle turn as a step machine on mEnemyAtkStepOrder, and picks each
 * enemy's action with AI routines chosen by difficulty. Each *_Init method sets up one step and
 * usually queues a delayed QueEntity_Default on QueboxCollection.Que; that command later reads
 * mAtkEnemyAction and writes the next step. EnemyAttackStandBy_Init takes the next attacker from
 * mAtkEnemyList, or repeats the turn-start character for a one-more turn. It then calls
 * EnemyAIProc to fill mAtkEnemyAction and mTargetPoint and aims the enemy-attack camera; the later
 * steps read those shared fields. EnemyAttackWait_Init loops back to STANDBY or moves to END, and
 * EnemyAttackEnd clears the per-phase lists and hands control to the main step TURN_END.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleSystem : SystemBase<BattleSystem>
{
    /* ===================================================================ﾂｰ */
    /*! 敵の攻撃前コマンド初期化
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttackStandBy_Init()
    {
        // デモプレイヤーの場合.
        if (TurnStartChr.tag == "Players")
        {
            // A "Players"-tagged turn-start character is swapped for the head of mAtkEnemyList,
            // which must not be empty. The head is not removed here; the else branch below removes
            // it unless the one-more branch is taken for that enemy.
            TurnStartChr = mAtkEnemyList[0];
            mCurrentAtkEnemy = mAtkEnemyList[0];
        }

        // 一時的なパラメータを戻す.
        ReturnToOriginParam();

        // もう一度ブレイクウェポンを使える状態でターン開始したか.
        if ( !(mFirstEnemyAttack)
            && Utility.tstFLAG(TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE)
        ){
            // もう一度攻撃状態を解除.
            Utility.clrFLAG(ref TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE);
            // ブレイクウェポンを使用したフラグを付けてから次の行動キューへ.
            Utility.orFLAG(ref TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE_TURN);
            // In the one-more branch TurnStartChr and mCurrentAtkEnemy keep their values from the
            // previous action and mAtkEnemyList is left untouched. ONEMORE is turned into
            // ONEMORE_TURN before the buff is built from the same character.
            TurnStartChr.addBuff(Buff.CreateBuff_OneMoreBreakWeapon(TurnStartChr));
        }
        else
        {
            // This branch makes the head of the list the current attacker and removes it, so the
            // list holds only enemies still to act. mFirstEnemyAttack stays true if an early
            // return below skips the line that clears it, and that blocks the one-more branch on
            // the next call.
            TurnStartChr = mAtkEnemyList[0];
            mCurrentAtkEnemy = mAtkEnemyList[0];
            mAtkEnemyList.RemoveAt(0);
            mFirstEnemyAttack = true;
        }

        // Turn-begin resets and the camera direction flag are applied before the AI runs,
        // whichever branch chose the attacker.
        ResetParamTurnOfBegin();
        SystemBase<BattleCameraSystem>.Instance.RevTargetDir = true;

        // FREEZE makes the enemy wait for this step and skips the AI entirely, so
        // mTargetPoint keeps whatever value it had before.
        if(Utility.tstFLAG(mCurrentAtkEnemy.mStateF, ChrDefine.STATEF.FREEZE))
        {
            // 敵が特性遷移失敗中の場合は行動しない.
            mAtkEnemyAction = eEnemyAction.Wait;
        }
        else
        {
            // EnemyAIProc writes mTargetPoint through out. For Wait results it can be null, as the
            // zako procs return Wait with target null, so later reads of mTargetPoint.chr are
            // limited to the other actions.
            mAtkEnemyAction = EnemyAIProc(mCurrentAtkEnemy, out mTargetPoint);
            // AIの思考ルーチン内でエラーが出た場合はこの処理をすっ飛ばす.
            if (mAtkEnemyAction == eEnemyAction.Invalid)
            {
                // Invalid comes back when mAIType matches no case in EnemyAIProc. Jumping to END
                // here skips the camera, the sounds and the queued command.
                mEnemyAtkStepOrder = eEASTEP.END;
                return;
            }
        }
        // If the camera object or its EnemyAttackCamera component is missing, the phase ends, and
        // the error is logged without any command being queued.
        GameObject  atkCamObj = SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ENEMY_ATK);
        if (atkCamObj == null)
        {
            Debug.LogError("EnemyAttackStandBy: atkCamObj not found");
            mEnemyAtkStepOrder = eEASTEP.END;
            return; //f ERROR
        }
        EnemyAttackCamera   atkCam = atkCamObj.GetComponent<EnemyAttackCamera>();
        if (atkCam == null)
        {
            Debug.LogError("EnemyAttackStandBy: atkCam not found");
            mEnemyAtkStepOrder = eEASTEP.END;
            return; //f ERROR
        }

        // The colour animation, turn sound and turn guide start at once; only the step decision
        // below waits for startTime.
        StartChrColorAnmEnemy();
        //敵ターンSE再生.
        AudioManager2.Instance.ReqSE("se_TurnEnemy");

        //敵のターンガイドを出す.
        if (SystemBase<EnemyTurnControl>.Instance != null)
        {
            SystemBase<EnemyTurnControl>.Instance.SetUp(TurnStartChr);
        }
        
        //演出情報取得.
        AttackMenusetting_Getter setting = APEvent_QuestMainMenu.Event_Game_Enemy();
        // The delay is the menu tween's move time plus its start wait, for example 0.4 + 0.1 = 0.5
        // seconds. It stays 0 when Event_Game_Enemy returns null.
        float startTime = 0.0f;
        if (setting != null)
        {
            startTime = setting.tween_movetime + setting.tween_start_waittime;
        }

        //ボスステージSE再生.
        AudioManager2.Instance.ReqSE("se_BossStage");

        // The lambda reads the fields mAtkEnemyAction, mTargetPoint and mCurrentAtkEnemy when it
        // runs, not when it is built. Wait calls AIwaitBuffEffective and goes to ATTACK_AFTER, and
        // NormalAtk goes to ATTACK. Every other action, SkillUseBuildUp_Wait included, sets
        // mIsUseSPSkill and queues the skill without setting a step here.
        Action NormalAttackCommand = () =>
        {

            if (mAtkEnemyAction == eEnemyAction.Wait)
            {

                mCurrentAtkEnemy.AIwaitBuffEffective();
                mEnemyAtkStepOrder = eEASTEP.ATTACK_AFTER;
            }
            else if (mAtkEnemyAction == eEnemyAction.NormalAtk)
            {
                mEnemyAtkStepOrder = eEASTEP.ATTACK;
            }
            else
            {
                mCurrentAtkEnemy.mIsUseSPSkill = true;
                if (mAtkEnemyAction == eEnemyAction.SkillUseAtkArea || mAtkEnemyAction == eEnemyAction.SkillUseAreaBuildUp || mAtkEnemyAction == eEnemyAction.SkillUseAreaBuildUp_Wait)
                {
                    // Area skills turn the enemy along mTargetPoint.shotdir before queuing. The
                    // boss procs return these actions with target set to targets[0], so
                    // mTargetPoint is set for them.
                    mCurrentAtkEnemy.SetDir(mTargetPoint.shotdir);
                    mCurrentAtkEnemy.SetFront(mTargetPoint.shotdir);
                }

                SystemBase<BattleSystem>.Instance.ReqSkillQue(mCurrentAtkEnemy);
                // Clears BOSS_SKILL_REARY and removes the two effects tied to it once the skill is
                // queued.
                Utility.clrFLAG(ref mCurrentAtkEnemy.mStateF, ChrDefine.STATEF.BOSS_SKILL_REARY);
                SystemBase<EffectControlSystem>.Instance.RemoveEft(mCurrentAtkEnemy.gameObject, "eff_cm_9100_00", 0f);
                SystemBase<EffectControlSystem>.Instance.RemoveEft(mCurrentAtkEnemy.gameObject, "eff_cm_9101_00", 0f);

                
            }
        };

        QueEntity_Default normalAttack = new QueEntity_Default(NormalAttackCommand);
        // The decision command is scheduled with startTime, so a missing menu setting queues it
        // with no delay.
        QueboxCollection.Que.Add(normalAttack, startTime);

        // Cleared here so the next call to this method can take the one-more branch if the actor's
        // ONEMORE is set.
        mFirstEnemyAttack = false;

        // Wait, the two BuildUp_Wait actions and the area skills frame the nearest character at
        // unlimited range instead of mTargetPoint.chr. All other actions use the AI's chosen
        // character and turn the enemy toward it first.
        if (mAtkEnemyAction == eEnemyAction.Wait || mAtkEnemyAction == eEnemyAction.SkillUseBuildUp_Wait || mAtkEnemyAction == eEnemyAction.SkillUseAreaBuildUp_Wait || mAtkEnemyAction == eEnemyAction.SkillUseAreaBuildUp || mAtkEnemyAction == eEnemyAction.SkillUseAtkArea)
        {
            mAtkEnemyTargetPl = mCurrentAtkEnemy.FindNearChar(float.PositiveInfinity);
            atkCam.AtkEnemy = mCurrentAtkEnemy;
            atkCam.AtkEnemyTargetPl = mAtkEnemyTargetPl;
            atkCam.SetupPosition_PlayerToEnemy();
        }
        else
        {
            mAtkEnemyTargetPl = mTargetPoint.chr;
            mCurrentAtkEnemy.RollTarget(mAtkEnemyTargetPl, 0.0f);
            atkCam.AtkEnemy = mCurrentAtkEnemy;
            atkCam.AtkEnemyTargetPl = mAtkEnemyTargetPl;
            atkCam.SetupPosition_PlayerToEnemy();
        }
        // Both names are read here, so mAtkEnemyTargetPl must hold a character by this point on
        // either branch.
        Debug.Log("atk:{0}, pl:{1}", mCurrentAtkEnemy.gameObject.name, mAtkEnemyTargetPl.gameObject.name);
    }

    /* ===================================================================ﾂｰ */
    /*! 敵の攻撃前コマンド
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttackStandBy()
    {
    }

    /* ===================================================================ﾂｰ */
    /*! 攻撃前のカメラ準備コマンド初期化
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttackPre_Init()
    {
        // After EnemyUpWait, Wait goes to ATTACK_AFTER and any other action goes to ATTACK. Unlike
        // the StandBy command, nothing here calls AIwaitBuffEffective or queues a skill.
        Action FirstBossCommand = () =>
        {
            if (mAtkEnemyAction == eEnemyAction.Wait)
            {
                mEnemyAtkStepOrder = eEASTEP.ATTACK_AFTER;
            }
            else
            {
                mEnemyAtkStepOrder = eEASTEP.ATTACK;
            }
        };

        QueEntity_Default bossStartColor = new QueEntity_Default(FirstBossCommand);
        QueboxCollection.Que.Add(bossStartColor, EnemyAttackCamera.EnemyUpWait);
    }

    /* ===================================================================ﾂｰ */
    /*! 攻撃前のカメラ準備コマンド初期化
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttackSkill_Init()
    {
        // Repeats the camera lookup and framing from EnemyAttackStandBy_Init. Here plain Wait is
        // not in the nearest-character list, so only the BuildUp_Wait and area actions frame the
        // nearest character.
        GameObject atkCamObj = SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ENEMY_ATK);
        if (atkCamObj == null)
        {
            Debug.LogError("EnemyAttackStandBy: atkCamObj not found");
            mEnemyAtkStepOrder = eEASTEP.END;
            return; //f ERROR
        }
        EnemyAttackCamera atkCam = atkCamObj.GetComponent<EnemyAttackCamera>();
        if (atkCam == null)
        {
            Debug.LogError("EnemyAttackStandBy: atkCam not found");
            mEnemyAtkStepOrder = eEASTEP.END;
            return; //f ERROR
        }
        if (mAtkEnemyAction == eEnemyAction.SkillUseBuildUp_Wait || mAtkEnemyAction == eEnemyAction.SkillUseAreaBuildUp_Wait || mAtkEnemyAction == eEnemyAction.SkillUseAreaBuildUp || mAtkEnemyAction == eEnemyAction.SkillUseAtkArea)
        {
            mAtkEnemyTargetPl = mCurrentAtkEnemy.FindNearChar(float.PositiveInfinity);
            atkCam.AtkEnemy = mCurrentAtkEnemy;
            atkCam.AtkEnemyTargetPl = mAtkEnemyTargetPl;
            atkCam.SetupPosition_PlayerToEnemy();
        }
        else
        {
            mAtkEnemyTargetPl = this.mTargetPoint.chr;
            mCurrentAtkEnemy.RollTarget(mAtkEnemyTargetPl, 0.0f);
            atkCam.AtkEnemy = mCurrentAtkEnemy;
            atkCam.AtkEnemyTargetPl = mAtkEnemyTargetPl;
            atkCam.SetupPosition_PlayerToEnemy();
        }

        // A SkillUseAreaBuildUp actor decides again: FREEZE turns it into Wait, otherwise the AI
        // reruns and overwrites mTargetPoint. The camera above was framed before this rerun, so it
        // shows the earlier choice.
        if (mAtkEnemyAction == eEnemyAction.SkillUseAreaBuildUp)
        {
            // オニカクシが発動しているか.
            if (Utility.tstFLAG(mCurrentAtkEnemy.mStateF, ChrDefine.STATEF.FREEZE))
            {
                mAtkEnemyAction = eEnemyAction.Wait;
            }
            else
            {
                mAtkEnemyAction = EnemyAIProc(mCurrentAtkEnemy, out mTargetPoint);
                // AIの思考ルーチン内でエラーが出た場合はこの処理スキップ.
                if (mAtkEnemyAction == eEnemyAction.Invalid)
                {
                    mEnemyAtkStepOrder = eEASTEP.END;
                    return;
                }
            }
        }

        // The switch maps Wait, SkillUseBuildUp_Wait and SkillUseAtkArea to AIwaitBuffEffective
        // plus ATTACK_AFTER. NormalAtk, SkillUseBuildUp, SkillUseAtk and SkillUseAreaBuildUp go to
        // ATTACK. Invalid and every unlisted action, SkillUseAreaBuildUp_Wait among them, end the
        // phase.
        Action FirstBossCommand = () =>
        {
            switch (mAtkEnemyAction)
            {
                case eEnemyAction.Invalid:
                default:
                    mEnemyAtkStepOrder = eEASTEP.END;

                    break;
                case eEnemyAction.Wait:
                case eEnemyAction.SkillUseBuildUp_Wait:
                case eEnemyAction.SkillUseAtkArea:

                    mCurrentAtkEnemy.AIwaitBuffEffective();
                    mEnemyAtkStepOrder = eEASTEP.ATTACK_AFTER;
                    break;

                case eEnemyAction.NormalAtk:
                case eEnemyAction.SkillUseBuildUp:
                case eEnemyAction.SkillUseAtk:
                case eEnemyAction.SkillUseAreaBuildUp:
                    mEnemyAtkStepOrder = eEASTEP.ATTACK;
                    break;
            }
        };


        QueEntity_Default bossStartColor = new QueEntity_Default(FirstBossCommand);
        QueboxCollection.Que.Add(bossStartColor, EnemyAttackCamera.EnemyUpWait);
    }

    /* ===================================================================ﾂｰ */
    /*! 攻撃前の演出コマンド
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttackPre()
    {

    }

    /* ===================================================================ﾂｰ */
    /*! 攻撃前コマンド初期化
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttack_Init()
    {
        // Clears the gimmick flag, the camera's target list and the attacker's no-damage state
        // before the shot is set up.
        IsGimmickAction = false;
        SystemBase<BattleCameraSystem>.Instance.clearTargetList();

        mCurrentAtkEnemy.clearNoDamage();
        // The shot direction starts as the AI's shotdir and checkConfusionState may rewrite it
        // through ref, so mTargetPoint must not be null when this step runs.
        Vector3 dir = mTargetPoint.shotdir;
        checkConfusionState(ref dir, mCurrentAtkEnemy);
        mCurrentAtkEnemy.SetShootParam(dir, -1f/*射程時間計算しないでダミーを入れる*/);

        // The step moves straight to ATTACK_AFTER, so the matching per-frame methods have nothing
        // to do.
        mEnemyAtkStepOrder = eEASTEP.ATTACK_AFTER;
    }

    /* ===================================================================ﾂｰ */
    /*! 攻撃前コマンド
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemySkillUse()
    {
    }

    /* ===================================================================ﾂｰ */
    /*! 攻撃コマンド
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttack()
    {
    }

    /* ===================================================================ﾂｰ */
    /*! 攻撃終了コマンド初期化
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttackAfter_Init()
    {
    }

    /* ===================================================================ﾂｰ */
    /*! 攻撃終了コマンド
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttackAfter()
    {
        // The step moves to WAIT only when IsAllChrTurnEnd and CheckDeadAnimEnd(true) both return
        // true. Otherwise the method returns with the step unchanged.
        if (IsAllChrTurnEnd())
        {
            if (CheckDeadAnimEnd(true))
            {
                mEnemyAtkStepOrder = eEASTEP.WAIT;
                return;
            }
        }
    }

    /* ===================================================================ﾂｰ */
    /*! 敵の攻撃終了コマンド
     *                                          // 次のアクション待ち
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttackWait_Init()
    {
        // Runs 0.5 seconds after this init and finishes the action: late parameter update,
        // turn-end reset, the attacker's AtkCount refilled to AtkCountMax, the alive list rebuilt,
        // treasure tags changed and trails cleared, all before the next step is chosen.
        Action command = () =>
        {
            TurnStartChr.LateParamUpdate();
            ResetParamTurnOfEnd();

            // 容量ゲージをリセット
            mCurrentAtkEnemy.getStatus().AtkCount = mCurrentAtkEnemy.getStatus().AtkCountMax;

            // 生存プレイヤーリスト更新
            UpdateAlivePlList();

            // 宝箱タグを変更.
            ChangeTreasureTag("Enemys");

            // UpdateAlivePlList runs before the IsAllPlayerDead checks below, so those checks see
            // this action's kills.
            AllCharClearTrailEft();

            // もう一度攻撃状態かつ全員が倒れていない場合にブレイクウェポンのみ発動.
            if ( Utility.tstFLAG(TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE)
                && ! IsAllPlayerDead() )
            {
                // When ONEMORE is still set and a player is alive, control moves to the main step
                // ONEMORE_DEMO_WAIT without writing mEnemyAtkStepOrder, and TurnUpdate is not
                // called.
                OrderMainStep = eMSTEP.ONEMORE_DEMO_WAIT;
                return;
            }

            TurnUpdate();

            // An empty list ends the phase before the all-dead check, so the AtkCount restore loop
            // below does not run in that case.
            if (mAtkEnemyList.Count == 0)
            {
                mEnemyAtkStepOrder = eEASTEP.END;
                return;
            }

            // 全員死んでいる場合.
            if (IsAllPlayerDead())
            {
                //対象敵が攻撃可能回数０なら１に戻す.
                foreach (AppCharacter chr in EmList)
                {
                    // Dead enemies are skipped. Living ones with AtkCount at or below 0 are
                    // refilled, for example 0 becomes AtkCountMax, before the phase ends.
                    if (chr.isDead() == true)
                    { // 死んでいたら
                        continue;
                    }
                    if (chr.getStatus().AtkCount <= 0)
                    {
                        chr.getStatus().AtkCount = chr.getStatus().AtkCountMax;
                    }
                }
                mEnemyAtkStepOrder = eEASTEP.END;
                return;
            }

            // クエスト失敗演出実行中.
            if (SystemBase<QuestManager>.Instance.isQuestOver())
            {
                mEnemyAtkStepOrder = eEASTEP.END;
                return;
            }

            // With attackers left, live players and no quest failure, the next enemy is prepared
            // in STANDBY.
            mEnemyAtkStepOrder = eEASTEP.STANDBY;
        };
        QueEntity_Default command_entity = new QueEntity_Default(command);
        QueboxCollection.Que.Add(command_entity, 0.5f);
    }

    /* ===================================================================ﾂｰ */
    /*! 攻撃終了後のコマンド
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttackWait()
    {
        // Nothing happens while waiting; the command queued by EnemyAttackWait_Init writes the
        // next step.
        return;
    }

    /* ===================================================================ﾂｰ */
    /*! 敵の攻撃終了コマンド
     * ----------------------------------------
     * @param	nothing
     * @retval	nothing
     * ------------------------------------------                          */
    private void EnemyAttackEnd()
    {
        // Empties both attack lists and the count, and sets the step to NONE so a new enemy phase
        // starts from a clean state.
        mAtkEnemyList.Clear();
        mNotAtkEnemyList.Clear();
        mAtkEnemyCount = 0;
        mEnemyAtkStepOrder = eEASTEP.NONE;

        // Per-enemy timers and move, attack and damage flags are reset; null entries in mEmList
        // are skipped.
        for (int i = 0; i < mEmList.Count; i++)
        {
            AppCharacter atker = mEmList[i];
            if (atker == null)
            {
                continue;
            }
            atker.AtkTime = 0;

            atker.IsMoveEnd = false;
            atker.IsAtkEnd = false;
            atker.IsDamage = false;
        }

        SystemBase<BattleSystem>.Instance.LastDamageEnemy = null;

        SystemBase<EnemyGaugeListController>.Instance.ReqOutAnim();
        SystemBase<BattleSystem>.Instance.ClearKillEnemyOfTurn();

        // Hands control back to the main step machine after the gauge out-animation request and
        // the per-turn kill list reset.
        OrderMainStep = eMSTEP.TURN_END;
    }

    /* ===================================================================ﾂｰ */
    /*! 指定したキャラの攻撃順（ターン）を更新する 
     * @param	target	:	対象キャラ
     * @retval	nothing
     * ------------------------------------------                          */
    public void UpdateEnemyTurn(AppCharacter target)
    {
        // Null, dead, inactive or already-queued characters leave the lists untouched, so a
        // character is never added twice.
        if (target == null)
        {
            return;
        }
        else if (target.isDead())
        {
            return;
        }
        else if (!target.isActive())
        {
            return;
        }
        else if (mAtkEnemyList.Contains(target))
        {
            return;
        }

        // Only an AtkCount of exactly 0 queues the character, for example 0 queues it and 1 does
        // not. It goes to the tail of mAtkEnemyList, behind enemies already waiting, and
        // mAtkEnemyCount and mNotAtkEnemyList are updated to match.
        if (target.getStatus().AtkCount == 0)
        {
            mAtkEnemyList.Add(target);
            ++mAtkEnemyCount;
            if (mNotAtkEnemyList.Contains(target))
            {
                mNotAtkEnemyList.Remove(target);
            }
        }
    }

    #region エネミーAI

    /* ===================================================================ﾂｰ */
    /*! エネミーのAI考えるやーつ
     * ----------------------------------------
     * @param	atkchr	:	攻撃をするキャラクター
     * --------------------------------------*/
    private eEnemyAction EnemyAIProc( AppCharacter atkchr, out AITarget targetchr)
    {
        // Dispatches on atkchr.mAIType. A type with no case leaves Invalid and a null target,
        // which EnemyAttackStandBy_Init and EnemyAttackSkill_Init treat as END.
        ChrDefine.eEnemyAIType enType = atkchr.mAIType;
        eEnemyAction ret = eEnemyAction.Invalid;
        targetchr = null;

        switch (enType)
        {
            case ChrDefine.eEnemyAIType.Mob_AI_fool:
                ret = EnemyAI_ZakoFoolProc(atkchr, out targetchr);
                break;
            case ChrDefine.eEnemyAIType.Mob_AI_easy:
                ret = EnemyAI_ZakoEasyProc(atkchr, out targetchr);
                break;
            case ChrDefine.eEnemyAIType.Mob_AI_nomal:
                ret = EnemyAI_ZakoNormalProc(atkchr, out targetchr);
                break;
            case ChrDefine.eEnemyAIType.Mob_AI_hard:
                ret = EnemyAI_ZakoHardProc(atkchr, out targetchr);
                break;

            case ChrDefine.eEnemyAIType.Boss_AI_easy:
                ret = EnemyAI_BossEasyProc(atkchr, out targetchr);
                break;
            case ChrDefine.eEnemyAIType.Boss_AI_nomal:
                ret = EnemyAI_BossNormalProc(atkchr, out targetchr);
                break;
            case ChrDefine.eEnemyAIType.Boss_AI_hard:
                ret = EnemyAI_BossHardProc(atkchr, out targetchr);
                break;
            case ChrDefine.eEnemyAIType.Player_AI_skill:
                ret = EnemyAI_SkillOnlyProc(atkchr, out targetchr);
                break;
            case ChrDefine.eEnemyAIType.Player_AI_skillattack:
                ret = EnemyAI_SkillAttackProc(atkchr, out targetchr);
                break;
            default:
                break;
        }

        return ret;
    }

    /// <summary>
    /// ザコ敵の思考AI：フールAI.
    /// </summary>
    /// <param name="atkchr">思考対象の敵キャラ.</param>
    /// <param name="target">攻撃対象のキャラ.</param>
    /// <returns></returns>
    private eEnemyAction EnemyAI_ZakoFoolProc(AppCharacter atkchr, out AITarget target)
    {
        // The fool proc first calls EnemyAI_findAttackTarget with its default argument. If that
        // finds nothing, a Random.value roll in [0,1] above ZakoFool_FindPathRate retries with
        // false, and a roll at or below it charges the nearest character.
        target = null;
        List<AITarget> targets = new List<AITarget>();
        procAILogOutput("> 思考レベル : ZAKO Fool");
        if (!EnemyAI_findAttackTarget(atkchr, ref targets))
        {
            float rate = UnityEngine.Random.value;

            if (rate > ZakoFool_FindPathRate)
            {
                if (!EnemyAI_findAttackTarget(atkchr, ref targets, false))
                {
                    // The retry also failed, so the enemy waits and target stays null.
                    return eEnemyAction.Wait;
                }
            }
            else
            {
                procAILogOutput("> 何も考えずに近い敵に突進することにしました。");
                target = new AITarget();
                // The charge target is built by hand: it aims at the nearest character's position,
                // shotdir is the unnormalised vector from the attacker to it, and bounce, wall and
                // chain data are cleared.
                target.chr = atkchr.FindNearChar(float.PositiveInfinity);
                target.point = target.chr.transform.position;
                target.shotdir = target.chr.transform.position - atkchr.transform.position;
                target.isBound = false;
                target.isWallAction = false;
                target.chainNum = 0;

                return eEnemyAction.NormalAtk;
            }
        }

        // One candidate is returned as is. An empty list logs an error but still falls through to
        // EnemyAI_extractTarget with no candidates.
        if (targets.Count == 1)
        {
            target = targets[0];
            return eEnemyAction.NormalAtk;
        }
        else if (targets.Count < 1)
        {
            Debug.LogError("EnemyAI_ZakoEasyProc : 想定外のエラー.");
        }

        // Several candidates are reduced to one by EnemyAI_extractTarget, with no further
        // filtering for this AI.
        target = EnemyAI_extractTarget(atkchr, targets);

        return eEnemyAction.NormalAtk;
    }

    /// <summary>
    /// ザコ敵の思考AI：イージーAI.
    /// </summary>
    /// <param name="atkchr">思考対象の敵キャラ.</param>
    /// <param name="target">攻撃対象のキャラ.</param>
    /// <returns></returns>
    private eEnemyAction EnemyAI_ZakoEasyProc(AppCharacter atkchr, out AITarget target)
    {
        target = null;
        List<AITarget> targets = new List<AITarget>();
        procAILogOutput("> 思考レベル : ZAKO Easy");
        
        // The easy proc retries EnemyAI_findAttackTarget with false before giving up. It returns
        // Wait with a null target only when both calls fail.
        if (!EnemyAI_findAttackTarget(atkchr, ref targets))
        {
            if (!EnemyAI_findAttackTarget(atkchr, ref targets, false))
            {
                return eEnemyAction.Wait;
            }
        }

        if (targets.Count == 1)
        {
            target = targets[0];
            return eEnemyAction.NormalAtk;
        }
        else if (targets.Count < 1)
        {
            Debug.LogError("EnemyAI_ZakoEasyProc : 想定外のエラー.");
        }

        // A Random.Range(0,1) roll below ZakoEasy_ElemRate enables the element filter; otherwise
        // the candidates go straight to EnemyAI_extractTarget.
        float rate = UnityEngine.Random.Range(0.0f, 1.0f);

        if (rate < ZakoEasy_ElemRate)
        {
            procAILogOutput("> 属性判定を行います。");
            List<AITarget> elmtargets;
            // The filter replaces the candidates only when it returns true. A single result is
            // returned at once, and several become the new list; the old list is emptied first.
            if (EnemyAI_findElementAdvantageTarget(atkchr, targets, out elmtargets))
            {
                if (elmtargets.Count == 1)
                {
                    target = elmtargets[0];

                    return eEnemyAction.NormalAtk;
                }
                else
                {
                    targets.Clear();
                    targets = elmtargets;
                }
            }
        }
        else
        {
            procAILogOutput("> 属性判定は行いませんでした。");
        }

        target = EnemyAI_extractTarget(atkchr, targets);

        return eEnemyAction.NormalAtk;
    }

    /// <summary>
    /// ザコ敵の思考AI：ノーマルAI.
    /// </summary>
    /// <param name="atkchr">思考対象の敵キャラ.</param>
    /// <param name="target">攻撃対象のキャラ.</param>
    /// <returns></returns>
    private eEnemyAction EnemyAI_ZakoNormalProc(AppCharacter atkchr, out AITarget target)
    {
        target = null;
        List<AITarget> targets = new List<AITarget>();
        procAILogOutput("> 思考レベル : ZAKO Normal");
        // The normal proc gathers candidates the same way as the easy proc, but it always applies
        // the element filter.
        if (!EnemyAI_findAttackTarget(atkchr, ref targets))
        {
            if (!EnemyAI_findAttackTarget(atkchr, ref targets, false))
            {
                return eEnemyAction.Wait;
            }
        }

        if (targets.Count == 1)
        {
            target = targets[0];
            return eEnemyAction.NormalAtk;
        }
        else if (targets.Count < 1)
        {
            Debug.LogError("EnemyAI_ZakoEasyProc : 想定外のエラー.");
        }

        procAILogOutput("> 属性判定を行います。");
        List<AITarget> elmtargets;
        if (EnemyAI_findElementAdvantageTarget(atkchr, targets, out elmtargets))
        {
            if (elmtargets.Count == 1)
            {
                target = elmtargets[0];

                return eEnemyAction.NormalAtk;
            }
            else
            {
                targets.Clear();
                targets = elmtargets;
            }
        }
        else
        {
            // The chain filter runs only when the element filter found nothing, so the two never
            // narrow the same list in sequence.
            procAILogOutput("> 属性有利なユニットは見つかりませんでした。");
            procAILogOutput("> より多くのユニットを巻き込める候補を探します。");

            List<AITarget> chaintargets;
            if (EnemyAI_findChainTarget(atkchr, targets, out chaintargets))
            {
                if (chaintargets.Count == 1)
                {
                    target = chaintargets[0];

                    return eEnemyAction.NormalAtk;
                }
                else
                {
                    targets.Clear();
                    targets = chaintargets;
                }
            }
        }

        target = EnemyAI_extractTarget(atkchr, targets);

        return eEnemyAction.NormalAtk;
    }

    /// <summary>
    /// ザコ敵の思考AI：ハードAI.
    /// </summary>
    /// <param name="atkchr">思考対象の敵キャラ.</param>
    /// <param name="target">攻撃対象のキャラ.</param>
    /// <returns></returns>
    private eEnemyAction EnemyAI_ZakoHardProc(AppCharacter atkchr, out AITarget target)
    {
        target = null;
        List<AITarget> targets = new List<AITarget>();
        procAILogOutput("> 思考レベル : ZAKO Hard");
        

        // The hard proc narrows in order: finish-off, then element (only if finish-off found
        // none), then chain, then skill readiness. Each stage narrows only when it returns true
        // and returns at once on a single result.
        if (!EnemyAI_findAttackTarget(atkchr, ref targets))
        {
            if (!EnemyAI_findAttackTarget(atkchr, ref targets, false))
            {
                return eEnemyAction.Wait;
            }
        }

        if (targets.Count == 1)
        {
            target = targets[0];
            return eEnemyAction.NormalAtk;
        }
        else if (targets.Count < 1)
        {
            Debug.LogError("EnemyAI_ZakoEasyProc : 想定外のエラー.");
        }

        procAILogOutput("> とどめを刺せるユニットを探します。");
        List<AITarget> fintargets;
        if (EnemyAI_findFinalAttackTarget(atkchr, targets, out fintargets))
        {
            if (fintargets.Count == 1)
            {
                target = fintargets[0];

                return eEnemyAction.NormalAtk;
            }
            else
            {
                targets.Clear();
                targets = fintargets;
            }
        }
        else
        {
            procAILogOutput("> とどめを刺せるユニットが見つからなかったので、属性判定を行います。");

            List<AITarget> elmtargets;
            if (EnemyAI_findElementAdvantageTarget(atkchr, targets, out elmtargets))
            {
                if (elmtargets.Count == 1)
                {
                    target = elmtargets[0];

                    return eEnemyAction.NormalAtk;
                }
                else
                {
                    targets.Clear();
                    targets = elmtargets;
                }
            }
        }

        // The chain and skill-readiness stages run on whatever list the earlier stages left,
        // whichever of them matched.
        procAILogOutput("> 対象が複数存在するため、より多くのユニットを巻き込める候補を探します。");
        List<AITarget> chaintargets;
        if (EnemyAI_findChainTarget(atkchr, targets, out chaintargets))
        {
            if (chaintargets.Count == 1)
            {
                target = chaintargets[0];

                return eEnemyAction.NormalAtk;
            }
            else
            {
                targets.Clear();
                targets = chaintargets;
            }
        }

        procAILogOutput("> 対象が複数存在するため、残スキル発動ターンが少ない候補を探します。");
        List<AITarget> skloctargets;
        if (EnemyAI_findSkillReadyFastTarget(atkchr, targets, out skloctargets))
        {
            if (skloctargets.Count == 1)
            {
                target = skloctargets[0];

                return eEnemyAction.NormalAtk;
            }
            else
            {
                targets.Clear();
                targets = skloctargets;
            }
        }

        // Reached only when every stage left two or more candidates or matched none.
        target = EnemyAI_extractTarget(atkchr, targets);

        return eEnemyAction.NormalAtk;
    }

    /// <summary>
    /// ボス敵の思考AI：イージーAI.
    /// </summary>
    /// <param name="atkchr">思考対象の敵キャラ.</param>
    /// <param name="target">攻撃対象のキャラ.</param>
    /// <returns></returns>
    private eEnemyAction EnemyAI_BossEasyProc(AppCharacter atkchr, out AITarget target)
    {
        // The boss easy proc makes at most two passes. Pass 0 runs only when EnemyAI_hateTarget
        // reports a unit and uses ishate true; pass 1 runs without it.
        target = null;
        List<AITarget> targets = new List<AITarget>();
        eEnemyAction ret = eEnemyAction.NormalAtk;
        procAILogOutput("> 思考レベル : BOSS Easy");

        //SKILL OR NORMAL
        for (int i=0; i<2; i++)
        {
            bool ishate = false;
            if (i == 0)
            {
                List<AppCharacter> hates = new List<AppCharacter>();
                if (EnemyAI_hateTarget(atkchr, ref hates))
                {
                    procAILogOutput("> ヘイト効果が付いたユニットがいます。");
                }
                else
                {
                    continue;
                }
                ishate = true;
            }

            targets.Clear();
            // targets is cleared before each skill check so area skills read targets[0] from this
            // pass only. An area result returns at once, and SkillUseAtk leaves the loop with the
            // targets the skill check filled.
            ret = EnemyAI_skillCheck(atkchr, ChrDefine.eEnemyAIType.Boss_AI_easy, ref targets, ishate);
            if (ret != eEnemyAction.NormalAtk)
            {
                if (ret == eEnemyAction.SkillUseAtkArea || ret == eEnemyAction.SkillUseAreaBuildUp || ret == eEnemyAction.SkillUseAreaBuildUp_Wait)
                {
                    target = targets[0];
                    return ret;
                }
                else if (ret == eEnemyAction.SkillUseAtk)
                {
                    break;
                }
            }
            else
            {
                ret = eEnemyAction.NormalAtk;
            }

            targets.Clear();
            // A normal attack or build-up skill then searches plain targets. A hate-pass miss
            // moves on to pass 1, and a pass-1 miss returns a waiting action with a null target.
            if (EnemyAI_findAttackTarget(atkchr, ref targets, ishate) == true)
            {
                break;
            }
            else if (ishate)
            {
                continue; 
            }
            else
            {
                // The miss result follows ret: SkillUseBuildUp becomes SkillUseBuildUp_Wait and
                // SkillUseAreaBuildUp becomes SkillUseAreaBuildUp_Wait. For example, with no hate
                // unit, pass 0 is skipped, the skill check returns SkillUseBuildUp and no target
                // is found, so SkillUseBuildUp_Wait is returned.
                if (ret == eEnemyAction.SkillUseBuildUp)
                {
                    return eEnemyAction.SkillUseBuildUp_Wait;
                }
                else if (ret == eEnemyAction.SkillUseAreaBuildUp)
                {
                    return eEnemyAction.SkillUseAreaBuildUp_Wait;
                }
                return eEnemyAction.Wait;
            }
        }


        // After the loop ret keeps the chosen action, so the element filter and
        // EnemyAI_extractTarget only pick which candidate it applies to.
        if (targets.Count == 1)
        {
            target = targets[0];
            return ret;
        }
        else if (targets.Count < 1)
        {
            Debug.LogError("EnemyAI_ZakoEasyProc : 想定外のエラー.");
        }

        procAILogOutput("> 属性判定を行います。");
        List<AITarget> elmtargets;
        if (EnemyAI_findElementAdvantageTarget(atkchr, targets, out elmtargets))
        {
            if (elmtargets.Count == 1)
            {
                target = elmtargets[0];

                return ret;
            }
            else
            {
                targets.Clear();
                targets = elmtargets;
            }
        }

        target = EnemyAI_extractTarget(atkchr, targets);

        return ret;
    }
    /// <summary>
    /// ボス敵の思考AI：ノーマルAI.
    /// </summary>
    /// <param name="atkchr">思考対象の敵キャラ.</param>
    /// <param name="target">攻撃対象のキャラ.</param>
    /// <returns></returns>
    private eEnemyAction EnemyAI_BossNormalProc(AppCharacter atkchr, out AITarget target)
    {
        // The boss normal proc uses the same two-pass skill-then-target loop as the easy boss,
        // with more target searches between the skill check and the plain search.
        target = null;
        List<AITarget> targets = new List<AITarget>();
        procAILogOutput("> 思考レベル : BOSS Normal");

        bool chaincheck = false;
        eEnemyAction ret = eEnemyAction.NormalAtk;

        //SKILL OR NORMAL
        for (int i = 0; i < 2; i++)
        {
            bool ishate = false;
            if(i == 0)
            {
                List<AppCharacter> hates = new List<AppCharacter>();
                if (EnemyAI_hateTarget(atkchr, ref hates))
                {
                    procAILogOutput("> ヘイト効果が付いたユニットがいます。");
                }
                else
                {
                    continue;
                }
                ishate = true;
            }

            targets.Clear();
            ret = EnemyAI_skillCheck(atkchr, ChrDefine.eEnemyAIType.Boss_AI_easy, ref targets, ishate);
            if (ret != eEnemyAction.NormalAtk)
            {
                if(ret == eEnemyAction.SkillUseAtkArea || ret == eEnemyAction.SkillUseAreaBuildUp || ret == eEnemyAction.SkillUseAreaBuildUp_Wait)
                {
                    target = targets[0];
                    return ret;
                }
                else if (ret == eEnemyAction.SkillUseAtk)
                {
                    break;
                }
            }
            else
            {
                ret = eEnemyAction.NormalAtk;
            }

            targets.Clear();
            // A wall-attack hit ends the pass and sets chaincheck. That flag is the only way the
            // chain filter below runs for this AI.
            if (EnemyAI_findWallAttackTarget(atkchr, ref targets, ishate) == true)
            {
                chaincheck = true;
                break;
            }

            // Before the plain search, a GHOUL attacker tries
            // EnemyAI_findGhoulAssistAfterAttackTarget and any other race tries
            // EnemyAI_findAssistAfterAttackTarget. A hit ends the pass with chaincheck still
            // false.
            if (atkchr.RaceType == ChrDefine.eRace.GHOUL)
            {
                procAILogOutput("> 思考AIキャラクターは喰種です。");
                if (EnemyAI_findGhoulAssistAfterAttackTarget(atkchr, ref targets, ishate)==true)
                {
                    break;
                }
            }
            else
            {
                procAILogOutput("> 思考AIキャラクターは捜査官です。");
                if (EnemyAI_findAssistAfterAttackTarget(atkchr, ref targets, ishate)==true)
                {
                    break;
                }
            }

            // The plain search is the last chance in each pass. Its misses follow the same
            // continue-or-wait rules as in EnemyAI_BossEasyProc.
            if (EnemyAI_findAttackTarget(atkchr, ref targets, ishate) == true)
            {
                break;
            }
            else if(ishate)
            {
                continue; 
            }
            else
            {
                if(ret == eEnemyAction.SkillUseBuildUp)
                {
                    return eEnemyAction.SkillUseBuildUp_Wait;
                }
                else if (ret == eEnemyAction.SkillUseAreaBuildUp)
                {
                    return eEnemyAction.SkillUseAreaBuildUp_Wait;
                }
                return eEnemyAction.Wait;
            }
        }


        if (targets.Count == 1)
        {
            target = targets[0];
            return ret;
        }
        else if (targets.Count < 1)
        {
            Debug.LogError("EnemyAI_ZakoEasyProc : 想定外のエラー.");
        }

        procAILogOutput("> 属性判定を行います。");
        List<AITarget> elmtargets;
        if (EnemyAI_findElementAdvantageTarget(atkchr, targets, out elmtargets))
        {
            if (elmtargets.Count == 1)
            {
                target = elmtargets[0];

                return ret;
            }
            else
            {
                targets.Clear();
                targets = elmtargets;
            }
        }

        // The chain filter runs only for wall-attack candidates, and after the element filter, so
        // it narrows what that filter left.
        if (chaincheck)
        {
            procAILogOutput("> 対象が複数存在するため、より多くのユニットを巻き込める候補を探します。");
            List<AITarget> chaintargets;
            if (EnemyAI_findChainTarget(atkchr, targets, out chaintargets))
            {
                if (chaintargets.Count == 1)
                {
                    target = chaintargets[0];

                    return ret;
                }
                else
                {
                    targets.Clear();
                    targets = chaintargets;
                }
            }
        }

        // Any list still holding several candidates is reduced by EnemyAI_extractTarget, and ret
        // is returned unchanged.
        target = EnemyAI_extractTarget(atkchr, targets);

        return ret;
    }

    #endregion
}
