/*
 * Manages the buffs in BuffList for one character: reversing a buff's stat and state changes when
 * it is cleared, clearing buffs in bulk on death, stage change or flag buffs, looking buffs up by
 * name or type, and applying buffs at turn start, at turn end and on hit. Clearing in this code
 * never removes a buff from the list; it sets isClear and isRefreshBuffList, and the turn and hit
 * passes skip cleared buffs. TurnBeginBuffEffective and processApplyBuffList both walk the list in
 * a fixed order of passes by effect type: clear effects first, then life, extend, damage and heal,
 * the remaining types, and finally reload, slow and quick. At turn start and turn end, damage and
 * heal are summed into local counters and applied once through DamageHealEffectiveApply; on hit
 * they go back to the caller through ref parameters. BattleSystem's isSetupBuffMode is shared
 * state, raised around EXTEND_FORCE and RCGAUGE_UP handling when not already set, and lowered only
 * by the code that raised it.
 */
using System;
using System.Linq;
using ApplicationConst;
using Development;
using miscModel;
using UnityEngine;

public partial class AppCharacter : MonoBehaviour
{
    /// <summary>
    /// Undoes a buff's effect and marks it cleared. Returns true if it was already cleared or is
    /// found in BuffList, and false if the list does not hold it. With reset false, the stat
    /// reversal, the state-flag clearing and the life update are all skipped and the buff is only
    /// marked. hpReset false skips just the LIFE_UP/LIFE_DOWN reversal and the final UpdateAddLife.
    /// Both reversal switches run only when StatusSpriteUseTiming is set.
    /// </summary>
    public bool clearBuff(Buff buff, bool reset = true, bool hpReset = true)
    {
        // A buff that is already cleared reports success without a second reversal, so repeated
        // clears cannot undo its stats twice.
        if (buff.isClear)
        {
            return true;
        }

        if (BuffList.Contains(buff))
        {
            if (reset)
            {
                if (buff.StatusSpriteUseTiming)
                {
                    switch (buff.mType)
                    {
                        case Buff.eEffectiveType.ATK_UP:
                            // The amount is recomputed from the current base attack and
                            // subtracted. That base is mAttack plus the weapon bonus plus the
                            // Kamen bonus, or plus 0 when Kamen is null, so the reversed amount
                            // follows the base at the moment of clearing.
                            mAddAttack -= AddTypeCalc(buff.mRate, buff.mParam, mAttack + Weapon.AddAttack + ((!(Kamen != null)) ? 0 : Kamen.AddAttack));
                            break;
                        case Buff.eEffectiveType.ATK_DOWN:
                            // ATK_DOWN mirrors ATK_UP: the same recomputed amount is added back.
                            mAddAttack += AddTypeCalc(buff.mRate, buff.mParam, mAttack + Weapon.AddAttack + ((!(Kamen != null)) ? 0 : Kamen.AddAttack));
                            break;
                        case Buff.eEffectiveType.SPD_UP:
                            // Speed is handled by calling AddSpeedCalc rather than by subtracting
                            // a stored amount, and both directions take this path.
                            AddSpeedCalc();
                            break;
                        case Buff.eEffectiveType.SPD_DOWN:
                            AddSpeedCalc();
                            break;
                        case Buff.eEffectiveType.KNOCK_UP:
                            // KNOCK_UP and KNOCK_DOWN_2 both go through AddPushPowerCalc rather
                            // than a subtraction, while KNOCK_DOWN below adjusts mDownKnockBack
                            // directly by the raw mParam.
                            AddPushPowerCalc();
                            break;
                        case Buff.eEffectiveType.KNOCK_DOWN_2:
                            AddPushPowerCalc();
                            break;
                        case Buff.eEffectiveType.KNOCK_DOWN:
                            mDownKnockBack -= buff.mParam;
                            break;
                        case Buff.eEffectiveType.LIFE_UP:
                            if (hpReset)
                            {
                                // LIFE_UP is reversed with the negated amount computed from
                                // HitPointBase. Both mAddLife and Status receive that negative
                                // value, with SetAddLife given true here against false for
                                // LIFE_DOWN.
                                float addLife = 0f - AddTypeCalc(buff.mRate, buff.mParam, Status.HitPointBase);
                                mAddLife += addLife;
                                Status.SetAddLife(addLife, true);
                            }
                            break;
                        case Buff.eEffectiveType.LIFE_DOWN:
                            if (hpReset)
                            {
                                float addLife = AddTypeCalc(buff.mRate, buff.mParam, Status.HitPointBase);
                                mAddLife += addLife;
                                Status.SetAddLife(addLife, false);
                            }
                            break;
                        case Buff.eEffectiveType.AREA_UP:
                            // Range buffs hold a flat mParam, so the reversal is a plain
                            // subtraction or addition with no rate calculation.
                            mAddRange -= buff.mParam;
                            break;
                        case Buff.eEffectiveType.AREA_DOWN:
                            mAddRange += buff.mParam;
                            break;
                        case Buff.eEffectiveType.WALLATK_RNGUP:
                            // Wall-attack range keeps separate rate and flat accumulators. The
                            // buff's mRate picks which one is used, and the parameter passes
                            // through Utility.ToRatingCast before it is removed.
                            if (buff.mRate == Buff.eParamAddType.RATE)
                            {
                                mAddWallRangeRate -= Utility.ToRatingCast(buff.mParam);
                            }
                            else
                            {
                                mAddWallRange -= Utility.ToRatingCast(buff.mParam);
                            }
                            break;
                        case Buff.eEffectiveType.WALLATK_RNGDOWN:
                            if (buff.mRate == Buff.eParamAddType.RATE)
                            {
                                mAddWallRangeRate += Utility.ToRatingCast(buff.mParam);
                            }
                            else
                            {
                                mAddWallRange += Utility.ToRatingCast(buff.mParam);
                            }
                            break;
                        case Buff.eEffectiveType.ACT_SKL_LVUP:
                            // For a HYBRID character, only a buff bound to the current mQsBase
                            // mode is reversed, and a buff from the other mode leaves the skill
                            // level alone. Non-hybrid characters reverse regardless of mode. The
                            // lowered level is pushed straight into setActiveSkill.
                            if (RaceType != ChrDefine.eRace.HYBRID || (RaceType == ChrDefine.eRace.HYBRID && buff.mQsMode == mQsBase))
                            {
                                mAddActiveSkillLevel -= buff.mParam;
                                setActiveSkill(mAddActiveSkillLevel, false);
                            }
                            break;
                        case Buff.eEffectiveType.SKILL_AREACNG:
                            mAddSkillRange -= buff.mParam;
                            break;
                    }
                }
                // The second switch drops the mStateF bit that each status type holds. CONFUSE_ADD
                // and ACT_SKL_LVUP have no bit to drop, and ATTACK_CHANGE resets the changed
                // attack type to INVALID instead.
                if (buff.StatusSpriteUseTiming)
                {
                    switch (buff.mType)
                    {
                        case Buff.eEffectiveType.SKILL_SEAL:
                            Utility.clrFLAG(ref mStateF, 1048576u);
                            break;
                        case Buff.eEffectiveType.CONFUSE_ADD:
                            break;
                        case Buff.eEffectiveType.FREEZE:
                            Utility.clrFLAG(ref mStateF, 524288u);
                            break;
                        case Buff.eEffectiveType.HATE_ADD:
                            Utility.clrFLAG(ref mStateF, 1024u);
                            break;
                        case Buff.eEffectiveType.INVALID_PIERCE:
                            Utility.clrFLAG(ref mStateF, 16384u);
                            break;
                        case Buff.eEffectiveType.CRUCIFIXION:
                            Utility.clrFLAG(ref mStateF, 32768u);
                            break;
                        case Buff.eEffectiveType.EXTEND_UPHOLD:
                            Utility.clrFLAG(ref mStateF, 2097152u);
                            break;
                        case Buff.eEffectiveType.ATTACK_CHANGE:
                            mChangeAttackType = ChrDefine.eAtkType.INVALID;
                            break;
                        case Buff.eEffectiveType.ACT_SKL_LVUP:
                            break;
                    }
                }
            }
            // The buff stays in BuffList. isClear stops later passes from applying it, and
            // isRefreshBuffList records that the list changed.
            buff.isClear = true;
            isRefreshBuffList = true;
            // Life totals are pushed to the status only when the life reversal above was allowed
            // to run.
            if (reset && hpReset)
            {
                mStatus.UpdateAddLife(mAddLife, true);
            }
            return true;
        }

        // A buff not in BuffList is left untouched, including its isClear flag.
        return false;
    }

