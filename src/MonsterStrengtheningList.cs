using UnityEngine;

/// <summary>
/// Monster list of strengthening: the base, then the materials, chosen as StrengtheningListSelection says;
/// the base pick also tells the strengthening tutorial whether its card was taken.
/// </summary>
public class MonsterStrengtheningList : TrnMonsterListBase
{
	public enum SelectMode
	{
		BaseSelect,
		MaterialSelect,
	}

	private StrengtheningListSelection<MonsterJoin> selection;

	public override void SetView(bool flag)
	{
		base.SetView(flag);
		if (flag && selection != null) selection.ShowDecision();
	}

	public void SetReceiver(MonsterStrengthening root, MonsterStrengtheningListTopMenu topMenu)
	{
		selection = new StrengtheningListSelection<MonsterJoin>(this, root, topMenu,
			mj => mj.trn != null ? mj.trn.userInventoryId : 0, mj => mj.trn.locked, () => DeckUseInventoryIds);
	}

	public void SetSelectMode(SelectMode mode, Object prefabCard) { selection.SetSelectMode(mode == SelectMode.MaterialSelect); }

	public void SetBaseUnitData(MonsterJoin mj) { selection.baseUnit = mj; }

	public int GetSelectNum() { return selection.selected.Count; }

	public void ResetMultiSelect()
	{
		selection.selected.Clear();
		UpdateCardInfo();
	}

	public void UpdateCardInfo() { UpdateList(); }

	void UpdateBottomMenu() { }

	public void OnDecisionButton() { selection.Decide(mMonsterJoinList, selection.root.SelectMaterialUnit); }

	protected override void OnCardClick(UICardControll ucc)
	{
		selection.Click(ucc.monsterJoin, mj => {
			selection.root.SetBaseUnit(mj);
			selection.root.SelectBaseUnit(mj);
			if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial) {
				// The tutorial's card is one below level 15 (the tutorial starts for such a card,
				// LobbyTutorialSystem.isCheckStrengthingTutorial); any other pick is its failure.
				SystemBase<LobbyTutorialSystem>.Instance.mLocalTutorialStep = mj.trn.level < 15
					? (int)LobbyTutorialSystem.eStrengthingStep.CharaSelect : (int)LobbyTutorialSystem.eStrengthingStep.FailedCharaSelect;
			}
		});
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);
		selection.CardSetting(cardBase.uiCardControll, cardBase.monsterJoin);
	}

	protected override void AddSelectMark(UICardControll ucc)
	{
		ucc.CreateSelectMark<MonsterStrengthSelectCard>(prefabSelectCard);
	}
}
