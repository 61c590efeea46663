using UnityEngine;

/// <summary>
/// The filter dialog of the owned-card lists: opened on a list with its flags, it sends the chosen
/// flags back to the list's FilterList.
/// </summary>
public class TrnMonsterFilterDialog : FilterDialogControll
{
	public void OpenDialog(TrnMonsterListBase list)
	{
		if (list == null) return;
		OpenDialog(list.gameObject, list.FilterFlags, "FilterList");
	}

	public void OpenDialog(TrnEquipListBase list)
	{
		if (list == null) return;
		OpenDialog(list.gameObject, list.FilterFlags, "FilterList");
	}

	public void OpenDialog(TrnItemListBase list)
	{
		if (list == null) return;
		OpenDialog(list.gameObject, list.FilterFlags, "FilterList");
	}

	public static TrnMonsterFilterDialog CreateDialog(Object prefabDialog, string[] toggleTexts)
	{
		TrnMonsterFilterDialog ret = null;
		if (prefabDialog)
		{
			GameObject obj = Instantiate(prefabDialog) as GameObject;
			ret = obj.AddComponent<TrnMonsterFilterDialog>();
			ret.CreateButton(toggleTexts);
			ret.CloseDialog();
		}
		return ret;
	}
}
