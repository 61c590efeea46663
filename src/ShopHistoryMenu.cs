/*
 * Shows a user's point balances and two paged history lists, one for points used and one for
 * points obtained, and turns tab, page and link input into requests on the owning ShopHistoryRoot.
 * awakeControll finds the child widgets and adds the two list components to their scroll views.
 * SetReceiver must then be called before any input, because every request goes through that root.
 * The root sends results back through SetData, the two Set...HistoryList methods and
 * SetPageTextAndButton. The status passed to SetData is kept, and it later decides whether the "no
 * history" label shows when tabs are switched.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopHistoryMenu : UIControllBase {
    UIToggle tub_01;
    UIToggle tub_02;
    private UIButton btn_back;
    private UIButton btn_next;
    UIButton btn_Law;
    UIButton btn_ASCT;
    private UILabel possession_num_Label;
    private UILabel pay_num_Label;
    private UILabel free_num_Label;
    private UILabel text_page;
    private UILabel Label_no_history;
    /// <summary>
    /// Index of the tab shown now: 0 for the used-points list and 1 for the obtained-points list.
    /// The tab handlers compare against it so that reselecting the current tab does nothing.
    /// </summary>
    private int tub_index = 0;

    ShopHistoryRoot mShopHistoryRoot;
    private PaymentHistoryList mPaymentHistoryList;
    private ConsumptionHistoryList mConsumptionHistoryList;

    PointStatus _PointStatus;

    public void SetReceiver(ShopHistoryRoot root) {
        mShopHistoryRoot = root;
    }

    public void SetView(bool flag) {
        NGUITools.SetActive(gameObject, flag);
    }

    /// <summary>
    /// The possession label shows the sum of paid and free points, so 30 paid and 20 free gives 50.
    /// The data passed in must not be null.
    /// </summary>
    public void SetData(PointStatus data) {
        _PointStatus = data;

        if (possession_num_Label != null) {
            possession_num_Label.text = (data.RestPointPaid + data.RestPointFree).ToString();
        }
        if(pay_num_Label != null) {
            pay_num_Label.text = data.RestPointPaid.ToString();
        }
        if(free_num_Label != null) {
            free_num_Label.text = data.RestPointFree.ToString();
        }
    }

    /// <summary>
    /// Clears the used-points list before filling it, so a new page replaces the previous one
    /// rather than adding to it. A null list leaves it empty and shows the "no history" label; any
    /// non-null list, even an empty one, hides that label.
    /// </summary>
    public void SetUsedHistoryList(List<PointUsedHistoryList> data) {
        mConsumptionHistoryList.ClearItemAll();
        if (data != null) {
            mConsumptionHistoryList.SetPointUsedHistoryList(data);
        }

        if (Label_no_history != null) {
            NGUITools.SetActive(Label_no_history.gameObject, (data == null));
        }
    }

    public void SetGetHistoryList(List<PointGetHistoryList> data) {
        mPaymentHistoryList.ClearItemAll();
        if (data != null) {
            mPaymentHistoryList.SetPointGetHistoryList(data);
        }

        if (Label_no_history != null) {
            NGUITools.SetActive(Label_no_history.gameObject, (data == null));
        }

    }

    /// <summary>
    /// Next shows only while page is below page_max, and back only above page 1. For example, page
    /// 1 of 3 shows only next, page 3 of 3 shows only back, and page_max 0 (no rows) hides both.
    /// </summary>
    public void SetPageTextAndButton(int page, int page_max) {
        if (btn_next != null) {
            NGUITools.SetActive(btn_next.gameObject, (page < page_max));
        }
        if (btn_back != null) {
            NGUITools.SetActive(btn_back.gameObject, (1 < page));
        }
        SetPageText(page);
    }

    private void OnTub_01() {
        // The toggle's onChange also fires when the toggle is switched off, so only a toggle
        // turning on gets past this check.
        if (tub_01 == null || !tub_01.value) {
            return;
        }
        // tub_index starts at 0, so turning the first tab on while it is already current does
        // nothing more.
        if (tub_index == 0) {
            return;
        }
        tub_index = 0;

        SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");

        if (mConsumptionHistoryList != null) {
            mConsumptionHistoryList.SetView(true);
        }

        if (mPaymentHistoryList != null) {
            mPaymentHistoryList.SetView(false);
        }

        // The root sends back the stored page numbers for the used list, which refreshes the page
        // text and buttons for this tab.
        if (mShopHistoryRoot != null) {
            mShopHistoryRoot.ReqUseHistoryList();
        }

        // The label's visibility comes from the row count in the last status passed to SetData,
        // not from the list contents. Without a status the label stays hidden.
        if (Label_no_history != null) {
            bool IsDisp = false;

            if (_PointStatus != null) {
                IsDisp = (0 >= _PointStatus.RowCountPointUsed);
            }
            NGUITools.SetActive(Label_no_history.gameObject, IsDisp);
        }
    }

    private void OnTub_02() {
        if (tub_02 == null || !tub_02.value) {
            return;
        }
        if (tub_index == 1) {
            return;
        }
        tub_index = 1;

        SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");

        if (mConsumptionHistoryList != null) {
            mConsumptionHistoryList.SetView(false);
        }

        if (mPaymentHistoryList != null) {
            mPaymentHistoryList.SetView(true);
        }

        // On the first switch to this tab, the root starts fetching the first page of
        // obtained-point history. Later switches only restore its page text and buttons.
        if (mShopHistoryRoot != null) {
            mShopHistoryRoot.ReqGetHistoryList();
        }

        if (Label_no_history != null) {
            bool IsDisp = false;

            if(_PointStatus != null) {
                IsDisp = (0 >= _PointStatus.RowCountPointGetPaid);
            }
            NGUITools.SetActive(Label_no_history.gameObject, IsDisp);
        }
    }

    /// <summary>
    /// Which list is paged depends on which tab toggle is on. The accept sound plays even if
    /// neither toggle is on.
    /// </summary>
    private void OnButtonBack() {
        if (mShopHistoryRoot != null) {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            if (tub_01.value) {
                mShopHistoryRoot.ReqBackUseHistoryPage();
            }
            else if (tub_02.value) {
                mShopHistoryRoot.ReqBackGetHistoryPage();
            }
        }
    }

    private void OnButtonNext() {
        if (mShopHistoryRoot != null) {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            if (tub_01.value) {
                mShopHistoryRoot.ReqNextUseHistoryPage();
            }
            else if (tub_02.value) {
                mShopHistoryRoot.ReqNextGetHistoryPage();
            }
        }
    }

    private void OnButtonASCT() {
        if (mShopHistoryRoot != null) {
            mShopHistoryRoot.ReqASCT();
        }
    }

    private void OnButtonLaw() {
        if (mShopHistoryRoot != null) {
            mShopHistoryRoot.ReqLaw();
        }
    }

    private void SetPageText(int page) {
        if (text_page != null) {
            // Formats the number followed by the Japanese word for page.
            text_page.text = string.Format("{0}ページ", page);
        }
    }

    protected override void awakeControll() {

        Transform targetTransform;

        // Each history list component is added at runtime onto its scroll view. A missing scroll
        // view leaves that list null.
        targetTransform = findTransform("scroll_view");
        if (targetTransform != null) {
            mConsumptionHistoryList = targetTransform.gameObject.AddComponent<ConsumptionHistoryList>();
        }

        targetTransform = findTransform("scroll_view_2");
        if (targetTransform != null) {
            mPaymentHistoryList = targetTransform.gameObject.AddComponent<PaymentHistoryList>();
            // Hiding the obtained-points list here makes the used-points list the one shown first,
            // which matches tub_index 0.
            mPaymentHistoryList.SetView(false);
        }

        possession_num_Label = findObject<UILabel>("possession/num_Label");
        pay_num_Label = findObject<UILabel>("pay/num_Label");
        free_num_Label = findObject<UILabel>("free/num_Label");


        text_page = getWidget<UILabel>("text_page");
        if (text_page != null) {
            text_page.text = string.Empty;
        }

        Label_no_history = getWidget<UILabel>("Label_no_history");
        if(Label_no_history != null) {
            NGUITools.SetActive(Label_no_history.gameObject, false);
        }


        MstDefines mstDefines = MstDefinesGetter.GetCommon();

        tub_01 = findObject<UIToggle>("tub_01");
        if (tub_01 != null) {
            tub_index = 0;
            EventDelegate.Add(tub_01.onChange, new EventDelegate.Callback(OnTub_01));
            // Both tabs are hidden when the common master defines set shop_history_tab_hide.
            // Without those defines the tabs keep their layout state.
            if (mstDefines != null) {
                NGUITools.SetActive(tub_01.gameObject, !mstDefines.shop_history_tab_hide);
            }
        }
        
        tub_02 = findObject<UIToggle>("tub_02");
        if (tub_02 != null) {
            EventDelegate.Add(tub_02.onChange, new EventDelegate.Callback(OnTub_02));
            if (mstDefines != null) {
                NGUITools.SetActive(tub_02.gameObject, !mstDefines.shop_history_tab_hide);
            }
        }
        btn_back = getWidgetContainer<UIButton>("btn_back");
        if (btn_back != null) {
            AddEventTrigger(btn_back.gameObject, this, "OnButtonBack", "onClick");
            // The page buttons start hidden and appear only once SetPageTextAndButton receives
            // page counts.
            NGUITools.SetActive(btn_back.gameObject, false);
        }

        btn_next = getWidgetContainer<UIButton>("btn_next");
        if (btn_next != null) {
            AddEventTrigger(btn_next.gameObject, this, "OnButtonNext", "onClick");
            NGUITools.SetActive(btn_next.gameObject, false);
        }

        btn_Law = getWidgetContainer<UIButton>("btn_Law");
        if(btn_Law != null) {
            // The Law and ASCT buttons only forward to the root, which sends its own select
            // events.
            AddEventTrigger(btn_Law.gameObject, this, "OnButtonLaw", "onClick");
        }

        btn_ASCT = getWidgetContainer<UIButton>("btn_ASCT");
        if (btn_ASCT != null) {
            AddEventTrigger(btn_ASCT.gameObject, this, "OnButtonASCT", "onClick");
        }
    }

    protected override void startControll() {
    }

    protected override void updateControll() {

    }
    protected override void destroyControll() {
    }
}
