using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The choice that strengthening's monster and equipment lists (MonsterStrengtheningList, EquipStrengtheningList)
/// share, held by each list. BaseSelect: a tap makes the card the base and goes on to the materials.
/// MaterialSelect: taps choose up to MonsterStrengthening.material_max materials with the screen's other lists
/// (not the base, not a deck member, not a locked card); the top menu's decision button hands them to the screen.
/// The list tells a card's user id (0 for none), whether it is locked and which ids stand in a deck;
/// a long press opens the card's detail (TrnListBase.detailReceiver).
/// </summary>
public class StrengtheningListSelection<TJoin> where TJoin : class
{
	public readonly MonsterStrengthening root;
	public readonly List<int> selected = new List<int>();
	public TJoin baseUnit;
	private bool materialSelect;
	private readonly TrnListBase<TJoin> list;
	private readonly MonsterStrengtheningListTopMenu topMenu;
	private readonly Func<TJoin, int> idOf;
	private readonly Func<TJoin, bool> lockedOf;
	private readonly Func<List<int>> deckIds;

	public StrengtheningListSelection(TrnListBase<TJoin> list, MonsterStrengthening root, MonsterStrengtheningListTopMenu topMenu,
		Func<TJoin, int> idOf, Func<TJoin, bool> lockedOf, Func<List<int>> deckIds)
	{
		this.list = list;
		this.root = root;
		this.topMenu = topMenu;
		this.idOf = idOf;
		this.lockedOf = lockedOf;
		this.deckIds = deckIds;
		list.detailReceiver = root;
	}

	/// <summary>Shows the top menu's decision button (sent to the list's OnDecisionButton) while materials are chosen.</summary>
	public void ShowDecision()
	{
		if (topMenu != null) {
			topMenu.SetOkBtnMethod(materialSelect ? list.gameObject : null, "OnDecisionButton");
		}
	}

	public void SetSelectMode(bool material)
	{
		materialSelect = material;
		if (list.gameObject.activeSelf) {
			ShowDecision();
		}
	}

	private int Id(TJoin join)
	{
		return join != null ? idOf(join) : 0;
	}

	/// <summary>Whether join can be fed to the base: not the base itself, in no deck, not locked.</summary>
	public bool IsMaterial(TJoin join)
	{
		return Id(join) != 0 && !lockedOf(join) && !deckIds().Contains(Id(join)) && Id(baseUnit) != Id(join);
	}

	/// <summary>The decision: the chosen materials, found among the list's cards, go to hand (the screen's SelectMaterialUnit/Equip).</summary>
	public void Decide(List<TJoin> shown, Action<TJoin[]> hand)
	{
		if (!materialSelect || root.GetAllSelectNum() == 0) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		hand(selected.Select(id => shown.Find(c => Id(c) == id)).Where(c => c != null).ToArray());
	}

	/// <summary>A tap: in BaseSelect the card becomes the base (pickBase tells the screen); else it is chosen or let go.</summary>
	public void Click(TJoin join, Action<TJoin> pickBase)
	{
		int id = Id(join);
		if (id == 0) return;
		if (!materialSelect) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			baseUnit = join;
			selected.Clear();
			pickBase(join);
			return;
		}
		if (selected.Contains(id)) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			selected.Remove(id);
		} else if (IsMaterial(join) && root.GetAllSelectNum() < MonsterStrengthening.material_max) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
			selected.Add(id);
		}
		list.UpdateList();
	}

	/// <summary>A card's look: its level, whether it stands in a deck, its select mark, and greyed out where it can't be chosen.</summary>
	public void CardSetting(UICardControll ucc, TJoin join)
	{
		int id = Id(join);
		if (ucc == null || id == 0) return;
		bool chosen = selected.Contains(id);
		bool enable = !materialSelect || chosen || IsMaterial(join);
		ucc.LabelParam = UICardControll.LabelParamEnum.Level;
		ucc.Use = deckIds().Contains(id);
		ucc.CardState = UICardControll.CardViewState.CardDefault;
		ucc.CardState = enable ? UICardControll.CardViewState.GrayMaskOff : UICardControll.CardViewState.CardDisable;
		ucc.SetButtonEnable(enable);
		if (ucc.selectMark != null) {
			ucc.selectMark.SetView(chosen);
		}
	}
}
