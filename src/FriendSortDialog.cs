/*
 * Builds a sort dialog from a prefab: it instantiates the prefab, attaches this component, creates
 * the buttons and starts the dialog closed.
 */
using UnityEngine;

public class FriendSortDialog : SortDialogControll
{
    public static FriendSortDialog CreateDialog(UnityEngine.Object prefabDialog, string[] buttonTexts)
    {
        FriendSortDialog ret = null;

        // Without a prefab, the method returns null.
        if (prefabDialog)
        {
            GameObject obj = GameObject.Instantiate(prefabDialog) as GameObject;
            ret = obj.AddComponent<FriendSortDialog>();
            ret.CreateButton(buttonTexts);
            ret.CloseDialog();
        }

        return ret;
    }
}
