/*
 * Sort dialog for the monster library list. CreateDialog builds one sort button per caption on a
 * prefab copy and starts it closed, returning null without a prefab. OpenDialog passes the list's
 * object and current sort index, ignoring a null list.
 */
using System;
using UnityEngine;

public class LibrarySortDialog : SortDialogControll
{
    public void OpenDialog(MonsterLibraryList list)
    {
        if (list == null)
        {
            return;
        }

        OpenDialog(list.gameObject, list.NowSortTypeIndex, "SortList");
    }

    public static LibrarySortDialog CreateDialog(UnityEngine.Object prefabDialog, string[] buttonTexts)
    {
        LibrarySortDialog dlg = null;

        if (prefabDialog)
        {
            GameObject demo = (GameObject)Instantiate(prefabDialog);
            dlg = demo.AddComponent<LibrarySortDialog>();
            dlg.CreateButton(buttonTexts);
            dlg.CloseDialog();
        }

        return dlg;
    }
}
