/*
 * Fills one row of a card detail screen that describes a single awakening ability: how many
 * awakenings it needs, its text, an optional skill description, and an icon and text colour
 * showing whether the unit has reached that count. awakeControll looks up the child widgets by
 * name once, and both SetParam overloads then write to them, so SetParam must run after Awake. The
 * two overloads are the same except that one reads the awakening count from a MonsterJoin and the
 * other from an EquipJoin. Each widget is null-checked before use, so a row lacking a child widget
 * just skips that part.
 */
using UnityEngine;


public class CardDetailAbilityItem : UIControllBase
{
    private UISprite ability_icon;					// 開花前アビリティアイコン
    private UILabel ability_need_num;				// 開花前アビリティ必要アビ番号
    private UILabel ability_text;					// 開花前アビリティテキスト
    private UILabel skill_text;					    // 開花前スキルテキスト

    protected override void awakeControll()	// Awake()の処理
    {
        // getWidget looks widgets up by name, so any of these four fields can end up null; that is
        // why every write in SetParam is guarded.
        ability_icon = this.getWidget<UISprite>("ability_icon");
        ability_need_num = this.getWidget<UILabel>("ability_need_num");
        ability_text = this.getWidget<UILabel>("ability_text");
        skill_text = this.getWidget<UILabel>("skill_text");

    }

    protected override void startControll() // Start()の処理
    {
    }

    protected override void updateControll()	// Update()の処理
    {
    }

    protected override void destroyControll()	// OnDestroy()の処理
    {
    }

    /// <summary>
    /// Opaque grey used for the text of abilities the unit has not reached yet; reached abilities
    /// are drawn in white.
    /// </summary>
    private static readonly Color UnfinishTextColor = new Color32(0xA0, 0xA0, 0xA0, 0xFF);

    /// <summary>
    /// If data is null, or its type has no message/icon entry, nothing is written, so the row keeps
    /// whatever it showed before.
    /// </summary>
    public void SetParam(Awake_data data, MonsterJoin mj)
    {
        if (data != null)
        {
            Awake_Type_Mess_Icon messData = AwakeMessIconDataGetter.GetMessData(data.type);
            if (messData != null)
            {
                if (ability_need_num != null)
                {
                    // With need_awake_number 3 this shows "3回".
                    ability_need_num.text = string.Format("{0}回", data.need_awake_number);
                }
                switch ((ChrDefine.eAwakeType)data.type)
                {
                // Every type other than the three skill-get types formats its numeric amount into
                // the awake_skill template's {0} and hides the skill description line.
                default:
                    if(ability_text != null)
                    {
                        ability_text.text = string.Format(messData.awake_skill, data.amount);
                    }

                    if (skill_text != null)
                    {
                        NGUITools.SetActive(skill_text.gameObject, false);
                    }
                    break;
                case ChrDefine.eAwakeType.Skill1Get:
                case ChrDefine.eAwakeType.Skill2Get:
                case ChrDefine.eAwakeType.Skill3Get:
                    {
                        // For skill-get types the skill is looked up by skill_id; if the lookup
                        // returns null, both texts are set to empty so an earlier row's text does
                        // not stay on screen.
                        PassiveSkillSetting skill = UtilityGame.getSkillSetting(data.skill_id);

                        if (ability_text != null)
                        {
                            if (skill != null)
                            {
                                ability_text.text = string.Format(messData.awake_skill, skill.name);
                            }
                            else
                            {
                                ability_text.text = string.Empty;
                            }
                        }
                        if (skill_text != null)
                        {
                            // Shown again here because a row of a non-skill type may have hidden
                            // it earlier.
                            NGUITools.SetActive(skill_text.gameObject, true);
                            if (skill != null)
                            {
                                skill_text.text = skill.explain_text;
                            }else
                            {
                                skill_text.text = string.Empty;
                            }
                        }
                        break;
                    }
                }
                // Reached when the required count is at most the current count. With need 3 and
                // awkCount 3 the lit icon and white text are used; with awkCount 2 it uses
                // off_icon and the grey colour. mj and mj.trn are not null-checked, so they must
                // be set.
                if (data.need_awake_number <= mj.trn.awkCount)
                {
                    if (ability_icon != null)
                    {
                        ability_icon.spriteName = messData.icon;
                    }
                    if (ability_text != null)
                    {
                        ability_text.color = Color.white;
                    }
                }
                else
                {
                    if (ability_icon != null)
                    {
                        ability_icon.spriteName = messData.off_icon;
                    }
                    if (ability_text != null)
                    {
                        ability_text.color = UnfinishTextColor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same display logic as the MonsterJoin overload, but the awakening count comes from the
    /// equipment's trn.
    /// </summary>
    public void SetParam(Awake_data data, EquipJoin ej)
    {
        if (data != null)
        {
            Awake_Type_Mess_Icon messData = AwakeMessIconDataGetter.GetMessData(data.type);
            if (messData != null)
            {
                if (ability_need_num != null)
                {
                    ability_need_num.text = string.Format("{0}回", data.need_awake_number);
                }
                // As above, only the three skill-get types show a skill name and description; all
                // other types show the formatted amount.
                switch ((ChrDefine.eAwakeType)data.type)
                {
                    default:
                        if (ability_text != null)
                        {
                            ability_text.text = string.Format(messData.awake_skill, data.amount);
                        }

                        if (skill_text != null)
                        {
                            NGUITools.SetActive(skill_text.gameObject, false);
                        }
                        break;
                    case ChrDefine.eAwakeType.Skill1Get:
                    case ChrDefine.eAwakeType.Skill2Get:
                    case ChrDefine.eAwakeType.Skill3Get:
                        {
                            PassiveSkillSetting skill = UtilityGame.getSkillSetting(data.skill_id);

                            if (ability_text != null)
                            {
                                if (skill != null)
                                {
                                    ability_text.text = string.Format(messData.awake_skill, skill.name);
                                }
                                else
                                {
                                    ability_text.text = string.Empty;
                                }
                            }
                            if (skill_text != null)
                            {
                                NGUITools.SetActive(skill_text.gameObject, true);
                                if (skill != null)
                                {
                                    skill_text.text = skill.explain_text;
                                }
                                else
                                {
                                    skill_text.text = string.Empty;
                                }
                            }
                            break;
                        }
                }

                // Same threshold rule as for monsters, using ej.trn.awkCount; ej and its trn must
                // be non-null.
                if (data.need_awake_number <= ej.trn.awkCount)
                {
                    if (ability_icon != null)
                    {
                        ability_icon.spriteName = messData.icon;
                    }
                    if (ability_text != null)
                    {
                        ability_text.color = Color.white;
                    }
                }
                else
                {
                    if (ability_icon != null)
                    {
                        ability_icon.spriteName = messData.off_icon;
                    }
                    if (ability_text != null)
                    {
                        ability_text.color = UnfinishTextColor;
                    }
                }
            }
        }
    }
}
