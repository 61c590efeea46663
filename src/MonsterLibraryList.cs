using UnityEngine;

/// <summary>
/// The library's monster list as the library dialogs address it: LibraryControll, with the sort as an
/// index and the dialogs' "SortList"/"FilterList" messages.
/// </summary>
public class MonsterLibraryList : LibraryControll
{
	public int NowSortTypeIndex
	{
		get { return (int)NowSortType; }
	}

	void SortList(int sortType)
	{
		ListSort(sortType);
	}

	void FilterList(bool[] flags)
	{
		ListFilter(flags);
	}
}
