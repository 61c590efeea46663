using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the team select screens before a battle: the usable decks paged by the arrow buttons,
/// the cards of the shown deck (leader, two members, the helper), the team's total values, and the
/// helper's equipment (names, skills, mask) that the derived screen opens windows for.
/// </summary>
public class QuestTeamSelectMenuRoot : UIControllBase
{
	protected List<DeckData> listDeck = new List<DeckData>();
	protected int mainDeckIndex;
	protected int nowDeckIndex;
	protected int current_deck;
	protected QuestCooper quest_cooper;

	protected QuestTeamSelectMenuCardBase leader;
	protected QuestTeamSelectMenuCardBase sub_01;
	protected QuestTeamSelectMenuCardBase sub_02;
	protected QuestTeamSelectMenuCardBase friend;

	protected Transform cardIcon;
	protected Vector3 iconPos_human = new Vector3(-60f, 0f, 0f);
	protected Vector3 iconPos_ghl = Vector3.zero;
	protected List<UILabel> teamtitle = new List<UILabel>();
	protected UIButton btn_main_Eq;
	protected UIButton btn_sub_Eq;
	protected UILabel s_quk_label;
	protected FriendMaskStatus friendMaskStatus;

	// the helper's equipment
	protected string Main_name;
	protected string Sub_name;
	protected bool IsWeapon_main;
	protected bool IsWeapon_sub;
	protected bool IsMask_main;
	protected bool IsMask_sub;
	protected int MainSkillLv_Eq;
	protected int SubSkillLv_Eq;
	protected string ActiveSkill_Eq;
	protected string PassiveSkill_Eq;
	protected int LimitSkillCount_main;
	protected int LimitSkillCount_sub;
	protected WeaponSetting maskSetting;

	UILabel page_num;
	UILabel team_name;
	UILabel total_hp;
	UILabel total_attack;
	UILabel total_cost;

	protected override void awakeControll()
	{
		page_num = getWidget<UILabel>("page_num");
		team_name = getWidget<UILabel>("team_name");
		total_hp = getWidget<UILabel>("total_hp");
		total_attack = getWidget<UILabel>("total_attack");
		total_cost = getWidget<UILabel>("total_cost");
		s_quk_label = getWidget<UILabel>("s_quk_label");
		btn_main_Eq = getWidgetContainer<UIButton>("btn_main_Eq");
		btn_sub_Eq = getWidgetContainer<UIButton>("btn_sub_Eq");
		cardIcon = findTransform("card_icon");
		friendMaskStatus = GetComponentInChildren<FriendMaskStatus>(true);
		UIButton left = getWidgetContainer<UIButton>("btn_arrow_left");
		if (left != null) { AddEventTrigger(left.gameObject, this, "OnArrowLeftButton", "onClick"); }
		UIButton right = getWidgetContainer<UIButton>("btn_arrow_right");
		if (right != null) { AddEventTrigger(right.gameObject, this, "OnArrowRightButton", "onClick"); }
	}

	/// <summary>The cards of a deck: member slots 0-2 from the user inventory ids; the helper's leader in the helper slot.</summary>
	protected void SetAllCard(int[] deckDataList, int[] deckEquipDataList, int[] deckSubEquipDataList)
	{
		QuestTeamSelectMenuCardBase[] cards = { leader, sub_01, sub_02 };
		for (int i = 0; i < cards.Length; i++)
		{
			if (cards[i] == null) { continue; }
			int id = deckDataList != null && i < deckDataList.Length ? deckDataList[i] : 0;
			cards[i].SetCardInfo(System.Linq.Enumerable.FirstOrDefault(MonsterManager.JoinOfHaving(), c => c.trn != null && c.trn.userInventoryId == id));
		}
		if (friend != null)
		{
			TrnMonster trn = quest_cooper != null ? quest_cooper.inventoryLeader : null;
			friend.SetCardInfo(trn == null ? null : new MonsterJoin() { trn = trn, mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(trn.mstId) });
		}
		UpdateTotalValue();
	}

	/// <summary>The mask status window of the helper's sub equipment.</summary>
	public void SetFriendMaskStatus(FriendMaskStatus status)
	{
		friendMaskStatus = status;
	}

	/// <summary>The deck page shown, "now/max".</summary>
	protected void SetPageNum(int now, int max)
	{
		if (page_num != null) { page_num.text = now + "/" + max; }
	}

	/// <summary>The name of the deck at that index of the player's decks.</summary>
	protected void SetTeamName(int index)
	{
		if (team_name != null) { team_name.text = listDeck.Find(d => d.deckId == index + 1).name; }
	}

	/// <summary>Sums hp, attack and cost of the shown cards.</summary>
	protected void UpdateTotalValue()
	{
		int hp = 0, attack = 0, cost = 0;
		foreach (QuestTeamSelectMenuCardBase card in new[] { leader, sub_01, sub_02, friend })
		{
			if (card == null || card.monsterJoin == null || card.monsterJoin.trn == null) { continue; }
			hp += card.monsterJoin.trn.hitPoint;
			attack += card.monsterJoin.trn.attack;
			if (card != friend && card.monsterJoin.mst != null) { cost += card.monsterJoin.mst.cost; }
		}
		if (total_hp != null) { total_hp.text = hp.ToString(); }
		if (total_attack != null) { total_attack.text = attack.ToString(); }
		if (total_cost != null) { total_cost.text = cost.ToString(); }
	}

	/// <summary>The previous deck (the last after the first).</summary>
	protected virtual void OnArrowLeftButton()
	{
		ShowDeck((nowDeckIndex + listDeck.Count - 1) % listDeck.Count);
	}

	/// <summary>The next deck (the first after the last).</summary>
	protected virtual void OnArrowRightButton()
	{
		ShowDeck((nowDeckIndex + 1) % listDeck.Count);
	}

	void ShowDeck(int index)
	{
		if (listDeck.Count == 0) { return; }
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		nowDeckIndex = index;
		SetAllCard(listDeck[index].deckDataList, listDeck[index].deckEquipDataList, listDeck[index].deckSubEquipDataList);
		SetPageNum(index + 1, listDeck.Count);
		SetTeamName(listDeck[index].deckId - 1);
		current_deck = listDeck[index].deckId;
	}

	/// <summary>The screen opens: its buttons take taps.</summary>
	protected void init_start()
	{
		ScreenMaskController.setActive(false, GetType().Name);
	}

	/// <summary>The screen closes: no taps until it is gone.</summary>
	protected void out_start()
	{
		ScreenMaskController.setActive(true, GetType().Name);
	}

	protected void out_finished()
	{
		ScreenMaskController.setActive(false, GetType().Name);
	}
}
