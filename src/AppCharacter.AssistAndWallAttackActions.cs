/*
 * Resolves what happens when this character's dash meets another character or a wall: reflect and
 * default hits, the ghoul and investigator assists, extend-level visuals and buffs, and the wall
 * attack that locks onto a character beyond a wall. The hit handlers freeze the attacker with
 * PRG_ACTY_WAIT and zero speed. A coroutine, or the FlowActionGhoulAssist step machine, later
 * restores the dash and clears that flag. Targets are held with mNotF flags that those later steps
 * release. WallAttackCalc chooses the wall target for both isGimmickActionable and
 * WallAttackActionStart, and the start sets the wall flags that isGimmickActionTime reads and
 * WallActionDemoReset clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class AppCharacter : MonoBehaviour
{
    /// <summary>
    /// The coroutine is started before mSpeed is zeroed because it receives the current speed by
    /// value and later restores it as the dash speed. Swapping the two steps would make the rebound
    /// resume at zero. The attacker then waits under PRG_ACTY_WAIT until the coroutine clears it.
    /// </summary>
    private void HitActionReflectType(AppCharacter target)
    {
        StartCoroutine(CoroutineActionReflectType(mSpeed, target));

        Utility.orFLAG(ref mPrgF, (uint)ePRGFLAG.PRG_ACTY_WAIT);

        animReq(AnimBase.eANIMNO.ATK_W);
        mSpeed = 0f;
        PushChrPos(target);
        // Only a moving target gets the wall damage animation and the NOT_NEXT hold. A target
        // whose speed is below 0.0001 is left alone, and the coroutine's later clear of NOT_NEXT
        // has nothing to undo.
        if (target.mSpeed >= 0.0001f)
        {
            // With PRG_DAMAGELARGE set, the animation is looked up through mDamageDic instead of
            // being used directly.
            if (Utility.tstFLAG(mPrgF, (uint)ePRGFLAG.PRG_DAMAGELARGE))
            {
                target.animReq(mDamageDic[AnimBase.eANIMNO.DAMAGE_HIGH_W]);
            }
            else
            {
                target.animReq(AnimBase.eANIMNO.DAMAGE_HIGH_W);
            }
            Utility.orFLAG(ref target.mNotF, (uint)eNOTFLAG.NOT_NEXT);
        }
        mLatestHitTarget = target;
    }

    private IEnumerator CoroutineActionReflectType(float nextspeed, AppCharacter target)
    {
        // The pause scales inversely with PlayBoostRate; at a rate of 2 it lasts 0.3 seconds.
        yield return new WaitForSeconds(0.6f / SystemBase<BattleSystem>.Instance.PlayBoostRate);
        // In the first tutorial stage at category step 3, when isExtendMax is false, the battle is
        // sent to TUTORIAL_RESTART and the rebound is abandoned. On this path PRG_ACTY_WAIT and
        // the target's NOT_NEXT are not cleared.
        if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 3 && !isExtendMax)
        {
            SystemBase<BattleSystem>.Instance.OrderMainStep = BattleSystem.eMSTEP.TUTORIAL_RESTART;
            yield break;
        }
        yield return new WaitForEndOfFrame();
        animReq(AnimBase.eANIMNO.DASH);
        // Each reflect adds the TalesAttackFatigueAdd parameter to mFatigue, then RoundDown trims
        // the sum.
        mFatigue = mFatigue + SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("TalesAttackFatigueAdd");
        mFatigue = BattleSystem.RoundDown(mFatigue);
        SetSpeed(nextspeed, false, true);
        // The character turns away from the target along the push direction. When the two are so
        // close that this direction is nearly zero, the old facing is kept rather than setting a
        // degenerate one.
        Vector3 calcDir = CalcPushDir(target, transform.position);
        if (calcDir.magnitude > 0.0001f)
        {
            SetDir(-calcDir);
        }
        mIsTargetUpdate = true;
        // PRG_ACTY_WAIT is cleared only after speed and direction are restored, and the target's
        // NOT_NEXT is released at the same moment.
        Utility.clrFLAG(ref mPrgF, (uint)ePRGFLAG.PRG_ACTY_WAIT);
        Utility.clrFLAG(ref target.mNotF, (uint)eNOTFLAG.NOT_NEXT);
    }

    /// <summary>
    /// Stops on contact instead of rebounding. If CHARAFLAG_WALL_REFLECT is already set,
    /// CHARAFLAG_WALL_REFLECT_GHOUL is added alongside it.
    /// </summary>
    private void HitActionDefaultType(AppCharacter target)
    {
        animReq(AnimBase.eANIMNO.ATK_W);
        MoveStop();
        PushChrPos(target);
        if (Utility.tstFLAG(mStateF, (uint)eCHARAFLAG.CHARAFLAG_WALL_REFLECT))
        {
            Utility.orFLAG(ref mStateF, (uint)eCHARAFLAG.CHARAFLAG_WALL_REFLECT_GHOUL);
        }
        mLatestHitTarget = target;
    }



    /// <summary>
    /// Runs when this character's dash touches chr. If upExtend accepts chr, an
    /// ACTTYPE_GHOUL_ASSIST action is queued and this character waits in PRG_ACTY_WAIT. Otherwise
    /// chr only takes zero party damage, a knockback and a relativeChrDir call toward this
    /// character.
    /// </summary>
    private void AssistActionGhoul(AppCharacter chr)
    {
        // During a wall action demo, positions and wall flags are reset first, which also empties
        // the shared Que before the assist is queued.
        if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.COMMONACTION_DEMO_WAIT && isGimmickActionTime())
        {
            WallActionDemoReset();
        }

        if (upExtend(chr, true))
        {
            float sync_time;
            if (!SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out sync_time, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Assist_Attack_GHL), gameObject, true, true))
            {
                Debug.LogError("MstepWallActionDemoWait: cam not found");
            }
            chr.ReqTextEft(ChrDefine.eTextEft.UNARMED);
            // The queue receives the current mSpeed; it is zeroed only after this call.
            SystemBase<BattleSystem>.Instance.RequestCommonActironQue(this, BattleSystem.eCommonActType.ACTTYPE_GHOUL_ASSIST, mSpeed, chr);
            Utility.orFLAG(ref mPrgF, (uint)ePRGFLAG.PRG_ACTY_WAIT);
            animReq(AnimBase.eANIMNO.ASSIST_GHOUL);
            mSpeed = 0f;
            PushChrPos(chr);
            mLatestHitTarget = chr;
            // The combination counters rise only when no investigator lock-on is active.
            if (!Utility.tstFLAG(mStateF, (uint)eCHARAFLAG.CHARAFLAG_INVESTIGATOR_LOCK_ON))
            {
                mCombination++;
                mCombinationInTurn++;
            }
            // For piercing attackers, both names that CreateEffectTrackName builds for index 9 are
            // removed from this object.
            if (AttackType == ChrDefine.eAtkType.PIERCE)
            {
                string attackEntityEftName = "eff_cm_1309_00";
                CreateEffectTrackName(out attackEntityEftName, 9);
                SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, attackEntityEftName);
                CreateEffectTrackName(out attackEntityEftName, 9, false);
                SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, attackEntityEftName);
            }
        }
        else
        {
            Vector3 dir = CalcPushDir(chr, transform.position);
            if (dir.magnitude > 0.0001f)
            {
                SetDir(-dir);
            }
            chr.ReqTextEft(ChrDefine.eTextEft.UNARMED);
            AddPartyDamage(chr, 0);
            CalcKnockBack(chr, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Ghoul_Assist_Support_KnockBack"), true);
            chr.relativeChrDir(this);
            chr.ReqTextEft(ChrDefine.eTextEft.UNARMED);
        }
    }

    /// <summary>
    /// A step machine advanced one step per call; only completing step 5 returns 1. Steps 1 and 3
    /// are idle waits left only by queued callbacks. Step 0 queues a timed entry that jumps to step
    /// 2 after GhoulAssistTime1. Step 2 registers a quebox that jumps to step 4 once endProc holds.
    /// </summary>
    private int FlowActionGhoulAssist()
    {
        switch (mActionFlow.mStep)
        {
            case 0:
                {
                    Action preAttack = () =>
                    {
                        mActionFlow.mStep = 2;
                    };
                    QueboxCollection.Que.Add(new QueEntity_Default(preAttack), SystemBase<BattleSystem>.Instance.GhoulAssistTime1, true);
                }
                // mStep becomes 1, which parks the flow until the timed entry sets it to 2.
                mActionFlow.mStep++;
                break;
            case 1:
                break;
            case 2:
                {
                    // In the first tutorial stage at category step 3, with enemies alive, each
                    // pass increments TutorialPartStep. For example, 0 becomes 1 and nothing else
                    // happens. The next pass turns 1 into 2, which calls SetActive with the
                    // category step and 4 and sets the part step to 4. Any later pass turns 4 into
                    // 5 and repeats that.
                    if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() && !SystemBase<BattleSystem>.Instance.IsAllEnemyDead() && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 3)
                    {
                        ++SystemBase<TutorialWindowController>.Instance.TutorialPartStep;

                        if (SystemBase<TutorialWindowController>.Instance.TutorialPartStep >= 2)
                        {
                            SystemBase<TutorialWindowController>.Instance.SetActive(SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, 4);

                            SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 4;
                        }
                    }

                    {
                        Action attackEnd = () =>
                        {
                            mActionFlow.mStep = 4;
                        };
                        // In that tutorial state the end also waits for the tutorial window to be
                        // inactive; elsewhere only CHARAFLAG_GHOUL_ASSIST must be cleared.
                        System.Func<bool> endProc = () =>
                        {
                            if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 3)
                            {
                                return (SystemBase<TutorialWindowController>.Instance.GetActive() == false) && !Utility.tstFLAG(mStateF, (uint)eCHARAFLAG.CHARAFLAG_GHOUL_ASSIST);
                            }
                            return !Utility.tstFLAG(mStateF, (uint)eCHARAFLAG.CHARAFLAG_GHOUL_ASSIST);
                        };
                        QueboxCollection.createQueboxAndAddQue("GhoulAssistEnd", () => { return endProc(); }, attackEnd);
                    }
                }
                // mStep becomes 3, an idle wait until the quebox callback sets it to 4.
                mActionFlow.mStep++;
                break;
            case 3:
                break;
            case 4:
                // Piercing attackers resume with the dash attack animation and all others with the
                // plain dash.
                if (AttackType == ChrDefine.eAtkType.PIERCE)
                {
                    animReq(AnimBase.eANIMNO.DASHATK);
                }
                else
                {
                    animReq(AnimBase.eANIMNO.DASH);
                }
                mActionFlow.mStep++;
                break;
            case 5:
                // Restores the speed held in mActionFlow.mValue and turns away from
                // mActionFlow.mTarget the same way the reflect coroutine does. Clearing
                // PRG_ACTY_WAIT then releases the hold set in AssistActionGhoul.
                SetSpeed(mActionFlow.mValue, false, true);
                PushChrPos(mActionFlow.mTarget);
                Vector3 calcDir = CalcPushDir(mActionFlow.mTarget, transform.position);
                if (calcDir.magnitude > 0.0001f)
                {
                    SetDir(-calcDir);
                }

                SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE, gameObject);
                mIsTargetUpdate = true;
                Utility.clrFLAG(ref mPrgF, (uint)ePRGFLAG.PRG_ACTY_WAIT);
                {
                    return 1;
                }
        }

        return 0;
    }

    /// <summary>
    /// アシストグール攻撃命中時　味方
    /// </summary>
    public void AssistGhoulEffective(AppCharacter chr)
    {
        chr.ReqTextEft(ChrDefine.eTextEft.BITE);
        CalcKnockBack(chr, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Ghoul_Assist_Support_KnockBack"), true);
        // An attacker tagged Enemys deals a flat 1. Otherwise damage is chr's HitPointMax times
        // the ratio ToRatingCast gives for the DamagePoint parameter; a ratio of 0.1 on 1000 HP
        // gives 100.
        float damage = 0;

        if (tag == "Enemys")
        {
            damage = 1;
        }
        else
        {
            damage = chr.mStatus.HitPointMax * Utility.ToRatingCast(SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("Ghoul_Assist_Support_DamagePoint"));
        }
        {
            Transform targetJoint = gameObject.transform.Find(ChrDefine.GetJointPath("breast_j2"));
            targetJoint = mActionFlow.mTarget.gameObject.transform.Find(ChrDefine.GetJointPath("breast_j2"));
            // The hit effect and hit text are attached at the breast_j2 joint of
            // mActionFlow.mTarget, not of chr.
            SystemBase<EffectControlSystem>.Instance.CreateEft(mActionFlow.mTarget.gameObject, targetJoint.gameObject, "eff_cm_5100_00", "Joint").EnableHitSlow = false;
        }
        mActionFlow.mTarget.CreateTextEft(this, "breast_j2", "Joint");
        SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Ghoul_Assist);
        // The level is captured before AddPartyDamage so that a change caused by the damage can be
        // detected. If the level changed, characterExtend runs without the extend text; if it
        // stayed the same, the text is shown.
        int oldExtend = mExtendLevel;
        //ダメージ関連はAddPartyDamage以下でする
        AddPartyDamage(chr, (int)damage);

        GhoulAssistBuffEffective(chr);

        if (!Utility.tstFLAG(mStateF, (uint)eCHARAFLAG.CHARAFLAG_INVESTIGATOR_LOCK_ON))
        {
            characterExtend((oldExtend != mExtendLevel) ? false : true);
        }
        chr.relativeChrDir(this);
    }

    /// <summary>
    /// Refreshes extend-level visuals and buffs. Unless CHARAFLAG_WALL_REFLECT is set, the three
    /// infinite level effects are removed first, so at most one remains. Level 1, level 2 and level
    /// 3-or-higher then each attach their own joint and infinite pair; level 0 attaches nothing.
    /// The text follows the same split, but level 0 also gets text. Level 3 or higher adds five
    /// extra buffs.
    /// </summary>
    public void characterExtend(bool setTextEffect)
    {
        if (!Utility.tstFLAG(mStateF, (uint)eCHARAFLAG.CHARAFLAG_WALL_REFLECT))
        {
            Transform leftHandItemJoint = gameObject.transform.Find(ChrDefine.GetJointPath("breast_j2"));
            Transform CtrlRootJoint = gameObject.transform.Find(ChrDefine.GetJointPath("Y_null"));
            {
                SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, "eff_cm_5010_00");
                SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, "eff_cm_5011_00");
                SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, "eff_cm_5012_00");
                switch (mExtendLevel)
                {
                    case 0:
                        break;
                    case 1:
                        SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, CtrlRootJoint.gameObject, "eff_cm_5000_00", "Joint").EnableHitSlow = false;
                        SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, leftHandItemJoint.gameObject, "eff_cm_5010_00", "Infinite").EnableHitSlow = false;
                        break;
                    case 2:
                        SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, CtrlRootJoint.gameObject, "eff_cm_5001_00", "Joint").EnableHitSlow = false;
                        SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, leftHandItemJoint.gameObject, "eff_cm_5011_00", "Infinite").EnableHitSlow = false;
                        break;
                    default:
                        SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, CtrlRootJoint.gameObject, "eff_cm_5002_00", "Joint").EnableHitSlow = false;
                        SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, leftHandItemJoint.gameObject, "eff_cm_5012_00", "Infinite").EnableHitSlow = false;
                        break;
                }
            }
        }

        if (setTextEffect)
        {
            switch (mExtendLevel)
            {
                //拡張リカバリー
                case 0:
                    SystemBase<EffectTextController>.Instance.createTextEffect(this, EffectTextController.eEftText.EXTEND_0, 0f, 2.5f);
                    break;
                //拡張体ムーンライト
                case 1:
                    SystemBase<EffectTextController>.Instance.createTextEffect(this, EffectTextController.eEftText.EXTEND_1, 0f, 2.5f);
                    break;
                //拡張体トリフィード
                case 2:
                    SystemBase<EffectTextController>.Instance.createTextEffect(this, EffectTextController.eEftText.EXTEND_2, 0f, 2.5f);
                    break;
                //拡張体真 
                default:
                    SystemBase<EffectTextController>.Instance.createTextEffect(this, EffectTextController.eEftText.EXTEND_3, 0f, 2.5f);
                    break;
            }
        }

        //拡張体真の場合アシストバフをつける
        if (mExtendLevel >= 3)
        {
            addBuff(Buff.CreateBuff_OneMoreDmg(this), true);
            addBuff(Buff.CreateBuff_OneMoreSpd(this), true);
            addBuff(Buff.CreateBuff_OneMoreRange(this), true);
            addBuff(Buff.CreateBuff_OneMoreKnock(this), true);
            addBuff(Buff.CreateBuff_OneMoreBreakWeapon(this), true);
        }

        //拡張アシストされたときは拡張リカバリーで持続時間を回復させる
        addBuff(Buff.CreateBuff_GhoulExtendRecovery(this, mGhoulRegene, SystemBase<BattleSystem>.Instance.TurnStartChr.Equals(this)), true);
    }

    /// <summary>
    /// アシスト調査班時の移動　本体AtkTypeで移動変化
    /// </summary>
    /// <param name="chr"></param>
    private void AssistActionInvestigator(AppCharacter chr)
    {
        // Affects both characters. chr gets the assist effect, re-targets its nearest character,
        // has its index 9 track effects removed and plays the assist animation. Shooter and range
        // allies first record their current position as mAttackPosition. This character then
        // triggers the demo camera and hit slow and dashes faster.
        Transform targetJoint = chr.gameObject.transform.Find(ChrDefine.GetJointPath("Y_null"));
        SystemBase<EffectControlSystem>.Instance.CreateEft(chr.gameObject, targetJoint.gameObject, "eff_cm_5500_00", "Joint").EnableHitSlow = false;
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cooperation1");
        chr.AssistActionHormingSet();

        if (chr.AttackType == ChrDefine.eAtkType.SHOOT || chr.AttackType == ChrDefine.eAtkType.RANGE)
        {
            chr.mAttackPosition = chr.transform.position;
        }

        string attackEntityEftName = string.Empty;
        chr.CreateEffectTrackName(out attackEntityEftName, 9);
        SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.gameObject, attackEntityEftName);
        chr.CreateEffectTrackName(out attackEntityEftName, 9, false);
        SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.gameObject, attackEntityEftName);

        chr.animReq(AnimBase.eANIMNO.ASSIST_ATK);

        invAssistBuffApply(chr);

        {
            float sync_time;
            if (!SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out sync_time, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Assist_Attack_INV), gameObject, true, true))
            {
                Debug.LogError("MstepWallActionDemoWait: cam not found");
            }
            // The hit slow uses the sync_time reported by the camera request, so the slowdown
            // lines up with the demo.
            SystemBase<BattleSystem>.Instance.setHitSlow(0, sync_time);
        }
        SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.invite_voice, this);
        //移動速度変化・突撃モードへ

        if (AttackType == ChrDefine.eAtkType.PIERCE)
        {
            animReq(AnimBase.eANIMNO.DASHATK); //駆け寄る
        }
        else
        {
            animReq(AnimBase.eANIMNO.DASH); //駆け寄る
        }
        // The speed is multiplied, so a rate of 1.5 turns 10 into 15.
        SetSpeed(GetSpeed() * SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Investigator_Assist_SpeedAddRate"), false, true);

        // These counters rise on every investigator assist, unlike the ghoul path, which skips
        // them under investigator lock-on.
        LocationEntityBase<Quest>.getInstance().playlog.AssistAction++;
        mCombination++;
        mCombinationInTurn++;
    }

    /// <summary>
    /// アシストホーミング攻撃命令
    /// </summary>
    private void AssistActionHormingSet()
    {
        // A fixed character keeps its target. Otherwise it rolls at once to the nearest character,
        // and nothing changes when none is found.
        if (Utility.tstFLAG(mStateF, (uint)eCHARAFLAG.CHARAFLAG_FIXED) == true)
        {
            return;
        }
        AppCharacter nearChr = FindNearChar();
        if (nearChr != null)
        {
            RollTarget(nearChr, 0f);
        }
    }

    /// <summary>
    /// ギミックアクションが可能か
    /// 主に壁アクション壊せる壁の決定
    /// </summary>
    /// <param name="hit"></param>
    /// <param name="hitgmk"></param>
    /// <returns></returns>
    private bool isGimmickActionable(RaycastHit hit, GameObject hitgmk)
    {
        // REFLECT, RANGE and PIERCE require WallAttackCalc to find a target beyond the wall. SHOOT
        // and KNOCK require WallDashCalcCheck to accept the hit for mDir. Every other attack type
        // is accepted.
        switch (AttackType)
        {
            case ChrDefine.eAtkType.REFLECT:
            case ChrDefine.eAtkType.RANGE:
            case ChrDefine.eAtkType.PIERCE:
                {
                    AppCharacter target = WallAttackCalc(hit, hitgmk);
                    if (target == null) return false;
                }
                break;
            case ChrDefine.eAtkType.SHOOT:
            case ChrDefine.eAtkType.KNOCK:
                {
                    bool isSameTransform = false;
                    // mWallDash is passed by reference, so the check can write into the wall dash
                    // state that WallAttackActionStart also uses.
                    if (!WallDashCalcCheck(ref mWallDash, mDir, hit, out isSameTransform))
                    {
                        return false;
                    }
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// ギミックアクション時間かどうかを返します。
    /// 主に残り時間表示で使われます。
    /// </summary>
    public bool isGimmickActionTime()
    {
        //壁アクション
        if (Utility.tstFLAG(mEt2F, (uint)eETCFLAG.ETCFLAG_WALLACT))
        {
            // Either wall flag counts. WallAttackActionStart sets both and WallActionDemoReset
            // clears both.
            return true;
        }
        //壁アクション受け範囲内
        if (Utility.tstFLAG(mEt2F, (uint)eETCFLAG.ETCFLAG_WALLACT_LOCKON))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 壁アクションデモ用ポジション初期化
    /// </summary>
    public void WallActionDemoReset()
    {
        // Both this character and mActionFlow.mTarget are dropped to height 0, and mDir is
        // flattened before it is applied.
        Vector3 vec = new Vector3(transform.position.x, 0, transform.position.z);
        transform.position = vec;

        vec = new Vector3(mActionFlow.mTarget.transform.position.x, 0, mActionFlow.mTarget.transform.position.z);
        mActionFlow.mTarget.transform.position = vec;

        Vector3 dir = mDir;
        dir.y = 0;
        SetDir(dir);
        Utility.clrFLAG(ref mNotF, (uint)eNOTFLAG.NOT_NEXT_BS_BP);
        GameObject camObj = SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE);
        // With no camera returned, the reset stops here. The hit slow, ANM_WAIT, both wall flags
        // and the target's NOT_NEXT stay as they were, and the Que is not cleared.
        if (camObj == null)
        {
            Debug.LogError("MstepWallActionDemoWait: camObj not found");
            return;
        }
        SystemBase<BattleSystem>.Instance.setHitSlow(0, 0, 0, null, null);
        mIsTargetUpdate = true;
        Utility.clrFLAG(ref mAnmF, (uint)eANMFLAG.ANM_WAIT);

        Utility.clrFLAG(ref mEt2F, (uint)eETCFLAG.ETCFLAG_WALLACT);
        Utility.clrFLAG(ref mEt2F, (uint)eETCFLAG.ETCFLAG_WALLACT_LOCKON);
        Utility.clrFLAG(ref mActionFlow.mTarget.mNotF, (uint)eNOTFLAG.NOT_NEXT);

        //ここで他キャラのQueともどもクリアしないと、キャラにプログラム上においてきぼり状態になる。
        QueboxCollection.Que.Clear();
    }

    /// <summary>
    /// Returns the character this wall hit can attack, or null. Normals are rounded down to four
    /// places, and one component must reach 0.9998 in magnitude, so a normal of (0.7071, 0, 0.7071)
    /// is rejected as diagonal. The wall must also be at least 2 in half-size along its face.
    /// Candidates must be on the open side. The nearest one within WallRange of the wall point must
    /// then have no blocking map geometry in between.
    /// </summary>
    public AppCharacter WallAttackCalc(RaycastHit hit, GameObject hitgmk)
    {
        AppCharacter target = null;
        double normalX = Utility.ToRoundDown(hit.normal.x, 4);
        double normalZ = Utility.ToRoundDown(hit.normal.z, 4);
        //斜めのは特に変化ないので消す
        if (Mathf.Abs((float)normalX) < 0.9998f && Mathf.Abs((float)normalZ) < 0.9998f)
        {
            return target;
        }

        //クリーパーの壁は特殊なので横向きの場合はサイズチェック
        if (Mathf.Abs(hit.normal.z) > Mathf.Abs(hit.normal.x)) //横向き
        {
            if (hit.collider.bounds.extents.x < 2f)
            {
                return target;
            }
        }
        else //縦向き
        {
            if (hit.collider.bounds.extents.z < 2f)
            {
                return target;
            }
        }

        //攻撃範囲内のキャラを探す
        Vector3 wallp = -hit.normal * BattleSystem.calcHitSphereRad(gameObject) + hit.point;
        List<AppCharacter> targetList = new List<AppCharacter>();
        foreach (var atkTarget in getTargetList())
        {
            Vector3 targetDir = atkTarget.transform.position - wallp;
            targetDir.Normalize();
            float dotWall = Utility.Dot(targetDir, hit.normal);
            // A non-negative dot product keeps characters on the open side of the wall or level
            // with it; those behind it are dropped.
            if (dotWall >= 0)
            {
                targetList.Add(atkTarget);
            }
        }

        target = FindNearCharFromPos(WallRange, wallp, targetList);
        if (target == null)
        {
            return null; //キャラなし
        }

        Vector3 vectorFromWallToTarget = wallp - target.transform.position;
        // Sphere-casts from the target toward wallp over their full distance on the Map layer
        // only, using this character's radius.
        RaycastHit[] hits = Physics.SphereCastAll(target.transform.position, BattleSystem.calcHitSphereRad(gameObject), vectorFromWallToTarget, vectorFromWallToTarget.magnitude, 1 << LayerMask.NameToLayer("Map"));
        if (hits.Length > 0)
        {
            bool isHit = false;
            foreach (var hitp in hits)
            {
                // StageCollision hits are ignored. A hit under a different parent than the struck
                // wall blocks at once. A hit under the same parent is skipped only when its
                // StageGimmick has isGetOver set; otherwise it also blocks. A hit with no collider
                // blocks too.
                if (hitp.collider)
                {
                    if (hitp.collider.gameObject.name == "StageCollision")
                    {
                        continue;
                    }
                    if (!hit.collider.transform.parent.name.Equals(hitp.collider.transform.parent.name))
                    {
                        isHit = true;
                        break;
                    }

                    //オブジェクトが壊れていたら対象にしません。
                    StageGimmick stageGimmick = hitp.collider.GetComponentInParent<StageGimmick>();
                    if (stageGimmick && stageGimmick.isGetOver)
                    {
                        continue;
                    }

                }
                isHit = true;
            }
            if (isHit)
            {
                Debug.Log("<color=lime>Wall Action Hit Block</color>");
                return null; // 間に障害物あり
            }
        }
        return target;
    }

    /// <summary>
    /// Commits a wall attack once WallAttackCalc finds a target. The character faces into the wall,
    /// is placed one normal length out from the hit point and stores that point in
    /// mWallDash.intoDir. It then queues ACTTYPE_WALL_HORMING_ATTACK with its current speed, before
    /// the speed is zeroed. The attacker gets both wall flags and NOT_NEXT_BS_BP. The target is
    /// stopped and held with three mNotF flags, of which WallActionDemoReset clears only NOT_NEXT.
    /// </summary>
    private bool WallAttackActionStart(RaycastHit hit, GameObject hitgmk)
    {
        AppCharacter target = null;

        target = WallAttackCalc(hit, hitgmk);
        if (target == null)
        {
            return false;
        }

        mDir = -hit.normal;
        SetFront(mDir);
        transform.position = hit.point + hit.normal;
        mWallDash.intoDir = hit.point;

        SystemBase<BattleSystem>.Instance.RequestCommonActironQue(this, BattleSystem.eCommonActType.ACTTYPE_WALL_HORMING_ATTACK, mSpeed, target);

        Utility.orFLAG(ref mEt2F, (uint)eETCFLAG.ETCFLAG_WALLACT);
        Utility.orFLAG(ref mEt2F, (uint)eETCFLAG.ETCFLAG_WALLACT_LOCKON);

        Utility.orFLAG(ref mNotF, (uint)eNOTFLAG.NOT_NEXT_BS_BP);
        mSpeed = 0;

        target.MoveStop();
        Utility.orFLAG(ref target.mNotF, (uint)eNOTFLAG.NOT_NEXT_BS_BP);
        Utility.orFLAG(ref target.mNotF, (uint)eNOTFLAG.NOT_NEXT);
        Utility.orFLAG(ref target.mNotF, (uint)eNOTFLAG.NOT_AVOID);

        LocationEntityBase<Quest>.getInstance().playlog.WallAttack++;
        return true;
    }
}
