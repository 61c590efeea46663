/*
 * Builds and fills a card detail window. awakeControll finds NGUI labels, sliders and buttons,
 * mostly under the child "window", wires up their clicks and collects up to six ability icon
 * slots. UpdateParamView reads the inherited monsterJoin, taking fixed values from mst and
 * per-card progress from trn, and writes level, experience, stats, awakening bonuses, skills,
 * groups and ability icons before calling the base version. The card art is set by a callback once
 * the card's asset bundle load calls it. The skill buttons pass on the IDs and levels that
 * UpdateParamView stores, so they reflect a card only after it has run.
 */
using DeviceComponents;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Several members it uses but does not declare come from CardDetailBase: monsterJoin,
/// mCardPicture, SkillDialog, AbilityDialog, cardUpWindow, the favorite and automatic buttons and
/// toggles, and over_List.
/// </summary>
public class CardDetailGhoul : CardDetailBase
{
    private GameObject mWindow;
    private UILabel mCard_Name;
    private UILabel mLevel;

    /// <summary>
    /// There are three slots in each array, one for each of the master fields group1 to group3. A
    /// title is hidden when its group is empty or "GRP_none".
    /// </summary>
    private UILabel[] mGroup_Title;
    private UILabel[] mGroup_Name;
    private UILabel mAwake;
    private UILabel mExp_Next;
    private UISlider mExp_Gage;

    private UILabel mTeam_Cost;
    private UILabel mAttack_Now;

    private UILabel mAttack_Awake;
    private UILabel mAttack_Type;
    private UILabel mLife_Now;

    private UILabel mLife_Awake;
    private UILabel mSpeed_Now;
    private UILabel mSpeed_Awake;

    private UIButtonColor mLeader_Btn;
    private UIButtonColor mActive_Btn;
    private UILabel mLeaderSkill_Text;
    private UILabel mActiveSkill_Lv;
    private UILabel mActiveSkill_Text;
    /// <summary>
    /// UpdateParamView copies these skill IDs and levels from trn. They are handed to the skill
    /// dialog when the matching button is pressed. The leader level is always set to 1.
    /// </summary>
    private String mActiveSkillID;
    private int mActiveSkillLevel;
    private String mLeaderSkillID;
    private int mLeaderSkillLevel;

    private UIButton mSpecial_Btn;
    private UIButton mAbility_Btn;
    private UILabel mAbility_Btn_Label;

    /// <summary>
    /// mAbility_icon gets one entry per slot, which is null when the widget is missing.
    /// mAbility_num and mAbility_effect only get entries for icons that were found.
    /// </summary>
    private List<UISprite> mAbility_icon = new List<UISprite>();
    private List<UILabel> mAbility_num = new List<UILabel>();
    private List<Transform> mAbility_effect = new List<Transform>();

    public override void SetView(bool flag)
    {
        base.SetView(flag);
    }

