/// <summary>
/// Shows one awakening effect as an icon plus a line of text. awakeControll fills the sprite and
/// label fields, and SetParam needs them set beforehand to display anything. SetParam looks up the
/// message entry for the data's type, sets the icon's sprite name and formats the entry's text
/// template. The three skill-gain types fill the template with the skill's name; every other type
/// uses the amount. Null data or a missing message entry leaves the current display untouched.
/// </summary>
public class MonsterStrengtheningAbilityItem : UIControllBase
{
    private UISprite ability_icon;  //!< 각성 효과 아이콘
    private UILabel ability_text;   //!< 각성 효과 텍스트

    public MonsterStrengtheningAbilityItem()
    {
    }

    public void SetParam(Awake_data data)
    {
        if (data != null)
        {
            Awake_Type_Mess_Icon mess = AwakeMessIconDataGetter.GetMessData(data.type);
            // With no entry for this type, neither the icon nor the text changes, so any earlier
            // values stay visible.
            if (mess != null)
            {
                if (ability_icon != null) { ability_icon.spriteName = mess.icon; }

                switch ((ChrDefine.eAwakeType)data.type)
                {
                    default:
                        {
                            if (ability_text != null)
                            {
                                ability_text.text = string.Format(mess.awake_skill_text, data.amount);
                            }
                            break;
                        }
                    case ChrDefine.eAwakeType.Skill1Get:
                    case ChrDefine.eAwakeType.Skill2Get:
                    case ChrDefine.eAwakeType.Skill3Get:
                        {
                            // If skill_id resolves to no setting, the label is cleared instead of
                            // keeping older text.
                            PassiveSkillSetting skill_temp = UtilityGame.getSkillSetting(data.skill_id);
                            if (ability_text != null)
                            {
                                if (skill_temp != null)
                                {
                                    ability_text.text = string.Format(mess.awake_skill_text, skill_temp.name);
                                }
                                else
                                {
                                    ability_text.text = string.Empty;
                                }
                            }
                            break;
                        }
                }
            }
        }
    }

    protected override void awakeControll()
    {
        // SetParam null-checks both fields, so if either lookup finds nothing, only that part of
        // the display is skipped.
        ability_icon = getWidget<UISprite>("ability_icon");
        ability_text = getWidget<UILabel>("ability_text");
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
    }

    protected override void destroyControll()
    {
    }
}
