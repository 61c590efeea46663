/*
 * Drives the PVP team selection screen on top of the shared team-select base. SetCooperData stores
 * the coupon and loads the player's decks starting at the main deck, laying out the cards, the
 * friend slot's equipment buttons and the team title. awakeControll attaches PvpTeamSelectCard
 * components to the four slot objects so taps reach OnUnitDetail, and binds the start and friend
 * equipment buttons by method name. The start button checks team and equipment cost limits before
 * asking the PvpQuestRoot set through SetReceiver to start the battle with the current deck. The
 * equipment buttons open a sibling skill window or the mask status panel.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;


/// <summary>
/// PVP編成画面クラス.
/// </summary>
public class PvpTeamSelect : QuestTeamSelectMenuRoot
{
    /// <summary>クエストルート</summary>
    private PvpQuestRoot pvpQuestRoot;

    /// <summary>戦闘開始ボタン</summary>
    private UIButton btn_start;

    #region パブリック関数.

    /// <summary>
    /// クエストルート設定.
    /// </summary>
    /// <param name="root">クエストルートオブジェクト</param>
    public void SetReceiver(PvpQuestRoot root)
    {
        // Receiver for battle start, friend equipment and unit detail requests; the start and
        // detail handlers skip their requests until it is set.
        pvpQuestRoot = root;
    }

    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);
    }
    
    #endregion

    #region プライベート関数.

    /// <summary>
    /// クエストクーポンデータの設定.
    /// </summary>
    /// <param name="cooper">クエストクーポンデータ</param>
    public void SetCooperData(QuestCooper cooper)
    {
        // Stores the coupon, then rebuilds the whole deck display from the current deck list.
        quest_cooper = cooper;

        SetDeckData();
    }
    
    /// <summary>
    /// デッキデータ設定処理.
    /// </summary>
    private void SetDeckData()
    {
        UserProfile profile = ParameterUserProfile.OwnerProfile;

        List<DeckData> decklist = UtilityGame.GetUseDeckList();
        // The list is cleared and refilled each time, so repeated calls do not pile up decks; an
        // empty list logs an error and leaves the card display untouched.
        listDeck.Clear();
        listDeck.AddRange(decklist);
        if (listDeck.Count <= 0) { Debug.LogError("listDeck.Count == 0"); return; }

        // Starts on the deck whose id matches the profile's main deck; nowDeckIndex is the index
        // the start button later reads.
        mainDeckIndex = listDeck.FindIndex((DeckData obj) => obj.deckId == profile.mainDeckId);
        nowDeckIndex = mainDeckIndex;

        SetAllCard(listDeck[nowDeckIndex].deckDataList, listDeck[nowDeckIndex].deckEquipDataList, listDeck[nowDeckIndex].deckSubEquipDataList);

        // Friend slot layout: a friend with chara_race 2 shows both equipment buttons with the
        // SubQukBtn label, any other friend shows only the sub button with the SubMaskBtn label,
        // and an empty friend slot hides both and moves the icon to iconPos_ghl.
        if (cardIcon != null)
        {
            if (this.friend != null && this.friend.monsterJoin != null)
            {
                cardIcon.localPosition = iconPos_human;

                if (this.friend.monsterJoin.mst.chara_race == 2)
                {
                    this.btn_main_Eq.gameObject.SetActive(true);
                    this.btn_sub_Eq.gameObject.SetActive(true);

                    var subquk_label = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "TeamSelectMenu.SubQukBtn");

                    this.s_quk_label.text = subquk_label;

                    SetButtonEnagle(this.btn_main_Eq.gameObject, IsWeapon_main);
                    SetButtonEnagle(this.btn_sub_Eq.gameObject, IsWeapon_sub);
                }
                else
                {
                    this.btn_main_Eq.gameObject.SetActive(false);
                    this.btn_sub_Eq.gameObject.SetActive(true);

                    var subquk_label = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "TeamSelectMenu.SubMaskBtn");

                    this.s_quk_label.text = subquk_label;

                    SetButtonEnagle(this.btn_sub_Eq.gameObject, IsWeapon_sub);
                }
            }
            else
            {
                cardIcon.localPosition = iconPos_ghl;
                this.btn_main_Eq.gameObject.SetActive(false);
                this.btn_sub_Eq.gameObject.SetActive(false);
            }
        }

        // The page number is 1-based: index 0 of 3 decks passes page 1 of 3.
        SetPageNum(nowDeckIndex + 1, listDeck.Count);
        // The team name index is deckId minus 1, so deck id 1 maps to name 0.
        SetTeamName(listDeck[nowDeckIndex].deckId - 1);

        this.current_deck = listDeck[nowDeckIndex].deckId;

        // Only the title whose 1-based position equals current_deck stays active; for deck id 2,
        // teamtitle[1] is shown and every other entry is hidden.
        for (int i = 0; i < this.teamtitle.Count; i++)
        {

            if ((i + 1) == this.current_deck)
            {
                NGUITools.SetActive(this.teamtitle[i].gameObject, true);
            }
            else
            {
                NGUITools.SetActive(this.teamtitle[i].gameObject, false);
            }
        }
    }
    
    #region Command

    /// <summary>
    /// 開始ボタン.
    /// </summary>
    private void OnStratButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

        List<DeckData> decklist = JsonData_GetDeckDataAll.GetAll().Values.ToList();
        // The cost checks use the deck at nowDeckIndex, the same deck whose id is passed to
        // ReqBattleStart.
        DeckData changedDeck = this.listDeck[nowDeckIndex];

        bool is_team_over = UtilityGame.CheckDeckTeamCostOver(changedDeck);
        bool is_eq_over = UtilityGame.CheckDeckEquipCostOver(changedDeck);

        // Team cost is checked first, so when both limits are exceeded only the team cost dialog
        // appears; either dialog stops the start.
        if (is_team_over)
        {
            DialogController.openCommonDialog("CommonDialog.TeamCostOver", delegate (){ return; });
            return;
        }
        else if (is_eq_over)
        {
            DialogController.openCommonDialog("CommonDialog.EquipCostOver", delegate (){ return; });
            return;
        }

        if (pvpQuestRoot != null)
        {
            // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 and
            // each voice plays about half the time; no voice plays without a receiver.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                SystemBase<AudioManager2>.Instance.ReqVoice("Voice_BattleStart_01", null);
            }
            else
            {
                SystemBase<AudioManager2>.Instance.ReqVoice("Voice_BattleStart_02", null);
            }

            pvpQuestRoot.ReqBattleStart(listDeck[nowDeckIndex].deckId);
        }
    }

    /// <summary>
    /// Requests friend equipment data, then fills the sibling named UI_layout_quk_detail(Clone)
    /// under this object's parent with the main equipment's active skill; nothing opens if that
    /// object or its SkillWindow_Eq_Pvp component is missing.
    /// </summary>
    private void FriendMain_Eq()
    {
        pvpQuestRoot.ReqFrienfEq();

        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

        Transform trn = this.gameObject.transform.parent.FindChild("UI_layout_quk_detail(Clone)");
        if (trn != null)
        {
            SkillWindow_Eq_Pvp skillact = trn.GetComponent<SkillWindow_Eq_Pvp>();

            if (skillact != null)
            {
                skillact.setSkillParam(SkillWindow_Eq_Pvp.eSkillType.ACTIVE, this.Main_name, this.MainSkillLv_Eq, this.ActiveSkill_Eq,this.LimitSkillCount_main);

                skillact.setActive();
            }
        }
    }

    /// <summary>
    /// 導入装備ボタン押下
    /// </summary>
    private void FriendSub_Eq()
    {
        // A mask in the sub slot shows the mask status panel instead of the skill window, and only
        // when maskSetting is set.
        if (IsMask_sub)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

            if (this.maskSetting != null)
            {
                friendMaskStatus.SetParam(this.maskSetting);
                friendMaskStatus.SetView(true);
            }
        }
        else
        {
            // Non-mask path: the same lookup as FriendMain_Eq, but filled with the sub equipment's
            // passive skill.
            pvpQuestRoot.ReqFrienfEq();

            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            Transform trn = null;
            trn = this.gameObject.transform.parent.FindChild("UI_layout_quk_detail(Clone)");
            if (trn != null)
            {
                SkillWindow_Eq_Pvp skillpas = trn.GetComponent<SkillWindow_Eq_Pvp>();

                if (skillpas != null)
                {
                    skillpas.setSkillParam(SkillWindow_Eq_Pvp.eSkillType.PASSIVE, this.Sub_name, this.SubSkillLv_Eq, this.PassiveSkill_Eq,this.LimitSkillCount_sub);

                    skillpas.setActive();
                }
            }
        }
    }

    /// <summary>
    /// ユニット統率画面遷移.
    /// </summary>
    /// <param name="ucc">カードイベントハンドラ</param>
    private void OnUnitDetail(UICardControll ucc)
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

        if (pvpQuestRoot != null)
        {
            if (this.Main_name != null)
            {
                Debug.Log("Name:" + this.Main_name);
            }

            if (this.Sub_name != null)
            {
                Debug.Log("SubName" + this.Sub_name);
            }
            // Only the monster part of the tapped card is passed on; the two name logs above do
            // not affect the result.
            pvpQuestRoot.SelectUnitDetail(ucc.monsterJoin);
        }
    }
    #endregion

    #endregion

    #region オーバーライド関数.

    /// <summary>
    /// awake.
    /// </summary>
    protected override void awakeControll()
    {
        // UIPanel is added before the base setup runs.
        gameObject.AddComponent<UIPanel>();

        base.awakeControll();
        

        //ui object
        btn_start = getWidgetContainer<UIButton>("btn_start");
        if (btn_start != null)
        {
            AddEventTrigger(btn_start.gameObject, this, "OnStratButton", "onClick");
        }

        //アニメーションで使用している画像をNGUIオブジェクトに後付けで追加
        Transform obj = null;
        //leader
        obj = findObject<Transform>("team_info/leader");
        if (obj != null)
        {
            // Each slot gets a card component at runtime, and every one routes taps and long
            // presses to OnUnitDetail; a missing slot object is skipped.
            PvpTeamSelectCard card = obj.gameObject.AddComponent<PvpTeamSelectCard>();
            this.leader = card;
            if (card != null)
            {
                card.SetCardDetailAction(OnUnitDetail);
            }
        }

        //sub_01
        obj = findObject<Transform>("team_info/member1");
        if (obj != null)
        {
            PvpTeamSelectCard card = obj.gameObject.AddComponent<PvpTeamSelectCard>();
            this.sub_01 = card;
            if (card != null)
            {
                card.SetCardDetailAction(OnUnitDetail);
            }
        }

        //sub_02
        obj = findObject<Transform>("team_info/member2");
        if (obj != null)
        {
            PvpTeamSelectCard card = obj.gameObject.AddComponent<PvpTeamSelectCard>();
            this.sub_02 = card;
            if (card != null)
            {
                card.SetCardDetailAction(OnUnitDetail);
            }
        }

        //friend
        obj = findObject<Transform>("team_info/friend");
        if (obj != null)
        {
            PvpTeamSelectCard card = obj.gameObject.AddComponent<PvpTeamSelectCard>();
            this.friend = card;
            if (card != null)
            {
                card.SetCardDetailAction(OnUnitDetail);
            }
        }
        // The bp object is set active when it exists.
        obj = findTransform("bp");
        if (obj != null)
        {
            NGUITools.SetActive(obj.gameObject, true);
        }

        // The equipment buttons are bound only if they exist, and by method name string, so
        // FriendMain_Eq and FriendSub_Eq have to keep these names.
        if (this.btn_main_Eq != null)
        {
            AddEventTrigger(this.btn_main_Eq.gameObject, this, "FriendMain_Eq", "onClick");
        }

        if (this.btn_sub_Eq != null)
        {
            AddEventTrigger(this.btn_sub_Eq.gameObject, this, "FriendSub_Eq", "onClick");
        }
    }

    /// <summary>
    /// 左矢印ボタン.
    /// </summary>
    protected override void OnArrowLeftButton()
    {
        base.OnArrowLeftButton();
        // After the base switches deck, the totals are recomputed for the newly shown deck.
        UpdateTotalValue();
    }


    /// <summary>
    /// 右矢印ボタン.
    /// </summary>
    protected override void OnArrowRightButton()
    {
        base.OnArrowRightButton();
        UpdateTotalValue();
    }
    #endregion
}
