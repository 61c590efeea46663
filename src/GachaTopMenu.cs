/*
 * Runs a gacha top screen of up to four tabs, each backed by a PageData. SetGachaData takes the
 * page list. SettingTub shows a premium or a friend toggle for each page, chosen by its price
 * type, and SetPage passes the chosen page to the GachaTopItem component and updates toggles and
 * window bases through SetTub. updateControll shows the banner web view only when no other window
 * covers the screen, and only once the URL list has loaded and a frame counter has passed its
 * limit. Hiding the web view sets resetWebview, so the next show rebuilds the banner for the
 * current page.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("")]
public class GachaTopMenu : UIControllBase
{
    /// <summary>
    /// Tab indices 0 to 3 given to SetPage by the OnTub handlers; Tub01 is index 0, matching the i
    /// + 1 naming used in awakeControll.
    /// </summary>
    private enum TubNumber
    {
        Tub01,
        Tub02,
        Tub03,
        Tub04,
    }

    /// <summary>
    /// One tab's gacha settings, where any of the three may be null; each property returns the
    /// first non-null one in its own fixed order.
    /// </summary>
    public class PageData
    {
        public Gachasetting onceGacha;
        public Gachasetting moreGacha;
        public Gachasetting onceGachaLimit;

        /// <summary>
        /// 景品リスト
        /// </summary>
        public GetGachaPrizeList gachaPrizeList;

        /// <summary>
        /// リストから取得する時にはstr_group_idの方を先に取得する(グループ単位でguaranteedを持っている前提)
        /// </summary>
        public int groupId
        {
            // Order is onceGacha, moreGacha, onceGachaLimit; -1 when all three are null.
            get
            {
                if (onceGacha != null)
                {
                    return onceGacha.groupId;
                }
                if (moreGacha != null)
                {
                    return moreGacha.groupId;
                }
                if (onceGachaLimit != null)
                {
                    return onceGachaLimit.groupId;
                }
                return -1;
            }
        }

        /// <summary>
        /// リストから取得する時にはstr_group_idの方を先に取得する(グループ単位でguaranteedを持っている前提)
        /// </summary>
        public int gachaId
        {
            get
            {
                // The limited once gacha wins here, so a page holding both a limited and a normal
                // once gacha reports the limited id; -1 when none is set.
                if (onceGachaLimit != null)
                {
                    return onceGachaLimit.gachaId;
                }
                if (onceGacha != null)
                {
                    return onceGacha.gachaId;
                }
                if (moreGacha != null)
                {
                    return moreGacha.gachaId;
                }
                return -1;
            }
        }

        /// <summary>
        /// Same order as gachaId, so the tab label comes from the limited gacha when one exists;
        /// empty string when none is set.
        /// </summary>
        public string get_name
        {
            get
            {
                if (onceGachaLimit != null)
                {
                    return onceGachaLimit.name;
                }
                if (onceGacha != null)
                {
                    return onceGacha.name;
                }
                if (moreGacha != null)
                {
                    return moreGacha.name;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses groupId's order; SettingTub compares the result with "Point", so an empty result
        /// counts as a premium tab.
        /// </summary>
        public string get_priceType
        {
            get
            {
                if (onceGacha != null)
                {
                    return onceGacha.PriceType;
                }
                if (moreGacha != null)
                {
                    return moreGacha.PriceType;
                }
                if (onceGachaLimit != null)
                {
                    return onceGachaLimit.PriceType;
                }
                return string.Empty;
            }
        }
    }

    UILabel title_Label;
    
    /// <summary>
    /// Starts false, but SetPage always calls WebViewActive(false), which sets it, so the first
    /// banner load follows SetGachaData.
    /// </summary>
    bool resetWebview = false;
	List<PageData> pageList;
	GachaTop gachaTop;
	GachaTopItem gachaItem;

    LLState_Lobby_Gasha lobbyclass = null;

    UIUtil_WebView webViewObj;
    Transform WebView_wall;
	/// <summary>
	/// Index into pageList; kept across SetGachaData calls unless it falls out of range.
	/// </summary>
	int nowPage = 0;

    Transform btn_ASCT;

    // View Data 

    GameObject prefab_layout_base;

	/// <summary>
	/// After awakeControll each list holds four entries indexed by tab slot, null where the object
	/// or its UIToggle is missing.
	/// </summary>
	List<UIToggle> tub_premium_list;
	List<UIToggle> tub_friend_list;
    GameObject window_base_01;
    GameObject window_base_03;

    public bool lotteryButtonOn = false;

    /// <summary>
    /// ガチャコンテンツで、Web画面を表示するかどうかの判定（parent>LLState_Lobby_Gasha）
    /// </summary>
    public bool webviewVisible = false;
    /// <summary>
    /// Counts frames after the URL list loads; the check is strict, so updates begin once the
    /// counter reaches 11, and SetBannerWebView resets it to 0.
    /// </summary>
    int webviewWaitCounter = 0;
    readonly int webviewWaitTime = 10; // 10フレーム後に作成

    /// <summary>
    /// getInstanceを呼ぶと別ページのGachaTopMenuが取れるのでInstanceだけ別で保持する
    /// </summary>
    private static GachaTopMenu mInstance;

    /// <summary>
    /// Returns the component whose awakeControll ran most recently.
    /// </summary>
    public static GachaTopMenu getInstance()
    {
        return mInstance;
    }
	
    void Attach_Instance(VALVORIASendMessageTelegram arg)
    {
        prefab_layout_base = arg.gameObject;
    }
    protected override void awakeControll()
    {
        mInstance = this;
        // The inquiry button's trigger targets this event component, while tab triggers target
        // this class.
        var eventComponent = gameObject.AddComponent<APEvent_Lobby_Gasha>();

		gachaItem = gameObject.AddComponent<GachaTopItem> ();
		gachaItem.gachaTopMenu = this;

        // Without a "WebView" child, webViewObj stays null.
        Transform trfm = findTransform("WebView");
        if (trfm)
        {
            webViewObj = trfm.gameObject.AddComponent<UIUtil_WebView>();
        }

        WebView_wall = findTransform("WebView_wall");

        resetWebview = false;
   
		// 問い合わせボタン
        btn_ASCT = findTransform("btn_ASCT");
        if (btn_ASCT)
        {
            // With review_bool set, the inquiry button is hidden and gets no trigger.
            if (MstDefinesGetter.GetCommon().review_bool)
            {
                NGUITools.SetActive(btn_ASCT.gameObject, false);
            }
            else
            {
                AddEventTrigger(btn_ASCT.gameObject, eventComponent, "Event_Select_Specific", "onClick");
            }
        }


        trfm = findTransform("window_base_01");
        if (trfm)
        {
            window_base_01 = trfm.gameObject;
        }

        trfm = findTransform("window_base_03");
        if (trfm)
        {
            window_base_03 = trfm.gameObject;
        }


        trfm = null;
		// Used without a null check in the loop below, so the gacha_top_menu child must exist.
		Transform slc_gacha_menu_ = findTransform ("gacha_top_menu");

		tub_premium_list = new List<UIToggle>();			
		tub_friend_list = new List<UIToggle>();			

		// For slot i it looks up tub_premium_0(i+1) and tub_friend_0(i+1); for example, i = 2
		// gives tub_premium_03 and tub_friend_03, both calling OnTub03. Both start hidden until
		// SettingTub runs.
		for ( int i =0; i<4; ++i ) {

            trfm = findTransform(slc_gacha_menu_.gameObject, string.Format("tub_premium_{0:00}", i + 1));
            if (trfm != null)
            {
				var _up_10_other_frame = trfm.GetComponent<UIToggle>() ;
				if ( null != _up_10_other_frame ) {
					AddEventTrigger( _up_10_other_frame.gameObject, this, string.Format("OnTub{0:00}", i+1), "onPress" );
				}

                NGUITools.SetActive(trfm.gameObject, false);

				tub_premium_list.Add(_up_10_other_frame);
           	}
            else
            {
				tub_premium_list.Add(null);
            }

            trfm = findTransform(slc_gacha_menu_.gameObject, string.Format("tub_friend_{0:00}", i + 1));
            if (trfm != null)
            {
				var _up_10_other_frame = trfm.GetComponent<UIToggle>() ;
				if ( null != _up_10_other_frame ) {
					AddEventTrigger( _up_10_other_frame.gameObject, this, string.Format("OnTub{0:00}", i+1), "onPress" );
				}

                NGUITools.SetActive(trfm.gameObject, false);

				tub_friend_list.Add(_up_10_other_frame);
			}
            else
            {
                tub_friend_list.Add(null);
            }
		}

        lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Gasha>();

    }

    protected override void startControll()
    {

        // Each start returns to the first tab.
        nowPage =0;
    }

    protected override void updateControll()
    {
        // True means no detail, purchase or tutorial window is up and the lobby state's
        // webviewVisible is true.
        bool flag = IsOtherWindowActive();

        if (ILoadJsonUserNlib<JsonData_UrlList, GetUrlList>.GetInstance().isLoaded())
        {
            if (webviewWaitTime < webviewWaitCounter)
            {
                // PageData is null until SetGachaData has delivered pages through SetPage.
                if (gachaItem.PageData != null)
                {
                    WebViewActive(flag);
                }
            }
            else
            {
                ++webviewWaitCounter;
            }
        }
        
        if(lobbyclass != null)
        { 
            // The back key is consumed every time, but goes home only when no other window is
            // showing.
            if(lobbyclass.onBackKey == true)
            {
                lobbyclass.onBackKey = false;

                if(flag == true)
                {
                    SendMessage("Event_Select_BackToHome");
                }
            }
        }
    }

    protected override void destroyControll()
    {
    }


    // -----------------------------------------------
    // ボタンイベント
    //

	private void OnDetail( )
    {
        // Builds "<spaceId>_detail", taking the space id in the same order as gachaId and falling
        // back to "gasha_pr01" when it is null or empty; for example, "abc" gives "abc_detail".
        if (gachaItem.PageData == null)
        {
            return;
        }

        string webviewSpaceId = string.Empty;

        string strSpaceId = null;
        if (gachaItem.PageData.onceGachaLimit != null)
        {
            strSpaceId = gachaItem.PageData.onceGachaLimit.webviewSpaceId;
        }
        else if (gachaItem.PageData.onceGacha != null)
        {
            strSpaceId = gachaItem.PageData.onceGacha.webviewSpaceId;
        }
        else if (gachaItem.PageData.moreGacha != null)
        {
            strSpaceId = gachaItem.PageData.moreGacha.webviewSpaceId;
        }
        if (string.IsNullOrEmpty(strSpaceId))
        {
            strSpaceId = "gasha_pr01";
        }

        webviewSpaceId += strSpaceId;
        webviewSpaceId += "_detail";
        
        SendMessage("Event_Select_GachaDetail", webviewSpaceId);
	}

	private void OnBuy( )
    {
		SendMessage("Event_Select_StoneShop");
	}
	
	private void OnTub01( )
    {
		// Each tab handler plays the switch sound and then calls SetPage, which ignores tabs
		// beyond pageList.Count.
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
		SetPage ((int)TubNumber.Tub01);
	}
	private void OnTub02( )
    {
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
		SetPage ((int)TubNumber.Tub02);
	}
	private void OnTub03( )
    {
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
		SetPage ((int)TubNumber.Tub03);
	}
	private void OnTub04( )
    {
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
		SetPage ((int)TubNumber.Tub04);
	}


    /// <summary>
    /// タブの設定
    /// </summary>
	private void SettingTub( )
    {
        // For each slot with a page, a price type of "Point" shows the friend toggle and anything
        // else shows the premium one, labelled with the page name, while the other toggle is
        // hidden. Slots without a page hide both. For example, types X, "Point", Y give premium,
        // friend, premium and two hidden toggles.
        for (int i = 0; i < 4; ++i)
        {
            if (i < pageList.Count)
            {
                if (pageList[i].get_priceType != "Point") 
                {
                    if (tub_premium_list[i] != null)
                    {
                        NGUITools.SetActive(tub_premium_list[i].gameObject, true);
   
                        var label_ = tub_premium_list[i].GetComponentInChildren<UILabel>();
                        if (label_)
                        {
                            label_.text = pageList[i].get_name;
                        }
                    }
					if ( tub_friend_list[i] != null ) {
                        NGUITools.SetActive(tub_friend_list[i].gameObject, false);
                    }
                }
                else
                {
					if ( tub_premium_list[i] != null ) {
						NGUITools.SetActive( tub_premium_list[i].gameObject , false );   
					}

                    if (tub_friend_list[i] != null)
                    {
                        NGUITools.SetActive(tub_friend_list[i].gameObject, true);
                       
                        var label_ = tub_friend_list[i].GetComponentInChildren<UILabel>();
                        if (label_)
                        {
                            label_.text = pageList[i].get_name;
                        }
                    }
				}
                
            }
            else
            {
				if ( tub_premium_list[i] != null ) {
					NGUITools.SetActive( tub_premium_list[i].gameObject , false );   
				}
                if (tub_friend_list[i] != null)
                {
					NGUITools.SetActive( tub_friend_list[i].gameObject , false );   
				}
            }
        }
	}
	
	private void SetPage(int page)
    {
		// Out-of-range pages are ignored; pageList is read here, so it must be set by SetGachaData
		// first.
		if (0 <= page && page < pageList.Count)
        {
			nowPage = page;
			gachaItem.PageData = pageList [page];
			SetTub (nowPage);
			// Hiding marks the web view for a reload, so updateControll loads the new page's
			// banner when it shows it again.
			WebViewActive(false);
		}
	}
	
	public void SetView(bool flag)
    {
		NGUITools.SetActive(this.gameObject, flag);		
	}

	public void SetReceiver(GachaTop root)
    {
		gachaTop = root;
	}

	public void SetGachaData(List<PageData> data)
    {
        lotteryButtonOn = false;
        // Null or empty data keeps the previous pages and toggles.
        if ((data != null) && (0 < data.Count))
        {
            pageList = data;

            // The current tab survives when the new list is long enough; for example, nowPage 2
            // with only two pages drops to 0.
            if (pageList.Count <= nowPage)
            {
                nowPage = 0;
            }

            SettingTub();

            SetPage(nowPage);
        }
    }


    public void RemoveWebView()
    {
        if (webViewObj != null)
        {
            webViewObj.RemoveWebView();
        } 

    }
	
	private void SetTub(int page){
       
        // Stays true unless the active friend toggle sits at page, which picks window_base_03 over
        // window_base_01. Each visible toggle's value is set true only at page.
        bool premium =true;

        for (int i = 0; i < 4; ++i)
        {


			if ( tub_premium_list[i] != null && tub_premium_list[i].gameObject.activeSelf ) {
				tub_premium_list[i].value = ((int)i == page) ;
				if ( (int)i == page ) {
					premium =true;
				}
			}
			if ( tub_friend_list[i] != null && tub_friend_list[i].gameObject.activeSelf ) {
				tub_friend_list[i].value = ((int)i == page);
				if ( (int)i == page ) {
					premium =false;
				}
			}
		}

        if (premium)
        {
            Debug.Log("tab premium");
            NGUITools.SetActive(window_base_01, true);
            NGUITools.SetActive(window_base_03, false);

        }
        else
        {
            Debug.Log("tab friend");
            NGUITools.SetActive(window_base_01, false);
            NGUITools.SetActive(window_base_03, true);
        }
	}
    // -----------------------------------------------
    // Webview 
    //
    private void SetBannerWebView()
    {
        // Takes the space id the same way as OnDetail but adds "_banner", then shows it against
        // WebView_wall.
        if (webViewObj)
        {
            if (!webViewObj.gameObject.activeSelf)
            {
                webViewObj.gameObject.SetActive(true);
            }
            string webviewSpaceId = string.Empty;

            string strSpaceId = null;
            if (gachaItem.PageData.onceGachaLimit != null)
            {
                strSpaceId = gachaItem.PageData.onceGachaLimit.webviewSpaceId;
            }
            else if (gachaItem.PageData.onceGacha != null)
            {
                strSpaceId = gachaItem.PageData.onceGacha.webviewSpaceId;
            }
            else if (gachaItem.PageData.moreGacha != null)
            {
                strSpaceId = gachaItem.PageData.moreGacha.webviewSpaceId;
            }
            if (string.IsNullOrEmpty(strSpaceId))
            {
                strSpaceId = "gasha_pr01";
            }

            webviewSpaceId += strSpaceId;
            webviewSpaceId += "_banner";

            webViewObj.ViewSelectScreenUseStringEx(webviewSpaceId, WebView_wall);

            // Restarts the frame wait, so updateControll leaves the web view alone for another 11
            // frames.
            webviewWaitCounter = 0;
        }
    }
    /// <summary>
    /// webview表示制御
    /// </summary>
    /// <param name="active"></param>
    private void WebViewActive(bool active)
    {

        // Visibility follows active on every call; the banner is rebuilt only on the first show
        // after a hide.
        webViewObj.gameObject.SetActive(active);

        if (active)
        {
            // 表示状態
            if (resetWebview)
            {
                SetBannerWebView();
                
                resetWebview = false;
            }

        }
        else
        {
            // 非表示状態
            resetWebview = true;
        }
        
    }

    public void SetWebviewVisible(bool flag)
    {
        // Writes the flag that IsOtherWindowActive requires to be true.
        lobbyclass.webviewVisible = flag;
    }

    /// <summary>
    /// 他のフレームが表示されるかどうかを判定
    /// </summary>
    /// <returns>true:表示しない。false:表示する。</returns>
    private bool IsOtherWindowActive()
    {
        // True only if the detail, other-specific and purchase states are all absent, the tutorial
        // window is absent or inactive, and lobbyclass.webviewVisible is true.
        bool aFlag = true;

        // 詳細、Tap交換、テロップフレーム、WebviewのFlagがすべて表示しないかどうかを判定する
        return null == LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_GachaDetail>()
            && null == LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherSpecific>()
            && null == LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>()
            && (null == SystemBase<TutorialWindowController>.Instance || false == SystemBase<TutorialWindowController>.Instance.GetActive())
            && lobbyclass.webviewVisible == aFlag;

    }

}
