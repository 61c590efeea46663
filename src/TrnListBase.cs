using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// What the owned-card lists of the monster menus (TrnMonsterListBase, TrnEquipListBase, TrnItemListBase)
/// share: a grid with one CardObjBase slot a card, built from the list view prefab, the sort the sort
/// dialog picks ("SortList") and the flags the filter dialog sends ("FilterList"). The lists differ in
/// the join they show (owned monsters, equipment or items) and in how they order and filter it.
/// </summary>
public abstract class TrnListBase<TJoin> : ListGridControll where TJoin : class
{
	protected UnityEngine.Object prefabCard = null;
	/// <summary>The select mark put on each card (AddSelectMark), when the list was made with one.</summary>
	protected UnityEngine.Object prefabSelectCard = null;
	protected int mSortType = 0;
	protected bool[] mFilterFlag = null;
	/// <summary>The joins shown, in the order of the grid (filtered and sorted).</summary>
	protected List<TJoin> mJoinList = new List<TJoin>();

	static readonly string[] cardSortTexts = { "New", "Level", "Rarity", "Cost" };

	/// <summary>The labels of the sort dialog's buttons; the index of a label is the sort type (by default the cards' sorts, SortKey).</summary>
	public virtual string[] SortButtonText { get { return cardSortTexts; } }
	static readonly string[] rareFilterTexts = { "Rare1", "Rare2", "Rare3", "Rare4", "Rare5", "Rare6" };

	/// <summary>The labels of the filter dialog's toggles; one filter flag each (by default a rarity, 1 to 6).</summary>
	public virtual string[] FilterToggleText { get { return rareFilterTexts; } }

	public int NowSortTypeIndex { get { return mSortType; } }

	public bool[] FilterFlags { get { return (bool[])mFilterFlag.Clone(); } }

	/// <summary>The slots that show a card now.</summary>
	protected List<CardObjBase> ViewItemBases
	{
		get { return itemBases.OfType<CardObjBase>().Where(c => c.gameObject.activeSelf).ToList(); }
	}

	/// <summary>The joins the player owns, before filter and sort.</summary>
	protected abstract IEnumerable<TJoin> Having();
	protected abstract bool CheckFilterJoin(TJoin join);

	/// <summary>Whether the rarity filter keeps a card of that rarity (one outside the flags is kept).</summary>
	protected bool IsRareShown(int rare)
	{
		return rare < 1 || rare > mFilterFlag.Length || mFilterFlag[rare - 1];
	}
	protected abstract int SortKey(TJoin join, int type);
	protected abstract void SetJoin(CardObjBase cardBase, TJoin join);

	/// <summary>Builds the grid for the card prefab and fills it.</summary>
	public void CreateList(UnityEngine.Object prefabCard)
	{
		this.prefabCard = prefabCard;
		InitGridObject();
		UpdateList();
	}

	/// <summary>Builds the grid with a select mark on each card (AddSelectMark) and fills it.</summary>
	public void CreateList(UnityEngine.Object prefabCard, UnityEngine.Object prefabSelect)
	{
		prefabSelectCard = prefabSelect;
		CreateList(prefabCard);
	}

	/// <summary>Turns the list's cameras (and their UICamera) on or off.</summary>
	protected void SetCameraEnable(bool flag)
	{
		camraList.ForEach(obj => {
			obj.enabled = flag;
			UICamera ui = obj.GetComponent<UICamera>();
			if (ui != null) ui.enabled = flag;
		});
	}

	/// <summary>Shows or hides the list with its cameras.</summary>
	public virtual void SetView(bool flag)
	{
		SetCameraEnable(flag);
		NGUITools.SetActive(gameObject, flag);
	}

