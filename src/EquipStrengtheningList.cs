/*
 * Runs an equipment list for strengthening and hands all choosing to a shared
 * StrengtheningListSelection: first the base card, then the material cards. SetReceiver builds
 * that selection, so it must run before any other member except SetView, which is the only one
 * that checks for null. A card click goes to the selection together with a callback that gives the
 * picked base to the root screen. The decision button passes the whole list to the root's material
 * handler.
 */
using UnityEngine;

/// <summary>
/// Equipment list of strengthening: the base, then the materials, chosen as StrengtheningListSelection says.
/// </summary>
public class EquipStrengtheningList : TrnEquipListBase
{
	public enum SelectMode
	{
		BaseSelect,
		MaterialSelect,
	}

	private StrengtheningListSelection<EquipJoin> selection;

	public override void SetView(bool flag)
	{
		base.SetView(flag);
		if (flag && selection != null) selection.ShowDecision();
	}

	public void SetReceiver(MonsterStrengthening root, MonsterStrengtheningListTopMenu topMenu)
	{
		// Cards are told apart by userEquipId, or 0 when the join has no trn. Lock state and the
		// deck-used ids go to the selection so that it can treat those cards apart.
		selection = new StrengtheningListSelection<EquipJoin>(this, root, topMenu,
			ej => ej.trn != null ? ej.trn.userEquipId : 0, ej => ej.trn.locked, DeckUseEquipIds);
	}

	/// <summary>
	/// The selection only learns whether the mode is MaterialSelect; BaseSelect and any other value
	/// both mean base choosing.
	/// </summary>
	public void SetSelectMode(SelectMode mode, Object prefabCard) { selection.SetSelectMode(mode == SelectMode.MaterialSelect); }

	public void SetBaseUnitData(EquipJoin ej) { selection.baseUnit = ej; }

	public int GetSelectNum() { return selection.selected.Count; }

	public void ResetMultiSelect()
	{
		// Redrawing after the clear removes the select marks of the cards that were dropped.
		selection.selected.Clear();
		UpdateCardInfo();
	}

	public void UpdateCardInfo() { UpdateList(); }

	void UpdateBottomMenu() { }

	public void OnDecisionButton() { selection.Decide(mEquipJoinList, selection.root.SelectMaterialEquip); }

	protected override void OnCardClick(UICardControll ucc)
	{
		selection.Click(ucc.equipJoin, ej => {
			// SetBaseEquip runs before SelectBaseEquip, so the root already holds the base when it
			// moves on.
			selection.root.SetBaseEquip(ej);
			selection.root.SelectBaseEquip(ej);
		});
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);
		selection.CardSetting(cardBase.uiCardControll, cardBase.equipJoin);
	}

	protected override void AddSelectMark(UICardControll ucc)
	{
		ucc.CreateSelectMark<MonsterStrengthSelectCard>(prefabSelectCard);
	}
}
