/*
 * Keeps the option settings in static fields shared by every option control. The first instance to
 * wake gets the save interface and loads the stored record. Each instance then copies the matching
 * value into its own UIToggle or UISlider, picked by its GameObject name. Toggle and slider
 * handlers write changes back into the shared record, apply audio volumes through AudioManager2
 * and store the record through SaveSetting_Save. Savedata_OtherSettings is that stored record,
 * with its defaults set in the constructor.
 */
using UnityEngine;
using System;
using GameSystem;

//---------------------------------------------------------------------------------------
//　オプション設定のスクリプト
//---------------------------------------------------------------------------------------
internal class APEvent_Lobby_OtherSettings : APEvent_Lobby_ChildBase
{
    /// <summary>
    /// 設定値の保存用
    /// </summary>
    public static Savedata_OtherSettings settings = null;
    /// <summary>
    /// Snapshot made by SaveSetting_Load with Clone. Every property of the record is a value type,
    /// so later edits to settings do not reach this copy.
    /// </summary>
    public static Savedata_OtherSettings settings_old = null;

    /// <summary>
    /// 設定保存インターフェース
    /// </summary>
    public static SaveGame savesetting = null;

    //----------------------------------------------------------------------------
    // 戻るボタンが押されたときに遷移する先を templete method に従い返却。
    //----------------------------------------------------------------------------
    protected override Type backState()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        return (typeof(LLState_Lobby_Other));
    }

    /// <summary>
    /// InitしたときにTOPに来るように調整
    /// </summary>
    void Awake()
    {
        // Only the first instance to wake, while savesetting is still null, loads the record.
        // Later instances reuse the static settings, so SetObjectValues has a record to read.
        if (savesetting == null)
        {
            savesetting = LocationDefault<BackGroundFrame>.getSaveInstance();
            SaveSetting_Load();
        }

        SetObjectValues();

        // Only the object named scroll_view schedules this call, half a second after waking,
        // through a Timer component added to itself.
        if (name.Equals("scroll_view"))
        {
            gameObject.AddComponent<Timer>().WaitForCallback(0.5f, delegate()
            {
                LPDNGUI.UIPanelStatic(gameObject, false);
            });
        }
    }

    //----------------------------------------------------------------------------
    // データクリア
    //----------------------------------------------------------------------------
    public static void DataClear()
    {
        // Replaces the shared record with constructor defaults and stores it at once. It needs
        // savesetting to have been set by an Awake first.
        settings = new Savedata_OtherSettings();
        savesetting.Store(settings);
    }

    //----------------------------------------------------------------------------
    // 音量スライダー押下（NGUI定義名を用いてBGMボリュームコントロールを呼ぶ）
    //----------------------------------------------------------------------------
    void Event_Slider_Change_BGM()
    {
        // Registered on the Slider_bgm object's onChange in SetObjectValues. It copies the slider
        // value into bgm_volume, applies it to the BGM channel and stores the whole record.
        UISlider temp = gameObject.GetComponent<UISlider>();
        settings.bgm_volume = temp.value;
        SystemBase<AudioManager2>.Instance.SetCustomVolume(AudioManager2.eOptionKind.BGM, settings.bgm_volume);
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // 音量スライダー押下（NGUI定義名を用いてSEボリュームコントロールを呼ぶ）
    //----------------------------------------------------------------------------
    void Event_Slider_Change_SE()
    {
        // Same flow as the BGM slider, for the SE channel and se_volume.
        UISlider temp = gameObject.GetComponent<UISlider>();
        settings.se_volume = temp.value;
        SystemBase<AudioManager2>.Instance.SetCustomVolume(AudioManager2.eOptionKind.SE, settings.se_volume);
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // 音量スライダー押下（NGUI定義名を用いてVOICEボリュームコントロールを呼ぶ）
    //----------------------------------------------------------------------------
    void Event_Slider_Change_VOICE()
    {
        // Same flow as the BGM slider, for the voice channel and voice_volume.
        UISlider temp = gameObject.GetComponent<UISlider>();
        settings.voice_volume = temp.value;
        SystemBase<AudioManager2>.Instance.SetCustomVolume(AudioManager2.eOptionKind.Voice, settings.voice_volume);
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // 音声バーチャートグル押した（設定する音量AudioManager2に伝えるものに統一）
    //----------------------------------------------------------------------------
    void Event_Sound_Switch()
    {
        // The toggle comes from ObjectCharacterTemp.GetTemp; the switch below picks the audio
        // channel from this button's name.
        UIToggle temp = ObjectCharacterTemp.GetTemp<UIToggle>(gameObject);
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        switch (gameObject.name)
        {
            case "btn_bgm":
                // The matching slider is a sibling found by name under the same parent. It is
                // moved to the volume the toggle just set, so the slider and the switch agree.
                UISlider obj_bgm = gameObject.transform.parent.Find("Slider_bgm").GetComponent<UISlider>();

                // On sets full volume 1 and off sets 0, so any level the slider had before is
                // replaced rather than remembered.
                if (temp.value)
                {
                    settings.bgm_volume = 1;
                }
                else
                {
                    settings.bgm_volume = 0;
                }
                obj_bgm.value = settings.bgm_volume;
                SystemBase<AudioManager2>.Instance.SetCustomVolume(AudioManager2.eOptionKind.BGM, settings.bgm_volume);

                break;
            case "btn_se":
                UISlider obj_se = gameObject.transform.parent.Find("Slider_se").GetComponent<UISlider>();

                if (temp.value)
                {
                    settings.se_volume = 1;
                }
                else
                {
                    settings.se_volume = 0;
                }
                obj_se.value = settings.se_volume;
                SystemBase<AudioManager2>.Instance.SetCustomVolume(AudioManager2.eOptionKind.SE, settings.se_volume);
                break;
            case "btn_voice":
                UISlider obj_voice = gameObject.transform.parent.Find("Slider_voice").GetComponent<UISlider>();

                if (temp.value)
                {
                    settings.voice_volume = 1;
                }
                else
                {
                    settings.voice_volume = 0;
                }
                obj_voice.value = settings.voice_volume;
                SystemBase<AudioManager2>.Instance.SetCustomVolume(AudioManager2.eOptionKind.Voice, settings.voice_volume);
                break;
        }
    }

    //----------------------------------------------------------------------------
    // 演出のコントロール（入力された値に応じたメソッドへ）
    //----------------------------------------------------------------------------
    void Event_Effect()
    {
        UIToggle temp = ObjectCharacterTemp.GetTemp<UIToggle>(gameObject);
        // Calls the on or off handler according to the toggle's current value; each handler plays
        // the click sound, switches particles through ParticleController and saves on_effect.
        if (temp.value)
        {
            Event_Effect_On();
        } else {
            Event_Effect_Off();
        }
    }

    //----------------------------------------------------------------------------
    // 演出ＯＮ時
    //----------------------------------------------------------------------------
    void Event_Effect_On()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        ParticleController.EffectOn();
        settings.on_effect = true;
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // 演出ＯＦＦ時
    //----------------------------------------------------------------------------
    void Event_Effect_Off()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        ParticleController.EffectOff();
        settings.on_effect = false;
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // LP回復通知ＯＮ時
    //----------------------------------------------------------------------------
    void Event_Push_On_LP()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        // The LP, event and info notification handlers each flip only their own flag and store the
        // record; they set no push tag, unlike Event_Push_On and Event_Push_Off.
        settings.on_push_lp = true;
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // LP回復通知ＯＦＦ時
    //----------------------------------------------------------------------------
    void Event_Push_Off_LP()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        settings.on_push_lp = false;
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // イベント通知ＯＮ時
    //----------------------------------------------------------------------------
    void Event_Push_On_EVENT()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        settings.on_push_event = true;
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // イベント通知ＯＦＦ時
    //----------------------------------------------------------------------------
    void Event_Push_Off_EVENT()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        settings.on_push_event = false;
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // お知らせ通知ＯＮ時
    //----------------------------------------------------------------------------
    void Event_Push_On_INFO()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        settings.on_push_info = true;
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // お知らせ通知ＯＦＦ時
    //----------------------------------------------------------------------------
    void Event_Push_Off_INFO()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        settings.on_push_info = false;
        SaveSetting_Save();
    }


    //----------------------------------------------------------------------------
    // プッシュ通知ＯＮ時
    //----------------------------------------------------------------------------
    void Event_Push_On()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        settings.on_push = true;
        SaveSetting_Save();
        // Besides storing on_push, sets the PushNotification tag to ON with the push library so
        // the tag matches the saved flag.
        GrowthPush.SetTag("PushNotification", "ON"); //webview 通知用
    }

    //----------------------------------------------------------------------------
    // プッシュ通知ＯＦＦ時
    //----------------------------------------------------------------------------
    void Event_Push_Off()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        settings.on_push = false;
        SaveSetting_Save();
        GrowthPush.SetTag("PushNotification", "OFF"); //webview 通知用
    }

    //----------------------------------------------------------------------------
    // プッシュ通知ボタン押したとき
    //----------------------------------------------------------------------------
    void Event_Push()
    {
        UIToggle temp = ObjectCharacterTemp.GetTemp<UIToggle>(gameObject);
        // The toggle's value selects Event_Push_On or Event_Push_Off, which store the flag and set
        // the matching ON or OFF tag.
        if (temp.value)
        {
            Event_Push_On();
        }
        else
        {
            Event_Push_Off();
        }
    }

    //----------------------------------------------------------------------------
    // カメラ操作ＯＮ時
    //----------------------------------------------------------------------------
    void Event_Camera_On()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        // Turning camera control on pairs fix_camera 0 with on_camera true, and turning it off
        // pairs 1 with false, so the two fields always change together.
        settings.fix_camera = 0.0f;
        settings.on_camera  = true;
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // カメラ操作ＯＦＦ時
    //----------------------------------------------------------------------------
    void Event_Camera_Off()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        settings.fix_camera = 1.0f;
        settings.on_camera  = false;
        SaveSetting_Save();
    }

    //----------------------------------------------------------------------------
    // 自動戦闘 ONOFF
    //----------------------------------------------------------------------------
    void Event_Auto()
    {
        // on_auto_mode mirrors the toggle value directly, so this one handler serves both the on
        // and the off state.
        UIToggle temp = ObjectCharacterTemp.GetTemp<UIToggle>(gameObject);
        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");

        // オートモードON
        settings.on_auto_mode = temp.value;

        SaveSetting_Save();
    }

    //------------------------------------------------------------
    // オプション設定保存
    //------------------------------------------------------------
    public static void SaveSetting_Save()
    {
        // Stores the whole shared record rather than one field, so every change already made to
        // settings is written with it.
        savesetting.Store(settings);
    }

    //------------------------------------------------------------
    // オプション設定読み込み
    //------------------------------------------------------------
    public static void SaveSetting_Load()
    {
        // When Read returns null, a default record is created and stored at once, so settings is
        // non-null after this method returns.
        settings = savesetting.Read<Savedata_OtherSettings>();
        if (settings == null)
        {
            settings = new Savedata_OtherSettings();
            SaveSetting_Save();
        }

        // Taken after any default record has been stored, so settings_old starts equal to
        // settings.
        settings_old = settings.Clone();
    }

    //------------------------------------------------------------
    // オプション設定をオブジェクトに反映
    //------------------------------------------------------------
    private void SetObjectValues()
    {
        // A control with neither a UIToggle nor a UISlider is skipped. Otherwise the name decides
        // which component is used, so each name must belong to an object that carries that
        // component.
        UIToggle uit = gameObject.GetComponent<UIToggle>();
        UISlider uis = gameObject.GetComponent<UISlider>();

        if ((uis == null) && (uit == null))
        {
            return;
        }

        switch (name)
        {
            // The last assignment decides, so each audio switch ends up on exactly when its volume
            // is nonzero. For example, bgm_volume 0.4 shows the BGM switch on and 0 shows it off.
            case "btn_bgm":
                uit.value = settings.on_bgm;

                if (settings.bgm_volume == 0)
                {
                    uit.value = false;
                }
                else
                {
                    uit.value = true;
                }
                break;
            case "btn_se":
                uit.value = settings.on_se;
                if (settings.se_volume == 0)
                {
                    uit.value = false;
                }
                else
                {
                    uit.value = true;
                }
                break;
            case "btn_voice":
                uit.value = settings.on_voice;
                if (settings.voice_volume == 0)
                {
                    uit.value = false;
                }
                else
                {
                    uit.value = true;
                }
                break;
            case "Slider_bgm":
                // A slider shows 0 when its on_* flag is false and the stored volume otherwise;
                // the change handler is added only after the value is set.
                if (settings.on_bgm)
                {
                    uis.value = settings.bgm_volume;
                }
                else
                {
                    uis.value = 0;
                }
                // Added once per control, because SetObjectValues is called only from Awake.
                uis.onChange.Add(new EventDelegate(this, "Event_Slider_Change_BGM"));
                break;
            case "Slider_se":
                if (settings.on_se)
                {
                    uis.value = settings.se_volume;
                }
                else
                {
                    uis.value = 0;
                }
                uis.onChange.Add(new EventDelegate(this, "Event_Slider_Change_SE"));
                break;
            case "Slider_voice":
                if (settings.on_voice)
                {
                    uis.value = settings.voice_volume;
                }
                else
                {
                    uis.value = 0;
                }

                uis.onChange.Add(new EventDelegate(this, "Event_Slider_Change_VOICE"));
                break;

            // The *_base toggles mirror their flag directly.
            case "effect_base":
                uit.value = settings.on_effect;
                break;

            case "push_base":
                uit.value = settings.on_push;
                break;

            case "auto_base":
                uit.value = settings.on_auto_mode;
                break;

            // Each on/off button pair gets opposite values, so exactly one button of each pair
            // starts checked.
            case "btn_effect_on":
                uit.value = settings.on_effect;
                break;

            case "btn_effect_off":
                uit.value = !settings.on_effect;
                break;

            case "btn_lp_on":
                uit.value = settings.on_push_lp;
                break;

            case "btn_lp_off":
                uit.value = !settings.on_push_lp;
                break;

            case "btn_event_on":
                uit.value = settings.on_push_event;
                break;
                
            case "btn_event_off":
                uit.value = !settings.on_push_event;
                break;

            case "btn_info_on":
                uit.value = settings.on_push_info;
                break;

            case "btn_info_off":
                uit.value = !settings.on_push_info;
                break;

            case "btn_camera_on":
                uit.value = settings.on_camera;
                break;

            case "btn_camera_off":
                uit.value = !settings.on_camera;
                break;

            case "btn_push_on":
                uit.value = settings.on_push;
                break;

            case "btn_push_off":
                uit.value = !settings.on_push;
                break;

            default:
                break;
        }
    }

