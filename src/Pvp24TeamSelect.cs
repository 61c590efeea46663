/*
 * Runs a team select screen on top of the quest team select menu. SetCooperData stores the chosen
 * helper and loads the owner's use decks, opening on the main deck and showing the friend slot
 * objects only when a helper is set. The arrow buttons page through the decks. The start button
 * checks team cost and then equip cost, and only when both pass does it play a start voice and
 * send the current deck id to the root set by SetReceiver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// Team select screen for the special battle; it reuses the quest team select layout, shows the
/// chosen helper in the friend slot and starts the battle through Pvp24Root.
/// </summary>
public class Pvp24TeamSelect : QuestTeamSelectMenuRoot
{
	private Pvp24Root pvp24Root = null;

	private UIButton btn_start = null;

	private GameObject friendObj;
	private GameObject friendSkillObj;
	private GameObject friendBgObj;

	public void SetReceiver(Pvp24Root root)
	{
		this.pvp24Root = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(base.gameObject, flag);
	}

	/// <summary>
	/// The cooper fills the friend slot; the deck shown always comes from the player's own deck list.
	/// </summary>
	public void SetCooperData(QuestCooper cooper)
	{
		// Stored before SetDeckData runs, because that method reads quest_cooper to decide whether
		// the friend objects are shown.
		this.quest_cooper = cooper;
		this.SetDeckData();
	}

	private void SetDeckData()
	{
		UserProfile ownerProfile = ParameterUserProfile.OwnerProfile;
		List<DeckData> useDeckList = UtilityGame.GetUseDeckList();
		this.listDeck.Clear();
		this.listDeck.AddRange(useDeckList);
		if (this.listDeck.Count == 0){
			Debug.LogError("listDeck.Count == 0");
			return;
		}

		// The owner's main deck must be in the use list, because its position becomes the starting
		// page and is used directly as an index below.
		this.mainDeckIndex = this.listDeck.FindIndex((DeckData obj) => obj.deckId == ownerProfile.mainDeckId);
		this.nowDeckIndex = this.mainDeckIndex;
		this.SetAllCard(this.listDeck[this.nowDeckIndex].deckDataList, this.listDeck[this.nowDeckIndex].deckEquipDataList, this.listDeck[this.nowDeckIndex].deckSubEquipDataList);
		// Pages are one based, so the main deck at index 0 of 5 decks passes 1 and 5.
		this.SetPageNum(this.nowDeckIndex + 1, this.listDeck.Count);
		// Deck ids count from 1, so deck id 3 selects team name 2, and the loop below activates
		// only teamtitle[2].
		this.SetTeamName(this.listDeck[this.nowDeckIndex].deckId - 1);
		this.current_deck = this.listDeck[this.nowDeckIndex].deckId;
		for (int i = 0; i < this.teamtitle.Count; i++){
			if (i + 1 == this.current_deck){
				NGUITools.SetActive(this.teamtitle[i].gameObject, true);
			}else{
				NGUITools.SetActive(this.teamtitle[i].gameObject, false);
			}
		}

		// The friend objects are looked up again on each call, and a field keeps its earlier value
		// when its path is not found.
		Transform transform = this.findObject<Transform>("team_info/friend");
		if (transform != null){
			this.friendObj = transform.gameObject;
		}

		transform = this.findObject<Transform>("friend_skill");
		if (transform != null){
			this.friendSkillObj = transform.gameObject;
		}

		transform = this.findObject<Transform>("team_info/bg_friend");
		if (transform != null){
			this.friendBgObj = transform.gameObject;
		}

		// The friend slot, friend skill and friend background show the chosen helper, who goes into
		// the battle, and are hidden without one; each object is optional in the layout.
		if (this.friendObj != null){
			NGUITools.SetActive(this.friendObj, this.quest_cooper != null);
		}
		if (this.friendSkillObj != null){
			NGUITools.SetActive(this.friendSkillObj, this.quest_cooper != null);
		}
		if (this.friendBgObj != null){
			NGUITools.SetActive(this.friendBgObj, this.quest_cooper != null);
		}
	}

	private void OnStratButton()
	{
		AudioManager2.Instance.ReqSE("se_Accept", null);
		List<DeckData> ValueList = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll().Values.ToList<DeckData>();
		DeckData deckData = this.listDeck[this.nowDeckIndex];
		// Team cost is checked before equip cost. Either failure shows its dialog and returns, so
		// the battle request is never sent for an over-cost deck.
		if (UtilityGame.CheckDeckTeamCostOver(deckData)){
			DialogController.openCommonDialog("CommonDialog.TeamCostOver", delegate{});
			return;
		}
		if (UtilityGame.CheckDeckEquipCostOver(deckData)){
			DialogController.openCommonDialog("CommonDialog.EquipCostOver", delegate{});
			return;
		}

		if (this.pvp24Root != null){
			// Random.Range with int bounds excludes the maximum, so it returns 0 or 1 and each
			// start voice plays about half the time.
			if (UnityEngine.Random.Range(0, 2) == 0){
				AudioManager2.Instance.ReqVoice("Voice_BattleStart_01", null, null);
			}else{
				AudioManager2.Instance.ReqVoice("Voice_BattleStart_02", null, null);
			}
			this.pvp24Root.ReqBattleStart(this.listDeck[this.nowDeckIndex].deckId);
		}
	}

	private void OnUnitDetail(UICardControll ucc)
	{
		AudioManager2.Instance.ReqSE("se_Accept", null);
		if (this.pvp24Root != null){
			this.pvp24Root.SelectUnitDetail(ucc.monsterJoin);
		}
	}

	protected override void awakeControll()
	{
		// The UIPanel is added before base.awakeControll runs, so it already exists during the
		// base setup.
		base.gameObject.AddComponent<UIPanel>();
		base.awakeControll();
		this.btn_start = this.getWidgetContainer<UIButton>("btn_start");
		if (this.btn_start != null){
			base.AddEventTrigger(this.btn_start.gameObject, this, "OnStratButton", "onClick");
		}
		Transform transform = this.findObject<Transform>("team_info/leader");
		if (transform != null){
			// The leader, two member slots and friend slot each get a PvpTeamSelectCard stored in
			// the base card fields, so the base display fills them and their detail action routes
			// taps to OnUnitDetail.
			PvpTeamSelectCard pvpTeamSelectCard = transform.gameObject.AddComponent<PvpTeamSelectCard>();
			this.leader = pvpTeamSelectCard;
			if (pvpTeamSelectCard != null){
				pvpTeamSelectCard.SetCardDetailAction(new Action<UICardControll>(this.OnUnitDetail));
			}
		}
		transform = this.findObject<Transform>("team_info/member1");
		if (transform != null){
			PvpTeamSelectCard pvpTeamSelectCard = transform.gameObject.AddComponent<PvpTeamSelectCard>();
			this.sub_01 = pvpTeamSelectCard;
			if (pvpTeamSelectCard != null){
				pvpTeamSelectCard.SetCardDetailAction(new Action<UICardControll>(this.OnUnitDetail));
			}
		}
		transform = this.findObject<Transform>("team_info/member2");
		if (transform != null){
			PvpTeamSelectCard pvpTeamSelectCard = transform.gameObject.AddComponent<PvpTeamSelectCard>();
			this.sub_02 = pvpTeamSelectCard;
			if (pvpTeamSelectCard != null){
				pvpTeamSelectCard.SetCardDetailAction(new Action<UICardControll>(this.OnUnitDetail));
			}
		}
		transform = this.findObject<Transform>("team_info/friend");
		if (transform != null){
			PvpTeamSelectCard pvpTeamSelectCard = transform.gameObject.AddComponent<PvpTeamSelectCard>();
			this.friend = pvpTeamSelectCard;
			if (pvpTeamSelectCard != null){
				pvpTeamSelectCard.SetCardDetailAction(new Action<UICardControll>(this.OnUnitDetail));
			}
		}
		// The bp and 24_battle_text objects are forced on for this screen.
		transform = base.findTransform("bp");
		if (transform != null){
			NGUITools.SetActive(transform.gameObject, true);
		}
		transform = base.findTransform("24_battle_text");
		if (transform != null){
			NGUITools.SetActive(transform.gameObject, true);
		}
	}

	protected override void OnArrowLeftButton()
	{
		// The base moves to the neighbouring deck first, and UpdateTotalValue then recomputes
		// totals for the deck now shown.
		base.OnArrowLeftButton();
		this.UpdateTotalValue();
	}

	protected override void OnArrowRightButton()
	{
		base.OnArrowRightButton();
		this.UpdateTotalValue();
	}
}
