using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Monster list of team edit. OnceSelect: a tap puts the card in the slot being edited (a member of
/// the team changes places with it); the remove card empties the slot. MultiSelect: taps choose up to
/// three members in order, the decision button sets them as the team. A card that would bring the
/// team's cost over the profile's maxDeckCost can't be chosen (CardCostShort).
/// </summary>
public class MonsterHenseiList : TrnMonsterListBase
{
	public enum SelectMode
	{
		OnceSelect,
		MultiSelect,
	}

	private MonsterHensei henseiRoot;
	private MonsterHenseiListTopMenu listTopMenu;
	private MonsterHenseiListCostMenu costMenu;
	private SelectMode selectMode = SelectMode.OnceSelect;
	private GameObject removeCard;
	private MonsterJoin currentMj;
	/// <summary>The team as it stands in the list (three slots, null = empty).</summary>
	private MonsterJoin[] selectUnits = new MonsterJoin[Define._deck_unit_num];
	/// <summary>MultiSelect: the members chosen so far, in order.</summary>
	private List<MonsterJoin> multiSelect = new List<MonsterJoin>();

	public override void SetView(bool flag)
	{
		base.SetView(flag);
		if (flag && listTopMenu != null) {
			listTopMenu.SetOkBtnMethod(selectMode == SelectMode.MultiSelect ? gameObject : null, "OnDecisionButton");
		}
	}

	public void SetReceiver(MonsterHensei root, MonsterHenseiListTopMenu topMenu)
	{
		henseiRoot = root;
		listTopMenu = topMenu;
	}

	public void SetCostMenu(MonsterHenseiListCostMenu menu)
	{
		costMenu = menu;
	}

	/// <summary>The card that empties the slot being edited (shown in OnceSelect while the slot holds a card).</summary>
	public void SetRemoveCard(GameObject go)
	{
		removeCard = go;
		go.name = "remove_card";
		SetParent(go, gameObject);
		AddEventTrigger(go, this, "OnRemoveCard");
	}

	public void SetSelectMode(SelectMode mode)
	{
		selectMode = mode;
		multiSelect.Clear();
	}

	public void SetSelectCard(MonsterJoin[] mjs)
	{
		selectUnits = new MonsterJoin[Define._deck_unit_num];
		for (int i = 0; mjs != null && i < mjs.Length && i < selectUnits.Length; i++) {
			selectUnits[i] = mjs[i];
		}
	}

	public void SetCurrentMj(MonsterJoin mj)
	{
		currentMj = mj;
		if (removeCard != null) {
			NGUITools.SetActive(removeCard, selectMode == SelectMode.OnceSelect && mj != null);
		}
		UpdateList();
		UpdateCost();
	}

	static int Cost(MonsterJoin mj)
	{
		return mj == null ? 0 : UtilityGame.CalcCost(int.Parse(mj.mst.index), mj.mst.cost, mj.trn.awakeCount);
	}

	static bool Same(MonsterJoin a, MonsterJoin b)
	{
		return a != null && b != null && a.trn != null && b.trn != null && a.trn.userInventoryId == b.trn.userInventoryId;
	}

	/// <summary>The team's cost if mj were chosen now.</summary>
	public int CostWith(MonsterJoin mj)
	{
		if (selectMode == SelectMode.MultiSelect) {
			return multiSelect.Sum(c => Cost(c)) + (multiSelect.Any(c => Same(c, mj)) ? 0 : Cost(mj));
		}
		int total = selectUnits.Sum(c => Cost(c));
		// A member of the team only changes places with the card being edited.
		if (selectUnits.Any(c => Same(c, mj))) {
			return total;
		}
		return total - Cost(currentMj) + Cost(mj);
	}

	private bool IsCostOver(MonsterJoin mj)
	{
		return ParameterUserProfile.OwnerProfile.maxDeckCost < CostWith(mj);
	}

	private void UpdateCost()
	{
		if (costMenu == null) return;
		int cost = selectMode == SelectMode.MultiSelect ? multiSelect.Sum(c => Cost(c)) : selectUnits.Sum(c => Cost(c));
		costMenu.SetCostNum(cost, ParameterUserProfile.OwnerProfile.maxDeckCost);
	}

	void OnRemoveCard()
	{
		if (henseiRoot != null && currentMj != null) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			henseiRoot.SetSelectUnit((MonsterJoin)null);
		}
	}

	void OnDecisionButton()
	{
		if (henseiRoot == null || selectMode != SelectMode.MultiSelect || multiSelect.Count == 0) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		MonsterJoin[] mjs = new MonsterJoin[Define._deck_unit_num];
		for (int i = 0; i < multiSelect.Count && i < mjs.Length; i++) {
			mjs[i] = multiSelect[i];
		}
		henseiRoot.SetSelectUnit(mjs);
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		MonsterJoin mj = ucc.monsterJoin;
		if (henseiRoot == null || mj == null || mj.trn == null) return;
		if (selectMode == SelectMode.MultiSelect) {
			MonsterJoin chosen = multiSelect.Find(c => Same(c, mj));
			if (chosen != null) {
				SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
				multiSelect.Remove(chosen);
			} else if (multiSelect.Count < Define._deck_unit_num && !IsCostOver(mj)) {
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
				multiSelect.Add(mj);
			} else {
				SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			}
			UpdateList();
			UpdateCost();
			return;
		}
		if (Same(mj, currentMj)) return;
		if (IsCostOver(mj)) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		henseiRoot.SetSelectUnit(mj);
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		if (henseiRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.trn != null) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			henseiRoot.SelectUnitDetail(ucc.monsterJoin, true);
		}
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);
		UICardControll ucc = cardBase.uiCardControll;
		MonsterJoin mj = cardBase.monsterJoin;
		if (ucc == null || mj == null || mj.trn == null) return;
		int order = multiSelect.FindIndex(c => Same(c, mj));
		bool selected = selectMode == SelectMode.MultiSelect ? order >= 0 : Same(mj, currentMj);
		bool costOver = !selected && IsCostOver(mj);
		ucc.LabelParam = UICardControll.LabelParamEnum.Cost;
		ucc.Use = selectUnits.Any(c => Same(c, mj));
		ucc.CardState = UICardControll.CardViewState.CardDefault;
		ucc.CardState = costOver ? UICardControll.CardViewState.CardCostShort : UICardControll.CardViewState.GrayMaskOff;
		ucc.SetButtonEnable(!costOver);
		if (ucc.selectMark != null) {
			ucc.selectMark.SetView(selected);
			if (order >= 0) ucc.selectMark.SetValue((order + 1).ToString());
		}
	}

	protected override void AddSelectMark(UICardControll ucc)
	{
		ucc.CreateSelectMark<MonsterHenseiSelectCard>(prefabSelectCard);
	}
}
