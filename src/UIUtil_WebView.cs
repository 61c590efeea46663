/*
 * Shows a web page through a WebViewObject component on this object, recreating that component for
 * every page. Margins in Size (left, top, right, bottom, in screen pixels) come either from a
 * message parameter or from NGUI widget bounds. Visibility combines the enabled flag with whether
 * a dialog is open, and Update reapplies it when that changes. Pages report back with
 * comma-separated messages that open external links or change the lobby state; the overlay screens
 * listed by GetCloseLocationStateList are then closed.
 */
using GameDataEditor;
using System.Collections.Generic;
using TableDataBase;
using System;
using UnityEngine;

public class UIUtil_WebView : MonoBehaviour
{
    public string url;
    public Vector4 Size;

    public WebViewObject hundle;
    public bool isFrontThanDialog = false;
    private static readonly string webview_string = "/index.php?api=WebView&space_id=";

    /// <summary>
    /// The queued view methods reset this to false, and the next Update sets it to true; the
    /// predicate they pass to QueboxCollection returns it.
    /// </summary>
    private bool waitWebView = false;
    private bool loading = false;

    private ILocationLoaderOnState _locationState = null;
    public ILocationLoaderOnState locationState
    {
        get
        {
            return _locationState;
        }
        set
        {
            _locationState = value;
        }
    }

    /// <summary>
    /// Collects the state of each listed overlay screen whose instance currently exists, in a fixed
    /// order. The list is empty when none exist.
    /// </summary>
    List<ILocationLoaderOnState> GetCloseLocationStateList()
    {
        List<ILocationLoaderOnState> list = new List<ILocationLoaderOnState>();
        if (LocationEntityBase<LoginNotice>.getInstance() != null)
        {
            list.Add(LocationEntityBase<LoginNotice>.getInstance().state);
        }

        if (LocationEntityBase<ServerMaintenance>.getInstance() != null)
        {
            list.Add(LocationEntityBase<ServerMaintenance>.getInstance().state);
        }

        if (LocationEntityBase<EventQuestInfo>.getInstance() != null)
        {
            list.Add(LocationEntityBase<EventQuestInfo>.getInstance().state);
        }

        if (LocationEntityBase<DailyQuestInfo>.getInstance() != null)
        {
            list.Add(LocationEntityBase<DailyQuestInfo>.getInstance().state);
        }

        if (LocationEntityBase<PurchaseLaw>.getInstance() != null)
        {
            list.Add(LocationEntityBase<PurchaseLaw>.getInstance().state);
        }

        if (LocationEntityBase<BannerLanding>.getInstance() != null)
        {
            list.Add(LocationEntityBase<BannerLanding>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_GachaDetail>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_GachaDetail>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_Pvp24Prize>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_Pvp24Prize>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_OtherCredit>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_OtherCredit>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_OtherFaq>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_OtherFaq>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_OtherFund>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_OtherFund>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_OtherHelp>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_OtherHelp>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_OtherSpecific>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_OtherSpecific>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_OtherUserAgreement>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_OtherUserAgreement>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_ShopASCT>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_ShopASCT>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_ShopContract>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_ShopContract>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_ShopLaw>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_ShopLaw>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_ShinkaHelp>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_ShinkaHelp>.getInstance().state);
        }

        if (LocationEntityBase<Lobby_KyoukaHelp>.getInstance() != null)
        {
            list.Add(LocationEntityBase<Lobby_KyoukaHelp>.getInstance().state);
        }

        return list;
    }

    /// <summary>
    /// Default no-op handler used by View and LoadURL, so page messages are ignored on those paths.
    /// </summary>
    public System.Action<string> Callback = new System.Action<string>((msg) =>
    {

    });

