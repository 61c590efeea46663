/*
 * Turns a character's active buffs into a bit flag and picks icon sprite names from it.
 * getStatusFlag sets bit n for each shown buff kind, where n is the eStatus2 value and also that
 * kind's key in mStatusSprite, and weapon breakage adds its own bit. SetupSprite and
 * SetupBadSprite pick the first matching icon. getStatusSprite and getBadStatusSprite rotate
 * through every set icon, resetting a caller-held timer whenever the icon changes. Bad statuses
 * use a separate pair of tables, where mBadStatusBridge gives the mask tested for each index.
 */
using System;
using System.Collections.Generic;

public class StatusSprite
{
    /// <summary>
    /// Threshold the caller's timer must exceed before the rotating getters move to the next icon;
    /// its unit is whatever the caller adds to the timer.
    /// </summary>
    private readonly float STATUS_CHANGE_TIME = 1f;
    /// <summary>
    /// Keyed by bit position 0 to 15, matching eStatus2; lookups go by key, so the out-of-order
    /// entries for 10 to 15 do not matter, but every key from 0 to 15 must exist because the loops
    /// index all 16.
    /// </summary>
    private Dictionary<int, string> mStatusSprite = new Dictionary<int, string>
    {
        {
            0,
            "status_up_icon_attack_up"
        },
        {
            1,
            "status_up_icon_recovery"
        },
        {
            2,
            "status_up_icon_damage_cut"
        },
        {
            3,
            "status_up_icon_attack_down"
        },
        {
            4,
            "status_up_icon_recovery_slip_damage"
        },
        {
            5,
            "status_up_icon_weapon_break"
        },
        {
            6,
            "status_up_icon_speed_up"
        },
        {
            7,
            "status_up_icon_speed_down"
        },
        {
            8,
            "status_up_icon_hukitobasi_up"
        },
        {
            9,
            "status_up_icon_hukitobasi_down"
        },
        {
            10,
            "status_up_icon_19"
        },
        {
            12,
            "status_up_icon_20"
        },
        {
            13,
            "status_up_icon_21"
        },
        {
            11,
            "status_up_icon_25"
        },
        {
            14,
            "status_up_icon_35"
        },
        {
            15,
            "status_up_icon_38"
        }
    };

    /// <summary>
    /// Maps each bad-status index to the mask tested in statusFlag; mBadStatusSprite uses the same
    /// indices, so both tables must stay in step.
    /// </summary>
    private Dictionary<int, uint> mBadStatusBridge = new Dictionary<int, uint>
    {
        {
            0,
            8192u
        },
        {
            1,
            8u
        }
    };

    private Dictionary<int, string> mBadStatusSprite = new Dictionary<int, string>
    {
        {
            0,
            "status_down_icon_blood_damage"
        },
        {
            1,
            "status_down_icon_confusion"
        }
    };

    /// <summary>
    /// Each value is both the bit position set in the status flag and the key in mStatusSprite; Max
    /// equals the 16 that the loops use.
    /// </summary>
    private enum eStatus2
    {
        AtkUp,
        Regene,
        DmgCut,
        AtkDown,
        Slip,
        WepBreak,
        SpdUp,
        SpdDown,
        KnockUp,
        KnockDown,
        Freeze,
        HpUp,
        AreaUp,
        AreaDown,
        SkillSeal,
        Pain,
        Max
    }

    private enum eBadStatus
    {
        Bleed,
        Confusion,
        Max
    }

    /// <summary>
    /// Returns the sprite of the lowest set bit among 0 to 15, or an empty string when none is set;
    /// for example a flag of 10 (bits 1 and 3) gives status_up_icon_recovery.
    /// </summary>
    public void SetupSprite(uint statusFlag, out string spriteName)
    {
        spriteName = string.Empty;
        for (int i = 0; i < 16; i++)
        {
            if (Utility.tstFLAG(statusFlag, (uint)(1 << i)))
            {
                spriteName = this.mStatusSprite[i];
                break;
            }
        }
    }

    /// <summary>
    /// Index 0 is checked before index 1, so when both masks are set the index 0 sprite wins; an
    /// empty string when neither is set.
    /// </summary>
    public void SetupBadSprite(uint statusFlag, out string spriteName)
    {
        spriteName = string.Empty;
        for (int i = 0; i < 2; i++)
        {
            if (Utility.tstFLAG(statusFlag, this.mBadStatusBridge[i]))
            {
                spriteName = this.mBadStatusSprite[i];
                break;
            }
        }
    }