//------------------------------------------------------- class end ------
}

//------------------------------------------------------------
// オプションデータ情報クラス
//------------------------------------------------------------
public class Savedata_OtherSettings : ISavedata
{
    // メソッドで使用している変数の初期値を宣言
    public Savedata_OtherSettings()
    {
        // Defaults for a record that has never been saved. Every flag is on except camera control
        // and auto mode, all three channels are at full volume 1.0, and the sort and tactics ids
        // are 0. fix_camera, is_matching and matching_id keep their type defaults of 0 and false.
        on_se       = true;
        on_voice    = true;
        on_bgm      = true;
        on_effect   = true;
        on_push_event = true;
        on_push_info = true;
        on_push_lp = true;
        bgm_volume = 1.0f;
        voice_volume = 1.0f;
        se_volume = 1.0f;
        on_camera   = false;
        on_push     = true;
        sort_type   = 0;
        sort_type_equip   = 0;
        sort_type_item   = 0;
        on_auto_mode = false;
        tactics_id = 0;
    }

    /// <summary>
    /// プッシュ通知　お知らせ
    /// </summary>
    public bool on_push_info
    {
        get;
        set;
    }

    /// <summary>
    /// プッシュ通知　イベント
    /// </summary>
    public bool on_push_event
    {
        get;
        set;
    }

