using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Monster list of strengthening. BaseSelect: a tap makes the card the base and goes on to the
/// materials. MaterialSelect: taps choose up to MaterialMax materials (not the base, not a deck member,
/// not a locked card); the top menu's decision button hands them to the screen.
/// </summary>
public class MonsterStrengtheningList : TrnMonsterListBase
{
	public enum SelectMode
	{
		BaseSelect,
		MaterialSelect,
	}

	public const int MaterialMax = 10;

	private MonsterStrengthening strengtheningRoot;
	private MonsterStrengtheningListTopMenu listTopMenu;
	private SelectMode selectMode = SelectMode.BaseSelect;
	private MonsterJoin baseUnit;
	private List<int> selectCardUserId = new List<int>();

	public override void SetView(bool flag)
	{
		base.SetView(flag);
		if (flag && listTopMenu != null) {
			listTopMenu.SetOkBtnMethod(selectMode == SelectMode.MaterialSelect ? gameObject : null, "OnDecisionButton");
		}
	}

	public void SetReceiver(MonsterStrengthening root, MonsterStrengtheningListTopMenu topMenu)
	{
		strengtheningRoot = root;
		listTopMenu = topMenu;
	}

	public void SetSelectMode(SelectMode mode, Object prefabCard)
	{
		selectMode = mode;
		if (listTopMenu != null && gameObject.activeSelf) {
			listTopMenu.SetOkBtnMethod(selectMode == SelectMode.MaterialSelect ? gameObject : null, "OnDecisionButton");
		}
	}

	public void SetBaseUnitData(MonsterJoin mj)
	{
		baseUnit = mj;
	}

	public int GetSelectNum()
	{
		return selectCardUserId.Count;
	}

	public void ResetMultiSelect()
	{
		selectCardUserId.Clear();
		UpdateCardInfo();
	}

	public void UpdateCardInfo()
	{
		UpdateList();
	}

	void UpdateBottomMenu()
	{
	}

	/// <summary>Whether mj can be fed to the base: not the base itself, in no deck, not locked.</summary>
	public bool IsMaterial(MonsterJoin mj)
	{
		return mj != null && mj.trn != null && !mj.trn.locked && !DeckUseInventoryIds.Contains(mj.trn.userInventoryId)
			&& (baseUnit == null || baseUnit.trn.userInventoryId != mj.trn.userInventoryId);
	}

	void OnDecisionButton()
	{
		if (strengtheningRoot == null || selectMode != SelectMode.MaterialSelect || strengtheningRoot.GetAllSelectNum() == 0) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		MonsterJoin[] mjs = selectCardUserId.Select(id => mMonsterJoinList.Find(c => c.trn.userInventoryId == id)).Where(c => c != null).ToArray();
		strengtheningRoot.SelectMaterialUnit(mjs);
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		MonsterJoin mj = ucc.monsterJoin;
		if (strengtheningRoot == null || mj == null || mj.trn == null) return;
		if (selectMode == SelectMode.BaseSelect) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			baseUnit = mj;
			selectCardUserId.Clear();
			strengtheningRoot.SetBaseUnit(mj);
			strengtheningRoot.SelectBaseUnit(mj);
			if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial) {
				// The tutorial's card is one below level 15 (the tutorial starts for such a card,
				// LobbyTutorialSystem.isCheckStrengthingTutorial); any other pick is its failure.
				SystemBase<LobbyTutorialSystem>.Instance.mLocalTutorialStep = mj.trn.level < 15
					? (int)LobbyTutorialSystem.eStrengthingStep.CharaSelect : (int)LobbyTutorialSystem.eStrengthingStep.FailedCharaSelect;
			}
			return;
		}
		int id = mj.trn.userInventoryId;
		if (selectCardUserId.Contains(id)) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			selectCardUserId.Remove(id);
		} else if (IsMaterial(mj) && strengtheningRoot.GetAllSelectNum() < MaterialMax) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
			selectCardUserId.Add(id);
		}
		UpdateList();
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		if (strengtheningRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.trn != null) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			strengtheningRoot.SelectUnitDetail(ucc.monsterJoin, true);
		}
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);
		UICardControll ucc = cardBase.uiCardControll;
		MonsterJoin mj = cardBase.monsterJoin;
		if (ucc == null || mj == null || mj.trn == null) return;
		bool selected = selectCardUserId.Contains(mj.trn.userInventoryId);
		bool enable = selectMode == SelectMode.BaseSelect || selected || IsMaterial(mj);
		ucc.LabelParam = UICardControll.LabelParamEnum.Level;
		ucc.Use = DeckUseInventoryIds.Contains(mj.trn.userInventoryId);
		ucc.CardState = UICardControll.CardViewState.CardDefault;
		ucc.CardState = enable ? UICardControll.CardViewState.GrayMaskOff : UICardControll.CardViewState.CardDisable;
		ucc.SetButtonEnable(enable);
		if (ucc.selectMark != null) {
			ucc.selectMark.SetView(selected);
		}
	}

	protected override void AddSelectMark(UICardControll ucc)
	{
		ucc.CreateSelectMark<MonsterStrengthSelectCard>(prefabSelectCard);
	}
}
