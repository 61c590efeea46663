/*
 * Keeps the user equipment ids chosen for sale in selectCardUserId and redraws marks, prices and
 * counters after every change. SetReceiver must be called before use, since clicks and
 * UpdateBottomMenu do nothing without the sale root. The limit MonsterSale.sale_max counts both
 * lists through saleRoot.GetAllSelectNum. Sorting and filtering drop the whole selection before
 * the list is rebuilt.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Equipment list of the sale screen: as MonsterSaleList, for equipment. Locked equipment and
/// equipment that stands in a deck can't be chosen; the total money of both lists shows below.
/// </summary>
public class EquipSaleList : TrnEquipListBase
{
	private MonsterSale saleRoot;
	private MonsterSaleListBottomMenu saleListBottomMenu;
	private MonsterSaleListTopMenu saleListTopMenu;
	private List<int> selectCardUserId = new List<int>();

	public override void SetView(bool flag)
	{
		base.SetView(flag);
		// The top menu's buttons are hooked up by method name each time the view is shown, so they
		// call this list's handlers.
		if (flag) {
			UpdateBottomMenu();
			saleListTopMenu.SetOkBtnMethod(gameObject, "OnSaleButton");
			saleListTopMenu.SetResetBtnMethod(gameObject, "OnResetButton");
		}
	}

	public void SetReceiver(MonsterSale root, MonsterSaleListBottomMenu bottomMenu, MonsterSaleListTopMenu topMenu)
	{
		saleRoot = root;
		saleListBottomMenu = bottomMenu;
		saleListTopMenu = topMenu;
	}

	public int GetSelectNum()
	{
		return selectCardUserId.Count;
	}

	public void ResetMultiSelect()
	{
		selectCardUserId.Clear();
		// Every card's mark is redrawn, which clears them all since the selection is now empty.
		ViewItemBases.ForEach(obj => SetListToSelectMark(obj.uiCardControll));
		UpdateBottomMenu();
	}

	/// <summary>Hands the chosen equipment (none clears an earlier sale's) to the sale screen's confirmation.</summary>
	public void SetSaleEquipList()
	{
		// Matching is by id, so an id whose equipment has left the list is dropped here.
		var sale = mEquipJoinList.FindAll(c => selectCardUserId.Contains(c.trn.userEquipId));
		// A selection over sale_max is not handed over at all.
		if (sale.Count <= MonsterSale.sale_max) {
			saleRoot.SalelEquip(sale.ToArray());
		}
	}

	private bool IsSelectable(EquipJoin ej)
	{
		// Null entries count as not selectable, as do locked equipment and ids returned by
		// DeckUseEquipIds.
		return ej != null && ej.trn != null && !ej.trn.locked && !DeckUseEquipIds().Contains(ej.trn.userEquipId);
	}

	private void UpdateBottomMenu()
	{
		if (saleRoot == null || saleListBottomMenu == null) {
			return;
		}
		// Drops ids that became unselectable or whose equipment is no longer in the list (Find
		// then gives null) before the price is summed.
		selectCardUserId.RemoveAll(id => !IsSelectable(mEquipJoinList.Find(c => c.trn.userEquipId == id)));
		int price = 0;
		foreach (EquipJoin ej in mEquipJoinList.FindAll(c => selectCardUserId.Contains(c.trn.userEquipId))) {
			// Each chosen piece's sell price is computed from trn.level, mst.sell_base, awkCount
			// and limitbreakCount, then added up.
			price += UtilityGame.CalcSellPrice(ej.trn.level, ej.mst.sell_base, ej.trn.awkCount, ej.trn.limitbreakCount);
		}
		// The counter and the reset and decision buttons use the count of both lists, while
		// SetTub2Num shows only this list's. E.g. 3 monsters and 2 equipment with a limit of 10
		// show 5/10.
		int select_number = saleRoot.GetAllSelectNum();
		saleListTopMenu.SetResetButtonEnable(select_number > 0);
		saleListTopMenu.SetDecisionButtonEnable(select_number > 0);
		saleListTopMenu.SetTub2Num(GetSelectNum());
		saleListBottomMenu.SetWeaponPrice(price);
		saleListBottomMenu.select_number.text = string.Format("{0}/{1}", select_number, MonsterSale.sale_max);
	}

	private void SetListToSelectMark(UICardControll ucc)
	{
		if (ucc == null || ucc.selectMark == null || ucc.equipJoin == null) {
			return;
		}
		ucc.selectMark.SetView(selectCardUserId.Contains(ucc.equipJoin.trn.userEquipId));
	}

	private void OnResetButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		ResetMultiSelect();
	}

	private void OnSaleButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		saleRoot.SetSaleList();
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		if (saleRoot == null || ucc.equipJoin == null || ucc.equipJoin.trn == null) {
			return;
		}
		int id = ucc.equipJoin.trn.userEquipId;
		// Clicking a chosen card always unselects it. A new card is added only if selectable and
		// the total of both lists is under sale_max; otherwise nothing changes and no sound plays.
		if (selectCardUserId.Contains(id)) {
			selectCardUserId.Remove(id);
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		} else if (IsSelectable(ucc.equipJoin) && saleRoot.GetAllSelectNum() < MonsterSale.sale_max) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
			selectCardUserId.Add(id);
		}
		SetListToSelectMark(ucc);
		UpdateBottomMenu();
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		if (saleRoot != null && ucc.equipJoin != null && ucc.equipJoin.trn != null) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			saleRoot.SelectUnitDetail(ucc.equipJoin, true);
		}
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);
		UICardControll ucc = cardBase.uiCardControll;
		if (ucc != null) {
			// Cards that can't be sold get their button disabled and the CardCostShort look.
			bool isEnable = IsSelectable(cardBase.equipJoin);
			ucc.SetButtonEnable(isEnable);
			ucc.LabelParam = UICardControll.LabelParamEnum.Price;
			ucc.CardState = UICardControll.CardViewState.CardDefault;
			if (!isEnable) {
				ucc.CardState = UICardControll.CardViewState.CardCostShort;
			}
			SetListToSelectMark(ucc);
		}
	}

	protected override void SortList(int type)
	{
		ResetMultiSelect();
		base.SortList(type);
	}

	protected override void FilterList(bool[] flags)
	{
		ResetMultiSelect();
		base.FilterList(flags);
	}

	protected override void AddSelectMark(UICardControll ucc)
	{
		MonsterSaleSelectCard selectCard = ucc.CreateSelectMark<MonsterSaleSelectCard>(prefabSelectCard);
		// Every mark shows 1 on the number base sprite.
		selectCard.SetValue("1", SelectCardBase.eSpriteName.menu_number_base);
	}
}