	/// <summary>Reads the owned cards again and shows them with the current sort and filter.</summary>
	public void UpdateList()
	{
		mJoinList = Having().Where(CheckFilterJoin).ToList();
		int type = mSortType;
		// Newest first for the default order, the highest value first for the others.
		mJoinList = mJoinList.Select((j, i) => new { j, i }).OrderByDescending(x => SortKey(x.j, type)).ThenBy(x => x.i).Select(x => x.j).ToList();
		while (itemBases.Count < mJoinList.Count)
		{
			GameObject itemObj = new GameObject(string.Format("{0:0000}", itemBases.Count));
			CardObjBase slot = itemObj.AddComponent<CardObjBase>();
			slot.IndexNo = itemBases.Count;
			slot.uiGridPanel = uiGridPanel;
			SetParent(itemObj, uiGrid != null ? uiGrid.gameObject : gameObject);
			itemBases.Add(slot);
			if (prefabCard != null)
			{
				slot.uiCardControll = CreateCard(prefabCard);
			}
		}
		for (int i = 0; i < itemBases.Count; i++)
		{
			CardObjBase cardBase = itemBases[i] as CardObjBase;
			bool view = i < mJoinList.Count;
			cardBase.gameObject.SetActive(view);
			if (view)
			{
				SetJoin(cardBase, mJoinList[i]);
				CardBaseSetting(ref cardBase);
			}
		}
		if (uiGrid != null)
		{
			ReqGridReposition();
		}
	}

	/// <summary>The first sort and no filter.</summary>
	public void ResetList()
	{
		mSortType = 0;
		ResetFilterFlag();
	}

	public void ResetFilterFlag()
	{
		mFilterFlag = Enumerable.Repeat(true, FilterToggleText.Length).ToArray();
	}

	protected virtual void SortList(int type)
	{
		if (0 <= type && type < SortButtonText.Length)
		{
			mSortType = type;
		}
		UpdateList();
	}

	protected virtual void FilterList(bool[] flags)
	{
		if (flags != null && mFilterFlag.Length <= flags.Length)
		{
			Array.Copy(flags, mFilterFlag, mFilterFlag.Length);
		}
		UpdateList();
	}

	protected virtual UICardControll CreateCard(UnityEngine.Object prefabCard)
	{
		GameObject card = (GameObject)Instantiate(prefabCard);
		card.name = prefabCard.name;
		UICardControll ucc = card.AddComponent<UICardControll>();
		ucc.SetButtonMethod(gameObject, "OnCardClick", "OnCardLongPress");
		if (prefabSelectCard != null)
		{
			AddSelectMark(ucc);
		}
		return ucc;
	}

	/// <summary>Puts the list's kind of select mark (made from prefabSelectCard) on a new card.</summary>
	protected virtual void AddSelectMark(UICardControll ucc)
	{
	}

	protected virtual void CardBaseSetting(ref CardObjBase cardBase)
	{
		if (cardBase.uiCardControll != null)
		{
			cardBase.uiCardControll.SetButtonEnable(true);
		}
	}

	/// <summary>The screen whose card detail a tap opens, for a list that takes no tap of its own (the card box).</summary>
	public MonsterMenuRoot detailReceiver;

	protected virtual void OnCardClick(UICardControll ucc)
	{
		ShowDetail(ucc);
	}

	protected virtual void OnCardLongPress(UICardControll ucc)
	{
		ShowDetail(ucc);
	}

	private void ShowDetail(UICardControll ucc)
	{
		if (detailReceiver == null) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if (ucc.monsterJoin != null) detailReceiver.SelectUnitDetail(ucc.monsterJoin);
		else if (ucc.equipJoin != null) detailReceiver.SelectUnitDetail(ucc.equipJoin);
		else if (ucc.itemJoin != null) detailReceiver.SelectUnitDetail(ucc.itemJoin);
	}

	/// <summary>Redraws the cards after a favourite or lock changed.</summary>
	public virtual void UpdateCardFavorite()
	{
		ViewItemBases.ForEach(c => {
			CardObjBase cardBase = c;
			SetJoin(cardBase, GetJoin(cardBase));
		});
	}

	protected abstract TJoin GetJoin(CardObjBase cardBase);

	protected override void awakeControll()
	{
		base.awakeControll();
		ResetFilterFlag();
	}
}