    protected override void awakeControll()
    {
        base.awakeControll();

        //窓全体
        Transform windowT = this.transform.Find("window");
        // Without the "window" child the method returns here. Every widget field below then stays
        // null, the ability lists stay empty and over_List is not filled.
        if (Utility.NullObjectCheck(windowT, "window is not found.")) { return; }

        mWindow = windowT.gameObject;

        //カード名
        mCard_Name = this.findObject<UILabel>(mWindow, "card_name/name");
        // The result of NullObjectCheck is not used here, so a missing label does not stop the
        // lookups that follow.
        Utility.NullObjectCheck(mCard_Name, "card_name/name is not found.");

        //ノーマルレベル
        mLevel = this.findObject<UILabel>(mWindow, "Lv/Lv_num");
        Utility.NullObjectCheck(mLevel, "Lv/Lv_num is not found.");

        //EXPゲージ
        mExp_Gage = this.findObject<UISlider>(mWindow, "Lv/gauge_exp");
        Utility.NullObjectCheck(mExp_Gage, "Lv/gauge_exp is not found.");

        //EXP
        mExp_Next = this.findObject<UILabel>(mWindow, "Lv/next_Lv_num");
        Utility.NullObjectCheck(mExp_Next, "Lv/next_Lv_num is not found.");

        //覚醒
        mAwake = this.findObject<UILabel>(mWindow, "arousal/arousal_num");
        Utility.NullObjectCheck(mAwake, "arousal/arousal_num is not found.");

        //コスト
        mTeam_Cost = this.findObject<UILabel>(mWindow, "team_cost/team_cost_num");
        Utility.NullObjectCheck(mTeam_Cost, "team_cost/team_cost_num is not found.");

        //HP
        mLife_Now = this.findObject<UILabel>(mWindow, "stamina/stamina_num");
        Utility.NullObjectCheck(mLife_Now, "stamina/stamina_num is not found.");

        mLife_Awake = this.findObject<UILabel>(mWindow, "stamina/stamina_num_plus");
        Utility.NullObjectCheck(mLife_Awake, "stamina/stamina_num_plus is not found.");

        //攻撃
        mAttack_Now = this.findObject<UILabel>(mWindow, "attack/attack_num");
        Utility.NullObjectCheck(mAttack_Now, "attack/attack_num is not found.");

        mAttack_Awake = this.findObject<UILabel>(mWindow, "attack/attack_num_plus");
        Utility.NullObjectCheck(mAttack_Awake, "attack/attack_num_plus is not found.");

        //スピード
        mSpeed_Now = this.findObject<UILabel>(mWindow, "speed/speed_num");
        Utility.NullObjectCheck(mSpeed_Now, "speed/speed_num is not found.");

        mSpeed_Awake = this.findObject<UILabel>(mWindow, "speed/speed_num_plus");
        Utility.NullObjectCheck(mSpeed_Awake, "speed/speed_num_plus is not found.");

        mAttack_Type = this.findObject<UILabel>(mWindow, "attack_type/attack_type_sort");
        Utility.NullObjectCheck(mAttack_Type, "attack_type/attack_type_sor is not found.");

        //リーダースキル
        mLeaderSkill_Text = this.findObject<UILabel>(mWindow, "skill/leader_skill");
        Utility.NullObjectCheck(mLeaderSkill_Text, "skill/leader_skill is not found.");

        //アクティブスキル
        mActiveSkill_Text = this.findObject<UILabel>(mWindow, "skill/active_skill");
        Utility.NullObjectCheck(mActiveSkill_Text, "skill/active_skill is not found.");

        //アクティブスキルレベル
        mActiveSkill_Lv = this.findObject<UILabel>(mWindow, "skill/active_skill_Lv");
        Utility.NullObjectCheck(mActiveSkill_Lv, "skill/active_skill_Lv is not found.");

        //グループ1
        mGroup_Title = new UILabel[3];
        mGroup_Name = new UILabel[3];
        mGroup_Title[0] = this.findObject<UILabel>(mWindow, "group1/group1");
        Utility.NullObjectCheck(mGroup_Title[0], "group1/group1 is not found.");

        //グループ2
        mGroup_Title[1] = this.findObject<UILabel>(mWindow, "group2/group2");
        Utility.NullObjectCheck(mGroup_Title[1], "group2/group2 is not found.");

        //グループ3
        mGroup_Title[2] = this.findObject<UILabel>(mWindow, "group3/group3");
        Utility.NullObjectCheck(mGroup_Title[2], "group3/group3 is not found.");

        mGroup_Name[0] = this.findObject<UILabel>(mWindow, "group1/group1_name");
        Utility.NullObjectCheck(mGroup_Name[0], "group1/group1_name is not found.");

        mGroup_Name[1] = this.findObject<UILabel>(mWindow, "group2/group2_name");
        Utility.NullObjectCheck(mGroup_Name[1], "group2/group2_name is not found.");

        mGroup_Name[2] = this.findObject<UILabel>(mWindow, "group3/group3_name");
        Utility.NullObjectCheck(mGroup_Name[2], "group3/group3_name is not found.");

        //アクティブスキル詳細ボタン
        mActive_Btn = this.findObject<UIButtonColor>(mWindow, "skill/btn_active");
        // Both skill buttons start enabled, and UpdateParamView later disables them when the card
        // has no such skill. The handler is given as a method-name string, so that string has to
        // match the method's name.
        if (mActive_Btn != null)
        {
            mActive_Btn.isEnabled = true;
            AddEventTrigger(mActive_Btn.gameObject, this, "OnActiveButton", "onClick");
        }

        //リーダースキル詳細ボタン
        mLeader_Btn = this.findObject<UIButtonColor>(mWindow, "skill/btn_leader");
        if (mLeader_Btn != null)
        {
            mLeader_Btn.isEnabled = true;
            AddEventTrigger(mLeader_Btn.gameObject, this, "OnLeaderButton", "onClick");
        }

        // 特殊スキルボタン
        mSpecial_Btn = this.findObject<UIButton>("btn_tokko");
        if (mSpecial_Btn != null)
        {
            AddEventTrigger(mSpecial_Btn.gameObject, this, "OnSpecialButton", "onClick");
            mSpecial_Btn.gameObject.SetActive(false);
        }

        //能力シンボル
        mAbility_Btn = this.findObject<UIButton>("btn_ability");
        if (mAbility_Btn != null)
        {
            AddEventTrigger(mAbility_Btn.gameObject, this, "OnAbilityButton", "onClick");
            // The count label inside the ability button shows how many ability entries are
            // unlocked, for example "3/5". It is only searched for when the button exists.
            mAbility_Btn_Label = this.findObject<UILabel>(mAbility_Btn.gameObject, "Label_num");
        }

        // アイコン
        for (int i = 0; i < 6; i++)
        {
            // The slot names use a two-digit suffix: i = 0 looks up "ability_icon_01" and i = 5
            // looks up "ability_icon_06".
            UISprite wjIcon = this.getWidget<UISprite>(String.Format("ability_icon_{0:00}", i + 1));
            mAbility_icon.Add(wjIcon);
            if (wjIcon != null)
            {
                mAbility_num.Add(this.findObject<UILabel>(wjIcon.gameObject, "ability_num"));
                mAbility_effect.Add(findTransform(wjIcon.gameObject, "icon_ef"));
            }
        }

        //お気に入
        favorites_btn = this.findObject<UIButton>("btn_favorite");
        if (favorites_btn != null)
        {
            favorites_tgl = favorites_btn.GetComponent<UIToggle>();
            // Each toggle button gets two hooks. The toggle's onChange runs the favorite or
            // automatic handler, and a click runs OnClickBtn.
            EventDelegate.Add(favorites_tgl.onChange, new EventDelegate.Callback(this.OnFavoritesButton));
            AddEventTrigger(favorites_btn.gameObject, this, "OnClickBtn", "onClick");
        }

        //自動
        automatic_btn = this.findObject<UIButton>("btn_automatic_synthesis");
        if (automatic_btn != null)
        {
            automatic_tgl = automatic_btn.GetComponent<UIToggle>();
            EventDelegate.Add(automatic_tgl.onChange, new EventDelegate.Callback(this.OnAutomaticButton));
            AddEventTrigger(automatic_btn.gameObject, this, "OnClickBtn", "onClick");
        }

        // Fills the inherited over_List with a limit-break effect for each key from 0 to 4. Keys 1
        // and 4 map to NONE.
        over_List.Add(0, ChrDefine.eLimitBreakEffect.SelfHealing);
        over_List.Add(1, ChrDefine.eLimitBreakEffect.NONE);
        over_List.Add(2, ChrDefine.eLimitBreakEffect.AttackTypeUp);
        over_List.Add(3, ChrDefine.eLimitBreakEffect.LeaderSkillUp);
        over_List.Add(4, ChrDefine.eLimitBreakEffect.NONE);
    }

