using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the lists of owned monsters (team edit, strengthening, evolution, arousal, sale): a card a
/// monster, sorted by the sort dialog's choice and narrowed to the rarities the filter dialog keeps;
/// DeckUseInventoryIds names the monsters that stand in a deck.
/// </summary>
public class TrnMonsterListBase : TrnListBase<MonsterJoin>
{
	/// <summary>The monsters shown, in the order of the grid.</summary>
	protected List<MonsterJoin> mMonsterJoinList { get { return mJoinList; } }

	/// <summary>The user inventory ids of the monsters that stand in any deck.</summary>
	protected List<int> DeckUseInventoryIds
	{
		get { return DeckData.GetAll().Values.Where(d => d.deckDataList != null).SelectMany(d => d.deckDataList).Where(id => id > 0).Distinct().ToList(); }
	}

	protected override IEnumerable<MonsterJoin> Having() { return MonsterManager.JoinOfHaving(); }

	protected override bool CheckFilterJoin(MonsterJoin mj) { return CheckFilter(mj); }

	protected virtual bool CheckFilter(MonsterJoin mj)
	{
		return IsRareShown(mj.mst != null ? mj.mst.chara_rare : 0);
	}

	protected override int SortKey(MonsterJoin mj, int type)
	{
		switch (type)
		{
		case 1: return mj.trn.level;
		case 2: return mj.mst.chara_rare;
		case 3: return mj.mst.cost;
		default: return mj.trn.userInventoryId;
		}
	}

	protected override void SetJoin(CardObjBase cardBase, MonsterJoin mj) { cardBase.monsterJoin = mj; }

	protected override MonsterJoin GetJoin(CardObjBase cardBase) { return cardBase.monsterJoin; }
}
