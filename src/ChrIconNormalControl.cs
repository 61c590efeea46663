/*
 * Drives a character icon's Animator from the character's life state, displayed HP, damage flag
 * and the battle's selection mode. ChangeIconAnime picks a target eIconAnm, and the IconAnimState
 * setter fires the matching trigger from anmNameIcon, whose index order must follow the enum.
 * One-shot transitions are stored as the state they end in, so repeated requests do not refire
 * them. misChangeAnim is cleared only on the passes that do not return early.
 */
using UnityEngine;

public class ChrIconNormalControl : ChrIconControlBase {
    private enum eIconAnm
    {
        NONE,

        NORMAL,
        DEAD_LOOP,
        DEAD_IN,

        RED,
        DAMAGE,
        DEAD_RESET,

        REVIVAL,
        REVIVAL_MASK,
    };

    //------------------------------------------------------------------------------- ANIM系
    private eIconAnm mIconAnimState = eIconAnm.NONE;
    /// <summary>
    /// An assignment is dropped when the value is unchanged, when anmNameIcon is not set or when
    /// the GameObject is inactive, so the stored state changes only when a trigger is actually
    /// sent.
    /// </summary>
    private eIconAnm IconAnimState
    {
        get
        {
            return mIconAnimState;
        }
        set
        {
            if (mIconAnimState == value)
            {
                return;
            }
            if (null == anmNameIcon)
            {
                return;
            }
            if (false == gameObject.activeSelf)
            {
                return;
            }
            ClearAnimState(eAnimType.ICON);
            mIconAnimState = value;
            mIconAnim.SetTrigger(anmNameIcon[(int)value]);
            // DEAD_IN and DEAD_RESET are one-shot transitions; recording the state they lead to
            // means a later request for DEAD_LOOP or NORMAL matches the stored value and fires
            // nothing.
            if (mIconAnimState == eIconAnm.DEAD_IN)
            {
                mIconAnimState = eIconAnm.DEAD_LOOP;
            }
            else if (mIconAnimState == eIconAnm.DEAD_RESET)
            {
                mIconAnimState = eIconAnm.NORMAL;
            }
        }
    }

    //------------------------------------------------------------------------------
    //入力：無し
    //用途：アイコンのアニメーションをリセットします。
    //------------------------------------------------------------------------------
    public void IconAnimReset()
    {
        // Refires the current state's trigger without changing the state, behind the same null and
        // active checks as the setter.
        if (null == anmNameIcon)
        {
            return;
        }
        if (false == gameObject.activeSelf)
        {
            return;
        }
        ClearAnimState(eAnimType.ICON);
        mIconAnim.SetTrigger(anmNameIcon[(int)mIconAnimState]);

    }

    protected override void startControll()
    {
        if (null != mIconAnim)
        {
            IconAnimState = eIconAnm.NORMAL;
        }
        // Index order mirrors eIconAnm: slot 0 is NONE and holds no trigger, so NORMAL is 1 and
        // REVIVAL_MASK is 8.
        anmNameIcon = new string[] { null, "normal", "dead_loop", "dead_in", "red", "damage", "dead_reset", "revival", "revival_mask" };
    }

    protected override void reloadSetup()
    {
        if (null != mIconAnim)
        {
            IconAnimState = eIconAnm.NORMAL;
        }
    }

    //------------------------------------------------------------------------------
    //入力：無し
    //用途：ステータスによりアニメーションを変更。
    //------------------------------------------------------------------------------
    protected override void ChangeIconAnime()
    {
        if (null == mIconAnim)
        {
            return;
        }
        // In selection mode, revive mode gives dead characters REVIVAL and living ones
        // REVIVAL_MASK, and outside revive mode the pairing is reversed; the bool of the look not
        // chosen is cleared first.
        if (SystemBase<BattleSystem>.Instance.isSelectUIMode)
        {
            if (true == misReviveMode)
            {
                if (Chr.isDead(false))
                {
                    mIconAnim.SetBool(anmNameIcon[8], false);   // revival_mask
                    IconAnimState = eIconAnm.REVIVAL;
                }
                else
                {
                    mIconAnim.SetBool(anmNameIcon[7], false);   // revival
                    IconAnimState = eIconAnm.REVIVAL_MASK;
                }
            }
            else
            {
                if (Chr.isDead(false))
                {
                    mIconAnim.SetBool(anmNameIcon[7], false);   // revival
                    IconAnimState = eIconAnm.REVIVAL_MASK;
                }
                else
                {
                    mIconAnim.SetBool(anmNameIcon[8], false);   // revival_mask
                    IconAnimState = eIconAnm.REVIVAL;
                }
            }

            misChangeAnim = false;
            return;
        }

        if (false == Chr.isDead(false))
        {
			// Displayed HP follows the draining bar, and Mathf.Lerp clamps t to 0..1. Example:
			// HitPointOld 300, HitPoint 100 and half of HP_MOVE_TIME elapsed give 200, which
			// against HitPointMax 1000 is a ratio of 0.2 and selects RED.
			int HPViewVal = Utility.RoundToInt(Mathf.Lerp(Chr.Status.HitPointOld, Chr.Status.HitPoint, mHPMoveCount / HP_MOVE_TIME));
            float hp_ratio = (float)HPViewVal / (float)Chr.Status.HitPointMax;

            // A living character still in DEAD_LOOP has been revived: every bool is cleared and
            // DEAD_RESET fires, which the setter stores as NORMAL.
            if (IconAnimState == eIconAnm.DEAD_LOOP)
            {
                mIconAnim.SetBool(anmNameIcon[3], false);   // dead_in
                mIconAnim.SetBool(anmNameIcon[2], false);   // dead_loop
                mIconAnim.SetBool(anmNameIcon[7], false);   // revival
                mIconAnim.SetBool(anmNameIcon[5], false);   // damage
                mIconAnim.SetBool(anmNameIcon[4], false);   // red
                mIconAnim.SetBool(anmNameIcon[6], false);   // dead_reset;
                mIconAnim.SetBool(anmNameIcon[8], false);   // revival_mask
                IconAnimState = eIconAnm.DEAD_RESET;
            }
            else if (true == misDamage)
            {
                IconAnimState = eIconAnm.DAMAGE;
                mbDamageSet = false;
            }
            else if (hp_ratio <= 0.2f)
            {
                IconAnimState = eIconAnm.RED;
            }
            else
            {
                IconAnimState = eIconAnm.NORMAL;
            }
        }
        else if (IconAnimState == eIconAnm.REVIVAL)
        {
            // Coming out of REVIVAL goes straight to DEAD_LOOP, so dead_in does not play.
            IconAnimState = eIconAnm.DEAD_LOOP;
        }
        else if (IconAnimState == eIconAnm.NORMAL)
        {
            // Dead characters pass through NORMAL first. From RED, one call sets NORMAL and
            // returns, the next fires DEAD_IN (stored as DEAD_LOOP) and returns, and a third
            // reaches the end and clears misChangeAnim.
            IconAnimState = eIconAnm.DEAD_IN;
            return;
        }
        else if (IconAnimState != eIconAnm.DEAD_LOOP)
        {
            IconAnimState = eIconAnm.NORMAL;
            return;
        }
        misChangeAnim = false;
    }

    private bool mbDamage = false;
    private bool mbDamageSet = false;
}
