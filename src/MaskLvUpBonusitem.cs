/*
 * Result-screen row that reports what a mask's level-up unlocked. SetParam looks up the mask's
 * master data by id and tests five unlock levels, the four part slots and the support effect,
 * against the before and after levels. It joins the matching localized messages with newlines. The
 * row is shown and true returned only when at least one unlock was crossed; otherwise it is hidden
 * and false returned. The labels are fetched in awakeControll, so before that the setters silently
 * write nothing.
 */
using UnityEngine;

public class MaskLvUpBonusitem : UIControllBase
{
    UILabel mask_name;
    UILabel bonus_text;

    private string maskName
    {
        set
        {
            if (mask_name != null)
            {
                mask_name.text = value;
            }
        }
    }

    private string bonusText
    {
        set
        {
            if (bonus_text != null)
            {
                bonus_text.text = value;
            }
        }
    }

    /// <summary>
    /// A level counts only when this level-up crossed it: need 10, before 8, after 10 gives true;
    /// before 10 gives false because it was already reached; a need of 0 means no unlock and is
    /// skipped.
    /// </summary>
    bool CheckBonusLevel(int needlevel, int beforelevel, int afterlevel)
    {
        return needlevel > 0 && beforelevel < needlevel && needlevel <= afterlevel;
    }

    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);
    }

    public bool SetParam(EndQuestResultMaskInfoList maskInfo)
    {
        if (maskInfo != null && !string.IsNullOrEmpty(maskInfo.maskMstId))
        {
            WeaponData maskdata = WeaponDataGetter.GetWeaponData(maskInfo.maskMstId);
            if (maskdata != null)
            {
                maskName = maskdata.name;

                string bonus = string.Empty;
                if (CheckBonusLevel(maskdata.parts_release_level_1, maskInfo.beforeLevel, maskInfo.level))
                {
                    bonus += Messages.get(transform, "MaskLevelUpBonus.parts_frame", "1");
                }
                if (CheckBonusLevel(maskdata.parts_release_level_2, maskInfo.beforeLevel, maskInfo.level))
                {
                    // The newline goes only between entries, so the text never starts with a blank
                    // line.
                    if(!string.IsNullOrEmpty(bonus))
                    {
                        bonus += "\n";
                    }
                    bonus += Messages.get(transform, "MaskLevelUpBonus.parts_frame", "2");
                }
                if (CheckBonusLevel(maskdata.parts_release_level_3, maskInfo.beforeLevel, maskInfo.level))
                {
                    if(!string.IsNullOrEmpty(bonus))
                    {
                        bonus += "\n";
                    }
                    bonus += Messages.get(transform, "MaskLevelUpBonus.parts_frame", "3");
                }
                if (CheckBonusLevel(maskdata.parts_release_level_4, maskInfo.beforeLevel, maskInfo.level))
                {
                    if(!string.IsNullOrEmpty(bonus))
                    {
                        bonus += "\n";
                    }
                    bonus += Messages.get(transform, "MaskLevelUpBonus.parts_frame", "4");
                }
                if (CheckBonusLevel(maskdata.mask_support_effect_level, maskInfo.beforeLevel, maskInfo.level))
                {
                    if(!string.IsNullOrEmpty(bonus))
                    {
                        bonus += "\n";
                    }
                    bonus += Messages.get(transform, "MaskLevelUpBonus.passive_s");
                }

                if(!string.IsNullOrEmpty(bonus))
                {
                    Debug.Log(bonus);
                    bonusText = bonus;

                    SetView(true);
                    return true;
                }
            }
        }

        // Reached for a null or empty id, unknown mask data, or no crossed unlock.
        SetView(false);
        return false;
    }

    override protected void awakeControll()
    {
        mask_name = getWidget<UILabel>("mask_name");
        bonus_text = getWidget<UILabel>("bonus_text");
    }

    override protected void startControll()
    {
    }

    override protected void updateControll()
    {
    }

    override protected void destroyControll()
    {
    }
}
