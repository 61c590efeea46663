using System.Linq;
using UnityEngine;

/// <summary>
/// The library's equipment list (and the item list, ItemLibraryList) as the filter dialog addresses it: its filter flags (one a toggle of
/// the dialog), set by the dialog's "FilterList".
/// </summary>
public class EquipLibraryList : ListGridControll
{
	private bool[] filterFlags = Enumerable.Repeat(true, LibraryControll.FilterToggleText.Length).ToArray();

	public bool[] FilterFlags
	{
		get { return (bool[])filterFlags.Clone(); }
	}

	void FilterList(bool[] flags)
	{
		if (filterFlags.Length <= flags.Length)
		{
			filterFlags = flags.Take(filterFlags.Length).ToArray();
		}
	}
}
