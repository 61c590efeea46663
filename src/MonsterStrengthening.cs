/*
 * Drives the screen for strengthening (combining) and limit-breaking monsters and equips. It waits
 * for prefabs passed in through messages, then builds three side-by-side card lists (monsters,
 * equips, items) and the execution, drama and result screens. It then takes the user from base
 * choice to material choice to execution. Each Req method adds a request component to this
 * GameObject and puts `step` in a wait state. The request's callback stores the response, reloads
 * the owned cards and sets the next wait step. updateControll polls `step` every frame, and once
 * the reload finishes it resets the lists and either plays a drama or shows an error dialog before
 * returning to Running. Every screen change goes through SetViewMode, which also records where
 * back, next and detail-return lead, and OnBackButton and the tab handlers read those records.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Screen controller for strengthening and limit break. A base card is either a monster or an
/// equip, never both at once. Materials come from three lists: monsters, equips and items. Progress
/// is driven by `step`, polled in updateControll, and the visible screen is driven by `viewMode`
/// through SetViewMode.
/// </summary>
public class MonsterStrengthening : MonsterMenuRoot
{
#region プロトタイプ宣言
    //パラメータ===================================================================================

    //モンスター合成最大
    public static readonly int material_max = 10;

    //内部変数=====================================================================================
    //UIを開始したときに表示される画面
    private ViewMode CardListBackMode = ViewMode.CardList;

    //選択画面でチェックボックス、ソート、フィルター、選択ボタンが表示されるモード
    private ViewMode CardListNextMode = ViewMode.MaterialList;

    //詳細で戻ってくる時のモード。詳細では戻る以外のボタンは表示しない。
    private ViewMode CardDetailOn = ViewMode.CardList;

    // 一覧のタイトル
    private string[] _list_title;

    // 戻るアクション用のメソッド名
    private string onBackKeyMethod;

    // モンスター合成画面のモードです。
    private ViewMode viewMode;

    //ステップ。
    private StrengtheningStep step;

    //通信
    private LoadJsons_InventoryCombineCards ljInventoryCombineCards;
    /// <summary>
    /// One request component is kept per request type, so a new request of that type can destroy
    /// the previous one first. ljCombineInventoryItem and ljCombineEuipItem each serve both item
    /// combine and evolution. Starting either kind therefore replaces the other's component.
    /// </summary>
    private LoadJsons_EquipCombineCards ljEquipCombineCards;
    private LoadJsons_CombineInventory ljCombineInventory;
    private LoadJsons_CombineInventoryItem ljCombineInventoryItem;
    private LoadJsons_CombineEquip ljCombineEuip;
    private LoadJsons_CombineEquipItem ljCombineEuipItem;
    private LoadJsons_InventoryFreeCombine ljInventoryFreeCombine;

    //通信結果
    private InventoryCombineCardsResult resultInventoryCombineCards;
    /// <summary>
    /// updateControll checks resultInventoryCombineCards and resultEquipCombineCards to decide
    /// whether the combine drama plays. GoToResult and GoToEquipResult clear them after building
    /// the result screen.
    /// </summary>
    private EquipCombineCardsResult resultEquipCombineCards;
    private CombineInventoryResult resultCombineInventory;
    private CombineInventoryItemResult resultCombineInventoryItem;
    private CombineEquipResult resultCombineEquip;
    private CombineEquipItemResult resultCombineEquipItem;

    //画面
    private MonsterStrengtheningExecution strengtheningExecution;
    /// <summary>
    /// The list screens are created in InitList and stay null until then. This is why SetViewMode
    /// and the list parameter methods null-check them before use.
    /// </summary>
    private MonsterStrengtheningList strengtheningList;
    private EquipStrengtheningList strengtheningEquipList;
    private ItemStrengtheningList strengtheningItemList;
    private MonsterStrengtheningListTopMenu strengtheningListTopMenu;
    private MonsterStrengtheningListBottomMenu strengtheningListBottomMenu;
    private MonsterStrengtheningResult strengtheningResult;
    private MonsterStrengtheningDrama strengtheningDrama;

    //進化
    private CombineInventoryItemResult combineInventoryItemResult;
    /// <summary>
    /// Evolution responses. updateControll uses them to choose between the evolution drama and the
    /// error dialog. GoToEvolutionResult and GoToEquipEvolutionResult consume and clear them.
    /// </summary>
    private CombineEquipItemResult combineEquipItemResult;
    private MonsterStrengtheningEvolutionExecution evolutionExecution;
    private MonsterStrengtheningEvolutionDrama evolutionDrama;
    private MonsterStrengtheningEvolutionResult evolutionResult;

    //リストの親
    private Transform transformList;
    /// <summary>
    /// These transforms are passed to the top menu's SetView together with the list being shown, so
    /// the menu is given the active list's transform.
    /// </summary>
    private Transform transformEquipList;
    private Transform transformItemList;

    //プレハブ
    private Object prefabStrengtheningExecution;
    /// <summary>
    /// Filled by the Attatch_ handlers below. updateControll stays in WaitPrefabLoad until every
    /// prefab it checks is assigned, and InitList then builds the screens from them.
    /// </summary>
    private Object prefabSelectWindow;
    private Object prefabDrama;
    private Object prefabStrengtheningResult;
    private Object prefabLevelUpMessage;
    private Object prefabGreatMessage;
    private Object prefabSuccessMessage;
    private Object prefabRemoveCard;
    private Object prefabAbilityPopup;
    private Object prefabEvolutionExecution;
    private Object prefabEvolutionDrama;
    private Object prefabEvolutionResult;

    //ロビーの状態
    private LLState_Lobby_MonsterKyouka lobbyclass;

    //プレファブはセットされてるか
    protected bool IsReadySortAndFilterDialogPrefab { get { return prefabSortPopup && prefabFiltersPopup; } }
    /// <summary>
    /// Unity objects convert to bool, so each flag is true only when every named reference is
    /// assigned and not destroyed.
    /// </summary>
    protected bool IsReadyDetailPrefab { get { return prefabCardDetailRoot && prefabCardUp; } }
    protected bool IsReadyResultPrefab { get { return prefabStrengtheningResult && prefabLevelUpMessage && prefabGreatMessage && prefabSuccessMessage && prefabAbilityPopup; } }
    protected bool IsReadyExecutionPregab { get { return prefabStrengtheningExecution; } }
    protected bool IsReadyEvolutionPregab { get { return prefabEvolutionExecution && prefabEvolutionDrama && prefabEvolutionResult; } }
    /// <summary>
    /// csm and prefabListView come from the base class. strengtheningListTopMenu is set from
    /// outside through SetStrengtheningListTopMenu, so list setup also waits for that call.
    /// </summary>
    protected bool IsReadyListPrefab { get { return prefabListView && csm && strengtheningListTopMenu; } }
    
    // 全リストの選択数の合計
    public int GetAllSelectNum() {
        // Adds up the picks on the monster, equip and item lists. All three lists are read, so
        // this needs InitList to have run.
        return strengtheningList.GetSelectNum() + strengtheningEquipList.GetSelectNum() + strengtheningItemList.GetSelectNum();
    }

    //上部メニュー。(ベースモンスター選択メニュー)
    public void SetStrengtheningListTopMenu(MonsterStrengtheningListTopMenu menu)
    {
        // A null menu is stored as it is and gets no dialog callbacks. IsReadyListPrefab stays
        // false, and setup keeps waiting, until a non-null menu arrives.
        strengtheningListTopMenu = menu;
        if (strengtheningListTopMenu != null)
        {
            // The menu's sort and filter buttons call back into OpenSortDialog and
            // OpenFilterDialog. Those choose which list's dialog to open from the current
            // viewMode.
            strengtheningListTopMenu.SetSortAndFilterDialogMethod(OpenSortDialog, OpenFilterDialog);
        }
    }
    
    //UnitDetail-->ベース選択ボタン
    public void SelectBaseUnit(MonsterJoin mj)
    {
        // The base is shown on the top menu before the switch. CardListNextMode was set by the
        // list mode that is showing: from CardList it leads to MaterialList, and from CardList02
        // to MaterialList03.
        strengtheningListTopMenu.SetBase(mj);
        SetViewMode(CardListNextMode);
    }
    //ベースモンスターをセットする。
    public void SetBaseUnit(MonsterJoin mj)
    {
        // The equip base is cleared first, so only one kind of base is held at a time.
        // isUnitListMode later reads this to pick the monster or equip branch for back targets and
        // tab modes.
        strengtheningExecution.SetBaseEquipData(null);
        strengtheningExecution.SetBaseUnitData(mj);
    }

    //EquipDetail-->ベース選択ボタン
    public void SelectBaseEquip(EquipJoin ej)
    {
        // Equip counterpart of SelectBaseUnit. From EquipList, next is EquipMaterialList. From
        // EquipList02, next is EquipMaterialList03.
        strengtheningListTopMenu.SetBase(ej);
        SetViewMode(CardListNextMode);
    }
    //強化用装備を指定する。
    public void SetBaseEquip(EquipJoin ej)
    {
        // Clears the monster base before setting the equip, so isUnitSelected on the execution
        // screen turns false and later back targets follow the equip branch.
        strengtheningExecution.SetBaseUnitData(null);
        strengtheningExecution.SetBaseEquipData(ej);
    }

    //ItemDetail-->素材選択ボタン
    public void SelectMaterialItem(ItemJoin[] ijs, int[] useNum)
    {
        // Only stores the item choice and its counts on the execution screen. The view stays where
        // it is.
        strengtheningExecution.SetMaterialItemData(ijs, useNum);
    }

    //素材モンスターをセットする。
    public void SelectMaterialUnit(MonsterJoin[] mjs)
    {
        // Monster materials are stored and the item list's ReqSelectMaterialItem runs before the
        // switch. The execution screen then becomes visible, with a back target of MaterialList or
        // EquipMaterialList chosen from the base type.
        strengtheningExecution.SetMaterialUnitData(mjs);
        strengtheningItemList.ReqSelectMaterialItem();

        SetViewMode(ViewMode.StrengtheningExequte);
    }

    //素材装備をセットする。
    public void SelectMaterialEquip(EquipJoin[] ejs)
    {
        strengtheningExecution.SetMaterialEquipData(ejs);
        strengtheningItemList.ReqSelectMaterialItem();

        SetViewMode(ViewMode.StrengtheningExequte);
    }

    //リミットブレイク選択
    //TrnMonsterDetail(TrnMonsterPresent)
    public void GoToLimitBrakeExequte(MonsterJoin mj, LimitBreak lbdata, LimitBreak lbnext)
    {
        // The evolution screen gets the unit with its current and next limit break data. From
        // EvolutionExequte, back goes to MaterialList.
        evolutionExecution.SetUnitData(mj, lbdata, lbnext);
        SetViewMode(ViewMode.EvolutionExequte);
    }

    /// <summary>
    /// Equip counterpart. Back from EvolutionEquipExequte goes to EquipMaterialList.
    /// </summary>
    public void GoToLimitBrakeEquipExequte(EquipJoin ej, LimitBreak lbdata, LimitBreak lbnext)
    {
        evolutionExecution.SetEquipData(ej, lbdata, lbnext);
        SetViewMode(ViewMode.EvolutionEquipExequte);
    }

    //合成通信Req(チケット限定)
    //ベースモンスターのmstユニークIDと素材のモンスターのmstユニークIDのリストを渡す
    //base_id        : ベースモンスターのmstユニークID
    //material_ids[] : 素材のモンスターのmstユニークIDのリスト
    //Item_ids       : 素材に使用するアイテムのサーバー上のid
    //material_inventry_Ids : 素材のモンスターのuserInventryIDのリスト
    public void ReqInventoryCombineCards(int base_id, int[] material_ids , int[] Item_ids , int[] itemUseNum , int[] material_inventry_Ids)
    {
        // Ignored unless idle, so a double tap cannot send two combine requests.
        if (step != StrengtheningStep.Running)
        {
            return;
        }

        // Unity's Destroy takes effect at the end of the frame. The old component's onFinish can
        // no longer reach this request once it is replaced.
        if (ljInventoryCombineCards != null)
        {
            Destroy(ljInventoryCombineCards);
        }

        // The drama animation is set up only when inventory IDs are given. With null it still
        // plays later, using whatever data it already holds.
        if (material_inventry_Ids != null && strengtheningDrama != null)
        {
            strengtheningDrama.SetMonster(base_id, material_ids, material_inventry_Ids , itemUseNum);
        }

        // The request is a component on this GameObject. Its lifetime ends with the screen, or
        // with the next request of the same type.
        ljInventoryCombineCards = gameObject.AddComponent<LoadJsons_InventoryCombineCards>();

        // 結果を受け取ったら呼ばれる関数を登録
        ljInventoryCombineCards.onFinish = this.OnInventoryCombineCardsResult;
        // On error the step jumps straight to the monster list refresh wait. There, with no stored
        // limited response, updateControll takes the branch that shows the combine error dialog.
        ljInventoryCombineCards.onError = () => step = StrengtheningStep.WaitGetInventoryList;

        // material_ids is cleared before it is filled, because the component is new but its list
        // may start with default contents from the class.
        ljInventoryCombineCards.base_id = base_id;
        ljInventoryCombineCards.material_ids.Clear();
        ljInventoryCombineCards.material_ids.AddRange(material_ids);

        //アイテムは種類IDに使用数を掛けた数
        ljInventoryCombineCards.item_ids.Clear();
        // Each item ID is repeated once per unit used. For example, Item_ids {5, 8} with
        // itemUseNum {2, 1} sends {5, 5, 8}. itemUseNum must be at least as long as Item_ids, and
        // a zero count sends nothing for that item. A null Item_ids throws.
        for (int cnt = 0; cnt < Item_ids.Length; cnt++)
        {
            for (int buf = 0; buf < itemUseNum[cnt]; buf++) ljInventoryCombineCards.item_ids.Add(Item_ids[cnt]);
        }

        CommunicationDialog();

        // 待ち状態へ
        step = StrengtheningStep.WaitInventoryCombineCards;
    }

    /// <summary>
    /// Free combine variant. Only base_id is sent: the material and item arrays feed the drama
    /// only. The response goes to the same handler and wait step as ReqInventoryCombineCards.
    /// </summary>
    public void ReqInventoryFreeCombine(int base_id, int[] material_ids , int[] Item_ids , int[] itemUseNum , int[] material_inventry_Ids)
    {
        if (step != StrengtheningStep.Running)
        {
            return;
        }

        if (ljInventoryFreeCombine != null)
        {
            Destroy(ljInventoryFreeCombine);
        }

        if (material_inventry_Ids != null && strengtheningDrama != null)
        {
            strengtheningDrama.SetMonster(base_id, material_ids, material_inventry_Ids, itemUseNum);
        }

        // This has its own component field, separate from ljInventoryCombineCards. A free combine
        // therefore destroys only an earlier free combine component.
        ljInventoryFreeCombine = gameObject.AddComponent<LoadJsons_InventoryFreeCombine>();
        
        // 結果を受け取ったら呼ばれる関数を登録
        ljInventoryFreeCombine.onFinish = this.OnInventoryCombineCardsResult;
        
        ljInventoryFreeCombine.base_id = base_id;
        
        CommunicationDialog();
        
        // 待ち状態へ
        step = StrengtheningStep.WaitInventoryCombineCards;
    }

    //合成通信Req(一般)
    //ベースモンスターのmstユニークIDと素材のモンスターのmstユニークIDのリストを渡す
    //base_id        : ベースモンスターのmstユニークID
    //material_idss  : 素材のモンスターのmstユニークIDのリスト
    //itemUseNum     : アイテム使用数
    //material_inventry_Ids : 素材のモンスターのuserInventryIDのリスト
    public void ReqCombineInventory(int base_id, int[] material_ids , int[] itemUseNum , int[] material_inventry_Ids)
    {
        if (step != StrengtheningStep.Running)
        {
            return;
        }

        // Replaces any earlier request of this type before a new one is made.
        if (ljCombineInventory != null)
        {
            Destroy(ljCombineInventory);
        }

        if (material_inventry_Ids != null && strengtheningDrama != null)
        {
            strengtheningDrama.SetMonster(base_id, material_ids, material_inventry_Ids , itemUseNum);
        }


        // onFinish picks the CombineInventoryResult overload. That overload may park the step in
        // WaitItemCombineStart when the execution screen reports an item step still to come.
        ljCombineInventory = gameObject.AddComponent<LoadJsons_CombineInventory>();

        // 結果を受け取ったら呼ばれる関数を登録
        ljCombineInventory.onFinish = this.OnCombineInventoryResult;

        // Only the material IDs are sent. itemUseNum is passed to the drama alone.
        ljCombineInventory.base_id = base_id;
        ljCombineInventory.material_ids.Clear();
        ljCombineInventory.material_ids.AddRange(material_ids);

        CommunicationDialog();

        // 待ち状態へ
        step = StrengtheningStep.WaitCombineInventory;
    }
    
    //合成通信Req(一般)
    //ベースモンスターのmstユニークIDと素材のアイテムのmstユニークIDのリストを渡す
    //base_id        : ベースモンスターのmstユニークID
    //Item_ids  : 素材のアイテムのmstユニークIDのリスト
    //material_inventry_Ids : 素材のモンスターのuserInventryIDのリスト
    public void ReqCombineInventoryUseItem(int base_id, int[] Item_ids, int[] useNum , int[] material_inventry_Ids)
    {
        // This request can also start from WaitItemCombineStart. While in that step,
        // updateControll calls the execution screen's OnItemStrengtheningStart each frame, once
        // the card data has finished loading after the first combine.
        if (step != StrengtheningStep.Running && step != StrengtheningStep.WaitItemCombineStart)
        {
            return;
        }

        if (ljCombineInventoryItem != null)
        {
            Destroy(ljCombineInventoryItem);
        }

        if (material_inventry_Ids != null && strengtheningDrama != null)
        {
            // Item_ids goes to the drama in the material slot, so the animation shows the items as
            // the consumed cards.
            strengtheningDrama.SetMonster(base_id, Item_ids, material_inventry_Ids , useNum);
        }

        ljCombineInventoryItem = gameObject.AddComponent<LoadJsons_CombineInventoryItem>();

        // 結果を受け取ったら呼ばれる関数を登録
        ljCombineInventoryItem.onFinish = this.OnCombineInventoryResult;

        // The CombineInventoryItemResult overload of OnCombineInventoryResult receives this
        // response. It reports success to the drama and moves to the monster list refresh wait.
        ljCombineInventoryItem.base_id = base_id;
        //アイテムは種類IDに使用数を掛けた数
        ljCombineInventoryItem.item_ids.Clear();
        // Same expansion as the other item lists: {5, 8} with useNum {2, 1} gives {5, 5, 8}.
        // useNum must cover every index of Item_ids.
        for (int cnt = 0; cnt < Item_ids.Length; cnt++)
        {
            for (int buf = 0; buf < useNum[cnt]; buf++) ljCombineInventoryItem.item_ids.Add(Item_ids[cnt]);
        }

        CommunicationDialog();

        // 待ち状態へ
        step = StrengtheningStep.WaitCombineInventoryItem;
    }

    //合成通信Req(限定版)
    //ベースモンスターのmstユニークIDと素材のモンスターのmstユニークIDのリストを渡す
    //base_id        : ベースモンスターのmstユニークID
    //material_idss  : 素材のモンスターのmstユニークIDのリスト
    //Item_ids  : 素材のアイテムのmstユニークIDのリスト
    //itemUseNum     : アイテム使用数
    //material_inventry_Ids : 素材のモンスターのuserInventryIDのリスト
    public void ReqEquipCombineCards(int base_id, int[] material_ids , int[] Item_ids , int[] itemUseNum , int[] material_inventry_Ids)
    {
        if (step != StrengtheningStep.Running)
        {
            return;
        }

        if (ljEquipCombineCards != null)
        {
            Destroy(ljEquipCombineCards);
        }

        if (material_inventry_Ids != null && strengtheningDrama != null)
        {
            // SetEquip is used instead of SetMonster, so the drama shows equip cards.
            strengtheningDrama.SetEquip(base_id, material_ids, material_inventry_Ids , itemUseNum);
        }

        ljEquipCombineCards = gameObject.AddComponent<LoadJsons_EquipCombineCards>();

        // 結果を受け取ったら呼ばれる関数を登録
        ljEquipCombineCards.onFinish = this.OnEquipCombineCardsResult;
        // An equip error waits on the equip list refresh. The error dialog shown afterwards
        // returns to CardList from its button, or to EquipList when no message is loaded.
        ljEquipCombineCards.onError = () => step = StrengtheningStep.WaitGetEquipList;

        ljEquipCombineCards.base_id = base_id;
        ljEquipCombineCards.material_ids.Clear();
        ljEquipCombineCards.material_ids.AddRange(material_ids);

        //アイテムは種類IDに使用数を掛けた数
        ljEquipCombineCards.item_ids.Clear();
        // Item IDs are repeated by their counts here too. For example, {3} with {4} sends {3, 3,
        // 3, 3}.
        for (int cnt = 0; cnt < Item_ids.Length; cnt++)
        {
            for (int buf = 0; buf < itemUseNum[cnt]; buf++) ljEquipCombineCards.item_ids.Add(Item_ids[cnt]);
        }

        CommunicationDialog();

        // 待ち状態へ
        step = StrengtheningStep.WaitEquipCombineCards;
    }

    //合成通信Req(限定版)
    //ベースモンスターのmstユニークIDと素材のモンスターのmstユニークIDのリストを渡す
    //base_id        : ベースモンスターのmstユニークID
    //material_idss  : 素材のモンスターのmstユニークIDのリスト
    //itemUseNum     : アイテム使用数
    //material_inventry_Ids : 素材のモンスターのuserInventryIDのリスト
    public void ReqCombineEquip(int base_id, int[] material_ids , int[] itemUseNum , int[] material_inventry_Ids)
    {
        if (step != StrengtheningStep.Running)
        {
            return;
        }

        if (ljCombineEuip != null)
        {
            Destroy(ljCombineEuip);
        }

        if (material_inventry_Ids != null && strengtheningDrama != null)
        {
            strengtheningDrama.SetEquip(base_id, material_ids, material_inventry_Ids , itemUseNum);
        }

        // The equip counterpart of ReqCombineInventory. It reaches the CombineEquipResult
        // overload, which runs the same item-step check but then waits on the equip list. The step
        // set here is the same WaitCombineInventory used on the monster side.
        ljCombineEuip = gameObject.AddComponent<LoadJsons_CombineEquip>();

        // 結果を受け取ったら呼ばれる関数を登録
        ljCombineEuip.onFinish = this.OnCombineInventoryResult;

        ljCombineEuip.base_id = base_id;
        ljCombineEuip.material_ids.Clear();
        ljCombineEuip.material_ids.AddRange(material_ids);

        CommunicationDialog();

        // 待ち状態へ
        step = StrengtheningStep.WaitCombineInventory;
    }

    //合成通信Req(限定版)
    //ベースモンスターのmstユニークIDと素材のアイテムのmstユニークIDのリストを渡す
    //base_id        : ベースモンスターのmstユニークID
    //Item_ids  : 素材のアイテムのmstユニークIDのリスト
    //material_inventry_Ids : 素材のモンスターのuserInventryIDのリスト
    public void ReqCombineEquipUseItem(int base_id, int[] Item_ids, int[] useNum , int[] material_inventry_Ids)
    {
        // Like the monster item request, this one also accepts WaitItemCombineStart, so it can be
        // the second half of an equip combine that uses both cards and items.
        if (step != StrengtheningStep.Running && step != StrengtheningStep.WaitItemCombineStart)
        {
            return;
        }

        if (ljCombineEuipItem != null)
        {
            Destroy(ljCombineEuipItem);
        }

        if (material_inventry_Ids != null && strengtheningDrama != null)
        {
            strengtheningDrama.SetEquip(base_id, Item_ids, material_inventry_Ids , useNum);
        }

        ljCombineEuipItem = gameObject.AddComponent<LoadJsons_CombineEquipItem>();

        // 結果を受け取ったら呼ばれる関数を登録
        ljCombineEuipItem.onFinish = this.OnCombineInventoryResult;

        // The response goes to the CombineEquipItemResult overload. That overload moves to
        // WaitGetEquipList without checking for an item step.
        ljCombineEuipItem.base_id = base_id;
        //アイテムは種類IDに使用数を掛けた数
        ljCombineEuipItem.item_ids.Clear();
        // Same expansion of item IDs by use count. useNum must be at least as long as Item_ids.
        for (int cnt = 0; cnt < Item_ids.Length; cnt++)
        {
            for (int buf = 0; buf < useNum[cnt]; buf++) ljCombineEuipItem.item_ids.Add(Item_ids[cnt]);
        }

        CommunicationDialog();

        // 待ち状態へ
        step = StrengtheningStep.WaitCombineInventoryItem;
    }

    //進化通信Req
    //ベースのIDと素材を渡す
    //base_id        : ベースモンスターのmstユニークID
    //item_ids : 素材の進化素材ID
    public void ReqEvolveInventory(int base_id, int[] item_ids)
    {
        if (step != StrengtheningStep.Running)
        {
            return;
        }

        if (ljCombineInventoryItem != null)
        {
            Destroy(ljCombineInventoryItem);
        }

        // The evolution drama gets only the base ID and the evolution material IDs. No inventory
        // IDs or use counts are involved, unlike the combine drama.
        if (evolutionDrama != null)
        {
            evolutionDrama.SetMonster(base_id, item_ids);
        }

        // This is the same component type as the item combine, but onFinish goes to
        // OnEvolveInventoryResult. That handler waits in WaitGetInventoryList02, so the evolution
        // drama or the evolution error follows instead of the combine result.
        ljCombineInventoryItem = gameObject.AddComponent<LoadJsons_CombineInventoryItem>();

        // 結果を受け取ったら呼ばれる関数を登録
        ljCombineInventoryItem.onFinish = this.OnEvolveInventoryResult;

        ljCombineInventoryItem.base_id = base_id;
        ljCombineInventoryItem.item_ids.Clear();
        // item_ids is sent as given, with no count expansion. Duplicates must already be in the
        // array.
        ljCombineInventoryItem.item_ids.AddRange(item_ids);

        CommunicationDialog();

        // 待ち状態へ
        step = StrengtheningStep.WaitEvolveInventory;
    }

    //進化通信Req
    //ベースのIDと素材を渡す
    //base_id        : ベースモンスターのmstユニークID
    //item_ids :素材の進化素材ID
    public void ReqEvolveEquip(int base_id, int[] item_ids)
    {
        if (step != StrengtheningStep.Running) 
        {
            return;
        }

        if (ljCombineEuipItem != null) 
        {
            Destroy(ljCombineEuipItem);
        }

        if (evolutionDrama != null) 
        {
            evolutionDrama.SetEquip(base_id, item_ids);
        }

        // The equip evolution response goes to OnEvolveEquipResult, which waits in
        // WaitGetEquipList02 and later reads the equip's limit break counts.
        ljCombineEuipItem = gameObject.AddComponent<LoadJsons_CombineEquipItem>();

        // 結果を受け取ったら呼ばれる関数を登録
        ljCombineEuipItem.onFinish = this.OnEvolveEquipResult;

        ljCombineEuipItem.base_id = base_id;
        ljCombineEuipItem.item_ids.Clear();
        ljCombineEuipItem.item_ids.AddRange(item_ids);

        CommunicationDialog();

        // 待ち状態へ
        step = StrengtheningStep.WaitEvolveEquip;
    }

    //マルチセレクト状態をリセットする
    //強化が終わったあとに一覧カーソルがそのままにしておく。それ用。
    public void ResetMultiSelect()
    {
        // Clears the picks on all three lists at once. The lists are used directly here, so it
        // expects InitList to have built them.
        strengtheningList.ResetMultiSelect();
        strengtheningEquipList.ResetMultiSelect();
        strengtheningItemList.ResetMultiSelect();
    }

    //ボトムメニューを更新
    public void UpdateBottomMenu()
    {
        // Unity's SendMessage calls UpdateBottomMenu by name on every component of each list's
        // GameObject. By default it logs an error when no component has that method.
        strengtheningList.SendMessage("UpdateBottomMenu");
        strengtheningEquipList.SendMessage("UpdateBottomMenu");
        strengtheningItemList.SendMessage("UpdateBottomMenu");
    }

    //ベースモンスターが指定されているか
    //MenuControl
    public bool isUnitSelected()
    {
        // Returns false before the execution screen exists. After that it returns what the
        // execution screen reports about having a monster base.
        bool ret = false;
        if(strengtheningExecution != null)
        {
            ret = strengtheningExecution.isUnitSelected();
        }
        return ret;
    }

    //ベースモンスターが指定されているか
    //MenuControl
    public bool isEquipSelected()
    {
        // Equip counterpart of isUnitSelected. It also returns false until InitList has created
        // the execution screen.
        bool ret = false;
        if(strengtheningExecution != null)
        {
            ret = strengtheningExecution.isEquipSelected();
        }
        return ret;
    }

    //チュートリアル用の開始処理
    //MenuControl
    public void requestTutorialCombine()
    {
        // Does nothing before InitList. After that it presses the execution screen's start button
        // from code, so the tutorial starts the combine as if the user had tapped it.
        if(strengtheningExecution != null)
        {
            strengtheningExecution.OnStrengtheningStartButton();
        }
    }

//プロトタイプ処理
#endregion

#region プレハブダウンロード処理
    private void Attatch_StrengtheningExecutionPrefab(VALVORIASendMessageTelegram arg)
    {
        // Each Attatch_ handler stores the GameObject carried by a message telegram.
        // updateControll polls the ready flags and the remaining prefab fields until all of them
        // are set.
        prefabStrengtheningExecution = arg.gameObject;
    }

    private void Attatch_SelectWindowPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSelectWindow = arg.gameObject;
    }

    private void Attatch_StrengtheningDramaPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabDrama = arg.gameObject;
    }

    private void Attatch_StrengtheningResultPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabStrengtheningResult = arg.gameObject;
    }

    private void Attatch_LevelUpMessagePrefab(VALVORIASendMessageTelegram arg)
    {
        prefabLevelUpMessage = arg.gameObject;
    }

    private void Attatch_GreatMessagePrefab(VALVORIASendMessageTelegram arg)
    {
        prefabGreatMessage = arg.gameObject;
    }

    private void Attatch_SuccessMessagePrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSuccessMessage = arg.gameObject;
    }

    private void Attatch_AbilityPopupPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabAbilityPopup = arg.gameObject;
    }
    //removeボタンプレファバー取得
    private void Attach_RemoveCardPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabRemoveCard = arg.gameObject;
    }

    private void Attatch_EvolutionExecutionPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabEvolutionExecution = arg.gameObject;
    }

    private void Attatch_EvolutionResultPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabEvolutionResult = arg.gameObject;
    }

    private void Attatch_EvolutionDramaPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabEvolutionDrama = arg.gameObject;
    }
#endregion

#region プレハブのインスタンスを生成
    /// <summary>
    /// Builds all child screens once prefabs are ready. Step ListInit calls it exactly once. Lists
    /// are parented to this object's parent, while screens and dialogs are parented to this
    /// transform.
    /// </summary>
    private void InitList()
    {
        GameObject obj;

        // The same list prefab is instantiated three times. Each copy becomes a monster, equip or
        // item list through the component added to it, and all three are parented to this object's
        // parent.
        obj = Instantiate(prefabListView) as GameObject;			// プレハブをインスタンス化
		UIControllBase.SetParent(obj, transform.parent);
        strengtheningList = obj.AddComponent<MonsterStrengtheningList>();
        //リストに親を与える。
        transformList = strengtheningList.transform;

        obj = Instantiate(prefabListView) as GameObject;			// プレハブをインスタンス化
		UIControllBase.SetParent(obj, transform.parent);
        strengtheningEquipList = obj.AddComponent<EquipStrengtheningList>();
        // The equip list sits one offset to the right and the item list one offset to the left.
        // The three lists are placed side by side, and only the active one is shown.
        strengtheningEquipList.transform.localPosition = new Vector3(Define._card_list_offset_x , 0f , 0f);
        //リストに親を与える。
        transformEquipList = strengtheningEquipList.transform;

        obj = Instantiate(prefabListView) as GameObject;			// プレハブをインスタンス化
		UIControllBase.SetParent(obj, transform.parent);
        strengtheningItemList = obj.AddComponent<ItemStrengtheningList>();
        strengtheningItemList.transform.localPosition = new Vector3(Define._card_list_offset_x * -1f , 0f , 0f);
        //リストに親を与える。
        transformItemList = strengtheningItemList.transform;

        //トップメニューにボタン機能を与える。
        string[] MethodName = { "OnTubTggle_01", "OnTubTggle_02", "OnTubTggle_03" };
        // The tab buttons call these names on this object. They match the tab handlers
        // OnTubTggle_01, OnTubTggle_02 and OnTubTggle_03 further down.
        strengtheningListTopMenu.SetTubButtonMethod(this, MethodName);

        //リストにセレクトメニューをもたせる。
        obj = Instantiate(prefabSelectWindow) as GameObject;
        // Gives the base card menu object to the top menu; the menu uses it to show the chosen
        // base.
        strengtheningListTopMenu.SetBaseCardMenu(obj);

        //リストのセットアップ
        strengtheningList.SetReceiver(this, strengtheningListTopMenu);
        strengtheningEquipList.SetReceiver(this, strengtheningListTopMenu);
        strengtheningItemList.SetReceiver(this, strengtheningListTopMenu);

        // Every list gets its receiver before CreateList, and all three are built from the base
        // class's prefabCard and csm.
        strengtheningList.CreateList(prefabCard, csm);
        strengtheningEquipList.CreateList(prefabCard, csm);
        strengtheningItemList.CreateList(prefabCard, csm);


        //ステータスアップ実行画面
        obj = Instantiate(prefabStrengtheningExecution) as GameObject;			// プレハブをインスタンス化
		UIControllBase.SetParent(obj, transform);
        strengtheningExecution = obj.AddComponent<MonsterStrengtheningExecution>();
        // Each screen is created hidden. SetViewMode later decides which single screen is visible.
        strengtheningExecution.SetView(false);
        strengtheningExecution.SetReceiver(this);                               //送信先の登録
        strengtheningExecution.SetAddMaterialObj(prefabRemoveCard);             //removeボタンのプレハブを渡す。
        // Back on the execution screen goes to the monster material list by name, using
        // SendMessage-style dispatch.
        strengtheningExecution.SetBackButtonMethod(gameObject, "GoToMaterialList");
        
        //合成演出
        obj = Instantiate(prefabDrama) as GameObject;			// プレハブをインスタンス化
		UIControllBase.SetParent(obj, transform);
        strengtheningDrama = obj.AddComponent<MonsterStrengtheningDrama>();
        strengtheningDrama.SetView(false);
        strengtheningDrama.SetReceiver(this);

        //結果演出
        obj = Instantiate(prefabStrengtheningResult) as GameObject;			// プレハブをインスタンス化
		UIControllBase.SetParent(obj, transform);
        strengtheningResult = obj.AddComponent<MonsterStrengtheningResult>();
        // The ability popup is created before the view is hidden, so the result screen owns it
        // from the start.
        strengtheningResult.CreateAbilityPopup(prefabAbilityPopup);
        strengtheningResult.SetView(false);
        strengtheningResult.SetReceiver(this);

        //進化実行画面
        obj = Instantiate(prefabEvolutionExecution) as GameObject;			// プレハブをインスタンス化
		UIControllBase.SetParent(obj, transform);
        evolutionExecution = obj.AddComponent<MonsterStrengtheningEvolutionExecution>();
        evolutionExecution.SetReceiver(this);                                           //送信先の登録
        // Back on the evolution screen is sent to GoToMaterialList by name.
        evolutionExecution.SetBackButtonMethod(gameObject, "GoToMaterialList");         //戻るボタンの遷移先
        // Material slots are built from the card prefab before the screen is first shown.
        evolutionExecution.CreateMaterials(prefabCard);
        evolutionExecution.SetView(false);
        
        //進化演出
        obj = Instantiate(prefabEvolutionDrama) as GameObject;			// プレハブをインスタンス化
		UIControllBase.SetParent(obj, transform);
        evolutionDrama = obj.AddComponent<MonsterStrengtheningEvolutionDrama>();
        evolutionDrama.SetView(false);
        evolutionDrama.SetReceiver(this);

        cardDetailRoot.InitObjects();
        
        //進化結果演出
        obj = Instantiate(prefabEvolutionResult) as GameObject;			// プレハブをインスタンス化
		UIControllBase.SetParent(obj, transform);
        evolutionResult = obj.AddComponent<MonsterStrengtheningEvolutionResult>();
        evolutionResult.SetView(false);
        evolutionResult.SetReceiver(this);


        if(cardDetailRoot)
        {
            cardDetailRoot.InitObjects();
        }

        //カードUP
		obj = Instantiate(prefabCardUp) as GameObject;			// プレハブをインスタンス化
		UIControllBase.SetParent(obj, transform);
        // Stored in the base class field cardUpWindow and created hidden. It opens only later,
        // from the card detail.
        cardUpWindow = obj.AddComponent<CardUpWindow>();
        cardUpWindow.SetView(false);
        // The detail root gets the card-up window. DetailBack closes that window first, before
        // leaving the detail.
        cardDetailRoot.SetCardUpWindow(cardUpWindow);

        //ソート
        sortDialog = TrnMonsterSortDialog.CreateDialog(prefabSortPopup, strengtheningList.SortButtonText);
        // Each list gets its own sort and filter dialog, built from the shared popup prefabs and
        // its own button text. OpenSortDialog and OpenFilterDialog pick the dialog that matches
        // the current viewMode.
        filterDialog = TrnMonsterFilterDialog.CreateDialog(prefabFiltersPopup, strengtheningList.FilterToggleText);
        UIControllBase.SetParent(sortDialog.gameObject, transform);
        UIControllBase.SetParent(filterDialog.gameObject, transform);
        sortEquipDialog = TrnMonsterSortDialog.CreateDialog(prefabSortPopup, strengtheningEquipList.SortButtonText);
        filterEquipDialog = TrnMonsterFilterDialog.CreateDialog(prefabFiltersPopup, strengtheningEquipList.FilterToggleText);
        UIControllBase.SetParent(sortEquipDialog.gameObject, transform);
        UIControllBase.SetParent(filterEquipDialog.gameObject, transform);
        sortItemDialog = TrnMonsterSortDialog.CreateDialog(prefabSortPopup, strengtheningItemList.SortButtonText);
        filterItemDialog = TrnMonsterFilterDialog.CreateDialog(prefabFiltersPopup, strengtheningItemList.FilterToggleText);
        UIControllBase.SetParent(sortItemDialog.gameObject, transform);
        UIControllBase.SetParent(filterItemDialog.gameObject, transform);
    }
#endregion

#region 表示セット
    //一覧の設定フラグ
    private enum eListParamBit
    {
        /// <summary>
        /// Values are single bits, so they combine with |. For example, ResetList |
        /// ResetMultiSelect is 0x05 and triggers both resets. MultiSelect absent means base select
        /// mode, and present means material select.
        /// </summary>
        None = 0x00,            //リセットしない。
        ResetList = 0x01,       //リストをリセット。
        MultiSelect = 0x02,     //一覧に複数選択させる。
        ResetMultiSelect = 0x04 //複数選択を解除する。
    };

    /// <summary>
    /// Single place that switches screens. It shows exactly one main screen, hides the rest, and
    /// sets back, next and detail-return targets. It then sets the footer back button and the top
    /// menu tab mode. It must run after InitList for anything to become visible, because every view
    /// is null-checked.
    /// </summary>
    private void SetViewMode(ViewMode mode)
    {
        // Also clears back and detail targets, so a mode that does not set them falls back to the
        // defaults set after the switch.
        onBackKeyMethod = null;
        // The detail case keeps the previous mode so that back can return to the screen the detail
        // was opened from.
        ViewMode previousMode = viewMode;
        viewMode = mode;
        // None marks "not set by this mode". After the switch, non-list modes replace None with
        // CardList or EquipList, based on the current base type.
        CardListBackMode = ViewMode.None;

        // Titles are loaded on the first switch only and split on commas. Index 0 is used for base
        // lists and index 1 for material lists, so the message needs at least two parts.
        if (_list_title == null)
        {
            _list_title = Messages.get(LocationEntityBase<Lobby_Monster>.getInstance().transform, "Monster.StrengtheningListTitle").Split(',');
        }

        switch (mode)
        {
            //リスト
        case ViewMode.CardList:
            // The monster base list sets no back target, so CardListBackMode stays None. Its value
            // 1 is below 11, so the None fallback after the switch does not apply, and back falls
            // to OnBackButton's default, leaving this screen.
            CardListNextMode = ViewMode.MaterialList;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(true);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
            // Both resets run and MultiSelect is absent, so the monster list opens empty of picks
            // and in base select mode, under the base title and tab 1.
            SetStrengtheningListTopMenuParam(_list_title[0], TrnMonsterListTopMenuBase.TubToggle.Tub01);
            break;
        // Base reselection list reached from the execution screen. The list is reset but the
        // multi-selection is kept, and back returns to the execution screen.
        case ViewMode.CardList02:
            // Next is MaterialList03, whose own back target is CardList02. The user can move
            // between base reselection and material choice before returning to the execution
            // screen.
            CardListNextMode = ViewMode.MaterialList03;
            CardListBackMode = ViewMode.StrengtheningExequte;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(true);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningListParam(eListParamBit.ResetList);
            // MultiSelect is absent, so the list switches to base select mode while keeping the
            // picks made earlier.
            SetStrengtheningListTopMenuParam(_list_title[0], TrnMonsterListTopMenuBase.TubToggle.Tub01);
            break;
        // Equip base list. It resets like CardList and selects tab 2.
        case ViewMode.EquipList:
            // EquipList also sets no back target. Back from the equip base list therefore also
            // reaches OnBackButton's default and leaves this screen.
            CardListNextMode = ViewMode.EquipMaterialList;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(true);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformEquipList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningEquipListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
            SetStrengtheningListTopMenuParam(_list_title[0], TrnMonsterListTopMenuBase.TubToggle.Tub02);
            break;
        // Equip base reselection. Back returns to the execution screen and the selection is kept.
        case ViewMode.EquipList02:
            // Equip counterpart of CardList02. Next is EquipMaterialList03, and back returns to
            // the execution screen.
            CardListNextMode = ViewMode.EquipMaterialList03;
            CardListBackMode = ViewMode.StrengtheningExequte;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(true);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformEquipList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningEquipListParam(eListParamBit.ResetList);
            SetStrengtheningListTopMenuParam(_list_title[0], TrnMonsterListTopMenuBase.TubToggle.Tub02);
            break;
        // Material list reached after a base is chosen. The footer is shown again here, because
        // the drama and result screens hide it.
        case ViewMode.MaterialList:
            //フッダー
            LobbyFooterButtonController.SetVisibilty(true);
            LobbyFooterPartsController.SetVisibilty(true);

            // From the monster material list, next goes to the execution screen and back returns
            // to the monster base list. That list resets its picks when it opens.
            CardListNextMode = ViewMode.StrengtheningExequte;
            CardListBackMode = ViewMode.CardList;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(true);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningListParam(eListParamBit.MultiSelect);
            // MultiSelect without any reset keeps the picks already made and puts the list in
            // material select mode under the material title.
            SetStrengtheningListTopMenuParam(_list_title[1], TrnMonsterListTopMenuBase.TubToggle.Tub01);
            break;
        // Material list reopened from the execution screen. Back and next both go to the execution
        // screen.
        case ViewMode.MaterialList02:
            CardListNextMode = ViewMode.StrengtheningExequte;
            CardListBackMode = ViewMode.StrengtheningExequte;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(true);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningListParam(eListParamBit.MultiSelect);
            SetStrengtheningListTopMenuParam(_list_title[1], TrnMonsterListTopMenuBase.TubToggle.Tub01);
            break;
        // Material list reached through base reselection. Back returns to CardList02.
        case ViewMode.MaterialList03:
            // Back returns to the base reselection list. That list's next leads here again, so the
            // pair stays linked until the execution screen is reached.
            CardListNextMode = ViewMode.StrengtheningExequte;
            CardListBackMode = ViewMode.CardList02;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(true);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningListParam(eListParamBit.MultiSelect);
            SetStrengtheningListTopMenuParam(_list_title[1], TrnMonsterListTopMenuBase.TubToggle.Tub01);
            break;
        // Equip material list. Its back target is EquipList.
        case ViewMode.EquipMaterialList:
            //フッダー
            LobbyFooterButtonController.SetVisibilty(true);
            LobbyFooterPartsController.SetVisibilty(true);

            // Equip counterpart of MaterialList. It shows the footer again and returns to the
            // equip base list on back.
            CardListNextMode = ViewMode.StrengtheningExequte;
            CardListBackMode = ViewMode.EquipList;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(true);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformEquipList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningEquipListParam(eListParamBit.MultiSelect);
            SetStrengtheningListTopMenuParam(_list_title[1], TrnMonsterListTopMenuBase.TubToggle.Tub02);
            break;
        // Equip counterpart of MaterialList02: back and next both lead to the execution screen,
        // and the equip picks are kept.
        case ViewMode.EquipMaterialList02:
            CardListNextMode = ViewMode.StrengtheningExequte;
            CardListBackMode = ViewMode.StrengtheningExequte;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(true);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformEquipList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningEquipListParam(eListParamBit.MultiSelect);
            SetStrengtheningListTopMenuParam(_list_title[1], TrnMonsterListTopMenuBase.TubToggle.Tub02);
            break;
        // Equip counterpart of MaterialList03. Back returns to EquipList02 so another equip base
        // can be chosen.
        case ViewMode.EquipMaterialList03:
            CardListNextMode = ViewMode.StrengtheningExequte;
            CardListBackMode = ViewMode.EquipList02;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(true);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformEquipList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningEquipListParam(eListParamBit.MultiSelect);
            SetStrengtheningListTopMenuParam(_list_title[1], TrnMonsterListTopMenuBase.TubToggle.Tub02);
            break;
        // Item lists leave CardListBackMode as None. The code after the switch replaces it with
        // CardList or EquipList, based on the current base type.
        case ViewMode.ItemMaterialList:
            CardListNextMode = ViewMode.StrengtheningExequte;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(true);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformItemList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningItemListParam(eListParamBit.MultiSelect);
            SetStrengtheningListTopMenuParam(_list_title[1], TrnMonsterListTopMenuBase.TubToggle.Tub03);
            break;
        // Of the three item modes, only this one has a back target of its own, the execution
        // screen. The others get CardList or EquipList after the switch.
        case ViewMode.ItemMaterialList02:
            CardListNextMode = ViewMode.StrengtheningExequte;
            CardListBackMode = ViewMode.StrengtheningExequte;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(true);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformItemList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningItemListParam(eListParamBit.MultiSelect);
            SetStrengtheningListTopMenuParam(_list_title[1], TrnMonsterListTopMenuBase.TubToggle.Tub03);
            break;
        // No back target is set, so back goes to CardList or EquipList, depending on the base
        // type, rather than to the reselection list. CardDetailOn still records this mode for
        // returning from a detail.
        case ViewMode.ItemMaterialList03:
            CardListNextMode = ViewMode.StrengtheningExequte;
            CardDetailOn = mode;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(true);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(true,transformItemList);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //一覧のセットアップ
            SetStrengtheningItemListParam(eListParamBit.MultiSelect);
            SetStrengtheningListTopMenuParam(_list_title[1], TrnMonsterListTopMenuBase.TubToggle.Tub03);
            break;




            //詳細
        case ViewMode.cardDetailRoot:
            // Back from the detail returns to the mode shown before it. DetailBack instead uses
            // CardDetailOn, which this case leaves as the last list or execution mode.
            CardListBackMode = previousMode;

            //カードリスト情報は排除
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            // Every list and the top menu are hidden, and the menu is given no list transform
            // while the detail is open.
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(false,null);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);

            //オーナー情報指定
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(true);

            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);
            break;





            //ステータスアップ実行画面
        case ViewMode.StrengtheningExequte:
            // Next from the execution screen is the drama. Back depends on isUnitListMode: a
            // monster base returns to MaterialList, and any other case to EquipMaterialList.
            CardDetailOn = mode;
            CardListNextMode = ViewMode.StrengtheningDrama;
            if (isUnitListMode())
            {
                CardListBackMode = ViewMode.MaterialList;
            }
            else 
            {
                CardListBackMode = ViewMode.EquipMaterialList;
            }

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(false, null);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(true);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);


            break;





            //ステータスアップ演出中画面
        case ViewMode.StrengtheningDrama:
            // The back target is the drama itself, so OnBackButton turns a back press into the
            // drama's OnSkip.
            CardListBackMode = ViewMode.StrengtheningDrama;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(false, null);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //フッダー
            ParameterUserProfile.SetVisibilty(false);
            // The user profile, footer buttons and footer parts are hidden during the drama.
            // MaterialList and EquipMaterialList show the footer buttons and parts again.
            LobbyFooterButtonController.SetVisibilty(false);
            LobbyFooterPartsController.SetVisibilty(false);

            break;





            //ステータスアップ結果表示中画面
        case ViewMode.StrengtheningResult:
            // The back target is the result itself, so a back press becomes OnOk on the result
            // screen.
            CardListBackMode = ViewMode.StrengtheningResult;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(false, null);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(true);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //フッダー
            ParameterUserProfile.SetVisibilty(false);
            LobbyFooterButtonController.SetVisibilty(false);
            LobbyFooterPartsController.SetVisibilty(false);

            break;





            //進化演出中画面
        case ViewMode.EvolutionDrama:
            // The back target is the evolution drama itself, so back becomes that drama's OnSkip.
            CardListBackMode = ViewMode.EvolutionDrama;
            //一覧画面ではないので一覧別ボタンを表示しない。
            //下三角ボタンも次ページへ行かないので表示しない。

            //処理前画面をfalse
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(false, null);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //フッダー
            LobbyFooterButtonController.SetVisibilty(false);
            LobbyFooterPartsController.SetVisibilty(false);
            ParameterUserProfile.SetVisibilty(false);
            break;





            //進化実行画面
        case ViewMode.EvolutionExequte:
            //一覧画面では無いので一覧を選択させるボタンは出さない。
            //下三角ボタンも次ページにいかないので出さない。

            CardDetailOn = mode;
            // Back is fixed to MaterialList here rather than chosen from the base type.
            CardListBackMode = ViewMode.MaterialList;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(false, null);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(true);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //フッダー
            LobbyFooterButtonController.SetVisibilty(true);
            // Unlike the drama and result screens, the evolution execution screen keeps the footer
            // buttons, footer parts and user profile visible.
            LobbyFooterPartsController.SetVisibilty(true);
            ParameterUserProfile.SetVisibilty(true);
            LobbyFooterPartsController.SetBackBtnMethod(gameObject, "OnBackButton");
            break;





            //進化実行画面
        case ViewMode.EvolutionEquipExequte:
            //一覧画面では無いので一覧を選択させるボタンは出さない。
            //下三角ボタンも次ページにいかないので出さない。

            CardDetailOn = mode;
            // Equip counterpart of EvolutionExequte. Back is fixed to EquipMaterialList.
            CardListBackMode = ViewMode.EquipMaterialList;

            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(false, null);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(true);
            if(evolutionResult != null)              evolutionResult.SetView(false);

            //フッダー
            LobbyFooterButtonController.SetVisibilty(true);
            LobbyFooterPartsController.SetVisibilty(true);
            ParameterUserProfile.SetVisibilty(true);
            LobbyFooterPartsController.SetBackBtnMethod(gameObject, "OnBackButton");
            break;





            //進化結果画面
        case ViewMode.EvolutionResult:
        // The equip result shares the monster result screen. The back target is EvolutionResult
        // for both, so back sends OnOk in both cases.
        case ViewMode.EvolutionEquipResult:
            CardListBackMode = ViewMode.EvolutionResult;
            //SetOtherViewは入れない。
            if(strengtheningList != null)            strengtheningList.SetView(false);
            if(strengtheningEquipList != null)       strengtheningEquipList.SetView(false);
            if(strengtheningItemList != null)        strengtheningItemList.SetView(false);
            if(strengtheningListTopMenu != null)     strengtheningListTopMenu.SetView(false, null);
            if(strengtheningListBottomMenu != null)  strengtheningListBottomMenu.SetView(false);
            //SetDetailViewの上のObjをfalse
            if(strengtheningExecution != null)       strengtheningExecution.SetView(false);
            if(cardDetailRoot != null)               cardDetailRoot.SetView(false);
            //下のObjをfalse
            if(strengtheningResult != null)          strengtheningResult.SetView(false);
            if(evolutionExecution != null)           evolutionExecution.SetView(false);
            if(evolutionResult != null)              evolutionResult.SetView(true);

            //フッダー
            LobbyFooterButtonController.SetVisibilty(false);
            LobbyFooterPartsController.SetVisibilty(false);
            ParameterUserProfile.SetVisibilty(false);
            break;


        // A mode without a case leaves every screen as it was. Its back target is still settled by
        // the code below.
        default:
            break;
        }

        //フッターの戻るボタンにメソッドを与える。
        LobbyFooterPartsController.SetBackBtnMethod(gameObject, "OnBackButton");

        //選択画面でチェックボックス、ソート、フィルター、選択ボタンが表示されるモード
        if ((int)mode < 11)
        {
            // With None at 0, values below 11 are None and the ten base and material list modes
            // for monsters and equips. The item lists start at 11, so they take the branch below
            // and get the monster or equip material tab mode instead of one of their own.
            if(strengtheningListTopMenu != null)
            {
                strengtheningListTopMenu.SetTubViewMode(mode);
            }
        }
        else if (mode != ViewMode.cardDetailRoot)
        {
            // This covers every mode from ItemMaterialList on except the detail. A None back
            // target becomes CardList with a monster base, or EquipList otherwise. For example,
            // ItemMaterialList03 with an equip base gets back target EquipList and tab mode
            // EquipMaterialList.
            if (isUnitListMode())
            {
                if (CardListBackMode == ViewMode.None)
                {
                    CardListBackMode = ViewMode.CardList;
                }

                if(strengtheningListTopMenu != null)
                {
                    strengtheningListTopMenu.SetTubViewMode(ViewMode.MaterialList);
                }
            }
            else
            {
                if (CardListBackMode == ViewMode.None)
                {
                    CardListBackMode = ViewMode.EquipList;
                }

                if(strengtheningListTopMenu != null)
                {
                    strengtheningListTopMenu.SetTubViewMode(ViewMode.EquipMaterialList);
                }
            }
        }
    }

    /// <summary>
    /// A false result means an equip base, or no base at all. In both cases callers take the equip
    /// branch.
    /// </summary>
    private bool isUnitListMode()
    {
        bool ret = false;
        if (strengtheningExecution != null)
        {
            ret = strengtheningExecution.isUnitSelected();
        }
        return ret;
    }

    /// <summary>
    /// Applies flags to the monster list. Reset runs before the select mode is set, and
    /// UpdateCardInfo always runs last so the cards show the new state. It does nothing before
    /// InitList.
    /// </summary>
    private void SetStrengtheningListParam(eListParamBit paramBit = eListParamBit.None)
    {
        // Returns before InitList, so SetViewMode and the updateControll steps can call it before
        // the lists exist.
        if (strengtheningList == null)
        {
            return;
        }

        // Each flag is tested on its own, so ResetList | ResetMultiSelect runs both resets.
        if ((paramBit & eListParamBit.ResetList) > 0)
        {
            strengtheningList.ResetList();
        }

        if ((paramBit & eListParamBit.ResetMultiSelect) > 0)
        {
            strengtheningList.ResetMultiSelect();
        }

        // Checks only the MultiSelect bit. For example, ResetList alone is 0x01, and 0x01 & 0x02
        // is 0, so the list goes to base select mode.
        if ((paramBit & eListParamBit.MultiSelect) == 0)
        {
            strengtheningList.SetSelectMode(MonsterStrengtheningList.SelectMode.BaseSelect,prefabCard);
        }
        else
        {
            strengtheningList.SetSelectMode(MonsterStrengtheningList.SelectMode.MaterialSelect, prefabCard);
        }
        strengtheningList.UpdateCardInfo();
    }

    /// <summary>
    /// Same sequence for the equip list.
    /// </summary>
    private void SetStrengtheningEquipListParam(eListParamBit paramBit = eListParamBit.None)
    {
        if (strengtheningEquipList == null)
        {
            return;
        }

        if ((paramBit & eListParamBit.ResetList) > 0)
        {
            strengtheningEquipList.ResetList();
        }

        if ((paramBit & eListParamBit.ResetMultiSelect) > 0)
        {
            strengtheningEquipList.ResetMultiSelect();
        }

        if ((paramBit & eListParamBit.MultiSelect) == 0)
        {
            strengtheningEquipList.SetSelectMode(EquipStrengtheningList.SelectMode.BaseSelect,prefabCard);
        }
        else
        {
            strengtheningEquipList.SetSelectMode(EquipStrengtheningList.SelectMode.MaterialSelect, prefabCard);
        }
        strengtheningEquipList.UpdateCardInfo();
    }

    /// <summary>
    /// Same sequence for the item list.
    /// </summary>
    private void SetStrengtheningItemListParam(eListParamBit paramBit = eListParamBit.None)
    {
        if (strengtheningItemList == null)
        {
            return;
        }

        if ((paramBit & eListParamBit.ResetList) > 0)
        {
            strengtheningItemList.ResetList();
        }

        if ((paramBit & eListParamBit.ResetMultiSelect) > 0)
        {
            strengtheningItemList.ResetMultiSelect();
        }

        if ((paramBit & eListParamBit.MultiSelect) == 0)
        {
            strengtheningItemList.SetSelectMode(ItemStrengtheningList.SelectMode.BaseSelect,prefabCard);
        }
        else
        {
            strengtheningItemList.SetSelectMode(ItemStrengtheningList.SelectMode.MaterialSelect, prefabCard);
        }
        strengtheningItemList.UpdateCardInfo();
    }

    //上部メニューのタイトルとタブのモードを与える
    private void SetStrengtheningListTopMenuParam(string title, TrnMonsterListTopMenuBase.TubToggle mode)
    {
        if (strengtheningListTopMenu == null && title == null)
        {
            return;
        }
        strengtheningListTopMenu.SetTitle(title);
        // Every tab is made active before one is selected, so a tab hidden elsewhere is shown
        // again each time.
        strengtheningListTopMenu.TubSetActiveAll(true);
        strengtheningListTopMenu.SetTubToggle(mode);
    }

    /// <summary>
    /// These wrappers give each mode a method name. The execution screens receive
    /// "GoToMaterialList" by name, and OnBackButton and the tab handlers call the wrappers
    /// directly.
    /// </summary>
    private void GoToCardList()
    {
        SetViewMode(ViewMode.CardList);
    }

    private void GoToCardList02()
    {
        SetViewMode(ViewMode.CardList02);
    }

    private void GoToMaterialList()
    {
        SetViewMode(ViewMode.MaterialList);
    }

    private void GoToMaterialList02()
    {
        SetViewMode(ViewMode.MaterialList02);
    }

    private void GoToMaterialList03()
    {
        SetViewMode(ViewMode.MaterialList03);
    }

    private void GoToEquipList()
    {
        SetViewMode(ViewMode.EquipList);
    }

    private void GoToEquipList02()
    {
        SetViewMode(ViewMode.EquipList02);
    }

    private void GoToEquipMaterialList()
    {
        SetViewMode(ViewMode.EquipMaterialList);
    }

    private void GoToEquipMaterialList02()
    {
        SetViewMode(ViewMode.EquipMaterialList02);
    }

    private void GoToEquipMaterialList03()
    {
        SetViewMode(ViewMode.EquipMaterialList03);
    }

    private void GoToItemMaterialList()
    {
        SetViewMode(ViewMode.ItemMaterialList);
    }

    private void GoToItemMaterialList02()
    {
        SetViewMode(ViewMode.ItemMaterialList02);
    }

    private void GoToItemMaterialList03()
    {
        SetViewMode(ViewMode.ItemMaterialList03);
    }

    private void GoToStrengtheningExequte()
    {
        SetViewMode(ViewMode.StrengtheningExequte);
    }

    private void GoToEvolutionExequte()
    {
        SetViewMode(ViewMode.EvolutionExequte);
    }

    private void GoToEvolutionEquipExequte()
    {
        SetViewMode(ViewMode.EvolutionEquipExequte);
    }

    /// <summary>
    /// The first back closes an open card-up window and stays on the detail. Only a later back
    /// leaves the detail for CardDetailOn, and then shows the footer again.
    /// </summary>
    private void DetailBack()
    {
        // GetCardUpWindow returns the window handed over in InitList through SetCardUpWindow.
        // activeSelf reads only that window's own active flag, not its parents'.
        if (cardDetailRoot.GetCardUpWindow().gameObject.activeSelf)
        {
            cardDetailRoot.GetCardUpWindow().SetView(false);
        }
        else
        {
            SetViewMode(CardDetailOn);

            // After leaving the detail, the footer buttons and parts are shown again, whichever
            // mode CardDetailOn names.
            LobbyFooterButtonController.SetVisibilty(true);
            LobbyFooterPartsController.SetVisibilty(true);
        }
    }

    //一覧からカード詳細を見る
    private bool CheckUserInventoryId(MonsterJoin mj , int user_inventory_id)
    {
        // A null card, or one without trn data, returns false, so such entries never match an ID
        // in the Single or Where lookups.
        if (mj != null && mj.trn != null)
        {
            return (mj.trn.userInventoryId == user_inventory_id);
        }
        return false;
    }

    private bool CheckUserInventoryId(EquipJoin ej , int user_inventory_id)
    {
        // Equips match on userEquipId. The same int argument is used, so callers pass an equip ID
        // here.
        if (ej != null && ej.trn != null)
        {
            return (ej.trn.userEquipId == user_inventory_id);
        }
        return false;
    }

    /// <summary>
    /// Single throws if the user inventory ID matches zero owned monsters or more than one. The ID
    /// must come from the currently loaded list.
    /// </summary>
    private void GoToCardDetail(int user_inventory_id)
    {
        MonsterJoin mj = MonsterManager.JoinOfHaving().Single(c => CheckUserInventoryId(c , user_inventory_id) );
        SelectUnitDetail(mj , true);
    }

    /// <summary>
    /// Called after the drama. It reloads the base from the refreshed monster list, because the
    /// combine changed its stats, then clears the stored response.
    /// </summary>
    private void GoToResult()
    {
        if (resultInventoryCombineCards != null)
        {
            // The base is looked up by the ID in the response. Single throws if the base is no
            // longer owned.
            MonsterJoin mj = MonsterManager.JoinOfHaving().Single(c => CheckUserInventoryId(c, resultInventoryCombineCards.base_id));
            // The reloaded base goes to both the monster list and the execution screen, so both
            // show the stats after the combine.
            strengtheningList.SetBaseUnitData(mj);
            strengtheningExecution.SetBaseUnitData(mj);

            GoToCombineResult(resultInventoryCombineCards);
            // Cleared after use, so a later WaitGetInventoryList pass does not see this response
            // and play the drama again.
            resultInventoryCombineCards = null;
        }
    }

    /// <summary>
    /// Equip counterpart. It reads the refreshed equip list and clears the response after use.
    /// </summary>
    private void GoToEquipResult()
    {
        if (resultEquipCombineCards != null)
        {
            EquipJoin ej = MonsterManager.JoinOfHavingEquip().Single(c => CheckUserInventoryId(c, resultEquipCombineCards.base_id));
            strengtheningEquipList.SetBaseUnitData(ej);
            strengtheningExecution.SetBaseEquipData(ej);

            GoToCombineResult(resultEquipCombineCards);
            resultEquipCombineCards = null;
        }
    }

    /// <summary>
    /// Materials are cleared after the result screen is set. The consumed cards are gone, so they
    /// cannot be combined again.
    /// </summary>
    private void GoToCombineResult(InventoryCombineCardsResult result)
    {
        SetViewMode(ViewMode.StrengtheningResult);
        strengtheningExecution.SetMaterialUnitData(null);
        strengtheningResult.SetResult(result);
    }

    private void GoToCombineResult(EquipCombineCardsResult result)
    {
        SetViewMode(ViewMode.StrengtheningResult);
        strengtheningExecution.SetMaterialUnitData(null);
        strengtheningResult.SetResult(result);
    }

    /// <summary>
    /// The evolution screen's unit data is cleared even when no response is stored. The result
    /// screen appears only if a response exists.
    /// </summary>
    private void GoToEvolutionResult()
    {
        if (evolutionExecution != null)
        {
            evolutionExecution.ResetUnitData();
        }

        if (combineInventoryItemResult != null)
        {
            MonsterJoin mj = MonsterManager.JoinOfHaving().Single(c => CheckUserInventoryId(c, combineInventoryItemResult.base_id));
            strengtheningList.SetBaseUnitData(mj);
            strengtheningExecution.SetBaseUnitData(mj);

            // The view switches before SetResult, and the response is cleared afterwards. A second
            // call then only clears the evolution screen again and shows nothing.
            SetViewMode(ViewMode.EvolutionResult);
            evolutionResult.SetResult(combineInventoryItemResult);
            combineInventoryItemResult = null;
        }
    }

    private void GoToEquipEvolutionResult()
    {
        if (evolutionExecution != null)
        {
            evolutionExecution.ResetUnitData();
        }

        if (combineEquipItemResult != null)
        {
            EquipJoin ej = MonsterManager.JoinOfHavingEquip().Single(c => CheckUserInventoryId(c, combineEquipItemResult.base_id));
            strengtheningEquipList.SetBaseUnitData(ej);
            strengtheningExecution.SetBaseEquipData(ej);

            // Uses the shared evolution result screen through EvolutionEquipResult. Back from it
            // sends OnOk just as it does for a monster.
            SetViewMode(ViewMode.EvolutionEquipResult);
            evolutionResult.SetResult(combineEquipItemResult);
            combineEquipItemResult = null;
        }
    }
#endregion

#region スクリプト処理用関数
    //限定通信完了
    private void OnInventoryCombineCardsResult(InventoryCombineCardsResult result)
    {
        // Stores the response for the drama check. Reload starts the owned card refresh, which
        // WaitGetInventoryList polls through isProgressFinish.
        resultInventoryCombineCards = result;

        MonsterManager.Reload();
        // The drama learns success or failure here, before updateControll calls Play after the
        // reload.
        strengtheningDrama.SetResultSuccess(result.success);
        step = StrengtheningStep.WaitGetInventoryList;
    }
    private void OnEquipCombineCardsResult(EquipCombineCardsResult result)
    {
        resultEquipCombineCards = result;
        // Equip counterpart. The stored response and the success flag lead to the equip list
        // refresh wait and then to the drama.
        MonsterManager.Reload();
        strengtheningDrama.SetResultSuccess(result.success);
        step = StrengtheningStep.WaitGetEquipList;
    }

    //一般通信完了
    private void OnCombineInventoryResult(CombineInventoryResult result)
    {
        resultCombineInventory = result;

        // Reload runs on both branches, so the item step that follows starts from refreshed card
        // data.
        MonsterManager.Reload();

        //強化の通信がアイテム使用の事前連信の場合
        if (strengtheningExecution.IsItemStrengtheningStart())
        {
            //待ち状態へ
            step = StrengtheningStep.WaitItemCombineStart;
        }
        else
        {
            // Only when no item step is pending does this response report success to the drama and
            // move on to the monster list refresh.
            strengtheningDrama.SetResultSuccess(result.success);
            step = StrengtheningStep.WaitGetInventoryList;
        }
    }
    /// <summary>
    /// Result of the item combine, including the follow-up sent from WaitItemCombineStart. It
    /// always goes on to the list refresh wait.
    /// </summary>
    private void OnCombineInventoryResult(CombineInventoryItemResult result)
    {
        resultCombineInventoryItem = result;

        MonsterManager.Reload();
        strengtheningDrama.SetResultSuccess(result.success);
        step = StrengtheningStep.WaitGetInventoryList;
    }
    private void OnCombineInventoryResult(CombineEquipResult result)
    {
        resultCombineEquip = result;

        MonsterManager.Reload();

        //強化の通信がアイテム使用の事前連信の場合
        if (strengtheningExecution.IsItemStrengtheningStart())
        {
            //待ち状態へ
            step = StrengtheningStep.WaitItemCombineStart;
        }
        else
        {
            strengtheningDrama.SetResultSuccess(result.success);
            step = StrengtheningStep.WaitGetEquipList;
        }
    }
    private void OnCombineInventoryResult(CombineEquipItemResult result)
    {
        resultCombineEquipItem = result;

        MonsterManager.Reload();
        strengtheningDrama.SetResultSuccess(result.success);
        step = StrengtheningStep.WaitGetEquipList;
    }

    //進化通信のコールバック
    private void OnEvolveInventoryResult(CombineInventoryItemResult result)
    {
        // Kept for WaitGetInventoryList02, which reads base_id and old_limitbreakCount from it to
        // set up the evolution drama.
        combineInventoryItemResult = result;
        MonsterManager.Reload();
        step = StrengtheningStep.WaitGetInventoryList02;
    }

    private void OnEvolveEquipResult(CombineEquipItemResult result)
    {
        combineEquipItemResult = result;
        MonsterManager.Reload();
        step = StrengtheningStep.WaitGetEquipList02;
    }


    private void CommunicationDialog()
    {
    }
    #endregion
#region シーン分岐
    /// <summary>
    /// Dispatches on CardListBackMode. Drama and result screens turn back into skip or OK. A mode
    /// with no case here falls to Event_Select_Back, which leaves this screen.
    /// </summary>
    private void OnBackButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        switch (CardListBackMode)
        {
        case ViewMode.CardList:
            GoToCardList();
            break;
        case ViewMode.CardList02:
            GoToCardList02();
            break;
        case ViewMode.EquipList:
            GoToEquipList();
            break;
        case ViewMode.EquipList02:
            GoToEquipList02();
            break;
        case ViewMode.MaterialList:
            GoToMaterialList();
            break;
        case ViewMode.MaterialList02:
            GoToMaterialList02();
            break;
        case ViewMode.MaterialList03:
            GoToMaterialList03();
            break;
        case ViewMode.EquipMaterialList:
            GoToEquipMaterialList();
            break;
        case ViewMode.EquipMaterialList02:
            GoToEquipMaterialList02();
            break;
        case ViewMode.EquipMaterialList03:
            GoToEquipMaterialList03();
            break;
        case ViewMode.ItemMaterialList:
            GoToItemMaterialList();
            break;
        case ViewMode.ItemMaterialList02:
            GoToItemMaterialList02();
            break;
        case ViewMode.StrengtheningExequte:
            GoToStrengtheningExequte();
            break;
        case ViewMode.EvolutionExequte:
            GoToEvolutionExequte();
            break;
        case ViewMode.EvolutionEquipExequte:
            GoToEvolutionEquipExequte();
            break;

        //スキップ
        case ViewMode.StrengtheningDrama:
            if (strengtheningDrama != null)
            {
                // SendMessage looks up OnSkip by name on the components of the drama's GameObject.
                strengtheningDrama.SendMessage("OnSkip");
            }
            break;
        case ViewMode.EvolutionDrama:
            if (evolutionDrama != null)
            {
                evolutionDrama.SendMessage("OnSkip");
            }
            break;

        //進化結果確認ともに戻る
        case ViewMode.StrengtheningResult:
            if (strengtheningResult != null)
            {
                strengtheningResult.SendMessage("OnOk");
            }
            break;

        case ViewMode.EvolutionResult:
        case ViewMode.EvolutionEquipResult:
            if (evolutionResult != null)
            {
                evolutionResult.SendMessage("OnOk");
            }
            break;

        default:
            // Event_Select_Back is looked up by name among the components on this GameObject. Base
            // lists reach it because their back target stays None.
            SendMessage("Event_Select_Back");
            break;
        }
    }

    /// <summary>
    /// Tab 1 keeps the same stage and switches to the monster list. Base lists map to base lists,
    /// and each material list number maps to the same number.
    /// </summary>
    void OnTubTggle_01()
    {
        // Tab 1 from an item or equip list goes to the monster list of the same stage. For
        // example, ItemMaterialList02 becomes MaterialList02. On the execution, detail or drama
        // screens no case matches, so only the sound plays.
        SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
        switch (viewMode)
        {
        case ViewMode.CardList:
        case ViewMode.EquipList:
            GoToCardList();
            break;
        case ViewMode.CardList02:
        case ViewMode.EquipList02:
            GoToCardList02();
            break;
        case ViewMode.MaterialList:
        case ViewMode.EquipMaterialList:
        case ViewMode.ItemMaterialList:
            GoToMaterialList();
            break;
        case ViewMode.MaterialList02:
        case ViewMode.EquipMaterialList02:
        case ViewMode.ItemMaterialList02:
            GoToMaterialList02();
            break;
        case ViewMode.MaterialList03:
        case ViewMode.EquipMaterialList03:
        case ViewMode.ItemMaterialList03:
            GoToMaterialList03();
            break;
        }
    }

    /// <summary>
    /// Tab 2 keeps the same stage and switches to the equip list.
    /// </summary>
    void OnTubTggle_02()
    {
        // For example, CardList02 becomes EquipList02 and ItemMaterialList03 becomes
        // EquipMaterialList03. Modes that are not lists only play the sound.
        SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
        switch (viewMode)
        {
        case ViewMode.CardList:
        case ViewMode.EquipList:
            GoToEquipList();
            break;
        case ViewMode.CardList02:
        case ViewMode.EquipList02:
            GoToEquipList02();
            break;
        case ViewMode.MaterialList:
        case ViewMode.EquipMaterialList:
        case ViewMode.ItemMaterialList:
            GoToEquipMaterialList();
            break;
        case ViewMode.MaterialList02:
        case ViewMode.EquipMaterialList02:
        case ViewMode.ItemMaterialList02:
            GoToEquipMaterialList02();
            break;
        case ViewMode.MaterialList03:
        case ViewMode.EquipMaterialList03:
        case ViewMode.ItemMaterialList03:
            GoToEquipMaterialList03();
            break;
        }
    }
    /// <summary>
    /// Tab 3 exists only on material stages. On base lists there is no case, so only the sound
    /// plays.
    /// </summary>
    public void OnTubTggle_03()
    {
        // For example, MaterialList03 or EquipMaterialList03 becomes ItemMaterialList03.
        SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
        switch (viewMode)
        {
        case ViewMode.MaterialList:
        case ViewMode.EquipMaterialList:
        case ViewMode.ItemMaterialList:
            GoToItemMaterialList();
            break;
        case ViewMode.MaterialList02:
        case ViewMode.EquipMaterialList02:
        case ViewMode.ItemMaterialList02:
            GoToItemMaterialList02();
            break;
        case ViewMode.MaterialList03:
        case ViewMode.EquipMaterialList03:
        case ViewMode.ItemMaterialList03:
            GoToItemMaterialList03();
            break;

        }
    }
    //ソートダイアログを起動する
    void OpenSortDialog()
    {
        // On screens that are not lists no dialog opens. Each case opens the dialog built for that
        // list and passes the list to it.
        switch (viewMode)
        {
        case ViewMode.CardList:
        case ViewMode.CardList02:
        case ViewMode.MaterialList:
        case ViewMode.MaterialList02:
        case ViewMode.MaterialList03:
            // Sorting from any monster mode, base or material, acts on the same monster list, so
            // the order carries over between base and material choice.
            sortDialog.OpenDialog(strengtheningList);
            break;
        case ViewMode.EquipList:
        case ViewMode.EquipList02:
        case ViewMode.EquipMaterialList:
        case ViewMode.EquipMaterialList02:
        case ViewMode.EquipMaterialList03:
            sortEquipDialog.OpenDialog(strengtheningEquipList);
            break;
        case ViewMode.ItemMaterialList:
        case ViewMode.ItemMaterialList02:
        case ViewMode.ItemMaterialList03:
            sortItemDialog.OpenDialog(strengtheningItemList);
            break;
        }
    }

    //フィルターダイアログを起動する
    void OpenFilterDialog()
    {
        switch (viewMode)
        {
        case ViewMode.CardList:
        case ViewMode.CardList02:
        case ViewMode.MaterialList:
        case ViewMode.MaterialList02:
        case ViewMode.MaterialList03:
            filterDialog.OpenDialog(strengtheningList);
            break;
        case ViewMode.EquipList:
        case ViewMode.EquipList02:
        case ViewMode.EquipMaterialList:
        case ViewMode.EquipMaterialList02:
        case ViewMode.EquipMaterialList03:
            filterEquipDialog.OpenDialog(strengtheningEquipList);
            break;
        case ViewMode.ItemMaterialList:
        case ViewMode.ItemMaterialList02:
        case ViewMode.ItemMaterialList03:
            filterItemDialog.OpenDialog(strengtheningItemList);
            break;
        }
    }

#endregion

#region 更新処理
    protected override void awakeControll()
    {
        // Updates stay in prefab waiting until every Attatch_ handler has run.
        step = StrengtheningStep.WaitPrefabLoad;
        // The lobby event component is added once, when this controller wakes.
        gameObject.AddComponent<APEvent_Lobby_MonsterKyouka>();
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
        // One case runs per frame. The back key check after the switch runs in every step once
        // lobbyclass has been read in ListInit or Running.
        switch (step)
        {
        //プレハブの準備待ち
        case StrengtheningStep.WaitPrefabLoad:
            // cardDetailRoot is taken from the prefab if the base class did not provide one. The
            // loop waits for its IsLoadOk before lists are built.
            if (IsReadyListPrefab && IsReadyDetailPrefab && IsReadyResultPrefab && IsReadySortAndFilterDialogPrefab && prefabRemoveCard && IsReadyEvolutionPregab && IsReadyExecutionPregab && prefabDrama && prefabSelectWindow)
            {
                if (cardDetailRoot == null)
                {
                    cardDetailRoot = prefabCardDetailRoot.GetComponent<CardDetailRoot>();
                }
                // While the detail root is still loading, the step stays in WaitPrefabLoad and
                // every prefab check repeats on the next frame.
                if (!cardDetailRoot.IsLoadOk)
                {
                    break;
                }
                // Once this step is reached, every prefab the code checks above is known to be
                // set.
                step = StrengtheningStep.ListInit;
            }
            break;

        //一覧の初期化
        case StrengtheningStep.ListInit:
            // Built only when the lobby state asks for this menu. startMenu is then cleared, so
            // Running does not rebuild the view on the next frame.
            lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterKyouka>();
            if (lobbyclass.startMenu)
            {
                // InitList runs before the first SetViewMode so the views exist when CardList is
                // shown.
                InitList();
                SetViewMode(ViewMode.CardList);
                step = StrengtheningStep.Running;
                lobbyclass.startMenu = false;
            }
            break;

        //合成後の一覧更新待ち
        case StrengtheningStep.WaitGetInventoryList:
            // Waits for the monster reload started by the response handler. The step is set to
            // Running before the next calls, so a ShowResultErrorDialog or drama that follows
            // starts from idle.
            if (MonsterManager.isProgressFinish())
            {
                step = StrengtheningStep.Running;
                DialogController.setActive(false, false);
                // The monster and item lists are rebuilt from the reloaded data and lose their
                // picks. The equip list is not touched on this path.
                SetStrengtheningListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                SetStrengtheningItemListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                if (strengtheningListTopMenu)
                {
                    // The top menu's count of owned monsters is refreshed after the combine
                    // changed it.
                    strengtheningListTopMenu.UpdateUnitPossessNum();
                }

                // The drama plays only with a stored limited combine response. Any other case
                // takes the error branch.
                if (strengtheningDrama != null && resultInventoryCombineCards != null)
                {
                    SetViewMode(ViewMode.StrengtheningDrama);
                    LobbyFooterButtonController.SetVisibilty(false);
                    LobbyFooterPartsController.SetVisibilty(false);
                    ParameterUserProfile.SetVisibilty(false);
                    // Play starts the drama, which was given its cards in the Req method and its
                    // success flag in the response handler.
                    strengtheningDrama.Play();
                }
                else
                {
                    // The message is split on commas. ShowResultErrorDialog reads parts 0 and 1 as
                    // dialog text and part 2 as the button text, so the message needs three parts.
                    // A null message skips the dialog.
                    string[] message = null;
                    // Reads the last result code of the shared limited-combine loader instance.
                    // 202019 selects the LevelMax message key, and any other code selects the
                    // general error key.
                    if (ILoadJsonUserNlib<JsonData_InventoryCombineCardsResult, InventoryCombineCardsResult>.GetInstance())
                    {
                        //レベル上限
                        string key = ILoadJsonUserNlib<JsonData_InventoryCombineCardsResult, InventoryCombineCardsResult>.GetInstance().response_container.result_code == 202019
                            ? "MonsterStrengthening.ConbineResultLevelMax"
                            : "MonsterStrengthening.ConbineResultError";
                        message = Messages.get(transform, key).Split(',');
                    }
                    if (message != null)
                    {
                        Debug.Log("message{0} Length={1}", message[0], message.Length);
                    }
                    // Both targets are CardList, so the screen returns to the monster base list
                    // with or without a dialog.
                    ShowResultErrorDialog(message, ViewMode.CardList, ViewMode.CardList, false);
                }
            }
            break;

        //装備合成後の一覧更新待ち
        case StrengtheningStep.WaitGetEquipList:
            if (MonsterManager.isProgressFinish())
            {
                step = StrengtheningStep.Running;
                DialogController.setActive(false, false);
                // Equip and item lists are rebuilt after an equip combine. The monster list keeps
                // its state.
                SetStrengtheningEquipListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                SetStrengtheningItemListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                if (strengtheningListTopMenu)
                {
                    // Refreshes the top menu's count of owned equips.
                    strengtheningListTopMenu.UpdateEquipPossessNum();
                }

                if (strengtheningDrama != null && resultEquipCombineCards != null)
                {
                    SetViewMode(ViewMode.StrengtheningDrama);
                    ParameterUserProfile.SetVisibilty(false);
                    strengtheningDrama.Play();
                }
                else
                {
                    string[] message = null;
                    // For equips, 502019 selects the LevelMax key, and any other code selects the
                    // general error key.
                    if (ILoadJsonUserNlib<JsonData_EquipCombineCardsResult, EquipCombineCardsResult>.GetInstance())
                    {
                        //レベル上限
                        string key = ILoadJsonUserNlib<JsonData_EquipCombineCardsResult, EquipCombineCardsResult>.GetInstance().response_container.result_code == 502019
                            ? "MonsterStrengthening.ConbineResultLevelMax"
                            : "MonsterStrengthening.ConbineResultError";
                        message = Messages.get(transform, key).Split(',');
                    }
                    if (message != null)
                    {
                        Debug.Log("message{0} Length={1}", message[0], message.Length);
                    }
                    // The dialog button returns to CardList. With no message, the screen goes
                    // straight to EquipList.
                    ShowResultErrorDialog(message, ViewMode.CardList, ViewMode.EquipList, false);
                }
            }
            break;

        //アイテム使用強化の開始待ち
        case StrengtheningStep.WaitItemCombineStart:
            // Polled every frame until a request moves the step away. The item request methods
            // accept WaitItemCombineStart for this reason.
            if (ILoadJsonUserNlib<JsonData_TrnMonster, TrnMonster>.GetInstance().isLoaded() && ILoadJsonUserNlib<JsonData_TrnEquip, TrnEquip>.GetInstance().isLoaded())
            {
                // Runs every frame while both TrnMonster and TrnEquip data report loaded.
                // ReqCombineInventoryUseItem and ReqCombineEquipUseItem move the step on, to
                // WaitCombineInventoryItem.
                strengtheningExecution.OnItemStrengtheningStart(false);
            }
            break;

        //進化後の一覧更新待ち
        case StrengtheningStep.WaitGetInventoryList02:
            if (MonsterManager.isProgressFinish())
            {
                step = StrengtheningStep.Running;
                DialogController.setActive(false, false);
                SetStrengtheningListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                SetStrengtheningItemListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);

                // The limit break count goes to the drama only when the refreshed unit is found.
                // Otherwise the drama plays with the values it already has.
                if (evolutionDrama != null && combineInventoryItemResult != null)
                {
                    SetViewMode(ViewMode.EvolutionDrama);
                    // The view is turned on directly here, because the EvolutionDrama case hides
                    // every other screen without showing this one.
                    evolutionDrama.SetView(true);
                    // FirstOrDefault returns null when the base is gone, unlike the Single lookups
                    // in the result methods. A missing unit therefore skips only the count update.
                    MonsterJoin mj = MonsterManager.JoinOfHaving()
                        .Where(c => c.trn != null)
                        .FirstOrDefault(c => c.trn.userInventoryId == combineInventoryItemResult.base_id);
                    if (mj != null && mj.mst != null && mj.trn != null)
                    {
                        // Passes the new count from the reloaded unit, the count before the
                        // response, and the unit's maximum.
                        evolutionDrama.SetLimitBreakCount(mj.trn.limitbreakCount, combineInventoryItemResult.old_limitbreakCount, mj.trn.maxLimitbreakCount);
                    }
                    evolutionDrama.Play();
                }
                else
                {
                    // Evolution errors also clear the evolution screen's data (the last argument),
                    // so the failed unit does not stay loaded there.
                    string[] message = Messages.get(transform, "MonsterStrengthening.EvolutionResultError").Split(',');
                    // Both targets are CardList, so a failed monster evolution returns to the
                    // monster base list.
                    ShowResultErrorDialog(message, ViewMode.CardList, ViewMode.CardList, true);
                }
            }
            break;

        //装備進化後の一覧更新待ち
        case StrengtheningStep.WaitGetEquipList02:
            if (MonsterManager.isProgressFinish())
            {
                step = StrengtheningStep.Running;
                DialogController.setActive(false, false);
                SetStrengtheningEquipListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                SetStrengtheningItemListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);

                if (evolutionDrama != null && combineEquipItemResult != null)
                {
                    SetViewMode(ViewMode.EvolutionDrama);
                    evolutionDrama.SetView(true);
                    EquipJoin ej = MonsterManager.JoinOfHavingEquip()
                        .Where(c => c.trn != null)
                        .FirstOrDefault(c => c.trn.userEquipId == combineEquipItemResult.base_id);
                    if (ej != null && ej.mst != null && ej.trn != null)
                    {
                        evolutionDrama.SetLimitBreakCount(ej.trn.limitbreakCount, combineEquipItemResult.old_limitbreakCount, ej.trn.maxLimitbreakCount);
                    }
                    evolutionDrama.Play();
                }
                else
                {
                    string[] message = Messages.get(transform, "MonsterStrengthening.EvolutionResultError").Split(',');
                    // A failed equip evolution returns to EquipList with or without the dialog,
                    // and the evolution screen is cleared either way.
                    ShowResultErrorDialog(message, ViewMode.EquipList, ViewMode.EquipList, true);
                }
            }
            break;

        //通常動作
        case StrengtheningStep.Running:
            // Reread every frame, so a lobby request to reopen the menu or to come back from the
            // shop is picked up while idle.
            lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterKyouka>();
            // Reopening resets all three lists and their selections.
            if (lobbyclass.startMenu)
            {
                SetViewMode(ViewMode.CardList);
                SetStrengtheningListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                SetStrengtheningEquipListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                SetStrengtheningItemListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                lobbyclass.startMenu = false;
            }
            else if (lobbyclass.returnFromShop)
            {
                // Re-entering the current mode reapplies its views, footer and back target after
                // the shop. The lists reset only when that mode is one of the two base lists.
                SetViewMode(viewMode);
                if (viewMode == ViewMode.CardList || viewMode == ViewMode.EquipList)
                {
                    SetStrengtheningListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                    SetStrengtheningEquipListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                    SetStrengtheningItemListParam(eListParamBit.ResetList | eListParamBit.ResetMultiSelect);
                }
                lobbyclass.returnFromShop = false;
            }

            //チュートリアルの開始判定
            if (Account.getTutorial.Step >= 3 && !SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial)
            {
                // Checked every idle frame while no lobby tutorial is playing. Starting either
                // tutorial sets mIsPlayTutorial, which stops these checks on later frames.
                TutorialWindowController tutorial = SystemBase<TutorialWindowController>.Instance;
                if (SystemBase<LobbyTutorialSystem>.Instance.mArousalReserve == 2 && tutorial.TutorialCategoryStep == 0)
                {
                    // The arousal branch is tested first, so it wins when both tutorials could
                    // start in the same frame.
                    tutorial.TutorialCategoryStep = 15;
                    tutorial.TutorialPartStep = 1;
                    Account.setState(Define.eTutorialID.arousal, Define.eTutorialState.INIT, null);
                    SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial = true;
                }
                else if (!Account.isReaded(Define.eTutorialID.evolution) && !Account.isFreeLimitbreakEnd() && tutorial.TutorialCategoryStep != 10 && LobbyTutorialSystem.isCheckEvolutionTutorial())
                {
                    // The evolution branch also skips when the category step already holds this
                    // value, so it cannot restart while set.
                    tutorial.TutorialCategoryStep = 10;
                    tutorial.TutorialPartStep = 1;
                    Account.setState(Define.eTutorialID.evolution, Define.eTutorialState.INIT, null);
                    SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial = true;
                }
            }
            break;
        }

        //戻るキー
        if (lobbyclass != null && lobbyclass.onBackKey)
        {
            // The flag is cleared before handling, so one key press acts once. Open dialogs take
            // the press first, and only when BackAllDialog returns false does it act as the footer
            // back button.
            lobbyclass.onBackKey = false;
            if (!BackAllDialog())
            {
                OnBackButton();
            }
        }
    }

    //エラーダイアログを表示して一覧へ戻す
    //dialogBackMode : ダイアログのボタンで戻る画面
    //backMode       : ダイアログを出さないときに戻る画面
    private void ShowResultErrorDialog(string[] message, ViewMode dialogBackMode, ViewMode backMode, bool resetEvolution)
    {
        // With a message, the screen change and the step reset wait until the dialog button is
        // pressed. Without one, they happen at once.
        if (message != null)
        {
            Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>();
            customize.Add(DialogController.selector.submit, new DialogController.Customize()
            {
                text = message[2],
                action = () =>
                {
                    // The button action captures this call's dialogBackMode and resetEvolution, so
                    // a later press uses the values given here.
                    if (resetEvolution && evolutionExecution != null)
                    {
                        evolutionExecution.ResetUnitData();
                    }
                    SetViewMode(dialogBackMode);
                    step = StrengtheningStep.Running;
                    DialogController.setActive(false, false);
                }
            });
            DialogController.setActive(new string[] { message[0], message[1] }, customize);
        }
        else
        {
            if (resetEvolution && evolutionExecution != null)
            {
                evolutionExecution.ResetUnitData();
            }
            DialogController.setActive(false, false);
            SetViewMode(backMode);
            step = StrengtheningStep.Running;
        }
    }

    protected override void destroyControll()
    {
    }

    //詳細画面の表示
    protected override void SetDetailView(DetailMode mode)
    {
        // Evolution has no detail screen here. StrengtheningCardDetail has no case in SetViewMode,
        // so only the common footer and tab handling runs.
        switch (mode)
        {
        // Normal opens the shared card detail, and SetViewMode records the current screen as its
        // back target.
        case DetailMode.Normal:
            SetViewMode(ViewMode.cardDetailRoot);
            break;
        case DetailMode.Strengthening:
            SetViewMode(ViewMode.StrengtheningCardDetail);
            break;
        case DetailMode.Evolution:
            break;
        }
    }
#endregion

#region ステップ
    // モンスター強化画面の動作ステップ。
	public enum StrengtheningStep 
    {
		/// <summary>
		/// WaitPrefabLoad and ListInit run once at start. The six request wait steps,
		/// WaitInventoryCombineCards through WaitEvolveEquip, have no case in updateControll, so
		/// only a response callback or onError moves them on.
		/// </summary>
		WaitPrefabLoad = 0,
        ListInit,
        WaitInventoryCombineCards,      //限定通信待ち
        WaitEquipCombineCards,          //限定通信待ち
        WaitCombineInventory,           //一般通信待ち
        WaitGetInventoryList,

        WaitCombineInventoryItem,      //一般通信アイテム使用版
        WaitGetEquipList,

        WaitItemCombineStart,// アイテム使用強化モードだったのでアイテム強化を開始する。

        WaitEvolveInventory,//進化通信待ち
        WaitEvolveEquip,

        WaitGetInventoryList02,//表示更新待ち
        WaitGetEquipList02,

        Running,
	};

    // モンスター強化画面の表示モード。
    public enum ViewMode
    {
        /// <summary>
        /// Order matters: SetViewMode compares the integer value with 11. The ten list modes take
        /// values 1 to 10, and the item lists at 11 to 13 fall outside that range.
        /// </summary>
        None,
        //合成
        CardList,               //選択画面
        CardList02,             //選択画面
        EquipList,              //選択画面
        EquipList02,            //選択画面
        MaterialList,           //素材選択画面
        MaterialList02,         //素材選択画面
        MaterialList03,         //素材選択画面
        EquipMaterialList,      //素材選択画面
        EquipMaterialList02,    //素材選択画面
        EquipMaterialList03,    //素材選択画面
        ItemMaterialList,       //アイテム選択画面
        ItemMaterialList02,     //アイテム選択画面
        ItemMaterialList03,     //アイテム選択画面
        StrengtheningExequte,   //合成設定画面
        StrengtheningDrama,     //合成演出
        StrengtheningResult,    //合成結果
        StrengtheningEquipResult,
        //進化
        EvolutionExequte,       //合成設定画面
        EvolutionEquipExequte,  //合成設定画面
        EvolutionDrama,         //進化演出
        EvolutionResult,        //進化結果
        EvolutionEquipResult,  
        cardDetailRoot,         //モンスター詳細(汎用)
        StrengtheningCardDetail,//モンスター詳細(合成処理)
    };
#endregion
}
