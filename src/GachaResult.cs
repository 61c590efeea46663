/*
 * Runs the gacha result screen as a state machine that advances once per frame. updateControll
 * switches on gachaResultStep, and each step either waits (for prefabs, loaded data, an animation
 * state, a tap, a dialog button or an event flag) or does its work and moves the step on. The
 * drawn results come from the lobby state's GachaMainResult and are copied into ResultData and
 * ExtraData lists at InitDetail. From those lists the screen plays the drama animation, then shows
 * either the single-card detail or the plural card list, the overflow and bonus dialogs, and auto
 * synthesis of low-rarity results. Button handlers, the back key and dialog actions all write the
 * same step field. A repeat draw sends the step back to InitDetail through ReStartLottery, so the
 * whole sequence runs again on the new results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen controller built on UIControllBase's awake, start, update and destroy hooks. The Attach_
/// methods store prefab objects taken from their telegram argument, and InitDetail cannot proceed
/// until the card, card detail root and drama prefabs have all been stored.
/// </summary>
public class GachaResult : UIControllBase {
    public enum ViewMode {
        CardList,
        NormalCardDetail,
    }
    public enum DetailMode {
        Normal,
    }
    /// <summary>
    /// Row index into ANIM_NAMES and ANIM_PLURAL_NAMES. The single-draw path picks N_N, SR_SR,
    /// SR_SSR or SSR_SSR, using rows 0, 3, 4 and 5. The plural path picks from the first four
    /// values, matching the four rows of the plural table. MAX is a count, not a row.
    /// </summary>
    public enum GachaResultAnimNo {
        N_N = 0,    // Nと1.0-1.5Rガチャからのn or r
        N_SR,       // 1.5Rと2.0-2.5Rガチャからのｎ
        N_SSR,      // 1.5Rと2.0-2.5Rガチャからのss
        SR_SR,      // 2.0-2.5Ｒガチャからのsr
        SR_SSR,     // 2.0-2.5Ｒガチャからのss
        SSR_SSR,    // 3.0R以上ガチャからのss
        MAX,
    }

    /// <summary>
    /// Column index into both animation name tables: intro, center, end loop and skip loop. The
    /// plural table leaves the CENTER column empty.
    /// </summary>
    public enum GachaResultAnimStep {
        START = 0,
        CENTER,     // 1ガチャの場合はここで確率開示して止まる
        ENDLOOP,
        SKIPLOOP,
        MAX,
    }
    /// <summary>
    /// Values of gachaResultStep. A single draw normally runs InitDetail, InitList,
    /// InventoryReload, ResultSetting, SetCardDatail, CheckOverflow, CheckGashaExtra and
    /// ResultCardUp. A plural draw passes through ResultListShow, with ResultWait or CardListDetail
    /// for each card, before CheckOverflow, and stops at CardListFinish. Both modes then go to
    /// AutoSynthetic and the MoreGasha steps.
    /// </summary>
    public enum GachaResultStep {
        InitDetail,
        InitList,
        InventoryReload,
        ResultSetting,
        ResultListShow,
        ResultWait,
        CardListFinish,
        CardListDetail,
        ResultCardUp,
        SetCardDatail,
        CheckGashaExtra,
        GashaExtraDialog,
        CheckOverflow,
        OverflowDialog,
        MoreGashaCheck,
        MoreGashaSet,
        MoreGashaStart,
        AutoSynthetic,
    }

    /// <summary>
    /// One drawn result. setData fills at most one of the three master references, chosen by the
    /// kind of id, and leaves the others null. SetCardDetail picks its join type by whichever
    /// reference is non-null.
    /// </summary>
    public class ResultData {
        public MstMonster mstMonster;
        public WeaponData mstWeapon;
        public ItemData mstItem;
        public bool newFlag;
        public bool overflowFlag;

        public int inventoryId;
        public int level;
        public int exp;
        public int limitBreakCount;
        public int awakeCount;

        /// <summary>
        /// Recomputed on every read, so it reflects whichever master reference matches inventoryId
        /// at that moment.
        /// </summary>
        public int rare {
            get {
                return getRare();
            }
        }

        /// <summary>
        /// Looks up the master row in the table for the id's kind, keyed by the id's decimal
        /// string. An id that is none of the three kinds leaves every reference null.
        /// </summary>
        public void setData(int id) {
            string key = id.ToString();
            if (MonsterManager.IsCharaId(id)) {
                this.mstMonster = ISettingGetter<LitJson.JsonData, MstMonster>.table(key);
            } else if (MonsterManager.IsEquipId(id)) {
                this.mstWeapon = ISettingGetter<LitJson.JsonData, WeaponData>.table(key);
            } else if (MonsterManager.IsItemId(id)) {
                this.mstItem = ISettingGetter<LitJson.JsonData, ItemData>.table(key);
            }
        }

        // マルチ対応
        private int getRare() {
            // Falls back to 1 when inventoryId matches no kind. The kind is read from inventoryId,
            // so the matching reference must already have been filled by setData with that same
            // id, as InitDetail does.
            int rare = 1;
            if (MonsterManager.IsCharaId(this.inventoryId)) {
                rare = this.mstMonster.chara_rare;
            } else if (MonsterManager.IsEquipId(this.inventoryId)) {
                rare = this.mstWeapon.equip_rare;
            } else if (MonsterManager.IsItemId(this.inventoryId)) {
                rare = this.mstItem.item_rare;
            }

            return rare;
        }
    }

    /// <summary>
    /// One bonus reward from the draw. category holds a DataCategory value stored as an int and is
    /// cast back in SetGashaExtraDataText.
    /// </summary>
    public class ExtraData {
        public enum DataCategory
        {
            Card = 0,
            ChargePoint = 1,		//緋水晶（有償
            NoChargePoint = 2,		//（無償）
            Money = 3,				//通貨
            Item = 4,				//アイテム
            FriendPoint = 5,		//フレンドＰ
        }
        
        public int category;
        public int itemId;
        public int count;
    }

    /// <summary>
    /// Card prefab handed to the plural list in ResultSetting; InitDetail waits for it to be
    /// attached.
    /// </summary>
    private GameObject prefabCard;
    private GachaMainResult gachaMainResult;

    /// <summary>
    /// List prefab. InitResultList instantiates it and adds a GachaResultList component to the
    /// copy.
    /// </summary>
    private GameObject prefabResultList;
    private GachaResultList gachaResultList;

    /// <summary>
    /// Attached object whose CardDetailRoot component becomes cardDetailRoot in InitDetail when
    /// that field is still empty.
    /// </summary>
    private GameObject prefabCardDetailRoot;

    /// <summary>
    /// Drama prefab, instantiated into m_ProductionObj on every pass through InitDetail.
    /// </summary>
    private GameObject prefabResultDrama;
    private CardUpWindow cardUpWindow;

    /// <summary>
    /// Lobby state that supplies the GachaMainResult through Setting and raises onBackKey, which
    /// updateControll consumes each frame.
    /// </summary>
    private LLState_Lobby_GachaResult lobbyclass;

    /// <summary>
    /// Event component added in awakeControll. It receives the back and one-more requests, and its
    /// reLottery and startLottery flags drive the MoreGasha steps.
    /// </summary>
    APEvent_Lobby_GachaResult ape_gasha;

    /// <summary>
    /// Rebuilt from gachaMainResult at every InitDetail. It keeps the order of
    /// gachaMainResult.gachaResult with null entries skipped, and index 0 is the card shown in the
    /// single-draw path.
    /// </summary>
    List<ResultData> resultList;
    List<ExtraData> extraList;

    /// <summary>
    /// Index in resultList of the card the plural list is revealing. OnDetailBack moves it forward
    /// by one, and ResultListShow leaves for CheckOverflow once it reaches resultList.Count.
    /// </summary>
    private int newDetailIndex;
    private GachaResultStep gachaResultStep;

    /// <summary>
    /// Holds either once or plural. InitDetail sets it from the production info's discharge count,
    /// and several steps and dialogs compare it by string value.
    /// </summary>
    private string gachaType = "once";



    //----------------------------------------------------------
    // アニメーション
    private readonly string ANIM_OBJ_NAME = "UI_layout_lottery_drama";

    // ProductionNameが直アタッチ
    private GameObject m_ProductionObj;
    private Animator m_Anim;
    private AnimatorStateInfo m_AnimInfo;
    private string m_ProductionName;
    /// <summary>
    /// Effect chosen by rarity in SetProductionInfo. It is created when the single-draw end
    /// animation is reached and removed again in MoreGashaSet.
    /// </summary>
    private string m_EftName;
    /// <summary>
    /// Set once the center state has been seen or a tap has skipped ahead, so the reveal effect and
    /// sound fire one time when the end state arrives.
    /// </summary>
    private bool mbEndInit;

    // アニメーション名称
    private readonly string[,] ANIM_NAMES = {
		{ "Normal_simple_in", "Normal_simple_anime", "Normal_get", "Normal_get_skip" },
		{ "SR_simple_in", "SR_simple_anime", "SR_get", "SR_get_skip" },
		{ "SSR_simple_in", "SSR_simple_anime", "SSR_get", "SSR_get_skip" },
		{ "SR_simple_in", "SR_simple_anime", "SR_get", "SR_get_skip" },
		{ "SSR_simple_in", "SSR_simple_anime", "SSR_get", "SSR_get_skip" },
        { "UR_simple_in", "UR_simple_anime", "UR_get", "UR_get_skip" }
    };

    /// <summary>
    /// Plural counterpart of the single-draw name table, with four rows indexed by
    /// GachaResultAnimNo and columns by GachaResultAnimStep. The CENTER column is empty, and
    /// SetProductionInfoPlural does not read it.
    /// </summary>
    private readonly string[,] ANIM_PLURAL_NAMES = {
		{ "Normal_many_in", String.Empty, "Normal_many_get", "Normal_many_get_skip" },
		{ "SR_many_in", String.Empty, "SR_many_get", "SR_many_get_skip" },
		{ "SSR_many_in", String.Empty, "SSR_many_get", "SSR_many_get_skip" },
        { "UR_many_in", String.Empty, "UR_many_get", "UR_many_get_skip" }
    };

    // ガチャ結果カード詳細ボタン参照用
    public CardDetailRoot cardDetailRoot;
    /// <summary>
    /// Makes AutoSynthetic send its inventory id list once. OnDetailBack clears it again when
    /// leaving that step.
    /// </summary>
    private bool mbEndSetAutoSynthetic;
    /// <summary>
    /// Records a back key pressed during ResultSetting. It stands in for the tap that closes the
    /// single-draw reveal.
    /// </summary>
    private bool mbOnBackKey;
    /// <summary>
    /// Set by any tap at the end of each update. It is passed to the list flash for cards that are
    /// not new, and cleared before a new-card flash and when ResultSetting finishes.
    /// </summary>
    private bool isSkip;

    /// <summary>
    /// Row chosen by rarity in SetProductionInfo or SetProductionInfoPlural and used to read the
    /// animation names.
    /// </summary>
    private GachaResultAnimNo m_AnimNo;
    private string resultSE;

    /// <summary>
    /// Animator state names copied from the chosen row. ResultSetting compares the current state
    /// against Base Layer plus these names.
    /// </summary>
    public string start_anim_name;
    public string center_anim_name;
    public string end_anim_name;
    public string skip_anim_name;

    /// <summary>
    /// SetProductionInfo picks one of these at random. Random.Range with int bounds excludes the
    /// upper bound, so the index is 0, 1 or 2.
    /// </summary>
    private readonly string[] VOICE_NAMES = { "kaneki_39", "kaneki_40", "kaneki_41" };
    private string voice_name;

    //----------------------------------------------------------


    protected void Attach_ResultListPrefab(VALVORIASendMessageTelegram arg)
    {
        // Storing this prefab is what lets InitList build the result list.
        this.prefabResultList = arg.gameObject;
    }
    protected void Attach_CardPrefab(VALVORIASendMessageTelegram arg)
    {
        this.prefabCard = arg.gameObject;
    }
    protected void Attach_CardDetailPrefab(VALVORIASendMessageTelegram arg)
    {
    }
    private void Attach_CardDetailRootPrefab(VALVORIASendMessageTelegram arg)
    {
        // InitDetail stays waiting until this field, prefabCard and prefabResultDrama are all set.
        this.prefabCardDetailRoot = arg.gameObject;
    }
    protected void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg)
    {
    }

   

    protected void Attach_ResultDramaPrefab(VALVORIASendMessageTelegram arg)
    {
        this.prefabResultDrama = arg.gameObject;
    }

    /// <summary>
    /// Shared continuation for the detail and list flows, whose effect depends on the current step;
    /// any step not listed is ignored. From ResultCardUp it hides the detail and starts auto
    /// synthesis. From CardListDetail or ResultWait it moves on to the next card of the plural
    /// list. From AutoSynthetic it goes to the one-more check.
    /// </summary>
    private void OnDetailBack()
    {
        switch (this.gachaResultStep)
        {
            case GachaResultStep.ResultCardUp:
                this.gachaResultStep = GachaResultStep.AutoSynthetic;
                this.cardDetailRoot.SetView(false);
                ParameterUserProfile.SetVisibilty(false);
                LobbyFooterButtonController.SetVisibilty(false);
                LobbyFooterPartsController.SetVisibilty(false);
                break;
            case GachaResultStep.CardListDetail:
                this.cardDetailRoot.SetView(false);
                ParameterUserProfile.SetVisibilty(false);
                LobbyFooterButtonController.SetVisibilty(false);
                LobbyFooterPartsController.SetVisibilty(false);
                // Moving the index forward before going back to ResultListShow is what makes the
                // list reveal the next card; without it the same card would be flashed again.
                this.newDetailIndex++;
                this.gachaResultStep = GachaResultStep.ResultListShow;
                break;
            case GachaResultStep.ResultWait:
                this.newDetailIndex++;
                this.gachaResultStep = GachaResultStep.ResultListShow;
                break;
            case GachaResultStep.AutoSynthetic:
                // Cleared so that a later pass through AutoSynthetic sends a fresh id list.
                this.mbEndSetAutoSynthetic = false;
                CheckOneMoreGasha();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Acts only at CardListFinish, where it skips auto synthesis and goes straight to the one-more
    /// check.
    /// </summary>
    private void OnListBack()
    {
        switch (this.gachaResultStep)
        {
            case GachaResultStep.CardListFinish:
                CheckOneMoreGasha();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Confirms the finished list and moves to auto synthesis. The accept sound plays whatever the
    /// current step is.
    /// </summary>
    private void OnListOk()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        switch (this.gachaResultStep)
        {
            case GachaResultStep.CardListFinish:
                this.gachaResultStep = GachaResultStep.AutoSynthetic;
                break;
            default:
                break;
        }
    }
    
    private void OnBack()
    {
        if (ape_gasha)
            ape_gasha.Event_Result_Back();
    }

    /// <summary>
    /// Returns early when a list already exists, so later passes through InitList, including repeat
    /// draws, reuse the same list object. The new copy is parented under this object.
    /// </summary>
    private void InitResultList()
    {
        if (this.gachaResultList)
            return;

        GameObject controll = UnityEngine.Object.Instantiate(this.prefabResultList) as GameObject;
        this.gachaResultList = controll.AddComponent<GachaResultList>();
        UIControllBase.SetParent(this.gachaResultList.gameObject, base.gameObject);
    }

    /// <summary>
    /// Branches on gachaType. A single draw shows resultList[0] in the detail view, routes the
    /// footer back button to OnDetailBack and jumps straight to CheckOverflow. A plural draw
    /// activates and fills the list and hands over to ResultListShow.
    /// </summary>
    private void ResultSetting()
    {
        if (this.gachaType == "once") {
            // The callback is built and then invoked immediately with true; its argument is never
            // read.
            System.Action<bool> callback = delegate(bool bResult) {
                LobbyFooterPartsController.SetVisibilty(true);
                LobbyFooterPartsController.SetBtnVisibiltyHome(false);
                LobbyFooterPartsController.SetBackBtnMethod(base.gameObject, "OnDetailBack");
            };

            // Requires resultList to hold at least one entry.
            SetCardDetail(resultList[0]);
            gachaResultStep = GachaResultStep.CheckOverflow;
            callback(true);
        } else if (this.gachaType == "plural") {

            NGUITools.SetActive(gachaResultList.gameObject, true);
            gachaResultList.CreateList(resultList, prefabCard);

            gachaResultStep = GachaResultStep.ResultListShow;
        }
    }

    /// <summary>
    /// Named in ResultListShow as the follow-up for cards flagged new. It shows the card at
    /// newDetailIndex in the detail view and routes the footer back button to OnDetailBack, which
    /// then advances the index and resumes the list.
    /// </summary>
    private void CreateNewCardView()
    {
        System.Action<bool> callback = delegate(bool bResult) {
            LobbyFooterPartsController.SetVisibilty(true);
            LobbyFooterPartsController.SetBtnVisibiltyHome(false);
            LobbyFooterPartsController.SetBackBtnMethod(base.gameObject, "OnDetailBack");
        };


        SetCardDetail(resultList[this.newDetailIndex]);
        callback(true);
    }

    /// <summary>
    /// Runs as the mask callback set in MoreGashaSet, and does nothing unless the step is
    /// MoreGashaStart. It destroys the previous drama object and re-reads Setting from the lobby
    /// state, so the next InitDetail rebuilds both lists from the new results.
    /// </summary>
    private void ReStartLottery()
    {
        switch (this.gachaResultStep)
        {
            case GachaResultStep.MoreGashaStart:
                UnityEngine.Object.Destroy(this.m_ProductionObj);

                gachaResultStep = GachaResultStep.InitDetail;
                lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_GachaResult>();
                newDetailIndex = 0;
                gachaMainResult = lobbyclass.Setting;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Notifies the event component that a one-more choice is wanted, then parks in MoreGashaCheck
    /// until that component sets reLottery.
    /// </summary>
    private void CheckOneMoreGasha()
    {
        ape_gasha.Event_Select_OneMore();
        this.gachaResultStep = GachaResultStep.MoreGashaCheck;

    }

    /// <summary>
    /// Takes the lobby state and its result, resets the index, lists and flags, and starts at
    /// InitDetail.
    /// </summary>
    protected override void awakeControll()
    {
        this.lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_GachaResult>();

        this.gachaMainResult = lobbyclass.Setting;

        this.newDetailIndex = 0;
        this.resultList = new List<ResultData>();
        this.extraList = new List<ExtraData>();
        this.gachaResultStep = GachaResultStep.InitDetail;
        this.mbEndSetAutoSynthetic = false;
        this.mbOnBackKey = false;
        // The event component is added here, so every later use of ape_gasha depends on
        // awakeControll having run first.
        ape_gasha = this.gameObject.AddComponent<APEvent_Lobby_GachaResult>();
    }

    /// <summary>
    /// Hides the lobby profile and footers and switches the background off; destroyControll
    /// switches the background back on.
    /// </summary>
    protected override void startControll()
    {
        ParameterUserProfile.SetVisibilty(false);
        LobbyFooterButtonController.SetVisibilty(false);
        LobbyFooterPartsController.SetVisibilty(false);

        SystemBase<BackGroundManager>.Instance.setActive(false);


    }

    /// <summary>
    /// One frame of the state machine. After the step switch, a tap sets isSkip and a pending back
    /// key is consumed and mapped to the action for the current step.
    /// </summary>
    protected override void updateControll()
    {
        switch (this.gachaResultStep) {

        // カード詳細初期化
        case GachaResultStep.InitDetail:
            // Waits frame after frame until all three prefabs have been attached.
            if (prefabCard == null || prefabCardDetailRoot == null || prefabResultDrama == null) {
                break;
            }

            if (cardDetailRoot == null) {
                cardDetailRoot = prefabCardDetailRoot.GetComponent<CardDetailRoot>();
            }

            // The production info object must already exist in the scene here; its discharge count
            // decides between the single and plural animations below.
            GachaProductionInfo gachaPInfo = GameObject.Find(APEvent_Lobby_Gasha.ProductionName).GetComponent<GachaProductionInfo>();
            m_ProductionName = ANIM_OBJ_NAME;

            // Both lists are cleared first, so a repeat draw does not keep the previous results.
            resultList.Clear();
            foreach (GachaMainResult.GachaResult result in gachaMainResult.gachaResult) {
                if (result != null) {
                    ResultData resultData = new GachaResult.ResultData();
                    resultData.inventoryId			= result.inventoryId;
                    resultData.newFlag				= result.newFlag;
                    resultData.overflowFlag			= result.overflowFlag;
                    resultData.level				= result.level;
                    resultData.exp					= result.exp;
                    resultData.limitBreakCount		= result.limitBreakCount;
                    resultData.awakeCount			= result.awakeCount;
                    // inventoryId is copied before setData runs so that rare, which reads
                    // inventoryId, matches the reference that gets filled.
                    resultData.setData(resultData.inventoryId);
                    resultList.Add(resultData);
                }
            }

            extraList.Clear();
            // A null extraResult gives an empty bonus list, and SetGashaExtraDialog then skips the
            // bonus dialog.
            if (this.gachaMainResult.extraResult != null) {
                foreach (GachaMainResult.ExtraResult extraResult in gachaMainResult.extraResult) {
                    if (extraResult != null) {
                        ExtraData extraData = new GachaResult.ExtraData();
                        extraData.category  = extraResult.category;
                        extraData.itemId    = extraResult.itemId;
                        extraData.count     = extraResult.count;
                        extraList.Add(extraData);
                    }
                }
            }

            m_ProductionObj = UnityEngine.Object.Instantiate(prefabResultDrama) as GameObject;
            UIControllBase.SetParent(m_ProductionObj, base.gameObject);

            // The object is kept inactive while its animation names and sprites are set up, and is
            // activated just before the intro plays.
            m_ProductionObj.SetActive(false);

            if (m_ProductionObj) {
                m_Anim = m_ProductionObj.GetComponent<Animator> ();
                // 複数ガチャと単発ガチャでアニメを分ける
                if (gachaPInfo.m_DischargeNumber > 1) {
                    gachaType = "plural";
                    SetProductionInfoPlural();
                } else {
                    gachaType = "once";
                    SetProductionInfo();
                }

				OneTimeMaskManager.OutMask (typeof(LLState_Lobby_GachaResult), 0.100f, null);

                m_ProductionObj.SetActive(true);

                // 初回呼び出し時にイントロがセットされているアニメを再生する
                m_Anim.Play(start_anim_name);

                // ガチャのじんわり音楽
                SystemBase<AudioManager2>.Instance.ReqSE("se_GachaStart", null);

                // 初期パネル表示
                UIPanel panel = m_ProductionObj.GetComponent<UIPanel> ();
                panel.widgetsAreStatic = false;
            }
		
            // The drama keeps playing while the following steps load the list and data.
            gachaResultStep = GachaResultStep.InitList;

            break;
        // Stays here until the list exists and the detail root reports it has loaded. It then
        // prepares the detail objects and requests an inventory reload, whose completion
        // InventoryReload checks.
        case GachaResultStep.InitList:
            if(this.prefabResultList)
                InitResultList();

            if(this.gachaResultList)
            {
                // The list is hidden during the drama; ResultSetting shows it again for plural
                // draws.
                NGUITools.SetActive(this.gachaResultList.gameObject, false);

                if ( cardDetailRoot.IsLoadOk ) {

                    cardDetailRoot.InitObjects(true, true);

                    MonsterManager.Reload();

                    gachaResultStep = GachaResultStep.InventoryReload;
                }
            }
            break;

        case GachaResultStep.InventoryReload:
            // Waits for the monster, equipment and profile data to finish loading before showing
            // results.
            if ( ILoadJsonUserNlib<JsonData_TrnMonster,TrnMonster>.GetInstance().isLoaded() &&
                 ILoadJsonUserNlib<JsonData_TrnEquip,TrnEquip>.GetInstance().isLoaded() &&
                 ILoadJsonUserNlib<JsonData_OwnerProfile,UserProfile>.GetInstance().isLoaded() )
               	gachaResultStep = GachaResultStep.ResultSetting;
            break;

        // Holds the results behind the drama. Before the end or skip state, a tap fires the skip
        // trigger. In the end or skip state, a single draw plays its effect and sound once and
        // then waits for a tap or the back key. Both modes then wait for normalizedTime to reach
        // 1. Without an Animator the step moves on at once.
        case GachaResultStep.ResultSetting:

            if (m_Anim) {
                AnimatorStateInfo animInfo = m_Anim.GetCurrentAnimatorStateInfo (0);

                // Reaching the center state arms the one-time reveal effect for the single draw.
                if (animInfo.IsName ("Base Layer." + center_anim_name) && !mbEndInit) {
                    mbEndInit = true;
                }

                if (animInfo.IsName ("Base Layer." + end_anim_name) ||
                    animInfo.IsName ("Base Layer." + skip_anim_name)) {

                    // 1ガチャの場合、確率開示して止まる
                    if (gachaType == "once") {
                        // Clearing mbEndInit after creating the effect keeps it from being created
                        // again on the following frames.
                        if (mbEndInit) {
                            SystemBase<EffectControlSystem>.Instance.CreateEft(base.gameObject, m_EftName, "Infinite").EnableHitSlow = false;
                            SystemBase<AudioManager2>.Instance.ReqSE(resultSE, null);
                            mbEndInit = false;
                        }

                        // 1ガチャの場合、「次へ」がタップされるまでwait
                        if (!Input.GetMouseButtonDown (0) && !mbOnBackKey)
                            break;
                    }

                    // normalizedTime counts completed plays in its integer part, so at 1 or above
                    // the state has played through once. mbOnBackKey is cleared while waiting
                    // here, so a back key pressed before that point must be pressed again.
                    if (animInfo.normalizedTime < 1.0f) {
                        mbOnBackKey = false;
                        break;
                    }
                } else {
                    // A tap before the end state jumps the animator ahead and arms the reveal
                    // effect.
                    if (Input.GetMouseButtonDown (0)) {
                        mbEndInit = true;
                        m_Anim.SetTrigger ("skip");
                    }
                    break;
                }
            }

            // Leaving the drama: the skip flag and back key are reset so the tap that closed the
            // drama does not carry over into the list.
            this.isSkip = false;
            gachaResultStep = GachaResultStep.SetCardDatail;
            mbOnBackKey = false;
            m_ProductionObj.SetActive (false);

            break;
        // Runs ResultSetting, which moves the step itself.
        case GachaResultStep.SetCardDatail:
            ResultSetting();
            break;

        // Waits for CreateList to finish, then reveals cards one at a time by newDetailIndex. A
        // new card flashes with CreateNewCardView named as its follow-up and waits in
        // CardListDetail; any other card flashes with OnDetailBack named and waits in ResultWait.
        // Example with three results where only index 1 is new: index 0 goes to ResultWait, index
        // 1 to CardListDetail, index 2 to ResultWait, and at index 3 the step becomes
        // CheckOverflow.
        case GachaResultStep.ResultListShow:
            if(gachaResultList.CreateListFinish)
            {
                if (this.newDetailIndex < this.resultList.Count)
                {
                    if(resultList[this.newDetailIndex].newFlag)
                    {
                        this.isSkip = false;
                        gachaResultList.BeginFlashAnimation(this.newDetailIndex, "CreateNewCardView", this.isSkip);
                        gachaResultStep = GachaResultStep.CardListDetail;
                    }
                    else
                    {
                        gachaResultList.BeginFlashAnimation(this.newDetailIndex, "OnDetailBack", this.isSkip);
                        gachaResultStep = GachaResultStep.ResultWait;
                    }
                }
                else
                    gachaResultStep = GachaResultStep.CheckOverflow;
            }
            break;
        // Each setup method either moves straight past its dialog or opens the dialog and parks in
        // its waiting step, so the setup runs once per visit.
        case GachaResultStep.CheckGashaExtra:
            SetGashaExtraDialog();
            break;
        case GachaResultStep.CheckOverflow:
            SetOverflowDialog();
            break;

        // Waits for the event component's reLottery flag and clears it, so one request moves the
        // step only once.
        case GachaResultStep.MoreGashaCheck:
            if (ape_gasha.reLottery)
            {
                gachaResultStep = GachaResultStep.MoreGashaSet;
                ape_gasha.reLottery = false;
            }
            break;

        // When the event component signals a start, it removes the reveal effect, hides the list,
        // detail and lobby UI, and masks out with ReStartLottery as the completion callback.
        // Clearing startLottery keeps this from repeating.
        case GachaResultStep.MoreGashaSet:
            if (ape_gasha.startLottery)
            {
                this.gachaResultStep = GachaResultStep.MoreGashaStart;

				SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, m_EftName, 0.000f);
                gachaResultList.SetVisible(false);
                this.cardDetailRoot.SetView(false);

                ParameterUserProfile.SetVisibilty(false);
                LobbyFooterButtonController.SetVisibilty(false);
                LobbyFooterPartsController.SetVisibilty(false);

				OneTimeMaskManager.OutMask (typeof(LLState_Lobby_GachaResult), 0.100f, new EventDelegate (this, "ReStartLottery"));

                ape_gasha.startLottery = false;
            }
            break;

        // On the first frame it collects the results to synthesize and hands them to the
        // controller. A card with overflowFlag false is included when its rarity is below
        // ChrDefine.RareThreshold; an overflowed card is left out at any rarity.
        case GachaResultStep.AutoSynthetic:
            if (!this.mbEndSetAutoSynthetic)
            {
                List<int> listInventoryId = new List<int>();
                foreach (GachaResult.ResultData card in this.resultList)
                {
                    int inventoryId = card.inventoryId;

                    if (card.rare < ChrDefine.RareThreshold && card.overflowFlag == false)
                    {
                        listInventoryId.Add(inventoryId);
                    }
                }
                AutoSyntheticController.getInstance().SetInventoryId(listInventoryId.ToArray());
                this.mbEndSetAutoSynthetic = true;
            }
            else
            {
                // Afterwards it polls the controller. Once the controller is no longer active and
                // reports isFinish, OnDetailBack moves on to the one-more check. If it stops being
                // active without isFinish, the step stays here.
                bool isFinish = AutoSyntheticController.getInstance().isActive();
                if (isFinish == false)
                {
                    bool isAlert = AutoSyntheticController.getInstance().isFinish;
                    if (isAlert == true)
                    {
                        this.OnDetailBack();
                    }
                }
            }

            break;


        default:
            break;
        }

        // Tracked after the step switch, so a tap affects the next frame's list flash rather than
        // this one.
        if (Input.GetMouseButtonDown(0))
            this.isSkip = true;

        // The flag is cleared straight away, so each back key press is handled once, by the step
        // that is current when it is read.
        if (this.lobbyclass.onBackKey)
        {
            this.lobbyclass.onBackKey = false;

            switch (this.gachaResultStep)
            {
                // During the drama the back key only sets a flag, which the ResultSetting step
                // reads on its next run.
                case GachaResultStep.ResultSetting:
                    this.mbOnBackKey = true;
                    break;
                case GachaResultStep.CardListFinish:
                    this.OnListOk();
                    break;
                case GachaResultStep.CardListDetail:
                case GachaResultStep.ResultCardUp:
                    this.Push_BackKey();
                    break;
                case GachaResultStep.AutoSynthetic:
                    AutoSyntheticController.getInstance().ResultOnOk();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Closes the innermost open layer first: the card-up window, then the skill dialog. Only when
    /// neither is open does it act as the detail back button through OnDetailBack.
    /// </summary>
    private void Push_BackKey()
    {
        CardUpWindow cardUp = cardDetailRoot.GetCardUpWindow();

        if (cardUp.gameObject.activeSelf)
        {
            cardDetailRoot.GetCardUpWindow().SetView(false);
        }
        else if (CardDetailSkillDialog.getInstance().gameObject.activeSelf)
        {
            CardDetailSkillDialog.CardDetailSkillActionClose();
        }
        else
        {
            this.OnDetailBack();
        }
    }

    /// <summary>
    /// Sets up the single-draw drama from resultList[0]. Rarity chooses the animation row, the
    /// sprite suffixes, the effect and the result sound, while the card kind chooses how the card
    /// art is filled. The art is filled in a callback that runs after the card's asset bundle has
    /// loaded, so it may arrive after the animation has started.
    /// </summary>
    private void SetProductionInfo()
    {
        // 複数ガチャじゃないので、配列の先頭からカードを取得
        int card_id = resultList[0].inventoryId;
        string sprite_name = "gacha_drama_get_cut4_";

        string eye_catch = "gacha_drama_get_bg_cut4_";
        int rare = resultList[0].rare;

        // Rarity bands: 1 or less and 2 share the N_N animation but get different suffixes and
        // effects, 3 picks SR_SR, 4 picks SR_SSR, and 5 or more picks SSR_SSR. For example, rare 4
        // gives the letter sprite gacha_drama_get_cut4_ssr.
        if (rare <= 1) {
            m_AnimNo = GachaResultAnimNo.N_N;
            sprite_name += "n";
            eye_catch += "n";
            m_EftName = "eff_ga_0000_00";
            resultSE = "se_GachaResult1";
        } else if (rare <= 2) {
            m_AnimNo = GachaResultAnimNo.N_N;
            sprite_name += "r";
            eye_catch += "r";
            m_EftName = "eff_ga_0001_00";
            resultSE = "se_GachaResult1";
        } else if (rare == 3) {
            m_AnimNo = GachaResultAnimNo.SR_SR;
            sprite_name += "sr";
            eye_catch += "sr";
            m_EftName = "eff_ga_0002_00";
            resultSE = "se_GachaResult2";
        } else if (rare == 4) {
            m_AnimNo = GachaResultAnimNo.SR_SSR;
            sprite_name += "ssr";
            eye_catch += "ssr";
            m_EftName = "eff_ga_0003_00";
            resultSE = "se_GachaResult2";
        } else {
            m_AnimNo = GachaResultAnimNo.SSR_SSR;
            sprite_name += "ur";
            eye_catch += "ur";
            m_EftName = "eff_ga_0004_00";
            resultSE = "se_GachaResult2";
        }

        // キャラの掛け声をランダムで決定する
        voice_name = VOICE_NAMES[UnityEngine.Random.Range(0, 3)];

        // アイキャッチを演出の星の級（R, SR, SSR）に合わせて変更する。
        var letter = m_ProductionObj.transform.Find("Cut04/letter").gameObject;
        UISprite letter_sprite = letter.GetComponent<UISprite>();
        letter_sprite.spriteName = sprite_name;
        UISprite letter_base_sprite = letter.transform.Find("letter_base").gameObject.GetComponent<UISprite>();
        if (letter_base_sprite) {
            letter_base_sprite.spriteName = eye_catch;
        }

        // Character cards swap in the investigator figures only when chara_race equals 2, and use
        // the element icon.
        if (MonsterManager.IsCharaId(card_id)) {
            MstMonster mst = resultList[0].mstMonster;
            
            // 調査員の場合は、演出のキャラを調査員用に差し替える
            if (mst.chara_race == 2) {
                ChangeDramaCharactersToInvestigator();
            }

            // Pulls the atlas and sprite path for card_id, then fills the card image, element
            // icon, book number, limit break icons and frame. Each part is set only if its child
            // object and component are found.
            System.Action callback = delegate() {
                Transform t = m_ProductionObj.transform.Find("Cut04/card");
                string path;
                UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas(card_id, out path);
                if(t)
                {
                    UISprite s = t.gameObject.GetComponent<UISprite>();
                    if (s != null)
                    {
                        s.atlas = atlas;
                        s.spriteName = path;
                    }
                    Transform iconAttribute = t.transform.Find("icon_attribute");
                    if (iconAttribute)
                    {
                        UISprite attributeSprite = iconAttribute.gameObject.GetComponent<UISprite>();
                        if (attributeSprite != null)
                        {
                            attributeSprite.atlas = atlas;
                            attributeSprite.spriteName = UtilityGame.GetElementSprite(mst.chara_element);
                        }
                    }
                    Transform no_num = t.transform.Find("No_num");
                    if (no_num)
                    {
                        UILabel s_label = no_num.gameObject.GetComponent<UILabel>();
                        if (s_label != null)
                        {
                            // The id is turned into text and parsed back to an int so it can be
                            // padded to four digits; for example, 7 becomes No.0007.
                            s_label.text = string.Format("No.{0:0000}", int.Parse(mst.chara_book_id.ToString()));
                        }
                    }

                    SetRebithIcon(t.gameObject, atlas, mst.limit_num, resultList[0].limitBreakCount);
                    SetCardFrame(t, rare);
                }
            };
            SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(card_id, callback);
        } else if (MonsterManager.IsEquipId(card_id)) {
            // Equipment always swaps in the investigator figures, and shows the attack type icon
            // in place of an element.
            WeaponData mst = resultList[0].mstWeapon;
            
            ChangeDramaCharactersToInvestigator();
            System.Action callback = delegate() {
                Transform t = m_ProductionObj.transform.Find("Cut04/card");
                string path;
                UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas(card_id, out path);
                if(t)
                {
                    UISprite s = t.gameObject.GetComponent<UISprite>();
                    if (s != null)
                    {
                        s.atlas = atlas;
                        s.spriteName = path;
                    }
                    Transform iconAttribute = t.transform.Find("icon_attribute");
                    if (iconAttribute)
                    {
                        UISprite attributeSprite = iconAttribute.gameObject.GetComponent<UISprite>();
                        if (attributeSprite != null)
                        {
                            attributeSprite.atlas = atlas;
                            attributeSprite.spriteName = UtilityGame.GetAttacktypeSprite(mst.atktype);
                        }
                    }
                    Transform no_num = t.transform.Find("No_num");
                    if (no_num)
                    {
                        UILabel s_label = no_num.gameObject.GetComponent<UILabel>();
                        if (s_label != null)
                        {
                            s_label.text = string.Format("No.{0:0000}", int.Parse(mst.library_id.ToString()));
                        }
                    }
                    SetRebithIcon(t.gameObject, atlas, mst.limit_num, resultList[0].limitBreakCount);

                    SetCardFrame(t, rare);
                }
            };
            SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(card_id, callback);
        }
        else if( MonsterManager.IsItemId( card_id ) ){
            // Items use their element icon and library id, and hide all four limit break icons.
            ItemData mst = resultList[0].mstItem;
            
            System.Action callback = delegate() {
                Transform t = m_ProductionObj.transform.Find("Cut04/card");
                string path;
                UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas(card_id, out path);
                if(t)
                {
                    UISprite s = t.gameObject.GetComponent<UISprite>();
                    if (s != null)
                    {
                        s.atlas = atlas;
                        s.spriteName = path;
                    }
                    Transform iconAttribute = t.transform.Find("icon_attribute");
                    if (iconAttribute)
                    {
                        UISprite attributeSprite = iconAttribute.gameObject.GetComponent<UISprite>();
                        if (attributeSprite != null)
                        {
                            attributeSprite.atlas = atlas;
                            attributeSprite.spriteName = UtilityGame.GetElementSprite(mst.element);
                        }
                    }
                    Transform no_num = t.transform.Find("No_num");
                    if (no_num)
                    {
                        UILabel s_label = no_num.gameObject.GetComponent<UILabel>();
                        if (s_label != null)
                        {
                            // library_id is formatted directly with four-digit padding.
                            s_label.text = string.Format("No.{0:0000}", mst.library_id);
                        }
                    }
                    
                    // 消費アイテムは限界突破できないので、限界突破アイコンを隠す
                    var t1 = t.transform.Find("rebith_1000");
                    if (t1) {
                        t1.gameObject.SetActive(false);
                    }
                    t1 = t.transform.Find("rebith_0100");
                    if (t1) {
                        t1.gameObject.SetActive(false);
                    }
                    t1 = t.transform.Find("rebith_0010");
                    if (t1) {
                        t1.gameObject.SetActive(false);
                    }
                    t1 = t.transform.Find("rebith_0001");
                    if (t1) {
                        t1.gameObject.SetActive(false);
                    }

                    SetCardFrame(t, rare);
                }
            };
            SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(card_id, callback);
        }

        // Reads the four state names from the row for m_AnimNo. For example, SR_SSR is row 4,
        // which gives SSR_simple_in as the intro.
        start_anim_name = ANIM_NAMES[(int)m_AnimNo, (int)GachaResultAnimStep.START];
        center_anim_name = ANIM_NAMES[(int)m_AnimNo, (int)GachaResultAnimStep.CENTER];
        end_anim_name = ANIM_NAMES[(int)m_AnimNo, (int)GachaResultAnimStep.ENDLOOP];
        skip_anim_name = ANIM_NAMES[(int)m_AnimNo, (int)GachaResultAnimStep.SKIPLOOP];
        
    }

    /// <summary>
    /// Chooses the plural animation and the investigator swap from the highest-rarity result. On
    /// ties the first such result is kept, because only a strictly higher rarity replaces it.
    /// </summary>
    private void SetProductionInfoPlural()
    {
        ResultData resultData = null;
        foreach (ResultData data in resultList)
        {
            if (resultData == null || resultData.rare < data.rare)
            {
                resultData = data;
            }
        }

        if (resultData != null)
        {
            // Character results swap in the investigator figures only for chara_race 2, while
            // equipment results swap them in every case.
            if (MonsterManager.IsCharaId(resultData.inventoryId))
            {
                MstMonster mst = resultData.mstMonster;
                if (mst != null && mst.chara_race == 2)
                {
                    ChangeDramaCharactersToInvestigator();
                }
            } else if(MonsterManager.IsEquipId(resultData.inventoryId)) {
                ChangeDramaCharactersToInvestigator();
            }

            // Bands for the best rarity: below 3 gives N_N (row 0), 3 gives N_SR (row 1), 4 gives
            // N_SSR (row 2), 5 gives SR_SR (row 3), and 6 or more falls back to N_N. For example,
            // a best rarity of 4 gives SSR_many_in as the intro.
            if (resultData.rare < 3)
            {
                m_AnimNo = GachaResultAnimNo.N_N;
            }
            else
            if (resultData.rare < 4)
            {
                m_AnimNo = GachaResultAnimNo.N_SR;
            }
            else
            if (resultData.rare < 5)
            {
                m_AnimNo = GachaResultAnimNo.N_SSR;
            }
            else
            if (resultData.rare < 6)
            {
                m_AnimNo = GachaResultAnimNo.SR_SR;
            }
            else
            {
                // UR演出はまだ存在しないので、N_Nと同じ演出で対処
                m_AnimNo = GachaResultAnimNo.N_N;
            }
        }
        else
        {
            // An empty result list falls back to the first row.
            m_AnimNo = GachaResultAnimNo.N_N;
        }

        // 封筒スプライト変更処理（10封筒）
        for (int i = 0; i < 10; i++) {
            var n = m_ProductionObj.transform.Find("Cut03_plural/cut3_plural_envelope" + (i + 1).ToString());
            if (n) {
                UISprite ps = n.GetComponent<UISprite>();
                if (ps) {
                    if (resultList.Count >= (i + 1)) {
                        ps.spriteName = GetEnvelopeSpriteName(resultList[i].rare);
                    } else {
                        ps.gameObject.SetActive(false);
                    }
                }
            } else {
                continue;
            }
        }

        // The center name is not updated here; only the intro, end and skip names come from the
        // plural table.
        start_anim_name = ANIM_PLURAL_NAMES[(int)m_AnimNo, (int)GachaResultAnimStep.START];
        end_anim_name = ANIM_PLURAL_NAMES[(int)m_AnimNo, (int)GachaResultAnimStep.ENDLOOP];
        skip_anim_name = ANIM_PLURAL_NAMES[(int)m_AnimNo, (int)GachaResultAnimStep.SKIPLOOP];
    }

    /// <summary>
    /// Appends a rarity suffix to the base envelope name. Rare 3 keeps the bare name, rare 4 gives
    /// gacha_drama_envelope_ssr, and 5 or more gives the _ur variant.
    /// </summary>
    private string GetEnvelopeSpriteName(int rare)
    {
        string ss = "gacha_drama_envelope";     // アタッチに必要な文言はある程度定義
        if (rare < 3)
        {
            ss += "_sr";
        }
        else
        {
            if (rare < 4)
            {
                ;     // return NORMAL
            }
            else if (rare < 5)
            {
                ss += "_ssr";
            }
            else
            {
                ss += "_ur";
            }
        }

        return ss;
    }

    /// <summary>
    /// Replaces the five character sprites under Cut02. Each child is read through .gameObject
    /// without a check, so all five must exist in the drama prefab.
    /// </summary>
    private void ChangeDramaCharactersToInvestigator()
    {
        string s = "Cut02/Cut2_2/chara/";
        GameObject chara_2_2 = (m_ProductionObj.transform.Find(s + "chara_01_2")).gameObject;
        chara_2_2.GetComponent<UISprite>().spriteName = "gacha_drama_chara_05_2";

        GameObject chara_1_1 = (m_ProductionObj.transform.Find(s + "chara_01_1")).gameObject;
        chara_1_1.GetComponent<UISprite>().spriteName = "gacha_drama_chara_05";
        GameObject chara_3_1 = (m_ProductionObj.transform.Find(s + "chara_02")).gameObject;
        chara_3_1.GetComponent<UISprite>().spriteName = "gacha_drama_chara_06";
        GameObject chara_2_1 = (m_ProductionObj.transform.Find(s + "chara_03")).gameObject;
        chara_2_1.GetComponent<UISprite>().spriteName = "gacha_drama_chara_07";
        GameObject chara_1_2 = (m_ProductionObj.transform.Find(s + "chara_04")).gameObject;
        chara_1_2.GetComponent<UISprite>().spriteName = "gacha_drama_chara_08";
    }

    //限界突破回数表記の追加
    private void SetRebithIcon(GameObject baseCard, UIAtlas CardAtlas, int limitMax = 0, int nowLimit = 0)
    {
        // Uses four icon slots, one per rebith child, and all four children must exist. For each
        // slot the game utility returns a sprite for the current and maximum limit break counts,
        // and an empty name hides that slot. Every call here passes both counts, so the defaults
        // of 0 are not used.
        UISprite[] rebith_icon = new UISprite[4];
        string SpriteName = string.Empty;

        rebith_icon[0] = baseCard.transform.Find("rebith_1000").gameObject.GetComponent<UISprite>();
        rebith_icon[1] = baseCard.transform.Find("rebith_0100").gameObject.GetComponent<UISprite>();
        rebith_icon[2] = baseCard.transform.Find("rebith_0010").gameObject.GetComponent<UISprite>();
        rebith_icon[3] = baseCard.transform.Find("rebith_0001").gameObject.GetComponent<UISprite>();
        for (int i=0; i<4; i++)
        {
            SpriteName = string.Empty;
            UtilityGame.GetLimitBreakIconSprite(i, nowLimit, limitMax, out SpriteName);
            if (SpriteName == string.Empty)
            {
                rebith_icon[i].gameObject.SetActive(false);
            }
            else
            {
                rebith_icon[i].gameObject.SetActive(true);
                rebith_icon[i].atlas = CardAtlas;
                rebith_icon[i].spriteName = SpriteName;
            }
        }
    }



    /// <summary>
    /// Turns on the R frame for rare 2 and the SSR frame for rare 4. Other rarities leave both
    /// frames as the prefab set them, and nothing here switches a frame off.
    /// </summary>
    private void SetCardFrame(Transform card, int rare)
    {
        // カード枠（タイプ別）
        Transform t1;
        t1 = card.transform.Find("R_card_fream");
        if (t1 && rare == 2) {
            t1.gameObject.SetActive(true);
        }
        t1 = card.transform.Find("SSR_card_fream");
        if (t1 && rare == 4) {
            t1.gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// Wraps the result in the join type for its kind, using a fresh Trn record built from the
    /// drawn level, exp and awake and limit break counts, then shows the detail view. awkCount and
    /// awakeCount both receive the same value. Items get a Trn with num 0, and a result with no
    /// master reference shows nothing.
    /// </summary>
    private void SetCardDetail(ResultData resultCard)
    {
        if(resultCard.mstMonster != null)
        {
            MonsterJoin monsterJoin = new MonsterJoin()
            {
                mst = resultCard.mstMonster,
                trn = new TrnMonster()
                {
                    mstId = resultCard.mstMonster.index,
                    level = resultCard.level,
                    awkCount = resultCard.awakeCount,
                    awakeCount = resultCard.awakeCount,
                    limitbreakCount = resultCard.limitBreakCount,
                    exp = resultCard.exp
                }
            };
            cardDetailRoot.SetMonsterJoin(monsterJoin);
            cardDetailRoot.SetView(true);
        }
        else if(resultCard.mstWeapon != null)
        {
            EquipJoin equipJoin = new EquipJoin()
            {
                mst = resultCard.mstWeapon,
                trn = new TrnEquip()
                {
                    mstId = resultCard.mstWeapon.index,
                    level = resultCard.level,
                    awkCount = resultCard.awakeCount,
                    awakeCount = resultCard.awakeCount,
                    limitbreakCount = resultCard.limitBreakCount,
                    exp = resultCard.exp
                }
            };
            cardDetailRoot.SetEquipJoin(equipJoin);
            cardDetailRoot.SetView(true);
        }
        else if(resultCard.mstItem != null)
        {
            ItemJoin itemJoin = new ItemJoin()
            {
                mst = resultCard.mstItem,
                trn = new TrnItem()
                {
                    num = 0,
                }
            };
            cardDetailRoot.SetItemJoin(itemJoin);
            cardDetailRoot.SetView(true);
        }

    }

    /// <summary>
    /// Goes straight on to CheckGashaExtra when the list is empty or nothing overflowed. Otherwise
    /// it splits a comma-separated message, uses parts 0 and 1 as the dialog lines and part 2 as
    /// the button text, and parks in OverflowDialog until the button moves on. The message must
    /// split into at least three parts.
    /// </summary>
    private void SetOverflowDialog()
    {
        if (this.resultList.Count <= 0 || this.resultList.TrueForAll(c => ! c.overflowFlag)) {
            gachaResultStep = GachaResultStep.CheckGashaExtra;
            return;
        }

        var messages = Messages.get(this.transform, "APEvent_Lobby_GachaResult.OverflowingPrize").Split(',');

        Dictionary<DialogController.selector, DialogController.Customize> customize = 
            new Dictionary<DialogController.selector, DialogController.Customize>() {
            { DialogController.selector.submit, 
                new DialogController.Customize() {
                text = messages[2],
                action = () => {
                    gachaResultStep = GachaResultStep.CheckGashaExtra;
                    DialogController.setActive(false, false);
                }
            } },
        };

        gachaResultStep = GachaResultStep.OverflowDialog;
        DialogController.setActive(new string[] { messages[0], messages[1] }, customize);        
    }

    /// <summary>
    /// ダイアログボックスを作成する。
    /// </summary>
    private void SetGashaExtraDialog()
    {
        // With no bonuses the dialog is skipped, and the mode decides the next step: ResultCardUp
        // for a single draw, CardListFinish for a plural one.
        if ( this.extraList.Count <= 0 ){
            if ( gachaType == "once") {
                gachaResultStep = GachaResultStep.ResultCardUp;
            } else {
                gachaResultStep = GachaResultStep.CardListFinish;
            }
            return;
        }

        var nameTable = GetGashaExtraDataTextTable();

        // The bonus text table is passed into the message lookup, and the result is split by comma
        // the same way as the overflow dialog, so it also needs at least three parts.
        var messages = Messages.get(this.transform, "GachaResult.SetGashaExtraDialog", nameTable).Split(',');

        Dictionary<DialogController.selector, DialogController.Customize> customize = 
            new Dictionary<DialogController.selector, DialogController.Customize>() {
                    { DialogController.selector.submit, 
                        new DialogController.Customize() {
                        text = messages[2],
                        action = () => {
                            if ( gachaType == "once") {
                                gachaResultStep = GachaResultStep.ResultCardUp;
                            } else {
                                gachaResultStep = GachaResultStep.CardListFinish;
                            }
                            DialogController.setActive(false, false);
                    }
                } },
            };


        // Parks here until the button action moves on to ResultCardUp or CardListFinish.
        gachaResultStep = GachaResultStep.GashaExtraDialog;
        DialogController.setActive(new string[] { messages[0], messages[1] }, customize);
    }

    /// <summary>
    /// おまけの情報を取得し、そのリストを作成する。
    /// </summary>
    private string GetGashaExtraDataTextTable()
    {
        // Each entry is followed by a newline, including the last; two bonuses A and B give A,
        // newline, B, newline.
        string sb = string.Empty;
        foreach (ExtraData extra in this.extraList) {
            sb = sb + SetGashaExtraDataText(extra) + "\n";
        }

        return sb;
    }
    
    /// <summary>
    /// おまけのテキストを作成する。
    /// </summary>
    private string SetGashaExtraDataText(ExtraData data)
    {
        // Card, Item and both crystal categories use name times count, while Money and FriendPoint
        // put the count first. For example, Money with count 500 yields 「500クレジット」. A category
        // outside the enum leaves body empty, which adds a blank line to the table.
        string body = string.Empty;
        string name = string.Empty;
        switch ( (ExtraData.DataCategory)data.category ) {
        case ExtraData.DataCategory.Card:			//カード
            {
                name = UtilityGame.GetCardName(data.itemId);
                body = string.Format("「{0}×{1}」", name, data.count);
            }
            break;
        case ExtraData.DataCategory.Item:			//アイテム
            {
                name = string.Format("アイテム(id={0})", data.itemId);
                body = string.Format("「{0}×{1}」", name, data.count);
            }
            break;
        case ExtraData.DataCategory.ChargePoint:	//有償
        case ExtraData.DataCategory.NoChargePoint:	//無償
            {
                name = "緋水晶";
                body = string.Format("「{0}×{1}」", name, data.count);
            }
            break;
        case ExtraData.DataCategory.Money:			//通貨
            {
                name = "クレジット";
                body = string.Format("「{0}{1}」", data.count, name);
            }
            break;
        case ExtraData.DataCategory.FriendPoint:	//フレンドＰ
            {
                name = "フレンドP";
                body = string.Format("「{0}{1}」", data.count, name);
            }
            break;
        }
        
        return body;
    }

    /// <summary>
    /// Switches the background back on, as it was turned off in startControll, but only when the
    /// manager instance is still there.
    /// </summary>
    protected override void destroyControll()
    {
        if (SystemBase<BackGroundManager>.Instance != null)
        {
            SystemBase<BackGroundManager>.Instance.setActive(true);
        }
    }
}
