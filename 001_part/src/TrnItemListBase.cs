using UnityEngine;

/// <summary>
/// Base of the item lists; the sort dialog opens on the list's current sort type.
/// </summary>
public class TrnItemListBase : UIControllBase
{
	public int NowSortTypeIndex;
}
