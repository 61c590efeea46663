/*
 * Filter dialog for the library lists, kept as a single static instance. CreateDialog builds it
 * from a prefab with one toggle per caption, closes it and registers it, and destroying the dialog
 * clears that registration. Each OpenDialog overload passes a list's object and current filter
 * flags to the base dialog and ignores a null list.
 */
using UnityEngine;

public class LibraryFilterDialog : FilterDialogControll
{
    static LibraryFilterDialog __instance;
    public static LibraryFilterDialog instance
    {
        get
        {
            return __instance;
        }
        set
        {
            __instance = value;
            Debug.Log("set Instance of Dialog {0}", value);
        }
    }

    protected override void destroyControll()
    {
        __instance = null;
        base.destroyControll();
    }

    public static bool IsActiveDialog
    {
        // False when no dialog is registered; otherwise whether its object is itself active.
        get { return instance == null ? false : instance.gameObject.activeSelf; }
    }

    public void OpenDialog(MonsterLibraryList list)
    {
        if (list == null)
        {
            return;
        }

        OpenDialog(list.gameObject, list.FilterFlags, "FilterList");
    }

    public void OpenDialog(EquipLibraryList list)
    {
        if (list == null)
        {
            return;
        }

        OpenDialog(list.gameObject, list.FilterFlags, "FilterList");
    }

    public void OpenDialog(ItemLibraryList list)
    {
        if (list == null)
        {
            return;
        }

        OpenDialog(list.gameObject, list.FilterFlags, "FilterList");
    }

    /// <summary>
    /// Returns null and leaves instance unchanged when the prefab is null.
    /// </summary>
    public static LibraryFilterDialog CreateDialog(Object prefabDialog, string[] toggleTexts)
    {
        LibraryFilterDialog dlg = null;

        if (prefabDialog)
        {
            GameObject demo = (GameObject)Instantiate(prefabDialog);
            dlg = demo.AddComponent<LibraryFilterDialog>();
            dlg.CreateButton(toggleTexts);
            dlg.CloseDialog();

            instance = dlg;
        }

        return dlg;
    }


}
