/*
 * Defines the lobby "Other" menu child states, each tying a screen component type to
 * LLState_Lobby_OtherChildBase and passing through the startup active flag. The serial input state
 * clears a back-key flag on activation, sets it on back presses, and removes its background
 * location on deactivation. The settings state, when deactivated, compares old and new push
 * notification flags and, only if they differ, posts them through a temporary loader polled by a
 * queue, storing the settings once loading finishes.
 */
using System;
using UnityEngine;

/// <summary>
/// Inquiry画面のステート
/// </summary>
public class LLState_Lobby_OtherInquiry : LLState_Lobby_OtherChildBase<Lobby_OtherInquiry>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LLState_Lobby_OtherInquiry(bool startup_setactive = false)
        : base(startup_setactive)
    {
    }
}



/// <summary>
/// ネーム編集画面のステート
/// </summary>
public class LLState_Lobby_OtherNameModify : LLState_Lobby_OtherChildBase<Lobby_OtherNameModify>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LLState_Lobby_OtherNameModify(bool startup_setactive = false)
        : base(startup_setactive)
    {
    }
}




/// <summary>
/// シリアル入力画面のステート
/// </summary>
public class LLState_Lobby_OtherSerialInput : LLState_Lobby_OtherChildBase<Lobby_OtherSerialInput>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LLState_Lobby_OtherSerialInput(bool startup_setactive = false)
        : base(startup_setactive)
    { }

    public override void callActive()
    {
        // Reset each time the screen opens so a back press from an earlier visit does not carry
        // over.
        onBackKey = false;
        base.callActive();
    }

    public override void callNonActive()
    {
        LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
        base.callNonActive();
    }

    public override void OnBackButton()
    {
        // Only records the press; base back handling is not called here.
        onBackKey = true;
    }
}




/// <summary>
/// 設定画面のステート
/// </summary>
public class LLState_Lobby_OtherSettings : LLState_Lobby_OtherChildBase<Lobby_OtherSettings>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LLState_Lobby_OtherSettings(bool startup_setactive = false)
        : base(startup_setactive)
    {
        
    }

    public override void callNonActive()
    {
        // Runs before base deactivation so the settings state is still available when the post is
        // prepared.
        PostGameSetting();

        base.callNonActive();
    }

    private void PostGameSetting()
    {
        // Without both the save target and current settings there is nothing to post or store.
        if (APEvent_Lobby_OtherSettings.savesetting == null ||
            APEvent_Lobby_OtherSettings.settings == null)
        {
            return;
        }

        // Only the three push flags are compared, so changes to other settings alone send nothing.
        var notification = MakeNotification(APEvent_Lobby_OtherSettings.settings);
        var notification_old = MakeNotification(APEvent_Lobby_OtherSettings.settings_old);

        if (notification.Equals(notification_old))
        {
            //通知設定が変更無ければ通信そのものをカットして終わる
            return;
        }

        // Temporary host for the loader component, destroyed in the callback once the post
        // completes.
        var setting = new GameObject();

        Action callback = delegate()
        {
            // Settings are saved only after the loader reports loaded.
            APEvent_Lobby_OtherSettings.savesetting.Store(APEvent_Lobby_OtherSettings.settings);

            UnityEngine.Object.Destroy(setting);
        };
        var loader = setting.AddComponent<LoadJsons_GameSetting>();
        loader.push_notification = notification;

        // The queue polls isLoaded and runs the callback once it returns true.
        QueboxCollection.createQueboxAndAddQue("PostGameSetting", () => { return loader.isLoaded(); }, () =>
        {
            callback();
        });
    }

    /// <summary>
    /// Example: info off, lp on, event on gives "0*1*1".
    /// </summary>
    private string MakeNotification(Savedata_OtherSettings setting)
    {
        /*
         * push_info, push_lp, push_event の ON/OFF を 1/0 にして * で区切った文字列を作る
         * 例: 1*0*0……push_info, push_lp, push_event ON/OFF/OFF
         */
        return string.Format("{0}*{1}*{2}",
            setting.on_push_info ? 1 : 0,
            setting.on_push_lp ? 1 : 0,
            setting.on_push_event ? 1 : 0
            );
    }
}




/// <summary>
/// フレンド画面のステート
/// </summary>
public class LLState_Lobby_OtherSocial : LLState_Lobby_OtherChildBase<Lobby_OtherSocial>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LLState_Lobby_OtherSocial(bool startup_setactive = false)
        : base(startup_setactive)
    {
    }
}