    /// <summary>
    /// Clears buffs when the character dies, walking backwards over the list. Buffs that pass the
    /// PASSIVE_CHECK flag test always survive death. Bleed buffs are always removed. Buffs that pass the
    /// SYSTEM_BUFF flag test survive unless isSystemClear is set.
    /// </summary>
    public void DeadCleanBuff(bool isSystemClear = false)
    {
        // Each clearBuff call below uses the default arguments, so stats and life totals are
        // reversed for every buff removed at death.
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            // Bleed buffs are matched by substring of the name. Any buff whose mName contains
            // either bleed name is therefore cleared, even if it is a system buff, because the
            // SYSTEM_BUFF test comes later.
            if (!Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.PASSIVE_CHECK))
            {
                if (buff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.BleedState_SpeedDown]))
                {
                    clearBuff(buff);
                }
                else if (buff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.BleedState_Damage]))
                {
                    clearBuff(buff);
                }
                else
                {
                    // For example, a SYSTEM_BUFF that fails the PASSIVE_CHECK test is kept when
                    // isSystemClear is false, and is cleared with full stat reversal when it is
                    // true.
                    if (!isSystemClear && Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.SYSTEM_BUFF))
                    {
                        continue;
                    }
                    clearBuff(buff);
                }
            }
        }
    }

    /// <summary>
    /// Clears buffs in bulk. With isSystemClear the narrower PASSIVE_CHECK mask is used, so more buffs
    /// become eligible. For a HYBRID character, a QS-bound buff is only cleared while its mode is
    /// current. When bufftype is -1, protect buffs are kept. Otherwise only buffs of that exact
    /// type are cleared, and protect buffs are included. Bleed buffs and non-debuffs are only
    /// cleared when allclean is set.
    /// </summary>
    public void CleanBuff(bool allclean, bool isSystemClear = false, int bufftype = -1)
    {
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            // keepMask selects which flag test protects a buff from this sweep.
            uint keepMask = Buff.ParamFlag.CLEARBUFF_CHECK;
            if (isSystemClear)
            {
                keepMask = Buff.ParamFlag.PASSIVE_CHECK;
            }
            // All five conditions must hold. For example, CleanBuff(false) with bufftype -1 clears
            // an unflagged, non-protect, non-bleed debuff but keeps a plain buff. CleanBuff(true,
            // false, t) clears every unflagged buff of type t, whether buff, debuff, protect or
            // bleed, subject to the hybrid mode rule.
            if (!Utility.tstFLAG(buff.mParamFlag, keepMask) && (RaceType != ChrDefine.eRace.HYBRID || !buff.isQuinxCheckBuff || mQsBase == buff.mQsMode) && ((bufftype != -1) ? ((int)buff.mType == bufftype) : (!buff.isProtectBuff)) && (allclean || (!buff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.BleedState_Damage]) && !buff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.BleedState_SpeedDown]))) && (buff.isDebuff || allclean))
            {
                // Default clearBuff arguments are used, so stats and life are reversed.
                clearBuff(buff);
            }
        }
    }

    /// <summary>
    /// Re-issues a flag buff as a new buff on this character. Parent, side, parameter, type, count
    /// timing and count are copied, and the timing is forced to BEGIN_TURN. The name gets a suffix
    /// so it differs from the source, and the last argument is true exactly when the source is
    /// RATE-based.
    /// </summary>
    public void onFlagBuff(Buff buff)
    {
        addBuff(Buff.CreateBuff(buff.getParent(), buff.isPlayerSide, buff.mParam, buff.mType, Buff.eBuffTiming.BEGIN_TURN, buff.mCountTiming, buff.mCount, $"{buff.mName}_rechieve", (buff.mRate == Buff.eParamAddType.RATE) ? true : false));
    }

    /// <summary>
    /// Clears flag buffs in response to an OFF buff. With mParam 0, it clears every buff of the OFF
    /// buff's own type that CleanBuff's flag and hybrid checks allow, protect buffs included
    /// because a type is given.
    /// </summary>
    public void offFlagBuff(Buff buff)
    {
        if (buff.mParam == 0)
        {
            CleanBuff(true, false, (int)buff.mType);
            return;
        }
        // Maps FLAG_A_OFF and FLAG_B_OFF to the ON type they cancel; for any other type the target
        // type stays INVALID.
        Buff.eEffectiveType eEffectiveType = Buff.eEffectiveType.INVALID;
        if (buff.mType == Buff.eEffectiveType.FLAG_A_OFF)
        {
            eEffectiveType = Buff.eEffectiveType.FLAG_A_ON;
        }
        else if (buff.mType == Buff.eEffectiveType.FLAG_B_OFF)
        {
            eEffectiveType = Buff.eEffectiveType.FLAG_B_ON;
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff onBuff = BuffList[i];
            // Only protect ON buffs that pass IsCheckTurnApplyTiming, and whose mParam passes the
            // flag test against the OFF buff's mParam, are cleared. The loop continues after a
            // match, so one OFF buff may clear several ON buffs.
            if (onBuff.isProtectBuff && eEffectiveType == onBuff.mType && onBuff.IsCheckTurnApplyTiming && Utility.tstFLAG((uint)buff.mParam, (uint)onBuff.mParam))
            {
                clearBuff(onBuff);
            }
        }
    }

    /// <summary>
    /// Runs on a stage change. Buffs are only marked cleared, with no stat reversal through
    /// clearBuff, so the character's stats are expected to be rebuilt afterwards. Bleed buffs, and
    /// debuffs on non-player-side buffs, are dropped unless they pass the CLEARBUFF_CHECK flag test.
    /// </summary>
    public void CleanBuffNextBlock()
    {
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            // The three checks below are independent. A buff matching more than one is simply
            // marked again, which changes nothing.
            if (!Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.CLEARBUFF_CHECK))
            {
                if (buff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.BleedState_Damage]))
                {
                    buff.isClear = true;
                    isRefreshBuffList = true;
                }
                if (buff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.BleedState_SpeedDown]))
                {
                    buff.isClear = true;
                    isRefreshBuffList = true;
                }
                // Player-side debuffs survive the stage change, as do all non-debuffs other than
                // bleed buffs.
                if (buff.isDebuff && !buff.isPlayerSide)
                {
                    buff.isClear = true;
                    isRefreshBuffList = true;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first buff in list order whose name matches exactly, cleared buffs included. On
    /// a miss the out value is a fresh Buff rather than null, so callers must check the return
    /// value and not the out value.
    /// </summary>
    public bool findBuff(string buffname, out Buff buff)
    {
        buff = new Buff();
        foreach (Buff current in BuffList)
        {
            if (current.mName.Equals(buffname))
            {
                buff = current;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// On a hit, index comes from a second IndexOf scan. On a miss it stays -1 and the out buff is
    /// a fresh Buff.
    /// </summary>
    public bool findBuff(string buffname, out Buff buff, out int index)
    {
        buff = new Buff();
        index = -1;
        foreach (Buff current in BuffList)
        {
            if (current.mName.Equals(buffname))
            {
                buff = current;
                index = BuffList.IndexOf(current);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike the name lookups, a miss here leaves the out buff null.
    /// </summary>
    public bool findBuff(Buff.eEffectiveType efttype, out Buff buff)
    {
        buff = null;
        foreach (Buff current in BuffList)
        {
            if (current.mType == efttype)
            {
                buff = current;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// eftid is compared against the enum value cast to int. The result is true when at least one
    /// buff, cleared or not, has that type.
    /// </summary>
    public bool findBuff(int eftid)
    {
        return BuffList.Count((Buff buff) => (int)buff.mType == eftid) > 0;
    }

    public Buff getFindBuff(int eftid)
    {
        // Uses the same test as findBuff(int) and returns null when no buff matches.
        return BuffList.FirstOrDefault((Buff buff) => (int)buff.mType == eftid);
    }

    public bool IsSkillTrack()
    {
        // True when any buff in the list, cleared ones included, reports IsCheckHitTiming.
        if (BuffList.Any((Buff buff) => buff.IsCheckHitTiming == true))
        {
            return true;
        }
        return false;
    }

    private bool checkPartyMember(AppCharacter target)
    {
        // Two characters count as party members when their Unity tags are equal.
        if (CompareTag(target.tag))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies summed damage and healing to this character. An amount of zero or below is ignored,
    /// and when both amounts are positive, damage is applied before healing.
    /// </summary>
    private void DamageHealEffectiveApply(int damage, int heal, AppCharacter atkChr = null, bool isDeath = false, bool isTakeOver = false)
    {
        // With no attacker given, the damage and heal are credited to this character itself.
        if (atkChr == null)
        {
            atkChr = this;
        }
        if (damage > 0)
        {
            // isDamageStrategy is true only when HP is above zero and the caller does not report a
            // death.
            bool isDamageStrategy = true;
            if (Status.HitPoint <= 0)
            {
                isDamageStrategy = false;
            }
            if (isDeath)
            {
                isDamageStrategy = false;
            }
            AddDamage(damage, atkChr, isDamageStrategy, false, isTakeOver);
            Buff.requestSkillEffect(this, Buff.eUseEffectID.SLIP_DAMAGE);
        }
        if (heal > 0)
        {
            // Healing is sent through AddDamage as a negative amount, always with isDamageStrategy
            // false, and is followed by a cure sound and a heal effect.
            AddDamage(-heal, atkChr, false, false, isTakeOver);
            SystemBase<AudioManager2>.Instance.ReqSE("se_Cure", null);
            Buff.requestSkillEffect(this, Buff.eUseEffectID.HP_HEAL);
        }
    }

    /// <summary>
    /// Decides whether a buff fires at turn start. Every check runs with no early return, and any
    /// match sets the result. INFINITY and BEGIN_TURN always match, and BEGIN_WAVE matches only on
    /// the first elapsed turn of a wave. SKILL_USE_END_TURN matches only on that turn when the step
    /// loader's current value is 1, and MY_TURN only when this character started the turn.
    /// </summary>
    public bool CheckBeginBuff(Buff buf)
    {
        bool result = false;
        if (buf.IsCheckBuffTiming(Buff.eBuffTiming.INFINITY))
        {
            result = true;
        }
        if (buf.IsCheckBuffTiming(Buff.eBuffTiming.BEGIN_TURN))
        {
            result = true;
        }
        if (buf.IsCheckBuffTiming(Buff.eBuffTiming.BEGIN_WAVE) && SystemBase<BattleSystem>.Instance.WaveBattleElapsedTurn == 1)
        {
            result = true;
        }
        if (buf.IsCheckBuffTiming(Buff.eBuffTiming.SKILL_USE_END_TURN) && SystemBase<BattleSystem>.Instance.WaveBattleElapsedTurn == 1 && StepLoaderController.instance.dataclass.current == 1)
        {
            result = true;
        }
        // PLAYER_TURN fires for whichever side is attacking: a character tagged Players during the
        // player's attack, or one tagged Enemys otherwise.
        if ((SystemBase<BattleSystem>.Instance.IsPlayerAtk && base.tag == "Players" && buf.IsCheckBuffTiming(Buff.eBuffTiming.PLAYER_TURN)) || (!SystemBase<BattleSystem>.Instance.IsPlayerAtk && base.tag == "Enemys" && buf.IsCheckBuffTiming(Buff.eBuffTiming.PLAYER_TURN)))
        {
            result = true;
        }
        if (buf.IsCheckBuffTiming(Buff.eBuffTiming.MY_TURN) && SystemBase<BattleSystem>.Instance.TurnStartChr == this)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Walks BuffList from the end and calls f on every buff that is not cleared and passes
    /// CheckBeginBuff. isClear is read again for each buff, so a buff cleared by an earlier pass,
    /// or earlier in this one, is skipped.
    /// </summary>
    private void processBuffList(Action<Buff> f)
    {
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear && CheckBeginBuff(buff))
            {
                f(buff);
            }
        }
    }

    /// <summary>
    /// Runs turn-start buffs in a fixed order of passes, each filtered through processBuffList.
    /// Clear-type buffs go first, so buffs they mark cleared never fire this turn. Life buffs come
    /// next, then extend-hold, extend-force and gauge-up, extend-down and gauge-down, damage and
    /// healing, all remaining types, and finally reload add, reload cut, slow and quick.
    /// </summary>
    public void TurnBeginBuffEffective(bool statusUpOnly = false)
    {
        Action<Buff> clearPass = delegate (Buff buff)
        {
            if (buff.mType == Buff.eEffectiveType.CLEAR_BUFF || buff.mType == Buff.eEffectiveType.CLEAR_DEBUFF || buff.mType == Buff.eEffectiveType.CLEAR_SEL_BUFF || buff.mType == Buff.eEffectiveType.SKL_LVUP_CLR)
            {
                applyBuffStatusEffective(buff, false, false);
            }
        };
        processBuffList(clearPass);
        Action<Buff> lifePass = delegate (Buff buff)
        {
            if (buff.mType == Buff.eEffectiveType.LIFE_UP || buff.mType == Buff.eEffectiveType.LIFE_DOWN)
            {
                applyBuffStatusEffective(buff, false, false);
            }
        };
        processBuffList(lifePass);
        // The life pass's change is pushed into the status once, before the later passes run,
        // rather than once per buff.
        mStatus.UpdateAddLife(mAddLife, true);
        Action<Buff> extendHoldPass = delegate (Buff buff)
        {
            if (buff.mType == Buff.eEffectiveType.EXTEND_UPHOLD || buff.mType == Buff.eEffectiveType.EXTEND_DOWNHOLD)
            {
                applyBuffStatusEffective(buff, false, false);
            }
        };
        processBuffList(extendHoldPass);
        Action<Buff> extendUpPass = delegate (Buff buff)
        {
            // isSetupBuffMode is raised for each buff only if it is not already set, and lowered
            // only by the call that raised it, so an outer setter keeps it raised.
            bool setsBuffMode = false;
            if (!SystemBase<BattleSystem>.Instance.isSetupBuffMode)
            {
                SystemBase<BattleSystem>.Instance.isSetupBuffMode = true;
                setsBuffMode = true;
            }
            if (buff.mType == Buff.eEffectiveType.EXTEND_FORCE)
            {
                applyBuffStatusEffective(buff, false, false);
            }
            if (buff.mType == Buff.eEffectiveType.RCGAUGE_UP)
            {
                applyBuffStatusEffective(buff, false, false);
            }
            if (setsBuffMode)
            {
                SystemBase<BattleSystem>.Instance.isSetupBuffMode = false;
            }
        };
        processBuffList(extendUpPass);
        Action<Buff> extendDownPass = delegate (Buff buff)
        {
            if (buff.mType == Buff.eEffectiveType.EXTEND_DOWN)
            {
                applyBuffStatusEffective(buff, false, false);
            }
            if (buff.mType == Buff.eEffectiveType.RCGAUGE_DOWN)
            {
                applyBuffStatusEffective(buff, false, false);
            }
        };
        processBuffList(extendDownPass);
        // Damage and heal from all matching buffs are summed here and applied in a single
        // DamageHealEffectiveApply call, with this character as attacker.
        int addHeal = 0;
        int addDamage = 0;
        Action<Buff> damageHealPass = delegate (Buff buff)
        {
            // A buff that counts as damage over time is not also checked for self-recovery.
            if (!applyBuffDotDamageEffective(buff, ref addDamage))
            {
                applyBuffSelfRecoveryEffective(buff, ref addHeal);
            }
        };
        processBuffList(damageHealPass);
        DamageHealEffectiveApply(addDamage, addHeal);
        Action<Buff> generalPass = delegate (Buff buff)
        {
            // Excludes the types that have their own pass, plus HEAL_POWERUP, ADD_HEAL,
            // REGENE_HEAL and SLIP_DAMAGE. Any other type that passes processBuffList's filter is
            // applied here.
            if (buff.mType != Buff.eEffectiveType.CLEAR_BUFF && buff.mType != Buff.eEffectiveType.CLEAR_DEBUFF && buff.mType != Buff.eEffectiveType.CLEAR_SEL_BUFF && buff.mType != Buff.eEffectiveType.LIFE_UP && buff.mType != Buff.eEffectiveType.LIFE_DOWN && buff.mType != Buff.eEffectiveType.EXTEND_FORCE && buff.mType != Buff.eEffectiveType.EXTEND_DOWN && buff.mType != Buff.eEffectiveType.EXTEND_UPHOLD && buff.mType != Buff.eEffectiveType.EXTEND_DOWNHOLD && buff.mType != Buff.eEffectiveType.HEAL_POWERUP && buff.mType != Buff.eEffectiveType.ADD_HEAL && buff.mType != Buff.eEffectiveType.REGENE_HEAL && buff.mType != Buff.eEffectiveType.SLIP_DAMAGE && buff.mType != Buff.eEffectiveType.RELOAD_ADD && buff.mType != Buff.eEffectiveType.RELOAD_CUT && buff.mType != Buff.eEffectiveType.SLOW_ADD && buff.mType != Buff.eEffectiveType.QUICK)
            {
                applyBuffStatusEffective(buff, false, false);
            }
        };
        processBuffList(generalPass);
        Action<Buff> reloadAddPass = delegate (Buff buff)
        {
            if (buff.mType == Buff.eEffectiveType.RELOAD_ADD)
            {
                applyBuffStatusEffective(buff, false, false);
            }
        };
        processBuffList(reloadAddPass);
        Action<Buff> reloadCutPass = delegate (Buff buff)
        {
            if (buff.mType == Buff.eEffectiveType.RELOAD_CUT)
            {
                applyBuffStatusEffective(buff, false, false);
            }
        };
        processBuffList(reloadCutPass);
        Action<Buff> slowAddPass = delegate (Buff buff)
        {
            if (buff.mType == Buff.eEffectiveType.SLOW_ADD)
            {
                applyBuffStatusEffective(buff, false, false);
            }
        };
        processBuffList(slowAddPass);
        Action<Buff> quickPass = delegate (Buff buff)
        {
            if (buff.mType == Buff.eEffectiveType.QUICK)
            {
                applyBuffStatusEffective(buff, false, false);
            }
        };
        processBuffList(quickPass);
    }

    public void TurnEndBuffEffective()
    {
        int addHeal = 0;
        int addDamage = 0;
        // The same local is passed for both damage refs and for both heal refs, so every damage
        // and heal a buff reports lands in one total, which is applied once afterwards.
        processApplyBuffList(procTurnEndBuffEffective, this, ref addDamage, ref addDamage, ref addHeal, ref addHeal, false);
        DamageHealEffectiveApply(addDamage, addHeal);
    }

    /// <summary>
    /// Applies one buff at turn end and advances its timer. Effects go from this character to
    /// itself, and of the four counters only addDamage and addHeal are passed on.
    /// </summary>
    public bool procTurnEndBuffEffective(Buff buff, AppCharacter target, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int addHeal)
    {
        // A buff fires at END_TURN, at END_MY_TURN when this character started the turn, or at
        // SKILL_USE_END_TURN when mIsEndSPSkill is set. The checks are tried in that order.
        Func<Buff, bool> checktiming = delegate (Buff buf)
        {
            bool result = false;
            if (buf.IsCheckBuffTiming(Buff.eBuffTiming.END_TURN))
            {
                result = true;
            }
            else if (buf.IsCheckBuffTiming(Buff.eBuffTiming.END_MY_TURN) && SystemBase<BattleSystem>.Instance.TurnStartChr == this)
            {
                result = true;
            }
            else if (mIsEndSPSkill && buf.IsCheckBuffTiming(Buff.eBuffTiming.SKILL_USE_END_TURN))
            {
                result = true;
            }
            return result;
        };
        if (checktiming(buff))
        {
            applyBuffInstantEffective(this, this, buff, ref addDamage, ref addHeal, 0, true);
        }
        // When UpdateBuffTimer reports false, the buff is cleared. An END_BUFF buff fires once
        // more first, so its effect lands on the turn it runs out.
        if (!buff.UpdateBuffTimer(this))
        {
            if (buff.mTiming == Buff.eBuffTiming.END_BUFF)
            {
                applyBuffInstantEffective(this, this, buff, ref addDamage, ref addHeal, 0, true);
            }
            clearBuff(buff);
        }
        // Always returns false, so processApplyBuffList never runs its first-hit handling for
        // turn-end buffs.
        return false;
    }

    /// <summary>
    /// Shared pass order for turn end and hits. Unlike processBuffList it applies no CheckBeginBuff
    /// filter, leaving timing to func. Passes run clear types, life, extend-hold, extend-force and
    /// gauge-up, extend-down and gauge-down, ADD_DAMAGE and SLIP_DAMAGE, ADD_HEAL and REGENE_HEAL,
    /// all other types, then reload add, reload cut, slow and quick. Each pass walks from the end
    /// and skips cleared buffs.
    /// </summary>
    private void processApplyBuffList(procBuffEffective func, AppCharacter chr, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int myselfHeal, bool firstBuffNoClear)
    {
        bool firsthit = false;
        // Runs after func returns true for a buff. With firstBuffNoClear, a first-timing buff is
        // recorded once in firstHitFinishBuffList instead of being cleared. Otherwise it is
        // cleared, an mStateF bit is dropped and the named effect is removed from this object.
        // Buffs without first timing are left as they are, and firsthit is reset either way.
        Action<bool, Buff> action = delegate (bool noclear, Buff buf)
        {
            if (firstBuffNoClear)
            {
                if (buf.IsCheckFirstTiming && !firstHitFinishBuffList.Contains(buf))
                {
                    firstHitFinishBuffList.Add(buf);
                }
            }
            else if (buf.IsCheckFirstTiming)
            {
                clearBuff(buf);
                Utility.clrFLAG(ref mStateF, 512u);
                SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, "eff_sk_6000_00", 0f);
            }
            firsthit = false;
        };
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear && (buff.mType == Buff.eEffectiveType.CLEAR_BUFF || buff.mType == Buff.eEffectiveType.CLEAR_DEBUFF || buff.mType == Buff.eEffectiveType.CLEAR_SEL_BUFF || buff.mType == Buff.eEffectiveType.SKL_LVUP_CLR))
            {
                firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear && (buff.mType == Buff.eEffectiveType.LIFE_UP || buff.mType == Buff.eEffectiveType.LIFE_DOWN))
            {
                firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear && (buff.mType == Buff.eEffectiveType.EXTEND_UPHOLD || buff.mType == Buff.eEffectiveType.EXTEND_DOWNHOLD))
            {
                firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        // Here isSetupBuffMode is raised once around the whole pass rather than per buff as at
        // turn start, and it is lowered only if this call raised it.
        bool setsBuffMode = false;
        if (!SystemBase<BattleSystem>.Instance.isSetupBuffMode)
        {
            SystemBase<BattleSystem>.Instance.isSetupBuffMode = true;
            setsBuffMode = true;
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear)
            {
                if (buff.mType == Buff.eEffectiveType.EXTEND_FORCE)
                {
                    firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                }
                if (buff.mType == Buff.eEffectiveType.RCGAUGE_UP)
                {
                    firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                }
                // firsthit enters each buff as false, because action resets it after every true
                // result, so a buff of neither type triggers nothing.
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        if (setsBuffMode)
        {
            SystemBase<BattleSystem>.Instance.isSetupBuffMode = false;
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear)
            {
                if (buff.mType == Buff.eEffectiveType.EXTEND_DOWN)
                {
                    firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                }
                if (buff.mType == Buff.eEffectiveType.RCGAUGE_DOWN)
                {
                    firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                }
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear && (buff.mType == Buff.eEffectiveType.ADD_DAMAGE || buff.mType == Buff.eEffectiveType.SLIP_DAMAGE))
            {
                firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear && (buff.mType == Buff.eEffectiveType.ADD_HEAL || buff.mType == Buff.eEffectiveType.REGENE_HEAL))
            {
                firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            // Catch-all pass for every type without a dedicated pass. Unlike at turn start,
            // HEAL_POWERUP is not excluded here.
            if (!buff.isClear && buff.mType != Buff.eEffectiveType.CLEAR_BUFF && buff.mType != Buff.eEffectiveType.CLEAR_DEBUFF && buff.mType != Buff.eEffectiveType.CLEAR_SEL_BUFF && buff.mType != Buff.eEffectiveType.LIFE_UP && buff.mType != Buff.eEffectiveType.LIFE_DOWN && buff.mType != Buff.eEffectiveType.EXTEND_FORCE && buff.mType != Buff.eEffectiveType.EXTEND_DOWN && buff.mType != Buff.eEffectiveType.EXTEND_UPHOLD && buff.mType != Buff.eEffectiveType.EXTEND_DOWNHOLD && buff.mType != Buff.eEffectiveType.ADD_DAMAGE && buff.mType != Buff.eEffectiveType.SLIP_DAMAGE && buff.mType != Buff.eEffectiveType.ADD_HEAL && buff.mType != Buff.eEffectiveType.REGENE_HEAL && buff.mType != Buff.eEffectiveType.RELOAD_ADD && buff.mType != Buff.eEffectiveType.RELOAD_CUT && buff.mType != Buff.eEffectiveType.SLOW_ADD && buff.mType != Buff.eEffectiveType.QUICK)
            {
                firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear && buff.mType == Buff.eEffectiveType.RELOAD_ADD)
            {
                firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear && buff.mType == Buff.eEffectiveType.RELOAD_CUT)
            {
                firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear && buff.mType == Buff.eEffectiveType.SLOW_ADD)
            {
                firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
        for (int i = BuffList.Count - 1; i >= 0; i--)
        {
            Buff buff = BuffList[i];
            if (!buff.isClear && buff.mType == Buff.eEffectiveType.QUICK)
            {
                firsthit = func(buff, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
                if (firsthit)
                {
                    action(firstBuffNoClear, buff);
                }
            }
        }
    }

    /// <summary>
    /// Applies this character's buffs for a hit on target, with procHitBuffEffective adding its
    /// results to the caller's four counters. Leaving firstBuffNoClear false clears first-timing
    /// buffs as they fire, while true only records them in firstHitFinishBuffList.
    /// </summary>
    public void HitBuffEffective(AppCharacter target, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int myselfHeal, bool firstBuffNoClear = false)
    {
        processApplyBuffList(procHitBuffEffective, target, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal, firstBuffNoClear);
    }
}
