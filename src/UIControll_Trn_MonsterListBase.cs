/*
 * Provides NGUI controllers for a training list header and for several selection dialogs.
 * TrnMonsterListTopMenuBase finds its widgets in awakeControll, fills its owned/maximum counters
 * in startControll, and passes sort and filter clicks to callbacks its owner registers.
 * DegreeDialogControll and NaviCharaDialogControll build a grid of buttons from a template button
 * and report a pick back, the first by SendMessage to a receiver object and the second by calling
 * ProfileTop. ProfileDesignation runs a step machine in updateControll that fetches the owned
 * honor list, splits it into two word lists and opens one degree dialog per slot. On OK, after a
 * confirmation dialog, it sends the three chosen ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameMessage;
using GameMessage.Private;
using GameSetting;
using GameSetting.Trn;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Header bar for a training list screen. awakeControll dereferences tub_01, tub_02, tub_03,
/// tub1_num_base and tub2_num_base without null checks, so the prefab must contain objects with
/// those names or the lookups throw.
/// </summary>
public class TrnMonsterListTopMenuBase : UIControllBase
{
    /// <summary>
    /// Each value maps to one of the three tab toggles, in order, through SetTubToggle.
    /// </summary>
    public enum TubToggle
    {
        Tub01,
        Tub02,
        Tub03,
    }

    /// Appear専用変数 //////
    protected UILabel title_Label;

    protected UIToggle tub_01;
    protected UIToggle tub_02;
    protected UIToggle tub_03;

    protected Transform tub1_num_base;
    protected Transform tub2_num_base;
    protected UILabel tub1_num_Label;
    protected UILabel tub2_num_Label;

    protected UILabel unit_num_Label;
    protected UILabel equip_num_Label;

    // 絞り込みボタン
    protected UIButton btn_refinement;
    // 並び順ボタン
    protected UIButton btn_sorting;
    // リセットボタン
    protected UIButton btn_reset;
    // 決定ボタン
    protected UIButton btn_decision;
    /////////////////////////
    public void SetTitle(string title)
    {
        // A Unity object tests false when it is missing or destroyed, so a prefab without
        // title_Label just skips the write.
        if (title_Label) { title_Label.text = title; }
    }

    public void SetTubToggle(TubToggle mode)
    {
        // Each case writes all three toggles, so the chosen tab ends on and the other two end off.
        // Any value outside the enum changes nothing.
        switch (mode)
        {
            case TubToggle.Tub01:
                {
                    tub_01.value = true;
                    tub_02.value = false;
                    tub_03.value = false;
                }
                break;
            case TubToggle.Tub02:
                {
                    tub_01.value = false;
                    tub_02.value = true;
                    tub_03.value = false;
                }
                break;
            case TubToggle.Tub03:
                {
                    tub_01.value = false;
                    tub_02.value = false;
                    tub_03.value = true;
                }
                break;
            default:
                break;
        }
    }

    public void SetView(bool flag, Transform list_tf = null)
    {
        // NGUITools.SetActive shows or hides the whole header object.
        NGUITools.SetActive(gameObject, flag);
        if (list_tf != null)
        {
            // When a list transform is given, the header snaps to that list's world position.
            // Passing null keeps the current position.
            this.transform.position = list_tf.position;
        }
    }

    /////////ソート、フィルター用ダイアログ//////////
    System.Action onSortDialog;
    /// <summary>
    /// Both callbacks stay null until SetSortAndFilterDialogMethod is called. Until then the sort
    /// and filter buttons play no sound and do nothing.
    /// </summary>
    System.Action onFilterDialog;

    /// <summary>
    /// Either argument may be null, which disables only that button's action.
    /// </summary>
    public void SetSortAndFilterDialogMethod(System.Action openSortDialog, System.Action openFilterDialog)
    {
        onSortDialog = openSortDialog;
        onFilterDialog = openFilterDialog;
    }
    ////////////////////////////////////////////

    /// <summary>
    /// タブの所持数更新.
    /// </summary>
    public void UpdatePossessNum()
    {
        // Refreshes both tab counters together. The two methods below refresh one tab each, for
        // callers that changed only units or only equipment.
        this.SetUnitPossessNum();
        this.SetEquipPossessNum();
    }

    public void UpdateUnitPossessNum()
    {
        this.SetUnitPossessNum();
    }

    public void UpdateEquipPossessNum()
    {
        this.SetEquipPossessNum();
    }

    void OnSortButton()
    {
        if (onSortDialog != null)
        {
            // The accept sound plays only when a callback is set, so an unwired button stays
            // silent.
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            onSortDialog();
        }
    }

    void OnFilterButton()
    {
        if(onFilterDialog != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            onFilterDialog();
        }

    }

    void SetUnitPossessNum()
    {
        // The owned count is the number of entries the TrnMonster settings getter returns, and the
        // maximum comes from the owner profile. For example, 37 entries with maxInventory 100
        // shows "37/100". Without an owner profile the method returns early and the label keeps
        // its old text.
        int param = ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Count;
        UserProfile user_profile_data = ParameterUserProfile.OwnerProfile;
        if (user_profile_data == null)return;

        if (unit_num_Label)
        {
            unit_num_Label.text = string.Format("{0}/{1}", param, user_profile_data.maxInventory);
        }
    }

    void SetEquipPossessNum()
    {
        // Same as SetUnitPossessNum, but counts TrnEquip entries and uses maxEquip as the upper
        // bound.
        int param = ISettingGetter<JsonData_TrnEquip, TrnEquip>.GetAll().Count;
        UserProfile user_profile_data = ParameterUserProfile.OwnerProfile;
        if (user_profile_data == null)return;

        if (equip_num_Label)
        {
            equip_num_Label.text = string.Format("{0}/{1}", param, user_profile_data.maxEquip);
        }
    }

    protected override void awakeControll()
    {
        //--------------------------
        // ウィジットを取得
        //--------------------------
        title_Label = getWidget<UILabel>("title_Label");
        
        Transform work = findTransform("tub_01");
        tub_01 = work.GetComponent<UIToggle>();
        // The unit counter is the "tub_num" child of the first tab toggle, and the equipment
        // counter is the one under the second tab.
        unit_num_Label = this.findMonoBehaviour<UILabel>(tub_01.gameObject, "tub_num", false);
        work = findTransform("tub_02");
        tub_02 = work.GetComponent<UIToggle>();
        equip_num_Label = this.findMonoBehaviour<UILabel>(tub_02.gameObject, "tub_num", false);
        work = findTransform("tub_03");
        tub_03 = work.GetComponent<UIToggle>();

        tub1_num_base = findTransform("tub1_num_base");
        tub2_num_base = findTransform("tub2_num_base");

        tub1_num_Label = this.findMonoBehaviour<UILabel>(tub1_num_base.gameObject, "num_Label", false);
        tub2_num_Label = this.findMonoBehaviour<UILabel>(tub2_num_base.gameObject, "num_Label", false);

        // The filter and sort buttons are optional: a missing button simply gets no trigger. Reset
        // and decision are only stored here and get no handlers in this class.
        btn_refinement = getWidgetContainer<UIButton>("btn_refinement");    //絞り込みボタン
        if (btn_refinement != null)
        {
            // AddEventTrigger binds by method-name string, so renaming OnFilterButton or
            // OnSortButton also requires changing these strings.
            AddEventTrigger(btn_refinement.gameObject, this, "OnFilterButton", "onClick");//ダイアログ呼び出し
        }

        btn_sorting = getWidgetContainer<UIButton>("btn_sorting");          //並び順ボタン
        if (btn_sorting != null)
        {
            AddEventTrigger(btn_sorting.gameObject, this, "OnSortButton", "onClick");   //ダイアログ呼び出し
        }

        btn_reset       = getWidgetContainer<UIButton>("btn_reset");        //リセットボタン
        btn_decision    = getWidgetContainer<UIButton>("btn_decision");     //決定ボタン
    }

    protected override void startControll()
    {
        // Counters are filled once at start. Later changes to the inventory show only after the
        // owner calls one of the Update methods.
        UpdatePossessNum();
    }

    protected override void updateControll()
    {
    }

}

/// <summary>
/// Sort dialog shared by monster, equipment and item lists.
/// </summary>
public class TrnMonsterSortDialog : SortDialogControll
{
    public void OpenDialog(TrnMonsterListBase list)
    {
        if (list == null)
            return;

        // Each overload passes the list's GameObject as receiver, its current sort index as the
        // preselected entry, and "SortList" as the method name the dialog targets on that object.
        // A null list opens nothing.
        OpenDialog(list.gameObject, list.NowSortTypeIndex, "SortList");
    }

    public void OpenDialog(TrnEquipListBase list)
    {
        if (list == null)
            return;

        OpenDialog(list.gameObject, list.NowSortTypeIndex, "SortList");
    }
    
	public void OpenDialog(TrnItemListBase list)
    {
        if (list == null)
            return;

        OpenDialog(list.gameObject, list.NowSortTypeIndex, "SortList");
    }

    /// <summary>
    /// Returns null when no prefab is given. Otherwise the instance is built with its buttons and
    /// then hidden, so the caller has to open it later.
    /// </summary>
    public static TrnMonsterSortDialog CreateDialog(UnityEngine.Object prefabDialog, string[] buttonTexts)
    {
        TrnMonsterSortDialog ret = null;

        if (prefabDialog)
        {
            GameObject obj = Instantiate(prefabDialog) as GameObject;
            ret = obj.AddComponent<TrnMonsterSortDialog>();

            ret.CreateButton(buttonTexts);

            ret.CloseDialog();
        }

        return ret;
    }
}

/// <summary>
/// Dialog that lists title ids as buttons. Each button's GameObject name is its id string, which is
/// how a click is mapped back to an id.
/// </summary>
public class DegreeDialogControll : UIControllBase
{
    private UIButton btn_Ok;
    private UIGrid uiGrid = null;

    private GameObject btn_origin;

    /// <summary>
    /// Parallel lists: entry i of degreeButtonNames is the name of degreeButtons[i], and
    /// CreateButton always appends to both together.
    /// </summary>
    private List<string> degreeButtonNames;
    private List<GameObject> degreeButtons;

    private GameObject receiverObject = null;
    private string receiverMethodName = null;
    /// <summary>
    /// nowSelect starts as the id passed to OpenDialog and is overwritten by each button click.
    /// OnOKButton reports this value.
    /// </summary>
    private int nowSelect;
    private int inUse;

    public bool IsActive { get { return gameObject.activeSelf; } }

    void SetToggle(int activeToggle)
    {
        // Looks up the id by its string form, so activeToggle 15 searches for the button named
        // "15". An id without a button gives -1 and nothing is toggled.
        int index = degreeButtonNames.IndexOf(activeToggle.ToString());
        if (0 <= index && index < degreeButtons.Count)
        {
            UIToggle[] toggles = degreeButtons[index].GetComponentsInChildren<UIToggle>();
            foreach (UIToggle toggle in toggles)
            {
                toggle.value = true;
            }
        }
    }

    void SetInUseButton(int useButton, bool active = false)
    {
        int index = degreeButtonNames.IndexOf(useButton.ToString());
        if (0 <= index && index < degreeButtons.Count)
        {
            UIButton[] buttons = degreeButtons[index].GetComponentsInChildren<UIButton>();
            foreach (UIButton button in buttons)
            {
                button.isEnabled = !active;
                button.isEnabled = active;
            }
        }
    }

    void OnOKButton()
    {
        // The choice is sent only when UILongPressEvent.current is set. The accept sound and the
        // close happen either way.
        if (UILongPressEvent.current)
        {
            int type = nowSelect;
            //外から設定された場合、振り分けられたメソッドを呼ぶ
            if (receiverObject != null)
            {
                // The receiver gets nowSelect through SendMessage. ProfileDesignation passes
                // "SetDegree01" to "SetDegree03" here, so each of its slots receives the picked
                // id.
                receiverObject.SendMessage(receiverMethodName, type);
            }
        }
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        CloseDialog();

    }

    void OnDegreeBtn()
    {
        if (!UILongPressEvent.current)
            return;
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
        // The clicked button's name is the id string set in CreateButton, so int.Parse recovers
        // the id. A name that is not numeric would throw FormatException.
        nowSelect = int.Parse(UILongPressEvent.current.name);
    }

    protected void CreateButton(List<string> buttonIndex)
    {
        if (buttonIndex == null)
            return;

        if (uiGrid == null)
            return;

        for (int i = 0; i < buttonIndex.Count; i++)
        {
            GameObject button;

            // The first entry reuses the template itself, and only the template gets the click
            // trigger here. Later entries are cloned from the template after the trigger has been
            // added to it.
            if (i == 0)
            {
                button = btn_origin;
                AddEventTrigger(button, this, "OnDegreeBtn", "onClick");
            }
            else
            {
                button = Instantiate(btn_origin) as GameObject;
            }

            SetParent(button, uiGrid.gameObject);
            string key = buttonIndex[i];
            button.name = key;

            foreach (UILabel label in button.GetComponentsInChildren<UILabel>(true))
            {
                // Every label under the button, inactive ones included, gets the title text for
                // the parsed id. A key that is not numeric throws here.
                label.text = TitleDataGetter.GetTitle(int.Parse(buttonIndex[i]));
            }
            degreeButtonNames.Add(key);
            degreeButtons.Add(button);
        }
        // Asks the grid to lay out the newly parented buttons again.
        uiGrid.repositionNow = true;
    }

    protected override void awakeControll()
    {
        btn_Ok = getWidgetContainer<UIButton>("btn_ok");
        if (btn_Ok)
        {
            AddEventTrigger(btn_Ok.gameObject, this, "OnOKButton", "onClick");
        }

        // CreateButton relies on these lists and on uiGrid, so it has to run after awakeControll.
        // It returns early if uiGrid is null.
        degreeButtonNames = new List<string>();
        degreeButtons = new List<GameObject>();

        uiGrid = getWidgetContainer<UIGrid>("grid");
        Transform work = findTransform("btn_00");

        if (work != null)
        {
            btn_origin = work.gameObject;
            // Added before any cloning, so Instantiate copies the drag-scroll component to every
            // button and drags on a button scroll the list.
            btn_origin.AddComponent<UIDragScrollView>();

            //オリジナルボタンのトグルを全バージョン分セットアップ
            foreach (UIToggle toggle in btn_origin.GetComponentsInChildren<UIToggle>(true))
            {
                // No toggle starts checked. The selection shown comes only from SetToggle when the
                // dialog opens.
                toggle.startsActive = false;
                toggle.group = 1;  //オリジナルボタンはトグル全選択ができる様に単独グループ
            }
        }
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
    }

    /// <summary>
    /// ダイアログ開く.
    /// </summary>
    public void OpenDialog(GameObject receiver, int activeToggle, string methodName = null, int inUseButton = -1)
    {
        // inUse is stored here, but nothing shown in this class reads it.
        receiverObject = receiver;
        nowSelect = activeToggle;
        inUse = inUseButton;

        // A null or empty methodName keeps the name from an earlier open. On a first open it stays
        // null.
        if (!string.IsNullOrEmpty(methodName))
        {
            receiverMethodName = methodName;
        }

        NGUITools.SetActive(gameObject, true);

        // Checks the button of the current id after the dialog is activated. If the id is not in
        // the list, no button is checked.
        SetToggle(activeToggle);
    }

    /// <summary>
    /// ダイアログ閉じる.
    /// </summary>
    public void CloseDialog()
    {
        NGUITools.SetActive(gameObject, false);

    }

    /// <summary>
    /// 戻る動作時.
    /// </summary>
    public void OnBackButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        CloseDialog();
    }

    /// <summary>
    /// Same lifecycle as the other factories: instantiate the prefab, add the controller, build the
    /// buttons, hide. Returns null without a prefab.
    /// </summary>
    public static DegreeDialogControll CreateDialog(UnityEngine.Object prefabDialog, List<string> buttonIndex)
    {
        DegreeDialogControll ret = null;

        if (prefabDialog)
        {
            GameObject obj = Instantiate(prefabDialog) as GameObject;
            ret = obj.AddComponent<DegreeDialogControll>();

            ret.CreateButton(buttonIndex);

            ret.CloseDialog();
        }

        return ret;
    }
}

/// <summary>
/// Dialog for picking a navigation character. It is built like the degree dialog, but a click goes
/// straight to ProfileTop.
/// </summary>
public class NaviCharaDialogControll : UIControllBase
{
    private UIButton btn_close;
    private UIGrid uiGrid = null;
    private GameObject btn_origin;
    private List<string> buttonNames;
    private List<GameObject> buttons;

    //呼び出し元
    private ProfileTop profileTop;

    public bool IsActive { get { return gameObject.activeSelf; } }
    /// <summary>
    /// Static handle to the open dialog. It is set in OpenDialog and cleared in CloseDialog and on
    /// destroy, so getInstance returns null while no dialog is open.
    /// </summary>
    private static NaviCharaDialogControll mInstance;

    void SetToggle(string navicharaId)
    {
        // Button names are navichara ids, so the id is matched directly with no conversion. An
        // unknown id checks nothing.
        int index = this.buttonNames.IndexOf(navicharaId);
        if (0 <= index && index < this.buttons.Count)
        {
            UIToggle[] toggles = this.buttons[index].GetComponentsInChildren<UIToggle>();
            foreach (UIToggle toggle in toggles)
            {
                toggle.value = true;
            }
        }
    }

    void OnNaviCharaBtn()
    {
        if (UILongPressEvent.current)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

            // The clicked button's name is the navichara id passed to ProfileTop. profileTop is
            // only set by OpenDialog, so clicks depend on an earlier open.
            profileTop.Req_ChangeNavichara(UILongPressEvent.current.name);
        }
        CloseDialog();
    }
    void OnCloseButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        CloseDialog();
    }

    protected void CreateButton(List<NavicharaTrn> navicharaList)
    {
        if (navicharaList == null)
            return;

        if (this.uiGrid == null)
            return;

        for (int i = 0; i < navicharaList.Count; i++)
        {
            GameObject button;

            // As in the degree dialog, only the template gets the click trigger, and the other
            // buttons are clones of it.
            if (i == 0)
            {
                button = this.btn_origin;
                AddEventTrigger(button, this, "OnNaviCharaBtn", "onClick");
            }
            else
            {
                button = Instantiate(this.btn_origin) as GameObject;
            }

            SetParent(button, this.uiGrid.gameObject);
            string key = navicharaList[i].navicharaId;
            button.name = key;

            foreach (UILabel label in button.GetComponentsInChildren<UILabel>(true))
            {
                // Ids with no character info leave the label text as it was, which for clones is
                // whatever text was on the template.
                Navichara_Info naviCharaInfo = NavicharaInfoGetter.GetData(navicharaList[i].navicharaId);
                if(naviCharaInfo != null)
                {
                    label.text = naviCharaInfo.chara_name;
                }
            }
            this.buttonNames.Add(key);
            this.buttons.Add(button);
        }
        this.uiGrid.repositionNow = true;
    }

    protected override void awakeControll()
    {
        btn_close = getWidgetContainer<UIButton>("btn_close");//閉じるボタン
        if (btn_close != null)
        {
            AddEventTrigger(btn_close.gameObject, this, "OnCloseButton", "onClick");
        }

        this.buttonNames = new List<string>();
        this.buttons = new List<GameObject>();

        this.uiGrid = getWidgetContainer<UIGrid>("grid");
        Transform work = findTransform("btn_00");

        if (work != null)
        {
            this.btn_origin = work.gameObject;
            this.btn_origin.AddComponent<UIDragScrollView>();

            //オリジナルボタンのトグルを全バージョン分セットアップ
            foreach (UIToggle toggle in btn_origin.GetComponentsInChildren<UIToggle>(true))
            {
                toggle.startsActive = false;
                toggle.group = 1;  //オリジナルボタンはトグル全選択ができる様に単独グループ
            }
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
        NaviCharaDialogControll.mInstance = null;
    }

    public void OpenDialog(string navicharaId, ProfileTop top)
    {
        // Registers this dialog as the current instance before showing it, so getInstance finds it
        // while it is open.
        NaviCharaDialogControll.mInstance = this;
        Debug.Log("OpenDialog");
        NGUITools.SetActive(this.gameObject, true);
        this.profileTop = top;
        this.SetToggle(navicharaId);
    }

    /// <summary>
    /// ダイアログ閉じる.
    /// </summary>
    public void CloseDialog()
    {
        // Clears the static handle on every close, including the close that CreateDialog performs
        // right after building.
        NaviCharaDialogControll.mInstance = null;
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// 戻る動作時.
    /// </summary>
    public void OnBackButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        CloseDialog();
    }

    public static NaviCharaDialogControll CreateDialog(UnityEngine.Object prefabDialog, List<NavicharaTrn> navicharaList)
    {
        NaviCharaDialogControll ret = null;

        if (prefabDialog)
        {
            GameObject obj = Instantiate(prefabDialog) as GameObject;
            ret = obj.AddComponent<NaviCharaDialogControll>();

            ret.CreateButton(navicharaList);

            // The dialog starts hidden and unregistered until OpenDialog is called.
            ret.CloseDialog();
        }

        return ret;
    }

    public static NaviCharaDialogControll getInstance() { return mInstance; }
}

/// <summary>
/// Screen for editing a three-slot title: slots 1 and 3 choose from the Degrees word list and slot
/// 2 from Conjunction. The edited ids are sent to the server on confirmation.
/// </summary>
public class ProfileDesignation : UIControllBase
{
    protected UnityEngine.Object prefabDegreePopup;

    private UIButton degree_01;
    private UIButton degree_02;
    private UIButton degree_03;

    private UILabel Label_degree_01;
    private UILabel Label_degree_02;
    private UILabel Label_degree_03;

    private DegreeDialogControll degreeDialog01;
    private DegreeDialogControll degreeDialog02;
    private DegreeDialogControll degreeDialog03;

    private UILabel Label_nowDegree;

    List<string> Degrees;
    List<string> Conjunction;

    private LLState_Lobby_OtherDesignation lobbyclass;

    /// <summary>
    /// Holds the three chosen ids in slot order. Indexes 0 to 2 are read directly, so the
    /// customized honor list must supply at least three ids.
    /// </summary>
    List<int> degreeList;
    static System.Action dcr;

    private enum DesignationStep
    {
        GetDegreeList,   //開始
        ReqWait,        //称号リスト取得待ち
        SetList,        //取得したリストからトグルのリストを作る
        Wait
    }

    /// <summary>
    /// Moves from GetDegreeList to ReqWait in updateControll, and to Wait when SetWordList
    /// finishes. Slot buttons react only in Wait.
    /// </summary>
    DesignationStep step;

    void Attach_DegreePopupPrefab(VALVORIASendMessageTelegram arg)
    {
        // The popup prefab arrives through this message. Slot dialogs are built from it on the
        // first click, so it must arrive before then.
        prefabDegreePopup = arg.gameObject;
    }

    protected override void awakeControll()
    {
        //自身に制御クラスにadditionを追加
        lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherDesignation>();

        degreeList = new List<int>();

        // Seeds the slots from the currently customized honor list, so the screen opens showing
        // the saved title.
        PvpCustomixedHonorList list = PvpCustomizedHonorListGetter.GetCustomizedHonorList(); 
        
        foreach(int id in list.honorIdList)
        {
            degreeList.Add(id);
        }

        ////自分自身にAPEventを追加
        this.gameObject.AddComponent<APEvent_Lobby_OtherDesignation>();
        
        step = DesignationStep.GetDegreeList;

        UIButton w_btn = getWidgetContainer<UIButton>("ok_btn");
        if (w_btn != null)
        {
            AddEventTrigger(w_btn.gameObject, this, "Event_Select_PushOk", "onClick");
        }

        w_btn = getWidgetContainer<UIButton>("cancel_btn");
        if (w_btn != null)
        {
            AddEventTrigger(w_btn.gameObject, this, "Event_Select_PushCancel", "onClick");
        }

        Transform work = findTransform("degree_box_01");
        if (work)
        {
            degree_01 = work.GetComponentInChildren<UIButton>();
            AddEventTrigger(degree_01.gameObject, this, "OnDegree01" , "onClick");
            Label_degree_01 = degree_01.GetComponentInChildren<UILabel>();
        }
        work = findTransform("degree_box_02");
        if (work)
        {
            degree_02 = work.GetComponentInChildren<UIButton>();
            AddEventTrigger(degree_02.gameObject, this, "OnDegree02", "onClick");
            Label_degree_02 = degree_02.GetComponentInChildren<UILabel>();
        }
        work = findTransform("degree_box_03");
        if (work)
        {
            degree_03 = work.GetComponentInChildren<UIButton>();
            AddEventTrigger(degree_03.gameObject, this, "OnDegree03", "onClick");
            Label_degree_03 = degree_03.GetComponentInChildren<UILabel>();
        }

        Label_nowDegree = getWidget<UILabel>("degree_now_text");
        // Runs before the word lists exist. It needs only degreeList, which was filled above.
        SetNowDegreeLabel();

        Degrees = new List<string>();
        Conjunction = new List<string>();
    }

    protected override void updateControll()
    {
        switch (step)
        {
            case DesignationStep.GetDegreeList:
                {
                    SetButtonLabels(degreeList);
                    // Any loader left from an earlier run is destroyed before a new one is added,
                    // so only one onFinish callback fires.
                    LoadJsons_GetPvpHonorList degree_getter = gameObject.GetComponent<LoadJsons_GetPvpHonorList>();
                    if (degree_getter != null)
                    {
                        Destroy(degree_getter);
                    }
                    degree_getter = gameObject.AddComponent<LoadJsons_GetPvpHonorList>();
                    degree_getter.onFinish = SetWordList;
                    step = DesignationStep.ReqWait;
                }
                break;
            case DesignationStep.ReqWait:
                break;
            case DesignationStep.Wait:
                {
                    // In Wait, a reset flag on the lobby state reloads the slots from the saved
                    // list and clears the flag, which discards unsent edits.
                    if (lobbyclass.isReset)
                    {
                        degreeList.Clear();
                        PvpCustomixedHonorList list = PvpCustomizedHonorListGetter.GetCustomizedHonorList();

                        foreach (int id in list.honorIdList)
                        {
                            degreeList.Add(id);
                        }
                        SetButtonLabels(degreeList);
                        lobbyclass.isReset = false;
                    }
                }
                break;
        }

        //戻るキー処理
        if (lobbyclass != null && lobbyclass.onBackKey)
        {
            // The back key is consumed once. It closes the first open slot dialog, in order 01,
            // 02, 03, and only if none is open does it leave the screen through Event_Select_Back.
            lobbyclass.onBackKey = false;
            //ダイアログ表示中
            if (degreeDialog01 != null && degreeDialog01.IsActive)
            {
                degreeDialog01.OnBackButton();
            }
            else if (degreeDialog02 != null && degreeDialog02.IsActive)
            {
                degreeDialog02.OnBackButton();
            }
            else if (degreeDialog03 != null && degreeDialog03.IsActive)
            {
                degreeDialog03.OnBackButton();
            }
            //通常
            else
            {
                this.SendMessage("Event_Select_Back");
            }
        }
    }

    void OnDegree01() {
        // Clicks are ignored until SetWordList has filled the word lists and set step to Wait.
        if (step != DesignationStep.Wait)
            return;

        if(degreeDialog01 == null)
        {
            degreeDialog01 = DegreeDialogControll.CreateDialog(prefabDegreePopup, Degrees);
            SetParent(degreeDialog01.gameObject, this.gameObject.transform);
        }
        if (degreeDialog01 != null) {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            // Slot 1 opens on its current id and passes slot 3's id as the in-use value. Slot 3
            // does the reverse, and slot 2 passes -1.
            degreeDialog01.OpenDialog(this.gameObject, degreeList[0], "SetDegree01", degreeList[2]);
        }
        
    }
    void OnDegree02() {
        if (step != DesignationStep.Wait)
            return;

        if (degreeDialog02 == null)
        {
            // Slot 2 is the only slot built from the Conjunction list.
            degreeDialog02 = DegreeDialogControll.CreateDialog(prefabDegreePopup, Conjunction);
            SetParent(degreeDialog02.gameObject, this.gameObject.transform);
        }
        if (degreeDialog02 != null) {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            degreeDialog02.OpenDialog(this.gameObject, degreeList[1], "SetDegree02", -1);
        }
    }
    void OnDegree03() {
        if (step != DesignationStep.Wait)
            return;

        if (degreeDialog03 == null)
        {
            degreeDialog03 = DegreeDialogControll.CreateDialog(prefabDegreePopup, Degrees);
            SetParent(degreeDialog03.gameObject, this.gameObject.transform);
        }
        if (degreeDialog03 != null){
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            degreeDialog03.OpenDialog(this.gameObject, degreeList[2], "SetDegree03" , degreeList[0]);
        }
    }

    void SetDegree01(int index)
    {
        SetBtnLabel(Label_degree_01, index);
        // The picked id reaches this method through SendMessage from the dialog. The label changes
        // at once, but the id is only sent to the server on OK.
        degreeList[0] = index;
    }

    void SetDegree02(int index)
    {
        SetBtnLabel(Label_degree_02,  index);
        degreeList[1] = index;
    }

    void SetDegree03(int index)
    {
        SetBtnLabel(Label_degree_03, index);
        degreeList[2] = index;
    }

    void SetWordList()
    {
        List<int> HonorList = new List<int>();

        HonorList = GetHonorList();

        Dictionary<string, TitleData> data_list = GameSetting.ISettingGetter<LitJson.JsonData, TitleData>.GetAll();

        foreach (int honorId in HonorList)
        {
            // Titles are looked up by the id's string form, so an owned id missing from the table
            // throws KeyNotFoundException. genre_id 1 goes to Degrees, 2 goes to Conjunction, and
            // any other genre is dropped. For example, id 12 with genre_id 2 adds its index to
            // Conjunction.
            TitleData data = data_list[honorId.ToString()];

            if (data.genre_id == 1)
            {
                // The stored index strings become the dialog button names, which the dialog later
                // parses as ints, so they must be numeric.
                Degrees.Add(data.index);
            }
            else if (data.genre_id == 2)
            {
                Conjunction.Add(data.index);
            }
        }

        // Opens the slot buttons for use once the lists are ready. The lists are created once, and
        // a second run of this method would append duplicates.
        step = DesignationStep.Wait;
    }

    List<int> GetHonorList()
    {
        return PvpHonorListGetter.GetHasHonorList();
    }

    void SetBtnLabel(UILabel btn_label, int index)
    {
        btn_label.text = TitleDataGetter.GetTitle(index);
    }

    void SetNowDegreeLabel()
    {
        // CreateTitle combines all three ids into the single title line shown as the current
        // title.
        Label_nowDegree.text = TitleDataGetter.CreateTitle(degreeList.ToArray());
    }

    void SetButtonLabels(List<int> list)
    {
        SetBtnLabel(Label_degree_01, list[0]);
        SetBtnLabel(Label_degree_02, list[1]);
        SetBtnLabel(Label_degree_03, list[2]);
    }

    void Event_Select_PushOk()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

        string before = Label_nowDegree.text;
        // before is the title as last shown and after is built from the edited slots. Both are
        // placed into the confirmation message.
        string after = TitleDataGetter.CreateTitle(degreeList.ToArray());

        // The localized message is split on commas: parts 0 and 1 are the dialog texts and parts 2
        // and 3 are the yes and no captions, so it must contain at least four parts.
        string[] texts = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform, "ProfileDesignation.Event_Select_PushOk", before, after).Split(',');

        var DialogData = new System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize>(){
            { DialogController.selector.yes, new DialogController.Customize{
                text = texts[2],
                action = () => {
                    DialogController.setActive(false);
                    // Only the yes path sends the ids. No just closes the dialog and keeps the
                    // edits on screen.
                    Req_SetHonorList();
                }
            }},
            { DialogController.selector.no, new DialogController.Customize{
                text = texts[3],
                action = () => {
                    DialogController.setActive(false);
                }
            }},
        };
        DialogController.setActive(new string[] { texts[0], texts[1] }, DialogData);
    }

    void Event_Select_PushCancel()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

        Back_To_Profile();
    }

    void Req_SetHonorList()
    {
        // Any earlier setter is removed first, so a repeated confirm does not leave two requests
        // attached.
        LoadJsons_SetPvpHonorIdList setter = gameObject.GetComponent<LoadJsons_SetPvpHonorIdList>();

        if (setter != null)
        {
            Destroy(setter);
        }

        setter = gameObject.AddComponent<LoadJsons_SetPvpHonorIdList>();
        // The setter gets the degreeList object itself, not a copy.
        setter.send_id_list = degreeList;
        setter.onFinish = SetHonorList_Success;
    }

    void SetHonorList_Success()
    {

        // Reloads the owner profile after the server accepts the ids, then shows a one-button
        // notice.
        OwnerProfileManager.Reload();
        string[] texts = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform, "ProfileDesignation.SetHonorList_Success").Split(',');

        var DialogData = new System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize>(){
            { DialogController.selector.submit, new DialogController.Customize{
                text = texts[2],
                action = () => {
                    DialogController.setActive(false);
                    LLState_Lobby_OtherProfile lop = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherProfile>();
                    // On submit: clear the profile state's reload flag, refresh the current-title
                    // label, return to the profile state and remove this location.
                    lop.isReload = false;
                    SetNowDegreeLabel();
                    Back_To_Profile();
                    lobbyclass.RemoveLocation();
                }
            }},
        };
        DialogController.setActive(new string[] { texts[0], texts[1] }, DialogData);
    }

    void Back_To_Profile()
    {
        APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_OtherProfile));
    }
}
