/*
 * Runs the point history screen as a step machine that is polled every frame. It waits for the
 * layout prefab, builds the menu from it, fetches the point status and the first page of
 * used-point history, and then settles in Running. Page and tab requests from ShopHistoryMenu
 * change an offset and return the machine to a request step. That step starts a JSON loader on the
 * lobby object and waits for it to finish before handing the list to the menu. Used and obtained
 * histories keep separate offsets and page numbers, and page moves are ignored outside Running.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopHistoryRoot : UIControllBase {

	/// <summary>
	/// Each Req step runs once and then moves to its Wait step, which polls the loader until it has
	/// loaded. The Wait steps for the two lists return to Running.
	/// </summary>
	enum Step {
		WaitPrefabLoad,
		Init,
		ReqGetPointStatus,
		WaitGetPointStatus,
		ReqGetPointUsedHistoryList,
		WaitGetPointUsedHistoryList,
		ReqGetPointGetHistoryList,
		WaitGetPointGetHistoryList,
		ListReset,
		ListView,
		Running,
	}

    /// <summary>
    /// Number of rows requested per page; offsets move in steps of this size.
    /// </summary>
    private const int MAX_PER_PAGE = 100;

	private Step mStep;

    /// <summary>
    /// Zero-based row offsets of the page shown in each list. The page numbers are derived from
    /// these offsets.
    /// </summary>
    private int mUseHistoryOffset;
    private int mGetHistoryOffset;
    private int mUsePageNow;
    private int mUsePageMax;
    private int mGetPageNow;
    private int mGetPageMax;

    /// <summary>
    /// Stays true until the obtained-history tab is first opened, which is when its first page is
    /// fetched.
    /// </summary>
    private bool GethistoryFirst = true;

	private ShopHistoryMenu mShopHistoryMenu;

	UnityEngine.Object prefabShopHistory;

    /// <summary>
    /// The screen can't start until OnLoad_LayoutPrefab has stored the layout prefab.
    /// </summary>
    private bool IsReady {
        get{return prefabShopHistory != null;}
	}

	public void ReqASCT() {
		gameObject.SendMessage("Event_Select_ASCT");
	}

	public void ReqLaw() {
		gameObject.SendMessage("Event_Select_Law");
	}

    /// <summary>
    /// Used history is already loaded during startup, so reopening its tab only sends its page
    /// numbers to the menu again.
    /// </summary>
    public void ReqUseHistoryList() {
        mShopHistoryMenu.SetPageTextAndButton(mUsePageNow, mUsePageMax);
    }

    public void ReqGetHistoryList() {

        if (GethistoryFirst == true) {
            mGetHistoryOffset = 0;

            ReqGetHistory();

            GethistoryFirst = false;
        }
        else {

            mShopHistoryMenu.SetPageTextAndButton(mGetPageNow, mGetPageMax);
        }
    }

    public void ReqBackGetHistoryPage() {
        if (mStep != Step.Running) {
            return;
        }

        // Moving back stops at the first page: offset 100 becomes 0, and offset 0 stays 0.
        mGetHistoryOffset -= MAX_PER_PAGE;
        if (mGetHistoryOffset < 0) {
            mGetHistoryOffset = 0;
        }

        ReqGetHistory();
    }

    public void ReqNextGetHistoryPage() {
        if (mStep != Step.Running) {
            return;
        }

        PointStatus mPointStatus = PointStatusGetter.GetData();

        // A next page exists only if rows remain past the current page. With 250 rows, offset 100
        // moves to 200 because 200 < 250, but from 200 it stops because 300 is not below 250.
        if (mGetHistoryOffset + MAX_PER_PAGE < mPointStatus.RowCountPointGetPaid) {
            mGetHistoryOffset += MAX_PER_PAGE;
            ReqGetHistory();
        }
    }

    public void ReqBackUseHistoryPage() {
        if (mStep != Step.Running) {
            return;
        }

        mUseHistoryOffset -= MAX_PER_PAGE;
        if (mUseHistoryOffset < 0) {
            mUseHistoryOffset = 0;
        }

        ReqUseHistory();
    }

    public void ReqNextUseHistoryPage() {
        if (mStep != Step.Running) {
            return;
        }

        PointStatus mPointStatus = PointStatusGetter.GetData();

        if (mUseHistoryOffset + MAX_PER_PAGE < mPointStatus.RowCountPointUsed) {
            mUseHistoryOffset += MAX_PER_PAGE;
            ReqUseHistory();
        }
    }

    /// <summary>
    /// Stores the layout prefab sent with the message. A missing telegram or object is ignored, and
    /// the screen keeps waiting.
    /// </summary>
    void OnLoad_LayoutPrefab(VALVORIASendMessageTelegram arg) {
        if (arg == null || null == arg.gameObject) {
            return;
        }
        
        prefabShopHistory = arg.gameObject;
    }

	protected override void awakeControll() {
		base.awakeControll();

		mStep = Step.WaitPrefabLoad;

		gameObject.AddComponent<APEvent_PurchaseHistory>();

		// Sends the footer back button to OnEventBack.
		LobbyFooterPartsController.SetBackBtnMethod(gameObject, "OnEventBack");
	}
    protected override void startControll() {
        base.startControll();
    }

	protected override void updateControll() {

		switch(mStep){
		case Step.WaitPrefabLoad:
            if (IsReady == true) {
				mStep = Step.Init;
			}
			break;

		case Step.Init:
			InitList();
			mStep = Step.ReqGetPointStatus;
			break;

		case Step.ReqGetPointStatus:
			ReqGetPointStatus();
			break;

		case Step.WaitGetPointStatus:
			// Once the point status has loaded, it is passed to the menu and the first
			// used-history page is requested. ReqUseHistory also chooses the next step.
			if (ILoadJsonUserNlib<JsonData_GetPointStatus, PointStatus>.GetInstance().isLoaded()) {

				PointStatus mPointStatus = PointStatusGetter.GetData();
				mShopHistoryMenu.SetData(mPointStatus);

                mUseHistoryOffset = 0;
                
                ReqUseHistory();
			}
			break;

		case Step.ReqGetPointUsedHistoryList:
            ReqGetPointUsedHistoryList(mUseHistoryOffset);
            break;

		case Step.WaitGetPointUsedHistoryList:
			if (ILoadJsonUserNlib<JsonData_GetPointUsedHistoryList, PointUsedHistoryList>.GetInstance().isLoaded()) {

				List<PointUsedHistoryList> mPointUsedHistoryList = PointUsedHistoryListGetter.GetDataList();

				mShopHistoryMenu.SetUsedHistoryList(mPointUsedHistoryList);
				
                // Running lets page requests through again.
                mStep = Step.Running;
			}
			break;

            
		case Step.ReqGetPointGetHistoryList:
            ReqGetPointGetHistoryList(mGetHistoryOffset);
            break;

		case Step.WaitGetPointGetHistoryList:
			if (ILoadJsonUserNlib<JsonData_GetPointGetHistoryList, PointGetHistoryList>.GetInstance().isLoaded()) {

				List<PointGetHistoryList> mPointGetHistoryList = PointGetHistoryListGetter.GetDataList();

				mShopHistoryMenu.SetGetHistoryList(mPointGetHistoryList);

                mStep = Step.Running;
			}
			break;
			
		case Step.ListView:
			break;
		}
	}

	void OnEventBack(){
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		SendMessage("Event_Select_Back");
	}

	private void InitList(){
        // The menu is created under this object and given this root as its receiver. It exists
        // before any later step uses mShopHistoryMenu.
        GameObject gameObject = GameObject.Instantiate(prefabShopHistory) as GameObject;
		SetParent( gameObject, transform );

		mShopHistoryMenu = gameObject.AddComponent<ShopHistoryMenu>();
		mShopHistoryMenu.SetReceiver(this);
	}

	private void ReqGetPointStatus() {

		// Any earlier loader on the lobby object is destroyed first, so the new one starts a fresh
		// request.
		var behv = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPointStatus>();
		if (behv != null) {
			Destroy(behv);
		}
		behv = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPointStatus>();

		mStep = Step.WaitGetPointStatus;
	}

	private void ReqGetPointUsedHistoryList(int offset) {

        var behv = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPointUsedHistoryList>();

		if (behv != null) {
			Destroy(behv);
		}
        behv = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPointUsedHistoryList>();
        behv.offset = offset;
        behv.limit = MAX_PER_PAGE;

		mStep = Step.WaitGetPointUsedHistoryList;
	}

	private void ReqGetPointGetHistoryList(int offset) {

        var behv = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPointGetHistoryList>();

        if (behv != null) {
            Destroy(behv);
        }
        behv = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPointGetHistoryList>();
        behv.offset = offset;
        behv.limit = MAX_PER_PAGE;

        mStep = Step.WaitGetPointGetHistoryList;
	}

    private void ReqUseHistory() {

        PointStatus mPointStatus = PointStatusGetter.GetData();

        if (0 < mPointStatus.RowCountPointUsed) {

            mStep = Step.ReqGetPointUsedHistoryList;

            // Page numbers start at 1 and round up. With 250 rows and offset 100, the page is
            // 100/100+1 = 2 and the max is 249/100+1 = 3.
            mUsePageNow = mUseHistoryOffset / MAX_PER_PAGE + 1;
            mUsePageMax = (mPointStatus.RowCountPointUsed - 1) / MAX_PER_PAGE + 1;

            mShopHistoryMenu.SetPageTextAndButton(mUsePageNow, mUsePageMax);

        }
        else {
            // With no rows, the list is cleared and no request is made. A page max of 0 makes the
            // menu hide both page buttons.
            mShopHistoryMenu.SetUsedHistoryList(null);

            mUsePageNow = mUseHistoryOffset / MAX_PER_PAGE + 1;
            mUsePageMax = 0;

            mShopHistoryMenu.SetPageTextAndButton(mUsePageNow, mUsePageMax);
            mStep = Step.Running;
        }
    }

    private void ReqGetHistory() {

        PointStatus mPointStatus = PointStatusGetter.GetData();

        if (0 < mPointStatus.RowCountPointGetPaid) {

            mStep = Step.ReqGetPointGetHistoryList;

            mGetPageNow = mGetHistoryOffset / MAX_PER_PAGE + 1;
            mGetPageMax = (mPointStatus.RowCountPointGetPaid - 1) / MAX_PER_PAGE + 1;

            mShopHistoryMenu.SetPageTextAndButton(mGetPageNow, mGetPageMax);

        }
        else {
            mShopHistoryMenu.SetGetHistoryList(null);

            mGetPageNow = mGetHistoryOffset / MAX_PER_PAGE + 1;
            mGetPageMax = 0;

            mShopHistoryMenu.SetPageTextAndButton(mGetPageNow, mGetPageMax);
            mStep = Step.Running;
        }
    }
}
