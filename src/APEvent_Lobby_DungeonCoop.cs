/*
 * Lists one co-op partner candidate in the dungeon lobby. Each item registers its UI widgets from
 * telegrams, fills labels from its QuestCooper data and, on confirmation, records itself as the
 * chosen partner before asking to load team select. Widget references live in a dictionary owned
 * by the Lobby_DungeonCoop location instance, which every item shares, so the latest registration
 * for a given objectType replaces earlier ones. Start defers the item's initialisation until its
 * card widget has been registered. A static IsSelected flag, reset in OnEnable, keeps confirm and
 * back from acting more than once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ダンジョン中に、ゲストで協力プレイに参加するのを、要素的に分けてる。
/// </summary>
public class APEvent_Lobby_DungeonCoop : IAPEvent_Lobby_Dungeon
{
    /// <summary>
    /// Holds the selected partner. At most one entry, as Event_Select_Coop clears the list before
    /// adding.
    /// </summary>
    public static List<APEvent_Lobby_DungeonCoop> Cooper = new List<APEvent_Lobby_DungeonCoop>();
    public static readonly int CooperMax = 1;
    /// <summary>
    /// Yellow highlight in RGBA bytes, applied to a friend's friend_point label.
    /// </summary>
    public static readonly Color32 friendColor = new Color32( 233,255,21,255 );
    /// <summary>
    /// Static, so it is shared by every item: once any item confirms or goes back, all items ignore
    /// further taps until OnEnable runs again.
    /// </summary>
    static bool IsSelected = false;
    /// <summary>
    /// Empties only the partner list and leaves IsSelected as it is.
    /// </summary>
    public static void Clear()
    {
        Cooper.Clear();
    }


    /// <summary>
    /// Values are parsed by name from the telegram parameter, so the spelling and case in the
    /// parameter must match these members exactly.
    /// </summary>
    public enum objectType
    {
        Coop,
        Coop_Window,
        Coop_Item,
        Quest_Name,
        btn_select,
        card,
        friend_name,
        designation_text,
        time,
        level,
        chara_level,
        type,
        friend_point,
        friend_point_num,
        UI_layout_collection_detail,
        UI_parts_card,
        CharaIcon00,
        Detail,
    }


    #region VALVORIA protocol
    public QuestListSub quest
    {
        get; set;
    }

    public QuestCooper member
    {
        get; set;
    }
    public GameObject card
    {
        get
        {
            // Gives null when there is no location instance or no card registered yet. Start's
            // wait condition relies on this null.
            return listObject != null && listObject.ContainsKey(objectType.card) ? listObject[objectType.card] : null;
        }
    }
    /// <summary>
    /// Looked up again on every access. It is null while no Lobby_DungeonCoop instance exists, and
    /// SetTarget_QuestCoop needs it to be non-null.
    /// </summary>
    static Dictionary<objectType, GameObject> listObject { get { return LocationEntityBase<Lobby_DungeonCoop>.getInstance()!=null ? LocationEntityBase<Lobby_DungeonCoop>.getInstance().listObject : null; } }
    /// <summary>
    /// The parameter has the form "name" or "name,bool". For example, "friend_name,false" stores
    /// the object under friend_name, deactivates it, then writes the nickname into its child
    /// UILabel. The object is stored before the switch runs, so cases that do nothing, such as card
    /// and btn_select, still become retrievable. The label cases expect currentdata to be a
    /// QuestCooper.
    /// </summary>
    void SetTarget_QuestCoop(VALVORIASendMessageTelegram args)
    {
        QuestCooper _data = this.currentdata as QuestCooper;
        GameObject target = args.gameObject;
        string[] sublabel = args.Parameter.Split(',');

        // Turns a null field into an empty string, so the label shows blank instead of calling
        // ToString on null.
        Func<object, string> cast = (_inparam) => { if (_inparam == null) { _inparam = string.Empty; } return _inparam.ToString(); };

        listObject[MyRefretion.parseEnum<objectType>(sublabel[0])] = args.gameObject;
        if (sublabel.Length > 1)
        {
            args.gameObject.SetActive(bool.Parse(sublabel[1]));
        }
        switch (MyRefretion.parseEnum<objectType>(sublabel[0]))
        {
            case objectType.card:
                break;
            case objectType.btn_select:
                break;
            case objectType.friend_name:
                if (target != null) { target.GetComponentInChildren<UILabel>().text = cast(_data.nickname).ToString(); }
                break;
            case objectType.designation_text:
                if (target != null) { target.GetComponentInChildren<UILabel>().text = TitleDataGetter.CreateTitle(_data.honorIdList); }
                break;
            case objectType.time:
                if (target != null) { target.GetComponentInChildren<UILabel>().text = cast(_data.timeAgoString).ToString(); }
                break;
            case objectType.level:
                if (target != null) { target.GetComponentInChildren<UILabel>().text = cast(_data.level).ToString(); }
                break;
            case objectType.chara_level:
                // For example, a level of 12 is shown as "Lv.12".
                if (target != null) { target.GetComponentInChildren<UILabel>().text = "Lv." + cast(_data.level).ToString(); }
                break;
            case objectType.type:
                if (target != null)
                {
                    UISprite component = target.GetComponent<UISprite>();
                    if (component != null)
                    {
                        // Type 2 marks a friend. Any other value is shown as a guest.
                        if (_data.type == 2)
                        {
                            component.spriteName = "info_friend";
                        }
                        else
                        {
                            component.spriteName = "info_guest";
                        }
                    }
                }
                break;
            case objectType.friend_point:
                // Only friends get the highlight colour. A guest's label keeps its colour.
                if (target != null && _data.type == 2)
                {
                    UILabel component = target.GetComponentInChildren<UILabel>();
                    component.color = friendColor;
                }
                break;
            case objectType.friend_point_num:
                if (target != null)
                {
                    UILabel component = target.GetComponentInChildren<UILabel>();
                    component.text = cast(_data.point).ToString();
                }
                break;
            case objectType.Coop_Item:
                // The window is hidden once an item registers. Coop_Window must be registered
                // first or this throws.
                getListObject(objectType.Coop_Window).SetActive(false); ;
                break;
            case objectType.Detail:
                Debug.Log(".Detail anchor");
                break;
        }
    }
    /// <summary>
    /// Gives null rather than throwing when the instance is missing or the type was never
    /// registered.
    /// </summary>
    public static GameObject getListObject(objectType type)
    {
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
    /// <summary>
    /// Enum.Parse throws on a name that is not an objectType member, so only the null-instance case
    /// returns quietly.
    /// </summary>
    public static GameObject getListObject(string typename)
    {
        if (listObject == null)
        {
            return null;
        }
        objectType type = (objectType)System.Enum.Parse(typeof(objectType), typename);
        return getListObject(type);
    }
    /// <summary>
    /// Holds only the shared prefabs and no partner data, for use where no item is involved.
    /// </summary>
    public static FriendItemTelegram getFriendTelegram()
    {
        return new FriendItemTelegram
        {
            prefabDetail = getListObject(objectType.UI_layout_collection_detail),
            prefabCard = getListObject(objectType.UI_parts_card),
        };
    }
    /// <summary>
    /// from must be an APEvent_Lobby_DungeonCoop, because the card is read from that item's own
    /// registered widget.
    /// </summary>
    public static FriendItemTelegram getFriendTelegram(IAPEvent_Lobby_Dungeon from)
    {
        return new FriendItemTelegram
        {
            frienddata = from.currentdata as QuestCooper,
            prefabDetail = getListObject(objectType.UI_layout_collection_detail),
            prefabCard = (from as APEvent_Lobby_DungeonCoop).card,
        };
    }

    #endregion
    /// <summary>
    /// Each time the item is shown, input is unlocked again and the footer back button is routed to
    /// Event_Select_Prev on this object.
    /// </summary>
    void OnEnable()
    {
        IsSelected = false;
        LobbyFooterPartsController.SetBackBtnMethod(base.gameObject, "Event_Select_Prev");
    }
    #region sendMessage input
    void Event_Select_EntryOf_Coop_Item()
    {
    }

    public void Event_Select_EntryOf_Coop_ItemOk()
    {
        if (IsSelected)
        {
            return;
        }
        // Set before selecting and loading team select, so a double tap loads once.
        IsSelected = true;

        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        SystemBase<AudioManager2>.Instance.ReqVoice("Voice_CoopSelect", (string)null, (GameObject)null);
        Event_Select_Coop();
        // Cooper already holds this item when the load message is sent to this GameObject with the
        // item as its argument.
        base.SendMessage(APEvent_Lobby_Dungeon.methodname_Load_Teamselect, this);
    }
    /// <summary>
    /// ゲストのカードリストは使い捨てのスタックだ
    /// 次の項目に行っても、前述されたゲストは居ないものとされてる。
    /// </summary>
    void Event_Select_Coop()
    {
        Cooper.Clear();
        Cooper.Add(this);
    }
    #endregion
    void Start()
    {
        // Items whose currentdata is not a QuestCooper never get a QuestCoopItem.
        QuestCooper _data = this.currentdata as QuestCooper;
        if (_data != null)
        {
            // Keyed by the hash code so that each item queues its own entry.
            var key = "Start."+GetHashCode();
            Func<bool> condition = ()=>
            {
                // The item initialises only once its card object has been registered.
                return card != null;
            };
            Action container = () =>
            {
                gameObject.AddComponent<QuestCoopItem>().Initialize(this);
            };
            QueboxCollection.createQueboxAndAddQue(key, condition, container);
        }
    }
    #region sendMessage input
    void Event_Select_Prev()
    {

        // Uses the same flag as confirm, so once either back or confirm has acted, the other is
        // ignored.
        if (IsSelected)
        {
            return;
        }
        IsSelected = true;

        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);

        APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
    }
    #endregion

#region SkillDialog
    /// <summary>
    /// Closes the card skill dialog through its static close action.
    /// </summary>
    public void Event_SkillDialog_OK()
    {
        CardDetailSkillDialog.CardDetailSkillActionClose();
    }
#endregion
}
