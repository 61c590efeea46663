using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the lists of owned equipment (team edit, strengthening, evolution, arousal, sale), sorted
/// and filtered as the monster lists are, by the equipment's own rarity.
/// </summary>
public class TrnEquipListBase : TrnListBase<EquipJoin>
{
	/// <summary>The equipment shown, in the order of the grid.</summary>
	protected List<EquipJoin> mEquipJoinList { get { return mJoinList; } }

	/// <summary>The user equipment ids that stand in any deck (main or sub equipment).</summary>
	protected List<int> DeckUseEquipIds()
	{
		return DeckData.GetAll().Values.SelectMany(d => (d.deckEquipDataList ?? new int[0]).Concat(d.deckSubEquipDataList ?? new int[0])).Where(id => id > 0).ToList();
	}

	protected override IEnumerable<EquipJoin> Having() { return MonsterManager.JoinOfHavingEquip(); }

	protected override bool CheckFilterJoin(EquipJoin ej) { return CheckFilter(ej); }

	protected virtual bool CheckFilter(EquipJoin ej)
	{
		return IsRareShown(ej.mst != null ? ej.mst.rare % 10 : 0);
	}

	protected override int SortKey(EquipJoin ej, int type)
	{
		switch (type)
		{
		case 1: return ej.trn.level;
		case 2: return ej.mst.rare;
		case 3: return ej.mst.cost;
		default: return ej.trn.userEquipId;
		}
	}

	protected override void SetJoin(CardObjBase cardBase, EquipJoin ej) { cardBase.equipJoin = ej; }

	protected override EquipJoin GetJoin(CardObjBase cardBase) { return cardBase.equipJoin; }
}
