/*
 * Builds and runs a present-box filter dialog with one toggle per name in PresentBox.FilterFlag,
 * plus select-all, clear-all, OK and close controls. CreateFilterDialog instantiates the dialog
 * and scroll prefabs, adds this component, creates the toggles and stores the dialog in the static
 * instance, which destroyControll clears. OpenDialog shows the object and copies the receiver's
 * flags onto the toggles by index. OnOk sends the toggle list to the receiver as a ListFilter
 * message and hides the dialog, and toggle creation ends with a coroutine that repositions the
 * grid over several frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Util;
using tornetia.NGUI;

public class PresentFilterDialog : UIControllBase
{
    /// <summary>
    /// Shared through the instance property; IsActiveDialog is false when it is null and is
    /// otherwise the dialog object's own active flag.
    /// </summary>
    static PresentFilterDialog __instance;

    UIPanel uiPanel;

    UIButton allSelectBtn;
    UIButton allCancelBtn;
    UIButton okBtn;
    UIButton closeBtn;

    // ScrollView
    GameObject scrollObj;
    UIPanel uiScrollPanel;
    UIGrid uiScrollGrid;
    UIToggle toggleOrigin;
    bool gridRepositionFinish;

    List<string> filterButtonNames;
    List<UIToggle> filterToggles;

    GameObject receiverObject;

    Animator animator;

    /// <summary>
    /// Captions are indexed by each toggle's enum position, so entry 0 labels the first FilterFlag
    /// name and entry 1 the second.
    /// </summary>
    static string[] FilterButtonText = new string[]
    {
        "カード",
        "ポイント"
    };

    public static PresentFilterDialog instance
    {
        get { return __instance; }
        set
        {
            __instance = value;
            Debug.Log("set Instance of Dialog {0}", value);
        }
    }

    public static bool IsActiveDialog
    {
        get { return instance != null ? instance.gameObject.activeSelf : false; }
    }

    public void OpenDialog(PresentBox list)
    {
        if (list == null)
            return;
        OpenDialog(list.gameObject, list.FilterFlags);
    }

    public void DialogClose()
    {
        CloseDialog();
    }

    void OnAllSelect()
    {
        filterToggles.ForEach(obj => obj.value = true);
    }

    void OnAllCancel()
    {
        filterToggles.ForEach(obj => obj.value = false);
    }

    /// <summary>
    /// The receiver gets the live toggle list itself and reads each toggle's value as its filter
    /// state; with no receiver the dialog just closes.
    /// </summary>
    void OnOk()
    {
        if (receiverObject)
        {
            receiverObject.SendMessage("ListFilter", filterToggles);
        }

        CloseDialog();
    }

    void UIPanelStatic(bool value)
    {
    }

    /// <summary>
    /// Sorting is switched on before repositionNow so the grid orders toggles by their zero-padded
    /// names; the flag is cleared before the callback is hooked, so a true value left from an
    /// earlier pass cannot end the wait early.
    /// </summary>
    void UIReposition()
    {
        uiScrollGrid.sorted = true;
        gridRepositionFinish = false;
        uiScrollGrid.onReposition = OnRepositionGrid;
        uiScrollGrid.repositionNow = true;
    }

    void OnRepositionGrid()
    {
        gridRepositionFinish = true;
    }

    void refreshUIPanelStatic()
    {
        StartCoroutine(RepositionCoroutine());
    }

    /// <summary>
    /// Waits a frame, asks the grid to reposition, then polls once per frame until OnRepositionGrid
    /// fires, and waits one more frame before finishing.
    /// </summary>
    IEnumerator RepositionCoroutine()
    {
        UIPanelStatic(false);
        yield return 0;
        UIReposition();
        yield return 0;
        while (!gridRepositionFinish) yield return 0;
        yield return 0;
        UIPanelStatic(true);
    }

    protected override void awakeControll()
    {
        animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = false;
        }

        filterButtonNames = new List<string>();
        filterToggles = new List<UIToggle>();

        uiPanel = GetComponent<UIPanel>();

        // Container get Widget (GameObject)
        closeBtn = getWidgetContainer<UIButton>( "Button");
        if (closeBtn)
        {
            LPDNGUI.AddEventTrigger(closeBtn.gameObject, this, "CloseDialog", "onClick");
        }

        // Only children named all_select_btn, cancel_btn and ok_btn are bound, and any other
        // button is ignored; the bindings use method-name strings, so renaming the handlers breaks
        // them.
        var btns = GetComponentsInChildren<UIButton>();
        foreach (UIButton btn in btns)
        {
            switch (btn.name)
            {
                case "all_select_btn":
                    allSelectBtn = btn;
                    LPDNGUI.AddEventTrigger(btn.gameObject, this, "OnAllSelect", "onClick");
                    break;

                case "cancel_btn":
                    allCancelBtn = btn;
                    LPDNGUI.AddEventTrigger(btn.gameObject, this, "OnAllCancel", "onClick");
                    break;

                case "ok_btn":
                    okBtn = btn;
                    LPDNGUI.AddEventTrigger(btn.gameObject, this, "OnOk", "onClick");
                    break;

                default:
                    break;
            }
        }

        foreach (BoxCollider col in GetComponentsInChildren<BoxCollider>())
        {
            if (col.name == "fade")
            {
                LPDNGUI.AddEventTrigger(col.gameObject, this, "CloseDialog", "onClick");
            }
        }

        // UI_parts_filter_toggle
        toggleOrigin = getWidgetContainer<UIToggle>( "UI_parts_filter_toggle");
        // The template toggle is hidden so that only clones from CreateButton appear; without a
        // template, CreateButton returns and the dialog has no toggles.
        if (toggleOrigin)
        {
            NGUITools.SetActive(toggleOrigin.gameObject, false);
        }

        // FilterScroll
        var scroll = findObject<Transform>("FilterScroll");
        // Found by the name CreateFilterDialog gives the scroll instance, so changing either name
        // leaves uiScrollGrid unset.
        if (scroll)
        {
            scrollObj = scroll.gameObject;
            uiScrollPanel = scrollObj.GetComponentInChildren<UIPanel>();
            uiScrollGrid = scrollObj.GetComponentInChildren<UIGrid>();
        }
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
    }

    protected override void destroyControll()
    {
        __instance = null;
        base.destroyControll();
    }

    public void OpenDialog(GameObject receiver, bool[] filterflags)
    {
        receiverObject = receiver;
        NGUITools.SetActive(gameObject, true);

        // Flags are copied by index only when there are at least as many flags as toggles; with 2
        // toggles, a 3-flag array sets both, while a 1-flag array changes neither and earlier
        // values stay.
        if (filterToggles.Count <= filterflags.Length)
        {
            for (int i = 0; i < filterToggles.Count; i++)
            {
                filterToggles[i].value = filterflags[i];
            }
        }
    }

    public void CloseDialog()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void CreateButton<T>() where T : System.IConvertible
    {
        // Returns before creating anything when T is not an enum.
        if (!typeof(T).IsEnum)
        {
            return;
        }

        if (toggleOrigin == null)
        {
            return;
        }

        var flags = Enum.GetNames(typeof(T));
        int i = 0;

        foreach (var name in flags)
        {
            GameObject toggle = Instantiate(toggleOrigin.gameObject) as GameObject;
            NGUITools.SetActive(toggle, true);
            SetParent(toggle, uiScrollGrid.gameObject);

            // The two-digit index makes the fourth name "03 Name", so the sorted grid keeps enum
            // order for up to 100 toggles.
            var flagName = string.Format("{0:00} {1}", i, name);
            toggle.name = flagName;

            foreach (var label in toggle.GetComponentsInChildren<UILabel>(true))
            {                
                label.text = FilterButtonText[i];
            }



            filterButtonNames.Add(flagName);
            filterToggles.Add(toggle.GetComponent<UIToggle>());
            ++i;
        }
        refreshUIPanelStatic();
    }

    public static PresentFilterDialog CreateFilterDialog(UnityEngine.Object prefabDialog, UnityEngine.Object prefabScroll)
    {
        PresentFilterDialog dialog = null;

        // Returns null and creates nothing when either prefab is missing.
        if (prefabDialog && prefabScroll)
        {
            GameObject dialogObj = Instantiate(prefabDialog) as GameObject;
            GameObject scrollObj = Instantiate(prefabScroll) as GameObject;
            scrollObj.name = "FilterScroll";
            SetParent(scrollObj, dialogObj);

            dialog = dialogObj.AddComponent<PresentFilterDialog>();
            dialog.CreateButton<PresentBox.FilterFlag>();
            instance = dialog;
        }

        return dialog;
    }

}