    public uint getStatusFlag(AppCharacter targetChr)
    {
        uint statusFlag = 0u;
        // Closure over statusFlag that ORs in 1 shifted by the eStatus2 value, so Pain (15) sets
        // 32768; several buffs of one kind just set the same bit again.
        Action<StatusSprite.eStatus2> action = delegate(StatusSprite.eStatus2 stat)
        {
            Utility.orFLAG(ref statusFlag, (uint)(1 << (int)stat));
        };
        if (targetChr.BuffList.Count > 0)
        {
            using (List<Buff>.Enumerator enumerator = targetChr.BuffList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Buff current = enumerator.Current;
                    // PASSIVE_CHECK is 128 + 8. A buff with either bit set is left out.
                    if (Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.PASSIVE_CHECK))
                    {
                        continue;
                    }
                    // Buffs whose StatusSpriteUseTiming is false, and bleed buffs matched by name
                    // below, add no bit.
                    if (!current.StatusSpriteUseTiming)
                    {
                        continue;
                    }
                    if (current.mName.Contains(Buff.mBuffNameList[Buff.BuffName.BleedState_Damage]))
                    {
                        continue;
                    }
                    if (current.mName.Contains(Buff.mBuffNameList[Buff.BuffName.BleedState_SpeedDown]))
                    {
                        continue;
                    }
                    // Buff types without a case add nothing; the damage-up kinds show Pain, and
                    // SPD_DOWN shows SpdDown, only while IsCheckTakeTiming is true.
                    switch (current.mType)
                    {
                        case Buff.eEffectiveType.DAMAGE_UP:
                        case Buff.eEffectiveType.DMG_UP_COND:
                            if (current.IsCheckTakeTiming)
                            {
                                action(StatusSprite.eStatus2.Pain);
                            }
                            break;
                        case Buff.eEffectiveType.DAMAGE_CUT:
                        case Buff.eEffectiveType.DMG_CUT_COND:
                            action(StatusSprite.eStatus2.DmgCut);
                            break;
                        case Buff.eEffectiveType.ATK_UP:
                            action(StatusSprite.eStatus2.AtkUp);
                            break;
                        case Buff.eEffectiveType.ATK_DOWN:
                            action(StatusSprite.eStatus2.AtkDown);
                            break;
                        case Buff.eEffectiveType.SPD_UP:
                            action(StatusSprite.eStatus2.SpdUp);
                            break;
                        case Buff.eEffectiveType.SPD_DOWN:
                            if (current.IsCheckTakeTiming)
                            {
                                action(StatusSprite.eStatus2.SpdDown);
                            }
                            break;
                        case Buff.eEffectiveType.ADD_HEAL:
                        case Buff.eEffectiveType.ABSORB:
                            action(StatusSprite.eStatus2.Regene);
                            break;
                        case Buff.eEffectiveType.SLIP_DAMAGE:
                            action(StatusSprite.eStatus2.Slip);
                            break;
                        case Buff.eEffectiveType.KNOCK_UP:
                            action(StatusSprite.eStatus2.KnockUp);
                            break;
                        case Buff.eEffectiveType.LIFE_UP:
                            action(StatusSprite.eStatus2.HpUp);
                            break;
                        case Buff.eEffectiveType.KNOCK_DOWN_2:
                            action(StatusSprite.eStatus2.KnockDown);
                            break;
                        case Buff.eEffectiveType.AREA_UP:
                            action(StatusSprite.eStatus2.AreaUp);
                            break;
                        case Buff.eEffectiveType.AREA_DOWN:
                            action(StatusSprite.eStatus2.AreaDown);
                            break;
                        case Buff.eEffectiveType.SKILL_SEAL:
                            action(StatusSprite.eStatus2.SkillSeal);
                            break;
                        case Buff.eEffectiveType.FREEZE:
                            action(StatusSprite.eStatus2.Freeze);
                            break;
                    }
                }
            }
        }
        // Breakage is read from the weapon rather than the buff list, so this bit is added even
        // when BuffList is empty.
        if (targetChr.Weapon && targetChr.Weapon.mbBrokenQuinke)
        {
            action(StatusSprite.eStatus2.WepBreak);
        }
        return statusFlag;
    }

    /// <summary>
    /// Acts only once timer exceeds STATUS_CHANGE_TIME or changeNow is set. It finds the index of
    /// NowSpriteName, using 0 when the name is not in the table (an empty string, say), then scans
    /// forward with wraparound for the next set bit; the current bit is checked last, so a lone
    /// status keeps its icon. Example: at index 2 with bits 2 and 7 set it returns the index 7
    /// sprite, and the next change wraps from 8 through 15 and 0 back to 2.
    /// </summary>
    public string getStatusSprite(string NowSpriteName, uint statusFlag, ref float timer, bool changeNow = false)
    {
        string result = NowSpriteName;
        if (timer > this.STATUS_CHANGE_TIME || changeNow)
        {
            int currentIndex = 0;
            for (int i = 0; i < 16; i++)
            {
                if (NowSpriteName == this.mStatusSprite[i])
                {
                    currentIndex = i;
                    break;
                }
            }
            int nextIndex = currentIndex + 1;
            for (int i = 0; i < 16; i++)
            {
                if (nextIndex >= 16)
                {
                    nextIndex = 0;
                }
                if (Utility.tstFLAG(statusFlag, (uint)(1 << nextIndex)))
                {
                    result = this.mStatusSprite[nextIndex];
                    break;
                }
                nextIndex++;
            }
            // The timer restarts only on a real change; with no bit set, or only the current one,
            // NowSpriteName comes back and the timer keeps running, so the next call scans again.
            // This method never advances the timer.
            if (result != NowSpriteName)
            {
                timer = 0f;
            }
        }
        return result;
    }

    /// <summary>
    /// Same rotation over the two bad statuses, testing each index's mask from mBadStatusBridge;
    /// from index 1 the next index wraps to 0, so with both masks set the icon alternates at each
    /// change.
    /// </summary>
    public string getBadStatusSprite(string NowSpriteName, uint statusFlag, ref float timer, bool changeNow = false)
    {
        string result = NowSpriteName;
        if (timer > this.STATUS_CHANGE_TIME || changeNow)
        {
            int currentIndex = 0;
            for (int i = 0; i < 2; i++)
            {
                if (NowSpriteName == this.mBadStatusSprite[i])
                {
                    currentIndex = i;
                    break;
                }
            }
            int nextIndex = currentIndex + 1;
            for (int i = 0; i < 2; i++)
            {
                if (nextIndex >= 2)
                {
                    nextIndex = 0;
                }
                if (Utility.tstFLAG(statusFlag, this.mBadStatusBridge[nextIndex]))
                {
                    result = this.mBadStatusSprite[nextIndex];
                    break;
                }
                nextIndex++;
            }
            if (result != NowSpriteName)
            {
                timer = 0f;
            }
        }
        return result;
    }
}
