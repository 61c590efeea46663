using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the lists of owned items (strengthening materials, awake items), sorted by count or rarity
/// and filtered by rarity.
/// </summary>
public class TrnItemListBase : TrnListBase<ItemJoin>
{
	static readonly string[] sortTexts = { "Count", "Rarity" };

	public override string[] SortButtonText { get { return sortTexts; } }

	/// <summary>The items shown, in the order of the grid.</summary>
	protected List<ItemJoin> mItemJoinList { get { return mJoinList; } }

	protected override IEnumerable<ItemJoin> Having() { return MonsterManager.JoinOfHavingItem(); }

	protected override bool CheckFilterJoin(ItemJoin ij) { return CheckFilter(ij); }

	protected virtual bool CheckFilter(ItemJoin ij)
	{
		return IsRareShown(ij.mst != null ? ij.mst.rare : 0);
	}

	protected override int SortKey(ItemJoin ij, int type)
	{
		return type == 1 ? ij.mst.rare : ij.trn.num;
	}

	protected override void SetJoin(CardObjBase cardBase, ItemJoin ij) { cardBase.itemJoin = ij; }

	protected override ItemJoin GetJoin(CardObjBase cardBase) { return cardBase.itemJoin; }
}