    /// <summary>
    /// False whenever no WebViewObject exists, even if the last computed visibility was true.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            return _isvisible && hundle != null;
        }

    }

    /// <summary>
    /// Parameter has the form "&lt;margins&gt;@&lt;url&gt;": the text before '@' becomes the
    /// Vector4 margins and the text after it is the page address, so both parts are required.
    /// </summary>
    void View(VALVORIASendMessageTelegram args)
    {
        string[] param = args.Parameter.Split('@');
        Size = MyRefretion.convertVector4(param[0].Trim());
        string baseUrl = param[1].Trim();
        // Appends the current time so each load gets a distinct address. For example, "page.html"
        // becomes "page.html?time=<escaped now>", while "page.html?a=1" gets "&time=" instead.
        url = baseUrl + (baseUrl.Contains("?") ? "&" : "?") + "time=" + Uri.EscapeDataString(System.DateTime.Now.ToString());

        // Any existing WebViewObject is destroyed and a fresh one added, so Init and LoadURL
        // always run on a new component.
        hundle = this.gameObject.GetComponent<WebViewObject>();
        if (hundle != null)
        {
            Destroy(hundle);
        }
        hundle = this.gameObject.AddComponent<WebViewObject>();
        hundle.Init(Callback);
        hundle.LoadURL(url);

        hundle.SetMargins((int)Size.x, (int)Size.y, (int)Size.z, (int)Size.w);

        ChangeEnable(true);
    }

    /// <summary>
    /// Opens a screen by URL id after the waitWebView handshake: the id is resolved with GetURL,
    /// marked as read, and shown through ViewForUrl.
    /// </summary>
    void ViewSelectScreen(VALVORIASendMessageTelegram args)
    {
        System.Action wait = new System.Action(() =>
        {
            url = GetURL(args.Parameter);
            UrlDataGetter.UpdateReaded(args.Parameter);
            ViewForUrl(url);
        });

        // Setting this to false keeps the queued predicate false until Update sets it back to
        // true.
        waitWebView = false;
        QueboxCollection.createQueboxAndAddQue("ViewSelectScreen wait", () => { return waitWebView; }, wait);
    }

    /// <summary>
    /// Margins come from this object's widget bounds measured inside the bounds of its topmost
    /// parent.
    /// </summary>
    void ViewForUrl(string url)
    {
        UnityEngine.Bounds bound = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
        Transform rootT = transform;
        while (rootT.parent != null)
        {
            rootT = rootT.parent;
        }
        UnityEngine.Bounds rBounds = NGUIMath.CalculateAbsoluteWidgetBounds(rootT);
        SetViewSize(bound, rBounds);

        hundle = this.gameObject.GetComponent<WebViewObject>();
        if (hundle != null)
        {
            Destroy(hundle);
        }
        hundle = this.gameObject.AddComponent<WebViewObject>();
        hundle.Init((msg) =>
        {
            // Messages look like "OpenURL,<address>" or "ChangeState,<state name>"; only the first
            // two comma-separated fields are read.
            string[] split = msg.Split(',');
            bool isover = false;
            if (split[0] == "OpenURL")
            {
                Application.OpenURL(split[1]);
            }
            else if (split[0] == "ChangeState")
            {
                // The state change is attempted only when no screen mask is active and a
                // BackGroundFrame state is present; isover keeps the result.
                if (!ScreenMaskController.isActive && LocationEntityBase<BackGroundFrame>.getInstance().state != null)
                {
                    isover = APEvent_Lobby_Home.ChangeState(split[1]);
                }
            }

            // Runs after every message, whatever its kind. When isover is true, the event quest,
            // daily quest and login notice screens are removed; every other listed state is made
            // non-active.
            foreach (ILocationLoaderOnState state in GetCloseLocationStateList())
            {
                if (state.GetType() == typeof(LLState_EventQuestInfo) && isover)
                {
                    LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
                }
                else if (state.GetType() == typeof(LLState_DailyQuestInfo) && isover)
                {
                    LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
                }
                else if (state.GetType() == typeof(LLState_LoginNotice) && isover)
                {
                    LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
                }
                else if (state != null)
                {
                    state.callNonActive();
                }
            }

            // The state that owns this view is also made non-active after each message.
            if (locationState != null)
            {
                locationState.callNonActive();
            }
        });
        hundle.LoadURL(url);
        loading = true;
        hundle.SetMargins((int)Size.x, (int)Size.y, (int)Size.z, (int)Size.w);
        ChangeEnable(true);
    }

    /// <summary>
    /// String-parameter form of ViewSelectScreen; the queued action calls
    /// ViewSelectScreenUseStringEx.
    /// </summary>
    void ViewSelectScreenUseString(string args)
    {
        System.Action wait = new System.Action(() =>
        {
            ViewSelectScreenUseStringEx(args);
        });

        waitWebView = false;
        QueboxCollection.createQueboxAndAddQue("ViewSelectScreenUseString wait", () => { return waitWebView; }, wait);
    }

    /// <summary>
    /// Same flow as ViewForUrl, but it takes the URL id directly and can measure against
    /// transScreen instead of the topmost parent.
    /// </summary>
    public void ViewSelectScreenUseStringEx(string args, Transform transScreen = null)
    {
        Debug.Log(args);
        // A null or empty id returns before any web view is created.
        if (string.IsNullOrEmpty(args)) { return; }

        url = GetURL(args);
        UrlDataGetter.UpdateReaded(args);
        UnityEngine.Bounds bound = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
        Transform rootT = transScreen;
        if (rootT == null)
        {
            rootT = transform;
            while (rootT.parent != null)
            {
                rootT = rootT.parent;
            }
        }

        UIWidget[] widgets = rootT.GetComponentsInChildren<UIWidget>();
        string log = string.Empty;
        foreach (UIWidget item in widgets)
        {
            log += string.Format("{0}({1},{2}) \n", item.name, item.width, item.height);
        }
        Debug.Log(log);

        UnityEngine.Bounds rBounds = NGUIMath.CalculateAbsoluteWidgetBounds(rootT);
        SetViewSize(bound, rBounds);

        hundle = this.gameObject.GetComponent<WebViewObject>();
        if (hundle != null)
        {
            Destroy(hundle);
        }
        hundle = this.gameObject.AddComponent<WebViewObject>();
        hundle.Init((msg) =>
        {
            string[] split = msg.Split(',');
            bool isover = false;
            if (split[0] == "OpenURL")
            {
                Application.OpenURL(split[1]);
            }
            else if (split[0] == "ChangeState")
            {
                if (!ScreenMaskController.isActive && LocationEntityBase<BackGroundFrame>.getInstance().state != null)
                {
                    isover = APEvent_Lobby_Home.ChangeState(split[1]);
                }
            }

            foreach (ILocationLoaderOnState state in GetCloseLocationStateList())
            {
                if (state.GetType() == typeof(LLState_EventQuestInfo) && isover)
                {
                    LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
                }
                else if (state.GetType() == typeof(LLState_DailyQuestInfo) && isover)
                {
                    LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
                }
                else if (state.GetType() == typeof(LLState_LoginNotice) && isover)
                {
                    LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
                }
                else if (state != null)
                {
                    state.callNonActive();
                }
            }

            if (locationState != null)
            {
                locationState.callNonActive();
            }

        });
        hundle.LoadURL(url);
        loading = true;
        hundle.SetMargins((int)Size.x, (int)Size.y, (int)Size.z, (int)Size.w);
        ChangeEnable(true);
    }

    void SetFrontThanDialog(VALVORIASendMessageTelegram args)
    {
        string param = args.Parameter;
        // bool.Parse accepts "true" or "false" in any letter case and throws on anything else.
        isFrontThanDialog = bool.Parse(param);
        // Reapplies the current enabled flag so the new dialog rule takes effect at once.
        ChangeEnable(_isenable);
    }

    bool _isenable = false;
    bool _isvisible = false;

    /// <summary>
    /// The view is shown when enabled and either no dialog is open or isFrontThanDialog is set.
    /// Without a WebViewObject, only the flag is stored.
    /// </summary>
    public void ChangeEnable(bool enabled)
    {
        _isenable = enabled;
        if (hundle != null)
        {
            _isvisible = _isenable && (!DialogController.IsActiveDialog || isFrontThanDialog);
            hundle.SetVisibility(_isvisible);
        }
    }

    /// <summary>
    /// Hides the view by clearing the enabled flag.
    /// </summary>
    void Enable()
    {
        ChangeEnable(false);
    }

    void Update()
    {
        // The first call after waitWebView is reset only sets it back to true and skips the
        // visibility check.
        if (!waitWebView)
        {
            waitWebView = true;
            return;
        }

        // Reapplies when visibility equals the dialog flag, meaning the view is visible while a
        // dialog is open or hidden while none is. For example, when a dialog has just closed and
        // _isvisible is false, ChangeEnable shows the view again.
        if (_isenable && hundle != null && _isvisible == DialogController.IsActiveDialog)
        {
            ChangeEnable(_isenable);
        }
    }

    void OnDestroy()
    {
        if (hundle)
        {
            Destroy(hundle);
        }
    }

    void OnDisable()
    {
        // Disabling this component hides the view but keeps the WebViewObject.
        ChangeEnable(false);
    }

    public void RemoveWebView()
    {
        Debug.Log("RemoveWebView {0}", hundle);
        if (hundle)
        {
            Destroy(hundle);
        }
    }

    /// <summary>
    /// Measures both transforms with NGUI and derives the margins; does nothing if either transform
    /// is missing.
    /// </summary>
    public void SetViewSize(Transform baseTransform, Transform screenTransform)
    {
        if (baseTransform && screenTransform)
        {
            UnityEngine.Bounds baseBounds = NGUIMath.CalculateAbsoluteWidgetBounds(baseTransform);
            UnityEngine.Bounds screenBounds = NGUIMath.CalculateAbsoluteWidgetBounds(screenTransform);

            SetViewSize(baseBounds, screenBounds);
        }
    }

    /// <summary>
    /// Converts the gap between two world-space bounds into pixel margins. The screen bounds are
    /// enlarged by the UI camera's viewport fraction, each edge gap is taken as an absolute
    /// difference, and each gap is scaled by screen size over bounds size.
    /// </summary>
    public void SetViewSize(UnityEngine.Bounds baseBounds, UnityEngine.Bounds screenBounds)
    {
        Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        UnityEngine.Rect rect = uiCamera.rect;
        UnityEngine.Vector3 rSize = screenBounds.size;
        rSize.x *= 1 / rect.width;
        rSize.y *= 1 / rect.height;
        // Setting size keeps the centre, so min and max move outward with the viewport correction.
        screenBounds.size = rSize;

        float left = Mathf.Abs(screenBounds.min.x - baseBounds.min.x);
        float top = Mathf.Abs(screenBounds.max.y - baseBounds.max.y);
        float right = Mathf.Abs(screenBounds.max.x - baseBounds.max.x);
        float bottom = Mathf.Abs(screenBounds.min.y - baseBounds.min.y);

        int width = Screen.width;
        int height = Screen.height;

        // Example on a 1080x1920 screen with a full viewport, screen bounds -360..360 by -640..640
        // and base bounds -300..300 by -500..600: left 60 gives 90 px, top 40 gives 60, right 60
        // gives 90, and bottom 140 gives 210.
        Size.x = (int)(width * (left / rSize.x));
        Size.y = (int)(height* (top / rSize.y));
        Size.z = (int)(width * (right / rSize.x));
        Size.w = (int)(height* (bottom / rSize.y));
    }

    /// <summary>
    /// Unlike the view methods, this applies the margins before loading and uses the no-op
    /// Callback.
    /// </summary>
    public void LoadURL(string url)
    {
        hundle = this.gameObject.GetComponent<WebViewObject>();
        if (hundle != null)
        {
            Destroy(hundle);
        }
        hundle = this.gameObject.AddComponent<WebViewObject>();
        hundle.Init(Callback);
        hundle.SetMargins((int)Size.x, (int)Size.y, (int)Size.z, (int)Size.w);
        hundle.LoadURL(url);
        ChangeEnable(true);
    }

    /// <summary>
    /// Adds the component and sets its margins only; no page loads until a view method or LoadURL
    /// is called.
    /// </summary>
    public static UIUtil_WebView CreateWebView(GameObject gobj, Transform baseTransform, Transform screenTransform)
    {
        UIUtil_WebView result = gobj.AddComponent<UIUtil_WebView>();
        result.SetViewSize(baseTransform, screenTransform);
        return result;
    }

    static System.Action<string> air = null;

    public static string GetURL(string urlID)
    {
        string[] args = urlID.Split(',');
        string resultURL = string.Empty;
        GetUrlList data = UrlDataGetter.GetData(urlID);
        if (data != null)
        {
            UrlTarget urltarget_instance = LoaderSetting_Method.urltarget_instance;
            resultURL = string.Format("{0}/assets/webview/{1}?{2}", urltarget_instance.Webview, data.url, data.version);
        }
        else if (urlID == "maintenance")
        {
            UrlTarget urltarget_instance = LoaderSetting_Method.urltarget_instance;
            resultURL = string.Format("{0}/assets/webview/{1}?{2}", urltarget_instance.Webview, "maintenance.html", UnityEngine.Random.value.ToString());
        }

        Debug.Log("GetURL: {0}", resultURL);
        return resultURL;
    }

    /// <summary>
    /// Editor context-menu action that switches to the dungeon lobby state. It then removes the
    /// event quest, daily quest and login notice screens whatever the switch returned, and makes
    /// the other listed states non-active.
    /// </summary>
    [ContextMenu("GotoDungeon")]
    void GotoDungeon()
    {

        APEvent_Lobby_Home.ChangeState("LLState_Lobby_Dungeon");
        foreach (ILocationLoaderOnState state in GetCloseLocationStateList())
        {
            if (state.GetType() == typeof(LLState_EventQuestInfo))
            {
                LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
            }
            else if (state.GetType() == typeof(LLState_DailyQuestInfo))
            {
                LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
            }
            else if (state.GetType() == typeof(LLState_LoginNotice))
            {
                LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
            }
            else if (state != null)
            {
                state.callNonActive();
            }
        }
        if (locationState != null)
        {
            locationState.callNonActive();
        }
    }
}
