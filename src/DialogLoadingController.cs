/*
 * Runs the loading dialog that shows asset bundle download progress and rotating tips. Awake
 * stores the object in a static field, so the static setActive works through that one dialog and
 * ignores calls when none exists. setActive picks a message from the download reservation table
 * and the current loader and updates the slider. Play starts the show or hide tween and queues the
 * deactivation for OnPlayCallBack. Update and Initialize both put a random tip on the screen, and
 * Update does it again every eight seconds.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class DialogLoadingController : DialogController
{
    /// <summary>
    /// Tips keyed by their index string, expected to run "1", "2", … up to the tip count.
    /// </summary>
    private Dictionary<string, LoaderSymbolController.TipsData> mTipsData = new Dictionary<string, LoaderSymbolController.TipsData>();
    private float mTipsChangeTime;
    private float mInitTime;
    private bool mbInit = false;
    private bool mbShowing = false;
    private LoadAssetBundles_Containts _loader;

    #region instance

    /// <summary>
    /// Row 0 and row 1 of these arrays are paired by GetSetting, so all five arrays need the same
    /// length.
    /// </summary>
    public static float[] tween_movetime = new float[]
    {
        0.3f, 
        0.1f, 
    };


    public static float[] tween_alpha = new float[]
    {
        1.0f, 
        0.0f, 
    };

    public static Vector3[] tween_scale = new Vector3[]
    {
        Vector3.one, 
        Vector3.one, 
    };

    public static Vector3[] pos = new Vector3[]
    {
        Vector3.zero, 
        Vector3.zero, 
    };

    public static iTween.EaseType[] tween_type = new iTween.EaseType[]
    {
        iTween.EaseType.easeOutCubic, 
        iTween.EaseType.easeOutCubic, 
    };

    /// <summary>
    /// Key passed to ScreenMaskController.setActive when the screen mask is turned on or off.
    /// </summary>
    private static string hundle = "DialogLoadingController.Play.toScreenMaskController";

    private static DialogLoadingController instance;

    public bool isAllDownload = false; // 初期値としてfalseにしておく。
    public static DialogLoadingController getInstance()
    {
        return instance;
    }

    public override void OnDestroy()
    {
        instance = null; 

        base.OnDestroy();
    }
    #endregion
    private void Awake()
    {
        instance = this;
    }

    private void Start() {
    }

    private void Update()
    {
        // Time counts up by deltaTime, so a new tip appears about every 8 seconds.
        if (mTipsChangeTime >= 8.0f)
        {
            // The int version of Random.Range leaves out its upper bound, so with 5 tips this
            // picks 1 to 5.
            int nRand = UnityEngine.Random.Range(1, mTipsData.Count + 1 );
            // A missing key leaves the current tip on screen, but the timer still resets.
            if (mTipsData.ContainsKey(nRand.ToString()))
            {
                LoaderSymbolController.TipsData td = mTipsData[nRand.ToString()];
                instance.transform.Find("UI_layout_load/tips/tips_number").GetComponent<UILabel>().text = td.tips_name;
                instance.transform.Find("UI_layout_load/tips/tips_text").GetComponent<UILabel>().text = td.tips_message_text;
                instance.transform.Find("UI_layout_load/tips/tips_number").GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
                instance.transform.Find("UI_layout_load/tips/tips_text").GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
            }
            mTipsChangeTime = 0.0f;
            mInitTime = Time.time;
        }
        mTipsChangeTime += Time.deltaTime;
    }

    private void Initialize()
    {
        TextAsset textAsset = new FactoryPrefabFromAssetBundle().load<TextAsset>("UI_Preload", "LoadJsons_TipsSetting");
        LoaderSymbolController.TipsData[] tipsdataArr = JsonMapper.ToObject<LoaderSymbolController.TipsData[]>(textAsset.text);
        foreach (LoaderSymbolController.TipsData tipsdata in tipsdataArr)
        {
            ISetting iset = tipsdata;
            // Two tips with the same index keep only the last one.
            mTipsData[iset.index] = tipsdata;
        }

        float fCurTime = Time.time;
        // A new tip is only picked on the first run or when more than 8 seconds have passed since
        // the last pick.
        if (!mbInit || ((fCurTime - mInitTime) > 8.0f))
        {
            mTipsChangeTime = 0.0f;
            int nRand = UnityEngine.Random.Range(1, mTipsData.Count + 1);
            if (mTipsData.ContainsKey(nRand.ToString()))
            {
                LoaderSymbolController.TipsData td = mTipsData[nRand.ToString()];
                instance.transform.Find("UI_layout_load/tips/tips_number").GetComponent<UILabel>().text = td.tips_name;
                instance.transform.Find("UI_layout_load/tips/tips_text").GetComponent<UILabel>().text = td.tips_message_text;
                instance.transform.Find("UI_layout_load/tips/tips_number").GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
                instance.transform.Find("UI_layout_load/tips/tips_text").GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
            }
            mInitTime = fCurTime;
            mbInit = true;
        }

        hidden();
    }

    public void hidden()
    {
        NGUIUtil_TweenController.Begin(instance.Hidden(), string.Empty); 
    }

    #region widget

    UILabel label;

    public static Dictionary<string, bool> reserve { get { return AssetBundleDLFromXML.information_reserve_collection; } }

    /// <summary>
    /// Counts finished reservations plus one. With 3 of 5 done, this gives 4, so the count never
    /// shows all done while the dialog is open.
    /// </summary>
    public static int progress_count { get { return reserve.Where(c => { return c.Value == true; }).ToArray().Count() +
                                                    1; // （DL終了時にDialogLoadingが消えてほしくないので加算。）
                                     } }

    public static int reserve_count { get { return reserve.Count(); } }

    private void Attach_Label(VALVORIASendMessageTelegram args)
    {
        label = args.gameObject.GetComponentInChildren<UILabel>();
    }

    #endregion

    #region slider

    /// <summary>
    /// With no loader, this is not a cache check and progress shows as full (1.0).
    /// </summary>
    protected bool isCacheLoader { get { return _loader != null ? _loader.isCacheLoader : false; } }

    float progress { get { return (_loader != null) ? _loader.progress : 1.0f; } }

    UISlider slider { get { return GetComponentInChildren<UISlider>(); } }

    private void setProgress()
    {
        UISlider slider = this.slider;

        if (slider != null && _loader != null)
        {
            slider.value = progress;
        }
    }

    #endregion

    #region MessageString

    private static string message()
    {
        // "{0,3}" pads a number to three characters, so 7 becomes "  7". A progress of 0.456
        // becomes 45, because the cast drops the fraction.
        return Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform,
                            "DialogLoadingController.message",
                            string.Format("{0,3}", progress_count),
                            string.Format("{0,3}", reserve_count),
                            string.Format("{0,3}", (int)((instance.progress * 100f))),
                            download_debug_string
                            );
    }

    private static string message_singledownload()
    {
        return Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform,
                            "DialogLoadingController.message_singledownload",
                            reserve_count > 1 ? string.Format("{0,3} / {1,3}", progress_count, reserve_count) : null,
                            string.Format("{0,3}", reserve_count),
                            string.Format("{0,3}", (int)((instance.progress * 100f))),
                            download_debug_string
                            );
    }

    private static string message_cachecheck()
    {
        return Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform,
                            "DialogLoadingController.message_cachecheck",
                            reserve_count > 1 ? string.Format("{0,3} / {1,3}", progress_count, reserve_count) : null,
                            string.Format("{0,3}", reserve_count),
                            string.Format("{0,3}", (int)((instance.progress * 100f))),
                            download_debug_string
                            );
    }

    private static string download_debug_string
    {
        get
        {
            // Only when the debug level is above zero does this name the first unfinished
            // reservation. The fallback text is used when every reservation is done.
            if (LoaderSetting.instance.Debug_LoadPrefab_Level > 0)
            {
                string[] debugnames = reserve.Where(c => { return c.Value == false; }).Select(c => { return c.Key; }).ToArray();

                if (debugnames.Count() > 0)
                {
                    return string.Format("debug: {0}", debugnames[0]);
                }

                return string.Format("debug: {0}", "forbidden name");
            }
            
            return null;
        }
    }

    #endregion

    #region function

    public static void setActive(bool bl, LoadAssetBundles_Containts loader = null)
    {
        if (instance == null) { return; } // instanceがなかったら無視

        // A null loader is stored too, which turns off the slider update and the cache message.
        instance._loader = loader;
        // The object is turned on even when hiding, because the hide tween and its callback need
        // it. The coroutine runs on the BackGroundFrame instance.
        instance.gameObject.SetActive(true);

        LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(instance.Play(bl ? instance.Enable() : instance.Disable(), bl));

        if (bl)
        {
            if (instance.label != null)
            {
                // The full-download message comes first, then the cache-check message, and the
                // single-download message is the default.
                if (instance.isAllDownload)
                {
                    instance.label.text = message();
                }
                else if (instance.isCacheLoader)
                {
                    instance.label.text = message_cachecheck(); // キャッシュ確認中は特別なメッセージ。
                }
                else
                {
                    instance.label.text = message_singledownload();
                }
            }

            instance.setProgress();
        }
    }

    protected override IEnumerator Play(NGUIUtil_TweenController.Setting setting, bool tomasking = false)
    {
        instance.mbShowing = tomasking;
        // The callback only turns the object off if this was a hide and no later show has set
        // mbShowing again. For example, hiding and then showing before the hide tween ends leaves
        // the dialog visible. Callbacks add up with += until OnPlayCallBack runs them and clears
        // the list.
        CallbackAction += () => { if (!tomasking && !instance.mbShowing) { instance.gameObject.SetActive(false); } };
        ScreenMaskController.setActive(tomasking, hundle);

        // The tween controller calls OnPlayCallBack by name when the tween ends.
        NGUIUtil_TweenController.Begin(setting, "OnPlayCallBack");

        yield break;
    }

    public GameObject tween_target
    {
        get;
        set;
    }

    public System.Action CallbackAction
    {
        get;
        set;
    }

    // TweenControllerBase（フェード用）から使用される。
    private void OnPlayCallBack()
    {
        try
        {
            // Runs every queued action and then clears them, so each action runs once per finished
            // tween.
            if (CallbackAction != null)
            {
                CallbackAction();
            }

            CallbackAction = null;
        }
        catch (System.Exception e)
        {
            // Setting 0 is used only to name the target object in the error log.
            DialogSetting setting = GetSetting(0);

            Debug.LogError("Exception!\n" + "----------------------\n" + "{0}\n" + "----------------------\n" + "{1}", setting.target, e);
        }
    }

    protected override DialogSetting GetSetting(int index)
    {
        // The index picks one row from the static arrays. With the arrays as set up here, only 0
        // and 1 are valid. Row 0 has a 0.3 s move and alpha 1, and row 1 has 0.1 s and alpha 0.
        return new DialogSetting()
        {
            target = this.gameObject,
            alpha_target = this.gameObject,
            tween_movetime = tween_movetime[index],
            tween_scale = tween_scale[index],
            tween_alpha = tween_alpha[index],
            pos = pos[index],
            tween_type = tween_type[index],
        };
    }

    #endregion
}
