using UnityEngine;

/// <summary>
/// Base of the card lists (sale, evolution, arousal); the sort dialog opens on the list's current
/// sort type.
/// </summary>
public class TrnMonsterListBase : UIControllBase
{
	public int NowSortTypeIndex;
}
