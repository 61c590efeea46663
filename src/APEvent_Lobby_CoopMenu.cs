/*
 * Drives one coop quest entry on the quest menu. Widgets report in through SetTarget_CoopMenu,
 * which records each one in the shared listObject map of the Lobby_CoopMenu location and fills its
 * label from the QuestList in currentdata. Start builds the entry's UI only when currentdata is
 * set, passing the quest's enabled flag as text. A static IsSelected flag, cleared in OnEnable,
 * lets only the first tap act, so a tap either opens the sub menu or goes back. OnEnable and
 * OnDisable also move the coop tutorial step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 協力クエスト画面
/// </summary>
public class APEvent_Lobby_CoopMenu : IAPEvent_Lobby_Coop
{
    /// <summary>
    /// The first comma-separated token of a telegram's Parameter is parsed into one of these, which
    /// picks both the listObject key and the label to fill.
    /// </summary>
    public enum objectType
    {
        quest_name,
        Menu,
        Menu_Window,
        Menu_Item,
        type_toggle_button,
        quest_menu_label,
        time_num,
        Back_button,
    }
    #region new interface
    /// <summary>
    /// Static, so every instance of this class shares one flag: once any entry accepts a tap, all
    /// entries ignore taps until an OnEnable resets it.
    /// </summary>
    static bool IsSelected = false;
    /// <summary>
    /// Null when no Lobby_CoopMenu location instance exists; otherwise it is the dictionary owned
    /// by that instance, so every entry writes into the same map.
    /// </summary>
    static Dictionary<objectType, GameObject> listObject { get { return LocationEntityBase<Lobby_CoopMenu>.getInstance()!=null ? LocationEntityBase<Lobby_CoopMenu>.getInstance().listObject : null; } }
    void SetTarget_CoopMenu(VALVORIASendMessageTelegram args)
    {
        QuestList _data = this.currentdata as QuestList;
        GameObject target = args.gameObject;
        // Parameter is either a name or a name and a bool, e.g. "time_num,true" registers the
        // target under time_num and activates it.
        string[] sublabel = args.Parameter.Split(',');
        listObject[MyRefretion.parseEnum<objectType>(sublabel[0])] = args.gameObject;
        if (sublabel.Length > 1)
        {
            args.gameObject.SetActive(bool.Parse(sublabel[1]));
        }
        // Turns a null field into an empty string instead of calling ToString on null.
        Func<object, string> cast = (_inparam) => { if (_inparam == null) { _inparam = string.Empty; } return _inparam.ToString(); };
        switch (MyRefretion.parseEnum<objectType>(sublabel[0]))
        {
            case objectType.quest_name:
                {
                    target.GetComponentInChildren<UILabel>().text = cast(_data.name).ToString();
                }
                break;
            case objectType.time_num:
                Transform day = target.transform.parent.Find("time_day");
                Transform hours = target.transform.parent.Find("time_hours");
                Transform min = target.transform.parent.Find("time_min");
                // This fallback text stays on the label when endDate is null, and the three unit
                // objects then keep their current state.
                string time_num = "エラー";
                if (_data.endDate != null)
                {
                    // Only the largest non-zero unit is shown, with its matching suffix object: 2
                    // days 5 hours displays 2 with time_day active, and 0 days 3 hours displays 3
                    // with time_hours active.
                    if (_data.endDate.remainTime.Days > 0)
                    {
                        time_num = string.Format("{0}", _data.endDate.remainTime.Days);
                        day.gameObject.SetActive(true);
                        hours.gameObject.SetActive(false);
                        min.gameObject.SetActive(false);
                    }
                    else if (_data.endDate.remainTime.Hours > 0)
                    {
                        time_num = string.Format("{0}", _data.endDate.remainTime.Hours);
                        day.gameObject.SetActive(false);
                        hours.gameObject.SetActive(true);
                        min.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Under one hour, minutes round up when any seconds remain: 4 min 10 s
                        // shows 5, and 0 min 30 s shows 1.
                        int _min = _data.endDate.remainTime.Minutes;
                        if (_data.endDate.remainTime.Seconds > 0) { ++_min; }
                        time_num = _min.ToString();
                        day.gameObject.SetActive(false);
                        hours.gameObject.SetActive(false);
                        min.gameObject.SetActive(true);
                    }
                }
                target.GetComponentInChildren<UILabel>().text = time_num;
                break;
        }
    }
    public static GameObject getListObject(objectType type)
    {
        // Returns null both when no location instance exists and when the widget has not
        // registered yet, so callers must check the result.
        if (listObject == null)
        {
            return null;
        }
        if (listObject.ContainsKey(type))
        {
            return listObject[type];
        }
        return null;
    }
    public static GameObject getListObject(string typename)
    {
        if (listObject == null)
        {
            return null;
        }
        // Enum.Parse is case-sensitive here and throws if typename matches no member.
        objectType type = (objectType)System.Enum.Parse(typeof(objectType), typename);
        return getListObject(type);
    }
    #endregion

    void OnEnable()
    {
        // Clears the shared tap lock each time an entry becomes active, so returning to this menu
        // accepts taps again.
        IsSelected = false;

        // Showing the menu advances the tutorial to step 5 only while the lobby state is the coop
        // lobby.
        if (APEvent_Lobby_ChildBase.now_state == "LLState_Lobby_Coop")
        {
            QuestCoopTutorial.step = QuestCoopTutorial.CoopTutorial.STEP5;
        }
    }
    void OnDisable()
    {
        // Leaving the menu drops the tutorial step unless the saved step has reached 5.
        if (QuestCoopTutorial.TutorialSaveStep < 5)
        {
            QuestCoopTutorial.step = QuestCoopTutorial.CoopTutorial.NONE;
        }
    }

    #region sendMessage input
    void Event_Select_EntryOf_Menu_Item()
    {
        if (IsSelected)
        {
            return;
        }
        // The lock is set before the sub menu load is requested, so further taps on this or any
        // other entry do nothing.
        IsSelected = true;
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");   
        this.SendMessage(APEvent_Lobby_Coop.methodname_Load_MenuSub, this);
    }
    #endregion
    void Start()
    {
        if (currentdata != null)
        {
            // Start has already checked currentdata, so check returns this quest's isEnabled here;
            // the parent lookup applies only when currentdata is null.
            Func<bool> /*enabled*/ check = () =>
            {
                IAPEvent_Lobby_Coop parent;
                return (currentdata != null) ? (currentdata as QuestList).isEnabled : ((parent = transform.parent.GetComponent(GetType()) as IAPEvent_Lobby_Coop) != null) ? (parent.currentdata as QuestList).isEnabled : false;
            };
            new LPDNGUI().Ready(transform.parent, new UriElement() { APEvent = GetType().ToString(), UIButton_isEnabled = check().ToString(), })
                .Execute(this.gameObject);

        }
    }
    #region sendMessage input
    void Event_Select_Prev()
    {
        if (IsSelected)
        {
            return;
        }
        // Shares IsSelected with entry selection, so going back and opening an entry cannot both
        // fire.
        IsSelected = true;
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");   
        APEvent_Lobby_Coop.StaticEvent_Select_Prev();

    }
    #endregion


}