    /// <summary>
    /// プッシュ通知　スマートフォン（LP回復
    /// </summary>
    public bool on_push_lp
    {
        get;
        set;
    }

    /// <summary>
    /// オーラ演出
    /// </summary>
    public bool on_effect
    {
        get;
        set;
    }

    /// <summary>
    /// BGM音量：ON
    /// </summary>
    public bool on_bgm
    {
        get;
        set;
    }

    /// <summary>
    /// SE音量：ON
    /// </summary>
    public bool on_se
    {
        get;
        set;
    }

    /// <summary>
    /// ボイス：ON
    /// </summary>
    public bool on_voice
    {
        get;
        set;
    }

    /// <summary>
    /// BGM音量：値
    /// </summary>
    public float bgm_volume
    {
        // Slider changes store the slider's 0 to 1 value here, while the BGM switch stores exactly
        // 0 or 1.
        get;
        set;
    }

    /// <summary>
    /// SE音量：値
    /// </summary>
    public float se_volume
    {
        get;
        set;
    }

    /// <summary>
    /// ボイス：値
    /// </summary>
    public float voice_volume
    {
        get;
        set;
    }

    /// <summary>
    /// プッシュ通知
    /// </summary>
    public bool on_push
    {
        get;
        set;
    }

    /// <summary>
    /// カメラ操作
    /// </summary>
    public bool on_camera
    {
        get;
        set;
    }

