using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Item list of strengthening: in MaterialSelect each tap uses one more of the item (up to the count
/// held, then back to none); ReqSelectMaterialItem hands the chosen items and counts to the screen.
/// </summary>
public class ItemStrengtheningList : TrnItemListBase
{
	public enum SelectMode
	{
		BaseSelect,
		MaterialSelect,
	}

	private MonsterStrengthening strengtheningRoot;
	private MonsterStrengtheningListTopMenu listTopMenu;
	private SelectMode selectMode = SelectMode.BaseSelect;
	/// <summary>Use count by item id.</summary>
	private Dictionary<string, int> useNum = new Dictionary<string, int>();

	/// <summary>
	/// The item tab shows only while materials are chosen. Its decision is the one of the base's list (which the
	/// top menu's button reached, hidden behind this list, where no message arrives): that list hands its
	/// materials, and with them these items, to the screen.
	/// </summary>
	public override void SetView(bool flag)
	{
		base.SetView(flag);
		if (flag && listTopMenu != null) listTopMenu.SetOkBtnMethod(gameObject, "OnDecisionButton");
	}

	void OnDecisionButton()
	{
		if (strengtheningRoot.isUnitSelected()) transform.parent.GetComponentInChildren<MonsterStrengtheningList>(true).OnDecisionButton();
		else transform.parent.GetComponentInChildren<EquipStrengtheningList>(true).OnDecisionButton();
	}

	public void SetReceiver(MonsterStrengthening root, MonsterStrengtheningListTopMenu topMenu)
	{
		strengtheningRoot = root;
		listTopMenu = topMenu;
	}

	public void SetSelectMode(SelectMode mode, Object prefabCard)
	{
		selectMode = mode;
	}

	public int GetSelectNum()
	{
		return useNum.Count;
	}

	public void ResetMultiSelect()
	{
		useNum.Clear();
		UpdateCardInfo();
	}

	public void UpdateCardInfo()
	{
		UpdateList();
	}

	void UpdateBottomMenu()
	{
	}

	/// <summary>Hands the chosen items and their counts to the screen's execution.</summary>
	public void ReqSelectMaterialItem()
	{
		if (strengtheningRoot == null) return;
		ItemJoin[] ijs = mItemJoinList.Where(c => useNum.ContainsKey(c.trn.item_id)).ToArray();
		strengtheningRoot.SelectMaterialItem(ijs, ijs.Select(c => useNum[c.trn.item_id]).ToArray());
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		ItemJoin ij = ucc.itemJoin;
		if (strengtheningRoot == null || selectMode != SelectMode.MaterialSelect || ij == null || ij.trn == null) return;
		int num;
		useNum.TryGetValue(ij.trn.item_id, out num);
		if (num < ij.trn.num) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
			useNum[ij.trn.item_id] = num + 1;
			if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial) {
				SystemBase<LobbyTutorialSystem>.Instance.mLocalTutorialStep = (int)LobbyTutorialSystem.eStrengthingStep.ItemSelect;
			}
		} else {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			useNum.Remove(ij.trn.item_id);
		}
		UpdateList();
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		if (strengtheningRoot != null && ucc.itemJoin != null && ucc.itemJoin.trn != null) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			strengtheningRoot.SelectUnitDetail(ucc.itemJoin);
		}
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);
		UICardControll ucc = cardBase.uiCardControll;
		ItemJoin ij = cardBase.itemJoin;
		if (ucc == null || ij == null || ij.trn == null) return;
		int num;
		useNum.TryGetValue(ij.trn.item_id, out num);
		ucc.SetButtonEnable(selectMode == SelectMode.MaterialSelect);
		if (ucc.selectMark != null) {
			ucc.selectMark.SetView(num > 0);
			if (num > 0) ucc.selectMark.SetValue(num.ToString());
		}
	}

	protected override void AddSelectMark(UICardControll ucc)
	{
		ucc.CreateSelectMark<MonsterStrengthSelectCard>(prefabSelectCard);
	}
}
