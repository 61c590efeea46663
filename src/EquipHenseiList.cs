using System.Linq;
using UnityEngine;

/// <summary>
/// Equipment list of team edit: a tap equips the card being edited in the slot chosen (main or sub);
/// the remove card takes the slot's equipment off. Equipment that would bring the character's
/// equipment cost over its equip point (UtilityGame.CalcEquipCostLimit) can't be chosen.
/// </summary>
public class EquipHenseiList : TrnEquipListBase
{
	public enum SelectMode
	{
		Main,
		Sub,
	}

	private MonsterHensei henseiRoot;
	private MonsterHenseiListTopMenu listTopMenu;
	private SelectMode selectMode = SelectMode.Main;
	private EquipJoin[] selectEquips = new EquipJoin[0];

	public void SetReceiver(MonsterHensei root, MonsterHenseiListTopMenu topMenu)
	{
		henseiRoot = root;
		listTopMenu = topMenu;
	}

	public void SetRemoveCard(GameObject go)
	{
		go.name = "remove_card";
		SetParent(go, gameObject);
		AddEventTrigger(go, this, "OnRemoveCard");
	}

	public void SetSelectMode(SelectMode mode)
	{
		selectMode = mode;
	}

	/// <summary>The equipment the team wears now (marked in the list).</summary>
	public void SetSelectCard(EquipJoin[] ejs)
	{
		selectEquips = (ejs ?? new EquipJoin[0]).Where(c => c != null).ToArray();
	}

	/// <summary>The character's equipment cost if ej took the slot being edited.</summary>
	public int CostWith(EquipJoin ej)
	{
		return henseiRoot.GetCurrentEquipCost() - henseiRoot.GetSelectTypeEquipCost() + UtilityGame.CalcEquipCost(ej, henseiRoot.GetCurrentMj());
	}

	private bool IsCostOver(EquipJoin ej)
	{
		return henseiRoot.GetCurrentMj() == null || henseiRoot.GetCurrentEquipPoint() < CostWith(ej);
	}

	void OnRemoveCard()
	{
		if (henseiRoot != null) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			henseiRoot.RemoveSelectEquip();
		}
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		EquipJoin ej = ucc.equipJoin;
		if (henseiRoot == null || ej == null || ej.trn == null) return;
		if (IsCostOver(ej)) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		henseiRoot.SetSelectEquip(ej);
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		if (henseiRoot != null && ucc.equipJoin != null && ucc.equipJoin.trn != null) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			henseiRoot.SelectUnitDetail(ucc.equipJoin, true);
		}
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);
		UICardControll ucc = cardBase.uiCardControll;
		EquipJoin ej = cardBase.equipJoin;
		if (ucc == null || ej == null || ej.trn == null || henseiRoot == null) return;
		bool costOver = IsCostOver(ej);
		ucc.LabelParam = UICardControll.LabelParamEnum.Cost;
		ucc.Use = selectEquips.Any(c => c.trn != null && c.trn.userEquipId == ej.trn.userEquipId);
		ucc.CardState = UICardControll.CardViewState.CardDefault;
		ucc.CardState = costOver ? UICardControll.CardViewState.CardCostShort : UICardControll.CardViewState.GrayMaskOff;
		ucc.SetButtonEnable(!costOver);
	}

	protected override void AddSelectMark(UICardControll ucc)
	{
		ucc.CreateSelectMark<MonsterHenseiSelectCard>(prefabSelectCard);
	}
}