    /// <summary>
    /// カメラ角度
    /// </summary>
    public float fix_camera
    {
        // The camera handlers set this to 0 when camera control is turned on and to 1 when it is
        // turned off.
        get;
        set;
    }

    /// <summary>
    /// マッチング状態
    /// </summary>
    public bool is_matching
    {
        get;
        set;
    }

    /// <summary>
    /// マッチングキャラクターID
    /// </summary>
    public uint matching_id
    {
        get;
        set;
    }

    /// <summary>
    /// 自動戦闘 ON-OFF
    /// </summary>
    public bool on_auto_mode
    {
        get;
        set;
    }

    /// <summary>
    /// 陣形ID
    /// </summary>
    public uint tactics_id
    {
        get;
        set;
    }

    /// <summary>
    /// ギフトソート番号
    /// </summary>
    public int sort_type
    {
        get;
        set;
    }

    /// <summary>
    /// 装備品ソート番号
    /// </summary>
    public int sort_type_equip
    {
        get;
        set;
    }

    /// <summary>
    /// 売却アイテムソート番号
    /// </summary>
    public int sort_type_item
    {
        get;
        set;
    }

    /// <summary>
    /// コピー
    /// </summary>
    public Savedata_OtherSettings Clone()
    {
        // MemberwiseClone makes a shallow copy, which here is a full copy because every property
        // is a bool, float, int or uint.
        return (Savedata_OtherSettings)this.MemberwiseClone();
    }

}
