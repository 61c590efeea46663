using UnityEngine;

/// <summary>
/// The library screen's root as its top menu addresses it: the menu registers here and is shown on the
/// monster tab.
/// </summary>
public class MonsterLibrary : UIControllBase
{
	private MonsterLibraryListTopMenu libraryListTopMenu;

	public void SetLibraryListTopMenu(MonsterLibraryListTopMenu menu)
	{
		libraryListTopMenu = menu;
		libraryListTopMenu.SetTubToggle(MonsterLibraryListTopMenu.TubToggle.Tub01);
	}
}
