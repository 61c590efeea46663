using UnityEngine;

/// <summary>
/// Base of the equipment lists; the sort dialog opens on the list's current sort type.
/// </summary>
public class TrnEquipListBase : UIControllBase
{
	public int NowSortTypeIndex;
}
