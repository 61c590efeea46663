/*
 * Drives a collection screen's count label and its sort and filter buttons, and opens a sort or
 * filter dialog for the scene's LibraryControll. Five prefab references arrive through the Attach_
 * handlers, and updateControll keeps the step at Init until all five are set. Both open methods
 * ignore clicks until the step is Running. Each dialog is built on first use and then reused, and
 * every open passes in the library's current sort type or filter flags.
 */
using UnityEngine;
using System;

public class CollectionButton : UIControllBase
{
    public enum CollectionButtonStep
    {
        Init,
        Running,
    }
    /// <summary>
    /// Set to Init in awakeControll and moved one way to Running by updateControll; nothing here
    /// sets it back.
    /// </summary>
    private CollectionButtonStep step;

    UnityEngine.Object prefabWindow;
    UnityEngine.Object prefabSortScroll;
    UnityEngine.Object prefabSortButton;
    UnityEngine.Object prefabFilterScroll;
    UnityEngine.Object prefabFilterToggle;

    UIButton sortBtn = null;
    UIButton filterBtn = null;

    Transform _transform;

    LibraryFilterDialog filterDialog;
    LibrarySortDialog sortDialog;


    /// <summary>
    /// True only when all three prefabs are non-null; Unity's object truth test also treats
    /// destroyed objects as missing.
    /// </summary>
    protected bool IsReadySortDialogPrefab
    {
        get { return prefabWindow && prefabSortScroll && prefabSortButton; }
    }

    protected bool IsReadyFilterDialogPrefab
    {
        get { return prefabWindow && prefabFilterScroll && prefabFilterToggle; }
    }

    // <監視用参照>
    public UILabel numLabel;
    // </監視用参照>

    public void SetNumLabel(int denominator, int molecular)
    {
        // Does nothing when no label was found; (3, 10) shows "3/10".
        if (numLabel)
        {
            numLabel.text = string.Format("{0}/{1}", denominator, molecular);
        }
    }

    public void OpenSortDialog()
    {
        if (step != CollectionButtonStep.Running)
        {
            return;
        }

        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

        // Built once and cached beside this object under its parent; later clicks reopen the same
        // dialog instead of instantiating another.
        if (sortDialog == null)
        {
            sortDialog = LibrarySortDialog.CreateDialog(prefabWindow, LibraryControll.SortButtonText);
            UIControllBase.SetParent(sortDialog.gameObject, this.transform.parent);
        }

        if (sortDialog != null)
        {
            // The sort type is read from the scene's LibraryControll at every open, so the dialog
            // starts on the choice currently in effect.
            var lib = UnityEngine.Object.FindObjectOfType<LibraryControll>();
            sortDialog.OpenDialog(lib.gameObject, (int)lib.NowSortType);
        }
    }

    public void OpenFilterDialog()
    {
        if (step != CollectionButtonStep.Running)
        {
            return;
        }

        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

        if (filterDialog == null)
        {
            filterDialog = LibraryFilterDialog.CreateDialog(prefabWindow, LibraryControll.FilterToggleText);
            UIControllBase.SetParent(filterDialog.gameObject, this.transform.parent);
        }

        if (filterDialog != null)
        {
            var lib = UnityEngine.Object.FindObjectOfType<LibraryControll>();
            filterDialog.OpenDialog(lib.gameObject, lib.FilterFlags);
        }
    }

    private void Attach_WindowPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabWindow = arg.gameObject;
    }

    private void Attach_SortScrollPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSortScroll = arg.gameObject;
    }

    private void Attach_SortButtonPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSortButton = arg.gameObject;
    }

    private void Attach_FilterScrollPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabFilterScroll = arg.gameObject;
    }

    private void Attach_FilterTogglePrefab(VALVORIASendMessageTelegram arg)
    {
        prefabFilterToggle = arg.gameObject;
    }

    protected override void awakeControll()
    {
        _transform = this.transform;
        step = CollectionButtonStep.Init;
    }

    protected override void startControll()
    {
        Transform t = _transform.FindChild("collection_btn/Label");
        if (t)
        {
            numLabel = t.GetComponent<UILabel>();
        }
        sortBtn = getWidgetContainer<UIButton>("UI_btn_01");
        if (this.sortBtn != null)
        {
            UILabel label = this.sortBtn.GetComponentInChildren<UILabel>();
            label.text = "ソート";
            // The handler is bound by a method-name string, so renaming OpenSortDialog or
            // OpenFilterDialog silently breaks the click.
            base.AddEventTrigger(this.sortBtn.gameObject, this, "OpenSortDialog", "onClick");
        }

        filterBtn = getWidgetContainer<UIButton>("UI_btn_02");
        if (this.filterBtn != null)
        {
            UILabel label = this.filterBtn.GetComponentInChildren<UILabel>();
            label.text = "絞り込み";
            base.AddEventTrigger(this.filterBtn.gameObject, this, "OpenFilterDialog", "onClick");
        }
    }

    protected override void updateControll()
    {
        switch (step)
        {
            case CollectionButtonStep.Init:
                // Polls every frame until both prefab sets are complete; the order in which the
                // Attach_ handlers run does not matter.
                if(IsReadySortDialogPrefab && IsReadyFilterDialogPrefab)
                {
                    step = CollectionButtonStep.Running;
                }
                break;
            case CollectionButtonStep.Running:
                break;
        }
    }
}
