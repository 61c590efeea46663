/*
 * Drives the quest team selection screen on top of the shared team-select base. SetCooperData
 * stores the coupon and loads the player's decks starting at the main deck, laying out the cards,
 * the friend slot's equipment buttons and the team title. awakeControll attaches
 * QuestTeamSelectCard components to the four slots so taps reach OnUnitDetail, and binds the start
 * and friend equipment buttons by method name. The start button checks cost limits and then asks
 * the QuestRoot from SetReceiver to start the battle, while the animation hooks forward to the
 * base class.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CommonLogic;
using UnityEngine;

/// <summary>
/// 編成画面UIクラス.
/// </summary>
public class QuestTeamSelect : QuestTeamSelectMenuRoot
{
    /// <summary>クエストルート</summary>
    private QuestRoot questRoot;

    /// <summary>戦闘開始ボタン</summary>
    private UIButton btn_start;

    #region パブリック関数.
    /// <summary>
    /// クエストルート設定.
    /// </summary>
    /// <param name="root">クエストルートオブジェクト</param>
    public void SetReceiver(QuestRoot root)
    {
        // Receiver for battle start, friend equipment and unit detail requests; handlers that need
        // it return early or skip their request while it is null.
        questRoot = root;
    }
    #endregion

    #region CalledFromAnim
    /// <summary>
    /// アニメーション開始時に呼ばれます. 画面表示時の処理を行います.
    /// </summary>
    public void in_start()
    {
        // Animation event hook; it only forwards to the base init_start.
        base.init_start();
    }

    /// <summary>
    /// 閉じるアニメーション開始時に呼ばれます. 戻るボタンやクーポンのフリーズ処理を行います.
    /// </summary>
    public void out_start()
    {
        // Animation event hook that forwards to the base out_start.
        base.out_start();
    }

    /// <summary>
    /// 閉じるアニメーション終了時に呼ばれます. ボタンを再度有効にする処理を行います.
    /// </summary>
    public void out_end()
    {
        // Animation event hook that forwards to the base out_finished.
        base.out_finished();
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
        // Cleared and refilled on each call, so decks never pile up; an empty list logs an error
        // and leaves the display unchanged.
        listDeck.Clear();
        listDeck.AddRange(decklist);
        if (listDeck.Count <= 0) { Debug.LogError("listDeck.Count == 0"); return; }

        // Starts on the deck whose id matches the profile's main deck; nowDeckIndex is the index
        // the start button reads.
        mainDeckIndex = listDeck.FindIndex((DeckData obj) => obj.deckId == profile.mainDeckId);
        nowDeckIndex = mainDeckIndex;

        SetAllCard(listDeck[nowDeckIndex].deckDataList, listDeck[nowDeckIndex].deckEquipDataList, listDeck[nowDeckIndex].deckSubEquipDataList);
        
        // A friend with chara_race 2 shows both equipment buttons with the SubQukBtn label, any
        // other friend shows only the sub button with the SubMaskBtn label, and an empty friend
        // slot hides both and uses iconPos_ghl.
        if (cardIcon != null)
        {
            if (this.friend != null && this.friend.monsterJoin != null)
            {
                cardIcon.localPosition = iconPos_human;

                if(this.friend.monsterJoin.mst.chara_race == 2)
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

        // Page is 1-based: index 0 of 3 decks passes page 1 of 3.
        SetPageNum(nowDeckIndex + 1, listDeck.Count);

        // Only the team name lookup is guarded; an exception from it is logged and the title loop
        // below still runs.
        try
        {
            SetTeamName(listDeck[nowDeckIndex].deckId - 1);
        }
        catch (Exception e)
        {
            Debug.LogErrorFormat("編成データ異常:e.Message={0}", e.Message);
        }

        current_deck = listDeck[nowDeckIndex].deckId;

        // Only the title at position current_deck minus 1 stays active; deck id 3 leaves
        // teamtitle[2] on and hides every other entry.
        for (int i = 0; i < this.teamtitle.Count;i++ )
        {
            if ((i+1) == current_deck)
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
        DeckData changedDeck = this.listDeck[nowDeckIndex];

        // Both checks run on the deck at nowDeckIndex, the one later sent to ReqBattleStart.
        bool is_team_over = UtilityGame.CheckDeckTeamCostOver(changedDeck);
        bool is_eq_over = UtilityGame.CheckDeckEquipCostOver(changedDeck);

        // Team cost wins when both limits are exceeded; either dialog stops the start.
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

        // 効果音
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            SystemBase<AudioManager2>.Instance.ReqVoice("Voice_BattleStart_01", null);
        }
        else
        {
            SystemBase<AudioManager2>.Instance.ReqVoice("Voice_BattleStart_02", null);
        }

        // Unlike the voice above, the start request needs a receiver: without one the voice still
        // plays but no battle start is requested.
        if (questRoot != null)
        {
            questRoot.ReqBattleStart(listDeck[nowDeckIndex].deckId);
        }
    }

    /// <summary>
    /// 依頼装備ボタン押下
    /// </summary>
    private void FriendMain_Eq()
    {
        // Packs four flags into decimal digits: Main_name adds 1, Sub_name adds 10, IsMask_main
        // adds 100 and IsMask_sub adds 1000. A main name alone gives 1, and a sub name with a sub
        // mask gives 1010.
        int nm = 0;
        
        if (this.Main_name != null)
        {
            nm = 1;
        }

        if (this.Sub_name != null)
        {
            nm += 10;
        }
        
        if(this.IsMask_main)
        {
            nm += 100;
        }

        if (this.IsMask_sub)
        {
            nm += 1000;
        }

        // Without a receiver the method returns before any sound or window.
        if (this.questRoot != null)
        {
            questRoot.ReqFrienfEq();
        }
        else
        {
            return;
        }

        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

        // Only the exact codes 1, 100, 10, 1000 and 1010 are handled; any other combination, such
        // as 11 for both names, opens no window after the sound.
        if (nm == 1)
        {
            Debug.Log("Equip Main");
            Transform trn = null;
            trn = this.gameObject.transform.parent.FindChild("UI_layout_quk_detail(Clone)");
            if (trn != null)
            {
                SkillWindow_Eq skillact = trn.GetComponent<SkillWindow_Eq>();
                if (skillact != null)
                {
                    skillact.setSkillParam(SkillWindow_Eq.eSkillType.ACTIVE, this.Main_name, this.MainSkillLv_Eq, this.ActiveSkill_Eq,this.LimitSkillCount_main);
                    skillact.setActive();
                }
            }
        }
        else if(nm == 100 )
        {
            // A main mask alone opens nothing, though the sound has already played.
            return;
        }
        else if (nm == 10 || nm == 1000)
        {
            // A sub name alone, or a sub mask alone, shows the sub equipment's passive skill.
            Debug.Log("Equip Sub");
            Transform trn = null;
            trn = this.gameObject.transform.parent.FindChild("UI_layout_quk_detail(Clone)");
            if (trn != null)
            {
                SkillWindow_Eq skillact = trn.GetComponent<SkillWindow_Eq>();
                if (skillact != null)
                {
                    skillact.setSkillParam(SkillWindow_Eq.eSkillType.PASSIVE, this.Sub_name, this.SubSkillLv_Eq, this.PassiveSkill_Eq,this.LimitSkillCount_sub);
                    skillact.setActive();
                }
            }
        }
        else if(nm == 1010)
        {
            // A sub name with a sub mask shows the same passive window as the sub-only cases.
            Debug.Log("Equip Both");
            Transform trn = null;
            trn = this.gameObject.transform.parent.FindChild("UI_layout_quk_detail(Clone)");
            if (trn != null)
            {
                SkillWindow_Eq skillact = trn.GetComponent<SkillWindow_Eq>();
                if (skillact != null)
                {
                    skillact.setSkillParam(SkillWindow_Eq.eSkillType.PASSIVE, this.Sub_name, this.SubSkillLv_Eq, this.PassiveSkill_Eq,this.LimitSkillCount_sub);
                    skillact.setActive();
                }
            }
        }
    }

    /// <summary>
    /// 導入装備ボタン押下
    /// </summary>
    private void FriendSub_Eq()
    {
        // A mask in the sub slot shows the mask status panel instead, and only when maskSetting is
        // set.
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
            // Non-mask path: returns silently without a receiver, otherwise fills the sibling
            // skill window with the sub equipment's passive skill.
            if (this.questRoot != null)
            {
                questRoot.ReqFrienfEq();
            }
            else
            {
                return;
            }

            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

            Transform trn = null;
            trn = this.gameObject.transform.parent.FindChild("UI_layout_quk_detail(Clone)");
            if (trn != null)
            {
                SkillWindow_Eq skillpas = trn.GetComponent<SkillWindow_Eq>();
                if (skillpas != null)
                {
                    skillpas.setSkillParam(SkillWindow_Eq.eSkillType.PASSIVE, this.Sub_name, this.SubSkillLv_Eq, this.PassiveSkill_Eq,this.LimitSkillCount_sub);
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

        if (questRoot != null)
        {
            if (this.Main_name != null)
            {
                Debug.Log("Name:" + this.Main_name);
            }

            if (this.Sub_name != null)
            {
                Debug.Log("SubName" + this.Sub_name);
            }
            // Only the monster part of the tapped card is passed on; the name logs above do not
            // change the result.
            questRoot.SelectUnitDetail(ucc.monsterJoin);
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
            // Each slot gets a card component at runtime that routes taps and long presses to
            // OnUnitDetail; a missing slot object is skipped.
            QuestTeamSelectCard card = obj.gameObject.AddComponent<QuestTeamSelectCard>();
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
            QuestTeamSelectCard card = obj.gameObject.AddComponent<QuestTeamSelectCard>();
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
            QuestTeamSelectCard card = obj.gameObject.AddComponent<QuestTeamSelectCard>();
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
            QuestTeamSelectCard card = obj.gameObject.AddComponent<QuestTeamSelectCard>();
            this.friend = card;
            if (card != null)
            {
                card.SetCardDetailAction(OnUnitDetail);
            }
        }
        obj = findTransform("bp");
        if (obj != null)
        {
            NGUITools.SetActive(obj.gameObject, true);
        }

        // Bound only if the buttons exist, and by method name string, so FriendMain_Eq and
        // FriendSub_Eq have to keep these names.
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