    /// <summary>
    /// Plays the accept sound, then opens the shared skill dialog with the active skill ID and
    /// level that UpdateParamView stored last.
    /// </summary>
    protected void OnActiveButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        this.SkillDialog.setSkillParam(mActiveSkillID, mActiveSkillLevel, CardDetailSkillDialog.eSkillType.ACTIVE);
        this.SkillDialog.setActive();
    }

    /// <summary>
    /// Works the same way for the leader skill, whose stored level is always 1.
    /// </summary>
    protected void OnLeaderButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        this.SkillDialog.setSkillParam(mLeaderSkillID, mLeaderSkillLevel, CardDetailSkillDialog.eSkillType.LEADER);
        this.SkillDialog.setActive();
    }

    protected void OnSpecialButton()
    {
        // The special-skill flag is checked again here instead of relying on the button being
        // visible. The special skill ID comes from master data and is passed at level 0.
        if (monsterJoin != null && monsterJoin.mst.isSpecialSkill)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            this.SkillDialog.setSkillParam(monsterJoin.mst.chara_special_s_id, 0, CardDetailSkillDialog.eSkillType.SPECIAL);
            this.SkillDialog.setActive();
        }
    }

    protected void OnAbilityButton()
    {
        // Does nothing when no card is set. Otherwise the whole monsterJoin is handed to the
        // ability dialog.
        if (monsterJoin != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            AbilityDialog.setAbilityParam(monsterJoin);
            AbilityDialog.setActive();
        }
    }

    protected override void OnCardButton()
    {
        // Opens the enlarged card view and passes it the card picture as already filled in, plus
        // the special-skill flag.
        if (cardUpWindow != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            cardUpWindow.SetView(true);
            cardUpWindow.SetCardPicture(mCardPicture, monsterJoin.mst.isSpecialSkill);
        }
    }

    protected override void startControll()
    {
        base.startControll();
    }

    protected override void updateControll()
    {
        base.updateControll();
    }

    protected override void destroyControll()
    {
        base.destroyControll();
    }

    protected override void UpdateParamView()
    {
        // Everything inside runs only when both monsterJoin and its master data exist.
        // base.UpdateParamView at the end runs in either case.
        if (monsterJoin != null && monsterJoin.mst != null)
        {
            // These defaults apply when the card has no trn data: level 1, no limit breaks and
            // zero experience.
            int nLevel = 1;
            int nLimitbreakCount = 0;
            int nExp = 0;
            if (monsterJoin.trn != null)
            {
                nLevel = monsterJoin.trn.level;
                nLimitbreakCount = monsterJoin.trn.limitbreakCount;
                nExp = monsterJoin.trn.exp;
            }

            // The level label shows the current level over the maximum, and the maximum depends on
            // the limit-break count. For example, level 12 with a maximum of 50 reads "12/50".
            int maxLv = UtilityGame.CalcMaxLv(monsterJoin.mst.index, nLimitbreakCount);
            mLevel.text = string.Format("{0}/{1}", nLevel, maxLv);

            //次のEXPゲージ
            int nextLvExpMax = UtilityGame.CalcNextLvExp(monsterJoin.mst.chara_rare, nLevel, monsterJoin.mst.chara_race);
            // The gauge fill is the experience gained within the current level divided by the
            // experience needed for the next one. For example, 50 of 200 gives 0.25, and the label
            // then shows the remaining 150.
            int nextLvExp = UtilityGame.CalcExpFromTotalExp(monsterJoin.mst.chara_rare, nExp, monsterJoin.mst.chara_race);
            mExp_Gage.value = (float)nextLvExp / nextLvExpMax;

            //最大Lvの場合
            if (nLevel < maxLv)
            {
                mExp_Next.text = (nextLvExpMax - nextLvExp).ToString();
            }
            else
            {
                // At the maximum level there is no next level. The label therefore shows "-", and
                // the gauge is set full and redrawn at once.
                mExp_Next.text = "-";
                mExp_Gage.value = 1.0f;
                mExp_Gage.ForceUpdate();
            }

            //HP計算
            mLife_Now.text =
                UtilityGame.CalcHp(
                int.Parse(monsterJoin.mst.index),
                nLevel,
                monsterJoin.mst.chara_mini_hp,
                monsterJoin.mst.chara_max_hp,
                monsterJoin.mst.chara_rare,
                monsterJoin.mst.chara_grow_type_id,
                monsterJoin.trn != null ? monsterJoin.trn.limitbreakCount : 0,
                monsterJoin.trn != null ? monsterJoin.trn.awkCount : 0,
                true
                ).ToString();

            //攻撃力計算
            mAttack_Now.text =
                UtilityGame.CalcAtk(
                int.Parse(monsterJoin.mst.index),
                nLevel,
                monsterJoin.mst.chara_mini_atk,
                monsterJoin.mst.chara_max_atk,
                monsterJoin.mst.chara_rare,
                monsterJoin.mst.chara_grow_type_id,
                monsterJoin.trn != null ? monsterJoin.trn.limitbreakCount : 0,
                monsterJoin.trn != null ? monsterJoin.trn.awkCount : 0,
                true
                ).ToString();

            //素早さ計算
            mSpeed_Now.text =
                UtilityGame.CalcSpeed(
                int.Parse(monsterJoin.mst.index),
                nLevel,
                monsterJoin.mst.chara_mini_speed,
                monsterJoin.mst.chara_max_speed,
                monsterJoin.mst.chara_rare,
                monsterJoin.mst.chara_grow_type_id,
                monsterJoin.trn != null ? monsterJoin.trn.limitbreakCount : 0,
                monsterJoin.trn != null ? monsterJoin.trn.awkCount : 0,
                true
                ).ToString();

            // Shows the awakening count. The HP, attack and speed above come from UtilityGame,
            // computed from level, the master minimum and maximum values, rarity, growth type, and
            // the limit-break and awakening counts from trn (0 for both when trn is null).
            mAwake.text = string.Format("{0}", monsterJoin.trn.awkCount);
            // An awakening bonus appears in brackets only when it is positive. For example,
            // awkLife 30 gives "(+30)", while 0 leaves the label empty.
            mLife_Awake.text = (monsterJoin.trn.awkLife > 0) ? string.Format("(+{0})", monsterJoin.trn.awkLife) : string.Empty;
            mAttack_Awake.text = (monsterJoin.trn.awkAttack > 0) ? string.Format("(+{0})", monsterJoin.trn.awkAttack) : string.Empty;
            mSpeed_Awake.text = (monsterJoin.trn.awkSpeed > 0) ? string.Format("(+{0})", monsterJoin.trn.awkSpeed) : string.Empty;

            int nAttriID = monsterJoin.mst.atktype;
            // The attack type ID is used directly as an index into mstDefines.attacktype.
            mAttack_Type.text = mstDefines.attacktype[nAttriID];

            mCard_Name.text = monsterJoin.mst.name;
            // The team cost comes from UtilityGame.CalcCost, using the master cost and the card's
            // awakeCount.
            mTeam_Cost.text = string.Format("{0}", UtilityGame.CalcCost(int.Parse(monsterJoin.mst.index), monsterJoin.mst.cost, monsterJoin.trn.awakeCount));

            // The card sprite stays hidden from here until the load callback has set the new atlas
            // and sprite. This keeps the previous card's image from showing while the load runs.
            NGUITools.SetActive(mCardPicture.mCard.gameObject, false);
            // The lambda reads the monsterJoin field at the time it runs, not at the time it is
            // created. If monsterJoin changes before the load calls back, the picture is built
            // from the newer card.
            Action LoadCallback = () =>
            {
                string cardResName;
                UIAtlas wjAtlas = CardResManager.Instance.GetAtlas(int.Parse(monsterJoin.mst.index), out cardResName);
                NGUITools.SetActive(mCardPicture.mCard.gameObject, true);

                mCardPicture.mCard.atlas = wjAtlas;
                mCardPicture.mCard.spriteName = cardResName;

                // Only "UR" rarity moves the card number to the UR offset; every other rarity uses
                // the N offset.
                if (MstDefinesGetter.GetCommon().rare[monsterJoin.mst.chara_rare] == "UR")
                {
                    mCardPicture.mNoOffset_Mode = CardPicture.NO_MODE.UR;
                    mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_UR.transform.localPosition;
                }
                else
                {
                    mCardPicture.mNoOffset_Mode = CardPicture.NO_MODE.N;
                    mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_N.transform.localPosition;
                }

                // The book ID is padded to four digits, so 7 becomes "No.0007".
                mCardPicture.mCardNo.text = string.Format("No.{0:0000}", monsterJoin.mst.chara_book_id);
                mCardPicture.mElement.atlas = wjAtlas;
                mCardPicture.mElement.spriteName = UtilityGame.GetElementSprite(monsterJoin.mst.chara_element);

                // When lib data is present, the element icon is replaced by a fixed sprite from
                // the card frame atlas. This overrides the element sprite set just above.
                if (monsterJoin.lib != null)
                {
                    mCardPicture.mElement.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("UI_Default", "UI_Atlas_card_frame");
                    mCardPicture.mElement.spriteName = "icon_attribute_05";
                }


                // The element widget is hidden whenever no sprite name was produced.
                if (mCardPicture.mElement.spriteName == string.Empty)
                {
                    mCardPicture.mElement.gameObject.SetActive(false);
                }
                else
                {
                    mCardPicture.mElement.gameObject.SetActive(true);
                }

                // "R" shows the R frame and "SSR" shows the SSR frame. Any other rarity shows
                // neither.
                if (MstDefinesGetter.GetCommon().rare[monsterJoin.mst.chara_rare] == "R")
                {
                    NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject, true);
                    NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject, false);
                }
                else if (MstDefinesGetter.GetCommon().rare[monsterJoin.mst.chara_rare] == "SSR")
                {
                    NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject, false);
                    NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject, false);
                    NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject, false);
                }

                // There are four limit-break slots. GetLimitBreakIconSprite picks a sprite for
                // slot i from the current and maximum limit-break counts, and an empty name hides
                // that slot.
                for (int i = 0; i < 4; i++)
                {
                    string limitName = string.Empty;
                    UtilityGame.GetLimitBreakIconSprite(i, monsterJoin.trn.limitbreakCount, monsterJoin.trn.maxLimitbreakCount, out limitName);
                    if (limitName == string.Empty)
                    {
                        NGUITools.SetActive(mCardPicture.mLimit[i].gameObject, false);
                    }
                    else
                    {
                        NGUITools.SetActive(mCardPicture.mLimit[i].gameObject, true);
                        mCardPicture.mLimit[i].atlas = wjAtlas;
                        mCardPicture.mLimit[i].spriteName = limitName;
                    }
                }
            };

            // The callback above fills in the picture when this load calls it.
            SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(int.Parse(monsterJoin.mst.index), LoadCallback);

            LoadJsons_LimitBreak mJosn = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
            LimitBreak m = mJosn.GetLevelData(monsterJoin.mst.index, monsterJoin.trn.limitbreakCount);

            //アクティブスキル文字
            mActiveSkillID = monsterJoin.trn.active_s_id;
            mActiveSkillLevel = monsterJoin.trn.active_s_lv;
            // "Act_skl_None" marks a card without an active skill. In that case the button is
            // disabled and the level label is cleared.
            if (mActiveSkillID != "Act_skl_None")
            {
                mActive_Btn.isEnabled = true;
                mActiveSkill_Lv.text = String.Format("Lv.{0}", mActiveSkillLevel);
            }
            else
            {
                mActive_Btn.isEnabled = false;
                mActiveSkill_Lv.text = String.Empty;
            }

            Dictionary<string, MemberSkillSetting> infoList = ISettingGetter<JsonData, MemberSkillSetting>.GetAll();
            // The displayed name comes from the member skill settings, keyed by skill ID. Any ID
            // without an entry there shows "なし".
            if (infoList.ContainsKey(mActiveSkillID))
            {
                MemberSkillSetting skillSetting = infoList[mActiveSkillID];
                mActiveSkill_Text.text = skillSetting.name;
            }
            else
            {
                mActiveSkill_Text.text = "なし";
            }

            //リーダースキル文字
            mLeaderSkillID = monsterJoin.trn.leader_s_id;
            mLeaderSkillLevel = 1;
            // Either of the two "none" IDs disables the leader button. The name is still looked up
            // for every ID, these two included.
            if (mLeaderSkillID == "Pas_skl_None" || mLeaderSkillID == "Ldr_skl_None")
            {
                mLeader_Btn.isEnabled = false;
            }
            else
            {
                mLeader_Btn.isEnabled = true;
            }

            PassiveSkillSetting skillSettingl = UtilityGame.getSkillSetting(mLeaderSkillID);
            mLeaderSkill_Text.text = skillSettingl.name;

            // Each group is shown only when its ID is neither empty nor "GRP_none". Otherwise its
            // title is hidden and its name is cleared. The same check repeats for groups 2 and 3.
            if ((monsterJoin.mst.group1 != string.Empty) && (monsterJoin.mst.group1 != "GRP_none"))
            {
                mGroup_Title[0].gameObject.SetActive(true);
                mGroup_Name[0].text = ChrDefine.GetGroupName(monsterJoin.mst.group1);
            }
            else
            {
                mGroup_Title[0].gameObject.SetActive(false);
                mGroup_Name[0].text = string.Empty;
            }

            if ((monsterJoin.mst.group2 != string.Empty) && (monsterJoin.mst.group2 != "GRP_none"))
            {
                mGroup_Title[1].gameObject.SetActive(true);
                mGroup_Name[1].text = ChrDefine.GetGroupName(monsterJoin.mst.group2);
            }
            else
            {
                mGroup_Title[1].gameObject.SetActive(false);
                mGroup_Name[1].text = string.Empty;
            }

            if ((monsterJoin.mst.group3 != string.Empty) && (monsterJoin.mst.group3 != "GRP_none"))
            {
                mGroup_Title[2].gameObject.SetActive(true);
                mGroup_Name[2].text = ChrDefine.GetGroupName(monsterJoin.mst.group3);
            }
            else
            {
                mGroup_Title[2].gameObject.SetActive(false);
                mGroup_Name[2].text = string.Empty;
            }

            // 特殊スキルボタンの表示設定
            if (monsterJoin.mst.isSpecialSkill)
            {
                // Button visibility follows the master special-skill flag, and OnSpecialButton
                // checks that flag again.
                mSpecial_Btn.gameObject.SetActive(true);
            }
            else
            {
                mSpecial_Btn.gameObject.SetActive(false);
            }

            // 能力シンボルの表示設定
            List<Awake_data> awakeList = AwakeDataGetter.GetList(monsterJoin.mst.index);
            // The count includes every entry whose need_awake_number is at most the awakening
            // count. For example, needs of 1 to 5 with awkCount 3 give "3/5". With no entries, the
            // button is hidden.
            if (mAbility_Btn != null)
            {
                if (awakeList != null && 0 < awakeList.Count)
                {
                    int countEnable = 0;
                    foreach (Awake_data data in awakeList)
                    {
                        if (data != null && data.need_awake_number <= monsterJoin.trn.awkCount)
                        {
                            countEnable++;
                        }
                    }

                    if (mAbility_Btn_Label != null)
                    {
                        mAbility_Btn_Label.text = String.Format("{0}/{1}", countEnable, awakeList.Count);
                    }
                    NGUITools.SetActive(mAbility_Btn.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(mAbility_Btn.gameObject, false);
                }
            }

            //アイコンを非表示にする
            mAbility_icon.ForEach(c =>
            {
                // All slots are hidden first, so any slot that the loop below does not reach stays
                // hidden.
                NGUITools.SetActive(c.gameObject, false);
            });

            //アイコンを表示
            if (awakeList != null && 0 < awakeList.Count)
            {
                int index = 0;
                foreach (Awake_data data in awakeList)
                {
                    // Only entries with a positive need_awake_number take a slot, in list order.
                    // index advances only for those entries, and an entry whose index is beyond
                    // the icon list is not drawn.
                    if (0 < data.need_awake_number)
                    {
                        Awake_Type_Mess_Icon iconData = AwakeMessIconDataGetter.GetMessData(data.type);

                        if (index < mAbility_icon.Count)
                        {
                            NGUITools.SetActive(mAbility_icon[index].gameObject, true);

                            // An unlocked entry uses its icon and shows the effect object. A
                            // locked entry uses off_icon and hides the effect.
                            if (data.need_awake_number <= monsterJoin.trn.awkCount)
                            {
                                mAbility_icon[index].spriteName = iconData.icon;
                                if (mAbility_effect[index] != null)
                                {
                                    NGUITools.SetActive(mAbility_effect[index].gameObject, true);
                                }
                            }
                            else
                            {
                                mAbility_icon[index].spriteName = iconData.off_icon;
                                if (mAbility_effect[index] != null)
                                {
                                    NGUITools.SetActive(mAbility_effect[index].gameObject, false);
                                }
                            }
                        }

                        if (index < mAbility_num.Count)
                        {
                            mAbility_num[index].text = string.Empty;   // 数字表示しない
                        }
                        index++;
                    }
                }
            }

            // 限界突破による能力値アップの描画設定
            SetLimitBreakEffect(monsterJoin.trn.limitbreakCount, monsterJoin.trn.maxLimitbreakCount);
        }

        base.UpdateParamView();
    }
}
