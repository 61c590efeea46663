/*
 * Decides, for each buff a character holds, whether a combat event triggers that buff, and routes
 * the buff's instant effect either to the other character or to this one. The events are hitting,
 * attacking, an inverse assist, a touch or taking damage. Each public entry wraps one per-buff
 * decision method in a procBuffEffective delegate and hands it to processApplyBuffList, together
 * with the running damage and heal totals and a firstBuffNoClear flag. Each decision method
 * switches on buff.mTiming and filters by party membership, race or buff.checkCondition. It then
 * calls applyBuffInstantEffective, which receives the totals by ref. A true return comes only from
 * one-shot FIRST timings whose effect applied, and from the counted timing when its counter
 * reaches zero.
 */
#define COLLISION_B

using UnityEngine;

public partial class AppCharacter : MonoBehaviour
{
    #region Buff Effective
    /// <summary>
    /// Decides whether one buff fires when this character hits target. It returns true only for the
    /// FIRST hit timings whose effect applied, and for COUNT_HIT_ENEMY_TO_MYSELF when its counter
    /// reaches zero. Every repeating HIT timing, HIT_WALL and any timing not listed in the switch
    /// return false.
    /// </summary>
    public bool procHitBuffEffective(Buff buff, AppCharacter target, ref int addDamage, ref int addMyDamage,
                                     ref int targetHeal, ref int myselfHeal)
    {
        bool result = false;
        // selfCheck is the value checkPartyMember(target) must return for the buff to fire. The
        // ENEMY timings below set it false, so the target must not count as a party member. PLAYER
        // and PARTY timings keep true and need one. Timings that have no party test leave it
        // unused.
        bool selfCheck = true;

        if (buff.mTiming == Buff.eBuffTiming.FIRST_HIT_ENEMY)                         selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.FIRST_HIT_ENEMY_GHOUL)              selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.FIRST_HIT_ENEMY_INV)                selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.HIT_ENEMY)                          selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.HIT_ENEMY_GHOUL)                    selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.HIT_ENEMY_INV)                      selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.FIRST_HIT_ENEMY_TO_MYSELF)          selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.HIT_ENEMY_TO_MYSELF)                selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.HIT_ENEMY_COND)                     selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.FIRST_HIT_ENEMY_COND)               selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.COUNT_HIT_ENEMY_TO_MYSELF)          selfCheck = false;

        // A break inside the nested ifs leaves the whole switch, so a failed race or condition
        // filter skips the effect and leaves result false.
        switch (buff.mTiming)
        {
            #region HitEnemy
            case Buff.eBuffTiming.FIRST_HIT_ENEMY:
            case Buff.eBuffTiming.FIRST_HIT_PLAYER:
            case Buff.eBuffTiming.FIRST_HIT_ENEMY_GHOUL:
            case Buff.eBuffTiming.FIRST_HIT_ENEMY_INV:
            case Buff.eBuffTiming.FIRST_HIT_PLAYER_GHOUL:
            case Buff.eBuffTiming.FIRST_HIT_PLAYER_INV:
            case Buff.eBuffTiming.FIRST_HIT_ENEMY_COND:
            case Buff.eBuffTiming.FIRST_HIT_PLAYER_COND:
                if (checkPartyMember(target) == selfCheck)
                {
                    // GHOUL timings fire on any target whose race is not HUMAN, and INV timings on
                    // any target whose race is not GHOUL. COND timings defer to
                    // buff.checkCondition with the target first and this character second. Plain
                    // FIRST_HIT_ENEMY and FIRST_HIT_PLAYER pass straight through.
                    if (buff.mTiming == Buff.eBuffTiming.FIRST_HIT_ENEMY_GHOUL || buff.mTiming == Buff.eBuffTiming.FIRST_HIT_PLAYER_GHOUL)
                    {
                        if (target.RaceType == ChrDefine.eRace.HUMAN) break;
                    }
                    else if (buff.mTiming == Buff.eBuffTiming.FIRST_HIT_ENEMY_INV || buff.mTiming == Buff.eBuffTiming.FIRST_HIT_PLAYER_INV)
                    {
                        if (target.RaceType == ChrDefine.eRace.GHOUL) break;
                    }
                    else if (buff.mTiming == Buff.eBuffTiming.FIRST_HIT_ENEMY_COND || buff.mTiming == Buff.eBuffTiming.FIRST_HIT_PLAYER_COND)
                    {
                        if (!buff.checkCondition(target, this)) break;
                    }
                    // The target receives the effect with this character as source, and the call
                    // may update addDamage and targetHeal by ref. The by-value addDamage argument
                    // is read before the call runs, so it carries the total as it stood before
                    // this buff.
                    if (target.applyBuffInstantEffective(this, target, buff, ref addDamage, ref targetHeal, addDamage, true))
                    {
                        result = true;
                    }
                }
                break;
            #endregion
            #region First Hit Myself
            case Buff.eBuffTiming.FIRST_HIT_MYSELF:
                // No party, race or condition filter applies, so any hit fires this. The effect is
                // aimed at this character and writes into addMyDamage and myselfHeal, while
                // addDamage is only read by value.
                if (target.applyBuffInstantEffective(this, this, buff, ref addMyDamage, ref myselfHeal, addDamage, true))
                {
                    result = true;
                }
                break;
            #endregion
            #region HitEnemy
            // Same filters as the FIRST hit group above, but the result of the apply call is
            // discarded, so these repeating timings never return true.
            case Buff.eBuffTiming.HIT_ENEMY:
            case Buff.eBuffTiming.HIT_PLAYER:
            case Buff.eBuffTiming.HIT_ENEMY_GHOUL:
            case Buff.eBuffTiming.HIT_ENEMY_INV:
            case Buff.eBuffTiming.HIT_PLAYER_GHOUL:
            case Buff.eBuffTiming.HIT_PLAYER_INV:
            case Buff.eBuffTiming.HIT_ENEMY_COND:
            case Buff.eBuffTiming.HIT_PLAYER_COND:
                if (checkPartyMember(target) == selfCheck)
                {
                    if (buff.mTiming == Buff.eBuffTiming.HIT_ENEMY_GHOUL || buff.mTiming == Buff.eBuffTiming.HIT_PLAYER_GHOUL)
                    {
                        if (target.RaceType == ChrDefine.eRace.HUMAN) break;
                    }
                    else if (buff.mTiming == Buff.eBuffTiming.HIT_ENEMY_INV || buff.mTiming == Buff.eBuffTiming.HIT_PLAYER_INV)
                    {
                        if (target.RaceType == ChrDefine.eRace.GHOUL) break;
                    }
                    else if (buff.mTiming == Buff.eBuffTiming.HIT_ENEMY_COND || buff.mTiming == Buff.eBuffTiming.HIT_PLAYER_COND)
                    {
                        if (!buff.checkCondition(target, this)) break;
                    }
                    target.applyBuffInstantEffective(this, target, buff, ref addDamage, ref targetHeal, addDamage, true);
                }
                break;
            #endregion
            #region Hit Myself
            // Fires on every hit regardless of who the target is, and never returns true.
            case Buff.eBuffTiming.HIT_MYSELF:
                target.applyBuffInstantEffective(this, this, buff, ref addMyDamage, ref myselfHeal, addDamage, true);
                break;
            #endregion
            #region First Hit Enemy To Myself
            // Only the party test applies, and the effect lands on this character.
            // FIRST_HIT_ENEMY_TO_MYSELF needs a target outside the party and
            // FIRST_HIT_PARTY_TO_MYSELF one inside it.
            case Buff.eBuffTiming.FIRST_HIT_ENEMY_TO_MYSELF:
            case Buff.eBuffTiming.FIRST_HIT_PARTY_TO_MYSELF:
                if (checkPartyMember(target) == selfCheck)
                {
                    if (target.applyBuffInstantEffective(this, this, buff, ref addMyDamage, ref myselfHeal, addDamage, true))
                    {
                        result = true;
                    }
                }
                break;
            #endregion
            #region HitEnemyToMyself
            // Repeating form of the case above; the apply result is discarded, so result stays
            // false.
            case Buff.eBuffTiming.HIT_ENEMY_TO_MYSELF:
            case Buff.eBuffTiming.HIT_PARTY_TO_MYSELF:
                if (checkPartyMember(target) == selfCheck)
                {
                    target.applyBuffInstantEffective(this, this, buff, ref addMyDamage, ref myselfHeal, addDamage, true);
                }
                break;
            #endregion
            #region CountHitToType
            // buff.mCount counts down once per hit on a target outside the party, and the buff
            // fires on the hit that takes it to zero. For example, with mCount 3 the third such
            // hit fires, and true is returned whatever applyBuffInstantEffective reports. The test
            // is for exactly zero, so a counter starting at zero or below only keeps decreasing
            // and never fires.
            case Buff.eBuffTiming.COUNT_HIT_ENEMY_TO_MYSELF:
                if (checkPartyMember(target) == selfCheck)
                {
                    buff.mCount--;
                    if (buff.mCount == 0)
                    {
                        target.applyBuffInstantEffective(this, this, buff, ref addMyDamage, ref myselfHeal, addDamage, true);
                        result = true;
                    }
                }
                break;
            #endregion

            // HIT_WALL is matched but does nothing here, so it returns false like an unlisted
            // timing.
            case Buff.eBuffTiming.HIT_WALL:
                break;
        }

        return result;
    }

    /// <summary>
    /// Entry for buffs triggered when this character attacks target. It wraps
    /// procHitAttackBuffEffective and forwards the four totals and firstBuffNoClear unchanged to
    /// processApplyBuffList.
    /// </summary>
    public void HitAttackBuffEffective(AppCharacter target, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int myselfHeal,bool firstBuffNoClear = false)
    {
        processApplyBuffList(new procBuffEffective(procHitAttackBuffEffective), target, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal, firstBuffNoClear);
    }

    /// <summary>
    /// Decides whether one buff fires when this character attacks target, using the same
    /// filter-then-apply shape as procHitBuffEffective with the ATK timings (GHL in place of
    /// GHOUL). Only the FIRST enemy, FIRST player and FIRST_ATK_MYSELF timings can return true.
    /// </summary>
    public bool procHitAttackBuffEffective(Buff buff, AppCharacter target, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int myselfHeal)
    {
        bool result = false;
        bool selfCheck = true;

        // Unlike the hit method, the ATK_MYSELF timings also set selfCheck false here.
        // Self-directed attack buffs therefore still require a target outside the party.
        if (buff.mTiming == Buff.eBuffTiming.ATK_ENEMY)                    selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.ATK_ENEMY_GHL)           selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.ATK_ENEMY_INV)           selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.ATK_ENEMY_COND)          selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.FIRST_ATK_ENEMY)         selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.FIRST_ATK_ENEMY_GHL)     selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.FIRST_ATK_ENEMY_INV)     selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.FIRST_ATK_ENEMY_COND)    selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.ATK_MYSELF)              selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.ATK_MYSELF_COND)         selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.FIRST_ATK_MYSELF)        selfCheck = false;
        else if (buff.mTiming == Buff.eBuffTiming.FIRST_ATK_MYSELF_COND)   selfCheck = false;

        switch (buff.mTiming)
        {
            #region AtkEnemy
            case Buff.eBuffTiming.FIRST_ATK_ENEMY:
            case Buff.eBuffTiming.FIRST_ATK_ENEMY_GHL:
            case Buff.eBuffTiming.FIRST_ATK_ENEMY_INV:
            case Buff.eBuffTiming.FIRST_ATK_PLAYER:
            case Buff.eBuffTiming.FIRST_ATK_PLAYER_GHL:
            case Buff.eBuffTiming.FIRST_ATK_PLAYER_INV:
            case Buff.eBuffTiming.FIRST_ATK_ENEMY_COND:
            case Buff.eBuffTiming.FIRST_ATK_PLAYER_COND:
                if (checkPartyMember(target) == selfCheck)
                {
                    // GHL timings skip a HUMAN target and INV timings skip a GHOUL target. COND
                    // timings need buff.checkCondition(target, this) to pass.
                    if (buff.mTiming == Buff.eBuffTiming.FIRST_ATK_ENEMY_GHL || buff.mTiming == Buff.eBuffTiming.FIRST_ATK_PLAYER_GHL)
                    {
                        if (target.RaceType == ChrDefine.eRace.HUMAN) break;
                    }
                    else if (buff.mTiming == Buff.eBuffTiming.FIRST_ATK_ENEMY_INV || buff.mTiming == Buff.eBuffTiming.FIRST_ATK_PLAYER_INV)
                    {
                        if (target.RaceType == ChrDefine.eRace.GHOUL) break;
                    }
                    else if (buff.mTiming == Buff.eBuffTiming.FIRST_ATK_ENEMY_COND || buff.mTiming == Buff.eBuffTiming.FIRST_ATK_PLAYER_COND)
                    {
                        if (!buff.checkCondition(target, this)) break;
                    }
                    // The effect goes to the target and may update addDamage and targetHeal. A
                    // successful apply on these one-shot timings is what makes the method return
                    // true.
                    if (target.applyBuffInstantEffective(this, target, buff, ref addDamage, ref targetHeal, addDamage, true))
                    {
                        result = true;
                    }
                }
                break;
            #endregion
            #region AtkEnemy
            // Repeating attack timings use the same filters, but the apply result is ignored, so
            // they always leave result false.
            case Buff.eBuffTiming.ATK_ENEMY:
            case Buff.eBuffTiming.ATK_ENEMY_GHL:
            case Buff.eBuffTiming.ATK_ENEMY_INV:
            case Buff.eBuffTiming.ATK_PLAYER:
            case Buff.eBuffTiming.ATK_PLAYER_GHL:
            case Buff.eBuffTiming.ATK_PLAYER_INV:
            case Buff.eBuffTiming.ATK_ENEMY_COND:
            case Buff.eBuffTiming.ATK_PLAYER_COND:
                if (checkPartyMember(target) == selfCheck)
                {
                    if (buff.mTiming == Buff.eBuffTiming.ATK_ENEMY_GHL || buff.mTiming == Buff.eBuffTiming.ATK_PLAYER_GHL)
                    {
                        if (target.RaceType == ChrDefine.eRace.HUMAN) break;
                    }
                    else if (buff.mTiming == Buff.eBuffTiming.ATK_ENEMY_INV || buff.mTiming == Buff.eBuffTiming.ATK_PLAYER_INV)
                    {
                        if (target.RaceType == ChrDefine.eRace.GHOUL) break;
                    }
                    else if (buff.mTiming == Buff.eBuffTiming.ATK_ENEMY_COND || buff.mTiming == Buff.eBuffTiming.ATK_PLAYER_COND)
                    {
                        if (!buff.checkCondition(target, this)) break;
                    }
                    target.applyBuffInstantEffective(this, target, buff, ref addDamage, ref targetHeal, addDamage, true);
                }
                break;
            #endregion
            #region AtkMyself
            case Buff.eBuffTiming.ATK_MYSELF:
            case Buff.eBuffTiming.ATK_MYSELF_COND:
            case Buff.eBuffTiming.FIRST_ATK_MYSELF:
            case Buff.eBuffTiming.FIRST_ATK_MYSELF_COND:
                // The party test here uses the false selfCheck set above, so the target must not
                // be a party member.
                if (checkPartyMember(target) == selfCheck)
                {
                    // COND variants check the buff's condition against this character in both
                    // argument slots, not against the target. A failed check breaks out of the
                    // switch.
                    if ((buff.mTiming == Buff.eBuffTiming.ATK_MYSELF_COND || buff.mTiming == Buff.eBuffTiming.FIRST_ATK_MYSELF_COND ||
                         buff.mTiming == Buff.eBuffTiming.GHOUL_ASSIST_COND || buff.mTiming == Buff.eBuffTiming.FIRST_GHOUL_ASSIST_COND) &&
                        !buff.checkCondition(this, this)) break;

                    // The call is made on this instance with this character as both source and
                    // recipient, filling addMyDamage and myselfHeal.
                    if (applyBuffInstantEffective(this, this, buff, ref addMyDamage, ref myselfHeal, addDamage, true))
                    {
                        // Only the FIRST forms report true after a successful apply; ATK_MYSELF
                        // and ATK_MYSELF_COND repeat and return false.
                        if (buff.mTiming == Buff.eBuffTiming.FIRST_ATK_MYSELF || buff.mTiming == Buff.eBuffTiming.FIRST_ATK_MYSELF_COND ||
                            buff.mTiming == Buff.eBuffTiming.FIRST_GHOUL_ASSIST || buff.mTiming == Buff.eBuffTiming.FIRST_GHOUL_ASSIST_COND)
                        {
                            result = true;
                        }
                    }
                }
                break;
            #endregion
        }

        return result;
    }

    /// <summary>
    /// Entry for inverse-assist buffs. It wraps procInvAssistBuffEffective and forwards the totals
    /// and firstBuffNoClear to processApplyBuffList.
    /// </summary>
    public void invAssistBuffEffective(AppCharacter target, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int myselfHeal, bool firstBuffNoClear = false)
    {
        processApplyBuffList(new procBuffEffective(procInvAssistBuffEffective), target, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal, firstBuffNoClear);
    }

    /// <summary>
    /// Neither group below applies a party or race filter; only the COND variants test
    /// buff.checkCondition. True is returned only for the FIRST forms whose effect applied.
    /// </summary>
    public bool procInvAssistBuffEffective(Buff buff, AppCharacter target, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int myselfHeal)
    {
        bool result = false;

        switch (buff.mTiming)
        {
            #region InvAssist
            case Buff.eBuffTiming.INV_ASSIST:
            case Buff.eBuffTiming.INV_ASSIST_COND:
            case Buff.eBuffTiming.FIRST_INV_ASSIST:
            case Buff.eBuffTiming.FIRST_INV_ASSIST_COND:
                // The condition is evaluated with the target first and this character second, and
                // the effect lands on the target through addDamage and targetHeal.
                if ((buff.mTiming == Buff.eBuffTiming.INV_ASSIST_COND || buff.mTiming == Buff.eBuffTiming.FIRST_INV_ASSIST_COND) &&
                    !buff.checkCondition(target, this)) break;

                if (target.applyBuffInstantEffective(this, target, buff, ref addDamage, ref targetHeal, addDamage, true))
                {
                    if (buff.mTiming == Buff.eBuffTiming.FIRST_INV_ASSIST || buff.mTiming == Buff.eBuffTiming.FIRST_INV_ASSIST_COND)
                    {
                        result = true;
                    }
                }
                break;
            #endregion
            #region InvAssistMyself
            case Buff.eBuffTiming.INV_ASSIST_MYSELF:
            case Buff.eBuffTiming.INV_ASSIST_MYSELF_COND:
            case Buff.eBuffTiming.FIRST_INV_ASSIST_MYSELF:
            case Buff.eBuffTiming.FIRST_INV_ASSIST_MYSELF_COND:
                // The condition is evaluated on this character alone, and the effect lands on this
                // character through addMyDamage and myselfHeal.
                if ((buff.mTiming == Buff.eBuffTiming.INV_ASSIST_MYSELF_COND || buff.mTiming == Buff.eBuffTiming.FIRST_INV_ASSIST_MYSELF_COND) &&
                    !buff.checkCondition(this, this)) break;

                if (applyBuffInstantEffective(this, this, buff, ref addMyDamage, ref myselfHeal, addDamage, true))
                {
                    if (buff.mTiming == Buff.eBuffTiming.FIRST_INV_ASSIST_MYSELF || buff.mTiming == Buff.eBuffTiming.FIRST_INV_ASSIST_MYSELF_COND)
                    {
                        result = true;
                    }
                }
                break;
            #endregion
        }

        return result;
    }

    /// <summary>
    /// Entry for touch buffs. The character doing the touching, atkChr, takes the target slot of
    /// processApplyBuffList.
    /// </summary>
    public void touchBuffEffective(AppCharacter atkChr, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int myselfHeal, bool firstBuffNoClear = false)
    {
        processApplyBuffList(new procBuffEffective(procTouchBuffEffective), atkChr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal, firstBuffNoClear);
    }

    /// <summary>
    /// Runs on the character being touched. atkChr is the source of every effect here, and it is
    /// the only character passed to checkCondition. Every group writes into addMyDamage and
    /// myselfHeal, reads addDamage only by value and leaves targetHeal alone.
    /// </summary>
    public bool procTouchBuffEffective(Buff buff, AppCharacter atkChr, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int myselfHeal)
    {
        bool result = false;

        switch (buff.mTiming)
        {
            #region TouchMyself
            case Buff.eBuffTiming.PLAYER_TOUCH_MYSELF:
            case Buff.eBuffTiming.FIRST_PLAYER_TOUCH_MYSELF:
                // The effect goes from atkChr to this touched character.
                if (applyBuffInstantEffective(atkChr, this, buff, ref addMyDamage, ref myselfHeal, addDamage, true))
                {
                    if (buff.mTiming == Buff.eBuffTiming.FIRST_PLAYER_TOUCH_MYSELF)
                    {
                        result = true;
                    }
                }
                break;
            #endregion
            #region TouchMyselfCond
            case Buff.eBuffTiming.PLAYER_COND_TOUCH_MYSELF:
            case Buff.eBuffTiming.FIRST_PLAYER_COND_TOUCH_MYSELF:
            case Buff.eBuffTiming.PLAYER_COND_ASSIST_MYSELF:
            case Buff.eBuffTiming.FIRST_PLAYER_COND_ASSIST_MYSELF:
                // Both the touch and assist COND variants first require buff.checkCondition with
                // atkChr in both slots.
                if (!buff.checkCondition(atkChr, atkChr)) break;
                // ASSIST variants also refuse when atkChr has race GHOUL or mQsBase GHOUL_BASE.
                // They also refuse when this character's mEt2F has bit 0x20000000 set.
                if (buff.mTiming == Buff.eBuffTiming.PLAYER_COND_ASSIST_MYSELF || buff.mTiming == Buff.eBuffTiming.FIRST_PLAYER_COND_ASSIST_MYSELF)
                {
                    if (atkChr.RaceType == ChrDefine.eRace.GHOUL) break;
                    if (atkChr.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) break;
                    if (Utility.tstFLAG(mEt2F, 0x20000000u)) break;
                }
                if (applyBuffInstantEffective(atkChr, this, buff, ref addMyDamage, ref myselfHeal, addDamage, true))
                {
                    if (buff.mTiming == Buff.eBuffTiming.FIRST_PLAYER_COND_TOUCH_MYSELF || buff.mTiming == Buff.eBuffTiming.FIRST_PLAYER_COND_ASSIST_MYSELF)
                    {
                        result = true;
                    }
                }
                break;
            #endregion
            #region TouchPlayer
            case Buff.eBuffTiming.PLAYER_TOUCH_PLAYER:
            case Buff.eBuffTiming.FIRST_PLAYER_TOUCH_PLAYER:
                // The recipient here is atkChr rather than this character, yet the totals updated
                // are still addMyDamage and myselfHeal.
                if (applyBuffInstantEffective(atkChr, atkChr, buff, ref addMyDamage, ref myselfHeal, addDamage, true))
                {
                    if (buff.mTiming == Buff.eBuffTiming.FIRST_PLAYER_TOUCH_PLAYER)
                    {
                        result = true;
                    }
                }
                break;
            #endregion
            #region TouchPlayerCond
            case Buff.eBuffTiming.PLAYER_COND_TOUCH_PLAYER:
            case Buff.eBuffTiming.FIRST_PLAYER_COND_TOUCH_PLAYER:
                // Conditional form of the case above: atkChr must pass buff.checkCondition before
                // the effect is applied to it.
                if (!buff.checkCondition(atkChr, atkChr)) break;
                if (applyBuffInstantEffective(atkChr, atkChr, buff, ref addMyDamage, ref myselfHeal, addDamage, true))
                {
                    if (buff.mTiming == Buff.eBuffTiming.FIRST_PLAYER_COND_TOUCH_PLAYER)
                    {
                        result = true;
                    }
                }
                break;
            #endregion
        }

        return result;
    }

    /// <summary>
    /// Entry for buffs triggered when this character takes damage from AtkChr. takeDamage fills the
    /// addDamage slot and addAtkerDamage the addMyDamage slot handed to procDamageBuffEffective.
    /// firstBuffNoClear is always passed as false here.
    /// </summary>
    public void DamageBuffEffective(AppCharacter AtkChr, ref int takeDamage, ref int addAtkerDamage, ref int targetHeal, ref int myselfHeal)
    {
        processApplyBuffList(new procBuffEffective(procDamageBuffEffective), AtkChr, ref takeDamage, ref addAtkerDamage, ref targetHeal, ref myselfHeal, false);
    }
    #endregion
}
