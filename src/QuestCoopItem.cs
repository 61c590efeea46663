/*
 * Builds one entry of the co-op candidate list. awakeControll turns the UI_parts_card button into
 * a card control whose taps come back to this object, binds the confirm button to the
 * APEvent_Lobby_DungeonCoop component, and finds the QuestCoopList on the object named
 * ".instantiate". Initialize pulls the FriendItemTelegram for the caller and applies its friend
 * data, and card taps open the unit detail through that list.
 */
using UnityEngine;

/// <summary>
/// 候補リスト表示クラス. 
/// 運び屋。
/// </summary>
public class FriendItemTelegram
{
    /// <summary>
    /// Friend data carried from the list root to each item, together with the detail and card
    /// prefabs.
    /// </summary>
    public FriendData frienddata;
    public GameObject prefabDetail;
    public GameObject prefabCard;
}

/// <summary>
/// 候補リスト表示クラス. キャラカードのComponent
/// </summary>
public class QuestCoopItem : FriendItemBase
{
    /// <summary>
    /// Name of Event_Select_EntryOf_Coop_Item_To_CreateDetail, kept as a string for calls made by
    /// name.
    /// </summary>
    public static readonly string method_createDetail = "Event_Select_EntryOf_Coop_Item_To_CreateDetail";

    //　仮アイコン表示
    private UIButton UI_parts_card;
    QuestCoopList qcl;

    #region オーバーライド.
    /// <summary>
    /// awake.
    /// </summary>
    protected override void awakeControll()
    {
        base.awakeControll();

        // get
        UI_parts_card = getWidgetContainer<UIButton>("UI_parts_card");
        if (UI_parts_card != null)
        {
            // The card control is given this object and the handler names, so taps and long
            // presses land in OnCardClick and OnCardLongPress below.
            uiCardControll = UI_parts_card.gameObject.AddComponent<UICardControll>();
            uiCardControll.SetViewMode(UICardControll.ViewMode.Normal);
            uiCardControll.SetButtonMethod(gameObject, "OnCardClick", "OnCardLongPress");
        }

        UIButton btn = getWidgetContainer<UIButton>("btn");
        if (btn != null)
        {
            MonoBehaviour mb = gameObject.GetComponent<APEvent_Lobby_DungeonCoop>();
            AddEventTrigger(btn.gameObject, mb, "Event_Select_EntryOf_Coop_ItemOk", "onClick");
        }

        // Looked up once here and reused by both tap handlers.
        qcl = UnityEngine.GameObject.Find(".instantiate").GetComponent<QuestCoopList>();
    }

    public void Initialize(IAPEvent_Lobby_Dungeon from)
    {
        FriendItemTelegram telegram = APEvent_Lobby_DungeonCoop.getFriendTelegram(from);

        _CreateIcon(from.gameObject);

        SetFriendData(telegram.frienddata, false);
    }

    /// <summary>
    /// 生成元（ルートにあるComponent)から、呼ばれます。
    /// </summary>
    private void Event_Select_EntryOf_Coop_Item_To_CreateDetail()
    {
        QuestCoopList.setPrefab(APEvent_Lobby_DungeonCoop.getFriendTelegram());
        QuestCoopList.callCreateDetail(uiCardControll.trnMonster);
    }

    private void _CreateIcon(GameObject prefabCard)
    {
        
    }

    /// <summary>
    /// カードタッチ.
    /// </summary>
    /// <param name="ucc">カードイベントハンドラ</param>
    protected override void OnCardClick(UICardControll ucc)
    {
        // The first non-null of monsterJoin, equipJoin and itemJoin decides what is shown; a card
        // with none plays no sound and does nothing. Long press behaves the same way.
        if (ucc.monsterJoin != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            qcl.SelectUnitDetail(ucc.monsterJoin);
        }
        else if (ucc.equipJoin != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            qcl.SelectUnitDetail(ucc.equipJoin);
        }
        else if (ucc.itemJoin != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            qcl.SelectUnitDetail(ucc.itemJoin);
        }
    }

    /// <summary>
    /// カードロングタッチ.
    /// </summary>
    /// <param name="ucc">カードイベントハンドラ</param>
    protected override void OnCardLongPress(UICardControll ucc)
    {
        if (ucc.monsterJoin != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            qcl.SelectUnitDetail(ucc.monsterJoin);
        }
        else if (ucc.equipJoin != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            qcl.SelectUnitDetail(ucc.equipJoin);
        }
        else if (ucc.itemJoin != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            qcl.SelectUnitDetail(ucc.itemJoin);
        }
    }
    #endregion
}
