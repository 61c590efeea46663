/*
 * Runs the quest result screen as a step machine that Update advances once per frame. Awake finds
 * the labels, EXP gauge, level-up banner and card template under this window, adds a
 * QuestResultMaskExp to each mask slot found, and then calls InitParam. InitParam checks the
 * quest-end response, filters the drops, fills the labels and clones one card per drop. The steps
 * then run in this order: inventory reload, coin count-up, player EXP gauge with level crossings,
 * mask EXP, the mask level-up bonus popup, and card reveals one by one, which may be interrupted
 * by auto synthesis or a new-card screen. After that come the chapter clear, round bonus and
 * friend request dialogs, until END hides the window and finalizes the quest. OnClick skips the
 * running animation or, in TREASURE, starts the follow-up dialogs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/** クエスト報酬画面 */
public class QuestResultDialogController : MonoBehaviour
{
    /// <summary>
    /// Entry "0" of the quest-end result map, set by InitParam, which also replaces its
    /// commonDropList with a filtered copy that later code indexes directly.
    /// </summary>
    private QuestEndResult mResult;
    private Transform mMainWindow;
    private UILabel mQuestNameLabel;
    private UILabel mGetCoinLabel;
    private UILabel mGetTrophyLabel;
    private UILabel mNextLevelExpLabel;
    private UISlider mExpGaugeSlider;
    private GameObject mLevelUpUI;
    /// <summary>
    /// Card template under the grid; InitGetItemData clones it once per drop and then destroys it.
    /// </summary>
    private GameObject mOrgItem;
    /// <summary>
    /// True while one card's reveal is running in UpdateTreasure; it is cleared when that card
    /// finishes, which lets the next card start.
    /// </summary>
    private bool mIsFlashAnim = false;
    
    private int mGetCoin;
    /// <summary>
    /// Progress of the coin count-up from 0 to 1. It advances by frame time, so the count takes
    /// about one second, and OnClick jumps it to 1.
    /// </summary>
    private float mCoinCount=0.0f;
    private bool mIsCoinSE=false;

    private int mGetExp;
    private int mTotalLevelExp;
    private int mNextLevelExp;
    /// <summary>
    /// EXP already held inside the current level, that is, total EXP minus CalcUserTotalExp of that
    /// level.
    /// </summary>
    private int mHaveNextLevelExp;
    private int mLevelBefore;
    private bool mIsLevelUp;
    private int mLevelAfter;
    /// <summary>
    /// Progress from 0 to 1 of the gauge animation for the level being shown. It is reset to 0 each
    /// time the animation crosses into a new level.
    /// </summary>
    private float mExpCount=0.0f;
    /// <summary>
    /// EXP left over after the current level is filled; it becomes mGetExp for the next level's
    /// animation.
    /// </summary>
    private int mCarryOverExp=0;
    private bool mIsExpSE = false;
    /// <summary>
    /// Set when the EXP animation finishes without a level-up dialog; Update then leaves the EXP
    /// step.
    /// </summary>
    private bool mIsLevelUpEnd = false;
    /// <summary>
    /// Lets the EXP step accept only one skip click; the next click moves on to MASKEXP.
    /// </summary>
    private bool mIsClicked = false;

    /// <summary>
    /// Always three entries for slots mask_01 to mask_03, with null where a slot is missing, so
    /// index i matches memberIndex i+1.
    /// </summary>
    private List<QuestResultMaskExp> mMaskState=new List<QuestResultMaskExp>();
    /// <summary>
    /// Passed to every slot's UpdateParam; a click sets it so the mask animations finish at once.
    /// </summary>
    private bool mMaskExpForceEnd=false;
    /// <summary>
    /// True while the mask bonus popup is shown; the popup's close action clears it, which releases
    /// the MASKLVUPBONUS step.
    /// </summary>
    private bool mIsCallMaskBonusDialog = false;
    private bool mMaskGetExp = false;
    private bool mIsMaskExpSE = false;
    private bool mIsMaskExpClicked = false;
    
    // シーンの処理ステップ
    private enum eStep
    {
        /// <summary>
        /// Declaration order is not run order: Update moves INIT to INVENTORY_RELOAD, COIN, EXP,
        /// MASKEXP, MASKLVUPBONUS and TREASURE (with AUTOSYNTHETIC side trips); OnClick leaves
        /// TREASURE for CHAPTER_CLEAR, ROUND_BONUS, FRIEND or END. ERROR idles until a dialog
        /// button sets END.
        /// </summary>
        INIT,
        COIN,
        EXP,
        MASKEXP,
        MASKLVUPBONUS,
        TREASURE,
        AUTOSYNTHETIC,
        ROUND_BONUS,
        CHAPTER_CLEAR,
        FRIEND,
        END,
        ERROR,
        INVENTORY_RELOAD,
    }

    private eStep mStep;
    /// <summary>
    /// Update does nothing until this is true; it is set at the end of Awake or loadResultPrefab,
    /// after InitParam has run.
    /// </summary>
    private bool mIsLoadok;
    private bool mIsEnd = false;
    private bool mIsCallLevelUpDialog = false;

    private bool mIsChapterClear = false;
    private bool mIsMyFriend = false;

    private List<GameObject> mGetItemList=new List<GameObject>();
    
    /// <summary>
    /// Each value is also the index of its parameter name in anmName, so the enum and that array
    /// must stay in the same order.
    /// </summary>
    public enum eAnim
    {
        NONE = 0,
        FLASH = 1,
        END = 2,
    }
    // Clip名配列.
    string[] anmName = { null, "flash", "end" };
    /// <summary>
    /// mAnimList, mAnimStateList, mIsFlashAnimEndList, mIsGetNewCardList and mGetItemList grow
    /// together in InitGetItemData, so one index refers to the same card in all of them.
    /// </summary>
    private List<Animator> mAnimList=new List<Animator>();
    private List<eAnim> mAnimStateList = new List<eAnim>();

    private List<bool> mIsFlashAnimEndList=new List<bool>();

    /// <summary>
    /// Kept in a field so that the new-card callback, which runs later, knows which card to mark as
    /// finished.
    /// </summary>
    private int mGetNewCardIndex;
    private List<bool> mIsGetNewCardList=new List<bool>();

    /// <summary>
    /// Set to true by the action UpdateTreasure queues after triggering a card's "in" animation;
    /// the second phase of the reveal waits for it.
    /// </summary>
    private bool mbAnimPlay = false;

    /// <summary>
    /// Index of the card being revealed, which also equals the number of cards already finished; it
    /// only ever increases.
    /// </summary>
    private int animListIndex;

    /// <summary>
    /// アニメーションを再生する関数
    /// </summary>
    /// <param name="Anim">再生するアニメーションのenum.</param>
    private void SetAnimState(eAnim Anim,int ListNum)
    {
        // Re-requesting the running animation is ignored, so the trigger is not fired twice.
        if(mAnimStateList[ListNum] == Anim)
        {
            return;
        }
        // Every named bool parameter is reset before the new trigger is set.
        ClearAnimState(ListNum);
        mAnimStateList[ListNum] = Anim; // 新しいアニメーションをセット
        mAnimList[ListNum].SetTrigger(anmName[(int)Anim]); // アニメーション開始.
    }

    /// <summary>
    /// アニメーションの状態を取得する関数.
    /// </summary>
    /// <returns>アニメーションの状態.</returns>
    private eAnim GetAnimState(int ListNum)
    {
        return mAnimStateList[ListNum];
    }

    /// <summary>
    /// アニメーションステートを初期化する関数.
    /// </summary>
    private void ClearAnimState(int ListNum)
    {
        mAnimStateList[ListNum] = eAnim.NONE; // 現在アニメーションをなしに

        // パラメータを初期化.
        for (int i = 0; i < anmName.Length; ++i)
        {
            // Index 0 belongs to NONE and has no parameter name, so it is skipped.
            if (anmName[i] == null)
            {
                continue;
            }
            mAnimList[ListNum].SetBool(anmName[i], false);
        }
    }


    // インスタンス
    private static QuestResultDialogController mInstance;
    /// <summary>
    /// Returns the instance that last ran Awake, or null once OnDestroy has cleared it.
    /// </summary>
    public static QuestResultDialogController getInstance()
    {
        return mInstance;
    }



    /// <summary>
    /// Popup prefab supplied through Attatch_MaskLvUpBonusPopup; the INVENTORY_RELOAD step waits
    /// until it is set before building the dialog.
    /// </summary>
    protected GameObject prefabMaskLvUpBonusPopup;
    MaskLvUpBonusDialog maskLvUpBonusDialog;
    /// <summary>
    /// Receives the message telegram and keeps its gameObject as the prefab that
    /// InitMaskLvUpBonusDialog instantiates.
    /// </summary>
    private void Attatch_MaskLvUpBonusPopup(VALVORIASendMessageTelegram args)
    {
        prefabMaskLvUpBonusPopup = args.gameObject;
    }

    public virtual void OnDestroy()
    {
        mInstance = null;
    }
    
    private void Awake()
    {
        // Set first because InitParam returns immediately when mInstance is null.
        mInstance = this;
        
        // 自分のRect取得
        mMainWindow = mInstance.gameObject.transform;
        mQuestNameLabel = mMainWindow.Find("stage/text_stage").GetComponent<UILabel>();
        if (mQuestNameLabel == null)
        {
            Debug.LogError("stage_base/text_stage is NotFound -------------------");
            return;
        }

        // Both the coin and the loot labels sit under the same "coin" node, so it is looked up
        // once.
        Transform tmpTransCoin = mMainWindow.Find("coin");
        mGetCoinLabel = tmpTransCoin.Find("earn_credit_num").GetComponent<UILabel>();
        if (mGetCoinLabel == null)
        {
            Debug.LogError("coin_base/num_coin is NotFound -------------------");
            return;
        }
        mGetTrophyLabel = tmpTransCoin.Find("loot_reward_num").GetComponent<UILabel>();
        if (mGetTrophyLabel == null)
        {
            Debug.LogError("coin_base/num_coin is NotFound -------------------");
            return;
        }
        mNextLevelExpLabel = mMainWindow.Find("exp/num_next").GetComponent<UILabel>();
        if (mNextLevelExpLabel == null)
        {
            Debug.LogError("exp_base/num_next is NotFound -------------------");
            return;
        }
        mExpGaugeSlider = mMainWindow.Find("exp/gauge_exp").GetComponent<UISlider>();
        if (mExpGaugeSlider == null)
        {
            Debug.LogError("exp_base/gauge_exp is NotFound -------------------");
            return;
        }
        mLevelUpUI = mMainWindow.Find("exp/levelup").gameObject;
        if (mLevelUpUI == null)
        {
            Debug.LogError("UI_layout_quest_result_levelup is NotFound -------------------");
            return;
        }
        // The level-up banner stays hidden until the EXP animation crosses a level.
        mLevelUpUI.SetActive(false);
        mOrgItem = mMainWindow.Find("get_card/Scroll View/Grid/UI_parts_card").gameObject;
        if (mOrgItem == null)
        {
            Debug.LogError("get_card/grid/item_00 is NotFound -------------------");
            return;
        }

        // Mask slots are numbered from 1 in the hierarchy. A missing slot still adds a null entry,
        // so later loops can always index 0 to 2.
        for (int i = 0; i < 3; ++i)
        {
            Transform stateTran = mMainWindow.Find(string.Format("mask/mask_{0:00}", i + 1));
            if (stateTran != null)
            {
                // Each slot gets its own QuestResultMaskExp, which UpdateMaskExp drives frame by
                // frame.
                QuestResultMaskExp stateSc = stateTran.gameObject.AddComponent<QuestResultMaskExp>();
                mMaskState.Add(stateSc);
            }
            else
            {
                mMaskState.Add(null);
            }
        }

        // InitParam writes into the labels and the template found above, so it must run after all
        // of them are set.
        InitParam();
        mIsLoadok = true;
    }

    /// <summary>
    /// Coroutine form of Awake's lookups. For each missing path it waits one second at most once,
    /// then looks everything up; it sets up no mask slots.
    /// </summary>
    System.Collections.IEnumerator loadResultPrefab()
    {
        mMainWindow = mInstance.gameObject.transform;
        // Each check waits a single second and does not retry, so a path still missing after its
        // wait reaches the lookups below.
        if (mMainWindow.Find("stage/text_stage") == null) { yield return new WaitForSeconds(1); }
        if (mMainWindow.Find("coin/earn_credit_num") == null) { yield return new WaitForSeconds(1); }
        if (mMainWindow.Find("coin/loot_reward_num") == null) { yield return new WaitForSeconds(1); }
        if (mMainWindow.Find("exp/num_next") == null) { yield return new WaitForSeconds(1); }
        if (mMainWindow.Find("exp/gauge_exp") == null) { yield return new WaitForSeconds(1); }
        if (mMainWindow.Find("exp/levelup") == null) { yield return new WaitForSeconds(1); }
        if (mMainWindow.Find("get_card/Scroll View/Grid/UI_parts_card") == null) { yield return new WaitForSeconds(1); }

        mQuestNameLabel = mMainWindow.Find("stage/text_stage").GetComponent<UILabel>();
        if (mQuestNameLabel == null)
        {
            Debug.LogError("stage_base/text_stage is NotFound -------------------");
            yield break;
        }
        mGetCoinLabel = mMainWindow.Find("coin/earn_credit_num").GetComponent<UILabel>();
        if (mGetCoinLabel == null)
        {
            Debug.LogError("coin_base/num_coin is NotFound -------------------");
            yield break;
        }
        mGetTrophyLabel = mMainWindow.Find("coin/loot_reward_num").GetComponent<UILabel>();
        if (mGetTrophyLabel == null)
        {
            Debug.LogError("coin_base/num_coin is NotFound -------------------");
            yield break;
        }
        mNextLevelExpLabel = mMainWindow.Find("exp/num_next").GetComponent<UILabel>();
        if (mNextLevelExpLabel == null)
        {
            Debug.LogError("exp_base/num_next is NotFound -------------------");
            yield break;
        }
        mExpGaugeSlider = mMainWindow.Find("exp/gauge_exp").GetComponent<UISlider>();
        if (mExpGaugeSlider == null)
        {
            Debug.LogError("exp_base/gauge_exp is NotFound -------------------");
            yield break;
        }
        mLevelUpUI =mMainWindow.Find("exp/levelup").gameObject;
        if (mLevelUpUI == null)
        {
            Debug.LogError("UI_layout_quest_result_levelup is NotFound -------------------");
            yield break;
        }
        mLevelUpUI.SetActive(false);
        mOrgItem =mMainWindow.Find("get_card/Scroll View/Grid/UI_parts_card").gameObject;
        if (mOrgItem == null)
        {
            Debug.LogError("get_card/grid/item_00 is NotFound -------------------");
            yield break;
        }
        
        InitParam();
        mIsLoadok = true;
    }
    
	private void Start () {
	}


    // 初期化
    private void InitParam()
    {
        Debug.Log("QuestResultDialogController : InitParam --------------------------------");

        // With no instance there are no UI references to fill, so nothing is loaded.
        if (mInstance == null)
        {
            return;
        }
        mInstance.gameObject.SetActive(true);

        // The mock battle ends through EndFriendBattle's loader (LSUser_QuestResult), every other quest through QuestEnd's.
        bool isFriendBattle = SystemBase<QuestManager>.Instance.mGameMode == Define.eGameMode.FriendBattle;
        // One mode flag picks both the result map and the loader whose result code is checked, so
        // both come from the same response.
        Dictionary<string, QuestEndResult> resultMap = isFriendBattle ? ISettingGetter<JsonData_FriendBattleEndDummy, QuestEndResult>.GetAll() : ISettingGetter<JsonData_QuestEndDummy, QuestEndResult>.GetAll(); 
        ILoadStreamUser endLoader = isFriendBattle ? (ILoadStreamUser)ILoadJsonUserNlib<JsonData_FriendBattleEndDummy, QuestEndResult>.GetInstance() : ILoadJsonUserNlib<JsonData_QuestEndDummy, QuestEndResult>.GetInstance();
        // エラーコードチェック
        if (endLoader.response_container.result_code == 160002)
        {
            string mes = Messages.get(LocationEntityBase<QuestResult>.getInstance().transform, "QuestResultDialogController.no_quest");
            if (mes != null)
            {
                // The message is split on commas: parts 0 and 1 go to the dialog and part 2 labels
                // the submit button, so the text needs at least three parts.
                string[] texts = mes.Split(',');
                Dictionary<DialogController.selector, DialogController.Customize> dic = new Dictionary<DialogController.selector, DialogController.Customize>()
                    {{DialogController.selector.submit, new DialogController.Customize()
                    {
                        text = texts[2],
                        action = () => { 
                            // The submit button sets END; until then the ERROR step keeps Update
                            // idle.
                            mStep = eStep.END; 
                            DialogController.setActive(false); 
                        }}
                    }
                };
                DialogController.setActive(new string[] { texts[0], texts[1] }, dic);
            }
            // ERROR is set even when no message text is found, so the screen stays idle in that
            // case.
            mStep = eStep.ERROR;
            return;
        }

        // Any other nonzero code, or a response without entry "0", is shown as a general quest
        // error with the code passed into the message.
        if(endLoader.response_container.result_code != 0 || !resultMap.ContainsKey("0"))
        {
            string mes = Messages.get(LocationEntityBase<QuestResult>.getInstance().transform, "QuestResultDialogController.quest_error", endLoader.response_container.result_code);
            if (mes != null)
            {
                string[] texts = mes.Split(',');
                Dictionary<DialogController.selector, DialogController.Customize> dic = new Dictionary<DialogController.selector, DialogController.Customize>()
                    {{DialogController.selector.submit, new DialogController.Customize()
                    {
                        text = texts[2],
                        action = () => { 
                            mStep = eStep.END; 
                            DialogController.setActive(false); 
                        }}
                    }
                };
                DialogController.setActive(new string[] { texts[0], texts[1] }, dic);
            }
            mStep = eStep.ERROR;
            return;
        }

        // Saves only after the response has passed both checks above.
        SystemBase<QuestManager>.Instance.QuestEndSave(); // 更新されたので保存

        mResult = resultMap ["0"];

        // 表示可能なユニットのみのリストを更新する
        Dictionary<string, MstMonster> charaMap = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
        Dictionary<string, WeaponData> equipMap = ISettingGetter<LitJson.JsonData, WeaponData>.GetAll();
        Dictionary<string, ItemData> itemMap = ISettingGetter<LitJson.JsonData, ItemData>.GetAll();

        // Keeps only drops whose master data exists for their card type; drops of any other card
        // type are removed too. For example, a known character and an equipment id missing from
        // equipMap leave an array of one. InitGetItemData and UpdateTreasure then index these maps
        // without checking.
        if (mResult.commonDropList != null)
        {
            List<EndQuestResultCommonDropList> commonDropList = new List<EndQuestResultCommonDropList>();
            foreach (EndQuestResultCommonDropList unitInfo in mResult.commonDropList)
            {
                MonsterManager.CardType cardType = MonsterManager.GetCardType(unitInfo.inventoryId);
                if (cardType == MonsterManager.CardType.Chara)
                {
                    if (charaMap.ContainsKey(unitInfo.inventoryId.ToString()))
                    {
                        commonDropList.Add(unitInfo);
                    }
                }
                else if (cardType == MonsterManager.CardType.Equip)
                {
                    if (equipMap.ContainsKey(unitInfo.inventoryId.ToString()))
                    {
                        commonDropList.Add(unitInfo);
                    }
                }
                else if (cardType == MonsterManager.CardType.Item)
                {
                    if (itemMap.ContainsKey(unitInfo.inventoryId.ToString()))
                    {
                        commonDropList.Add(unitInfo);
                    }
                }
            }
            mResult.commonDropList = commonDropList.ToArray();
        }
        
        mQuestNameLabel.text = string.Format("{0}", SystemBase<QuestManager>.Instance.mQuestCheckTelegram.questName);

        // The coin label starts at 0, and UpdateCoin counts it up to mGetCoin.
        mGetCoin = mResult.status.money;
        mGetCoinLabel.text = string.Format("0");

        mGetTrophyLabel.text = string.Format("0");
        
        // All three Init methods read mResult, so they run only after it has been assigned.
        InitExpData();
        InitMaskExpData();
        InitGetItemData();

        // A first clear with category 1 or 2 makes the chapter clear dialog appear after the
        // cards.
        if (mResult.firstClear != null)
        {
            if (mResult.firstClear.category == 1 || mResult.firstClear.category == 2)
            {
                mIsChapterClear = true;
            }
        }
        // No friend, or a friend of type 2, counts as already a friend, so the friend request step
        // is skipped.
        if (SystemBase<QuestManager>.Instance.mQuestCheckTelegram.friend == null)
        {
            mIsMyFriend = true;
        }
        else if (SystemBase<QuestManager>.Instance.mQuestCheckTelegram.friend.type == 2)
        {
            mIsMyFriend = true;
        }
        
        // 初期化
        mCoinCount = 0.0f;
        // Resets progress and dialog flags so the step machine starts from zero.
        mExpCount = 0.0f;
        mMaskExpForceEnd = false;
        mIsEnd = false;
        mIsCallLevelUpDialog = false;
        mIsCallMaskBonusDialog = false;
    }

    
	private void Update ()
    {
        // Nothing runs until the UI references and the result data are ready.
        if (mIsLoadok == false) return;

        switch(mStep)
        {
            case eStep.INIT:
                // Activates every card clone made for the drops, then starts reloading the user's
                // inventory.
                if (mResult.commonDropList != null)
                {
                    for (int i = 0; i < mResult.commonDropList.Length; ++i)
                    {
                        mGetItemList[i].SetActive(true);
                    }
                }
                MonsterManager.Reload();
                mStep = eStep.INVENTORY_RELOAD;
                break;
            case eStep.INVENTORY_RELOAD:
                // Waits for the monster and equipment loaders and for the bonus popup prefab,
                // which InitMaskLvUpBonusDialog needs; the prefab reference is tested through
                // Unity's implicit bool conversion.
                if (ILoadJsonUserNlib<JsonData_TrnMonster, TrnMonster>.GetInstance().isLoaded() == true &&
                        ILoadJsonUserNlib<JsonData_TrnEquip, TrnEquip>.GetInstance().isLoaded() == true &&
                        (prefabMaskLvUpBonusPopup)
                )
                {
                    InitMaskLvUpBonusDialog();
                    mStep = eStep.COIN;
                }
                break;
            case eStep.COIN:
                UpdateCoin();
                // UpdateCoin clamps the count at 1, so this test ends the step in the frame the
                // count-up finishes.
                if (mCoinCount >= 1.0f)
                {
                    mStep = eStep.EXP;
                }
                break;
            case eStep.EXP:
                UpdateExp();
                // If a level-up dialog was opened, the step waits for it to close; otherwise it
                // ends when UpdateExp reports the animation is finished.
                if (mIsCallLevelUpDialog)
                {
                    if(LevelUpDialogController.IsClose())
                    {
                        mStep = eStep.MASKEXP;
                    }
                }else if(mIsLevelUpEnd)
                {
                    SystemBase<AudioManager2>.Instance.StopSELoop();
                    SystemBase<AudioManager2>.Instance.StopAll();
                    mStep = eStep.MASKEXP;
                }
                break;
            case eStep.MASKEXP:
                // UpdateMaskExp sets the next step itself.
                UpdateMaskExp();
                break;
            case eStep.MASKLVUPBONUS:
                // Moves on once the bonus popup is closed or was never shown.
                if (mIsCallMaskBonusDialog == false)
                {
                    SystemBase<AudioManager2>.Instance.StopSELoop();
                    SystemBase<AudioManager2>.Instance.StopAll();
                    mStep = eStep.TREASURE;
                }
                break;
            case eStep.TREASURE:
                // UpdateTreasure may switch to AUTOSYNTHETIC, but leaving TREASURE for the dialogs
                // happens only in OnClick.
                UpdateTreasure();
                break;
            case eStep.AUTOSYNTHETIC:
                UpdateAutosynthetic();
                break;
            case eStep.CHAPTER_CLEAR:
                // After the chapter clear dialog closes, it follows the same order as OnClick:
                // round bonus, then a friend request unless the player is already a friend.
                if (ChapterClearDialogController.IsClose())
                {
                    if (mResult.roundClearInfoList != null)
                    {
                        RoundBonusDialogController.setActive(mResult.roundClearInfoList, mResult.roundClearCount);
                        mStep = eStep.ROUND_BONUS;
                    }
                    else if (mIsMyFriend==true)
                    {
                        mStep = eStep.END;
                    }
                    else
                    {
                        FriendRequestDialogController.setActive();
                        mStep = eStep.FRIEND;
                    }
                }
                break;
            case eStep.ROUND_BONUS:
                if (RoundBonusDialogController.IsClose())
                {
                    if (mIsMyFriend == true)
                    {
                        mStep = eStep.END;
                    }
                    else
                    {
                        FriendRequestDialogController.setActive();
                        mStep = eStep.FRIEND;
                    }
                }
                break;
            case eStep.FRIEND:
                if (FriendRequestDialogController.IsClose())
                {
                    mStep = eStep.END;
                }
                break;
            case eStep.END:
                // Deactivating the object stops further Update calls, so this case runs once and
                // finalizes the quest once.
                mInstance.gameObject.SetActive(false);
                mIsEnd = true;
                SystemBase<QuestManager>.Instance.QuestFinalize();
                break;
            case eStep.ERROR:
                // Idles until the error dialog's button sets END.
                break;
        }
	}

    private void OnClick()
    {
        if (mInstance == null)
        {
            return;
        }

        // Jumping the count to 1 makes the next UpdateCoin show the full amount and stop the
        // sound, and Update then moves on to EXP.
        if (mStep == eStep.COIN)
        {
            if (mCoinCount < 1.0f)
            {
                mCoinCount = 1.0f;
            }
        }else if(mStep == eStep.EXP)
        {
            // On the first click the gauge jumps to its end state; a later click moves to MASKEXP
            // unless a level-up dialog has been opened.
            if (mExpCount < 1.0f && mIsClicked==false)
            {
                mIsClicked = true;
                if (mIsLevelUp)
                {
                    mLevelUpUI.SetActive(false);
                    mLevelUpUI.SetActive(true);
                    SystemBase<AudioManager2>.Instance.StopSELoop();
                    SystemBase<AudioManager2>.Instance.StopAll();
                    // Reads entry "0" of the quest-end map again to get the final total EXP for
                    // the level reached.
                    SystemBase<AudioManager2>.Instance.ReqSE("se_LevelUp");
                    Dictionary<string, QuestEndResult> resultMap = ISettingGetter<JsonData_QuestEndDummy, QuestEndResult>.GetAll();
                    QuestEndResult _result = resultMap["0"];

                    mTotalLevelExp = UtilityGame.CalcUserTotalExp(mLevelAfter);
                    mNextLevelExp = UtilityGame.CalcUserNextExp(mLevelAfter);
                    // With mGetExp at 0, the gauge shows the new level directly. For example, if
                    // CalcUserTotalExp returns 1000 and the final EXP is 1200, the gauge sits at
                    // 200 inside the new level.
                    mHaveNextLevelExp = _result.status.exp - mTotalLevelExp;
                    mGetExp = 0;
                }
                // Because mExpCount is 1, the next UpdateExp, when no EXP is carried over, takes
                // the level-up or finish branch at once.
                mExpCount = 1.0f;
            }
            else if(!mIsCallLevelUpDialog)
            {
                mStep = eStep.MASKEXP;
            }
        }else if(mStep == eStep.MASKEXP)
        {
            // Only the first click counts; it makes every mask slot finish its animation at once.
            if (mMaskExpForceEnd == false && mIsMaskExpClicked==false)
            {
                mIsMaskExpClicked = true;
                mMaskExpForceEnd = true;
            }
        }else if(mStep == eStep.TREASURE)
        {
            // Allows moving on only after every card has finished its reveal and auto synthesis is
            // not active; an empty drop array leaves the list empty, so it counts as finished.
            bool isAnimEnd = true;
            foreach (bool isFLE in mIsFlashAnimEndList)
            {
                if (isFLE==false)
                {
                    isAnimEnd = false;
                    break;
                }
            }
            if (AutoSyntheticController.getInstance().isActive())
            {
                isAnimEnd = false;
            }
            bool isZeroCount = false;
            // With no drops there are no cards to wait for.
            if(mResult.commonDropList==null)
            {
                isZeroCount = true;
            }
            if (isAnimEnd || isZeroCount)
            {
                // The follow-up dialogs come in this order: chapter clear, round bonus, then a
                // friend request unless the player is already a friend. The CHAPTER_CLEAR and
                // ROUND_BONUS steps in Update continue the same chain.
                if (mIsChapterClear == true)
                {
                    ChapterClearDialogController.setActive();
                    mStep = eStep.CHAPTER_CLEAR;
                }
                else if(mResult.roundClearInfoList != null)
                {
                    RoundBonusDialogController.setActive(mResult.roundClearInfoList, mResult.roundClearCount);
                    mStep = eStep.ROUND_BONUS;
                }
                else if (mIsMyFriend == true)
                {
                    mStep = eStep.END;
                }
                else
                {
                    FriendRequestDialogController.setActive();
                    mStep = eStep.FRIEND;
                }
            }
        }
    }
    
    public bool IsEnd()
    {
        // True once the END step has run and the quest has been finalized.
        return mIsEnd;
    }

    private void InitExpData()
    {
        if (mResult == null)
        {
            return;
        }
        // A result EXP of 0 counts as no gain instead of giving a negative difference. Example:
        // profile 500 and result 650 give mGetExp 150.
        if (mResult.status.exp == 0)
        {
            mGetExp = 0;
        }
        else
        {
            mGetExp = mResult.status.exp - (int)SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile.exp;
        }
        
        mIsLevelUp = mResult.isLevelUp;
        mLevelBefore = (int)SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile.level;
        // mLevelAfter is set only on a level-up and is used only by the click that skips the EXP
        // animation.
        if (mIsLevelUp)
        {
            mLevelAfter = mResult.status.level;
        }

        mTotalLevelExp = UtilityGame.CalcUserTotalExp(mLevelBefore);
        mNextLevelExp = UtilityGame.CalcUserNextExp(mLevelBefore);
        // Example: if the level starts at 1000 total EXP, needs 100 more, and the profile holds
        // 1040, the player has 40, so the label shows 60 and the gauge 0.4.
        mHaveNextLevelExp = (int)SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile.exp - mTotalLevelExp;

        // A level whose next-level EXP is 0 or less shows a dash and an empty gauge.
        if (0 < mNextLevelExp)
        {
            mNextLevelExpLabel.text = string.Format("{0}", mNextLevelExp - mHaveNextLevelExp);
            mExpGaugeSlider.value = (float)mHaveNextLevelExp / (float)mNextLevelExp;
        }
        else
        {
            mNextLevelExpLabel.text = string.Format("-");
            mExpGaugeSlider.value = 0;
        }

        // Clears the skip flag so the EXP step accepts one click again.
        mIsClicked = false;
    }
    
    private void InitMaskExpData()
    {

        if (mResult == null)
        {
            return;
        }
        // Without mask info the slots are left untouched, and UpdateMaskExp goes straight to the
        // next step.
        if (mResult.maskInfoList == null)
        {
            return;
        }
        mMaskGetExp = false;
        for (int i = 0; i < 3; ++i)
        {
            // Slot i is matched to the entry whose memberIndex is i+1; a slot with no entry shows
            // the empty view.
            EndQuestResultMaskInfoList maskInfo = System.Array.Find(mResult.maskInfoList, c => c.memberIndex == (i + 1));
            if (mMaskState[i] != null)
            {
                if (maskInfo != null)
                {
                    Debug.Log("maskInfo.memberIndex = {0},maskInfo.inventoryMstId = {1}", maskInfo.memberIndex, maskInfo.inventoryMstId);

                    MstMonster mstUnit = MstMonsterGetter.GetMstMonster(maskInfo.inventoryMstId);
                    // Only a unit whose master data has chara_race 1 gets its numbers shown; any
                    // other unit, or one with no master data, shows the empty view.
                    if (mstUnit != null && mstUnit.chara_race == 1)
                    {
                        mMaskState[i].SetParam(maskInfo);
                        // Set if any shown slot gained EXP; when none did, UpdateMaskExp skips the
                        // animation.
                        if (maskInfo.beforeExp < maskInfo.exp)
                        {
                            mMaskGetExp = true;
                        }
                    }
                    else
                    {
                        mMaskState[i].SetEmptyView();
                    }
                }
                else
                {
                    mMaskState[i].SetEmptyView();
                }
            }
        }
        // Clears the click latch so one click can force the mask animations to finish.
        mIsMaskExpClicked = false;
    }
    
    private void InitGetItemData()
    {
        if (mResult == null)
        {
            return;
        }
        // With no drops the template is removed and the per-card lists stay empty.
        if (mResult.commonDropList == null)
        {
            mOrgItem.SetActive(false);
            Object.Destroy(mOrgItem);
            return;
        }
        GameObject tempParent = mMainWindow.Find("get_card/Scroll View/Grid").gameObject;
        // Each clone appends one entry to every per-card list in the same order, so index i names
        // the same card and drop everywhere.
        for (int i = 0; i < mResult.commonDropList.Length; ++i)
        {
            GameObject newUnit = Instantiate(mOrgItem) as GameObject;
            newUnit.name = string.Format("Item_{0:00}", i);
            newUnit.transform.parent = tempParent.transform;
            newUnit.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            mGetItemList.Add(newUnit);
            mAnimList.Add(newUnit.GetComponent<Animator>());
            mAnimStateList.Add(eAnim.NONE);
            mIsFlashAnimEndList.Add(false);
            mIsGetNewCardList.Add(false);
        }
        // The template is destroyed after cloning, so no extra card stays in the grid.
        mOrgItem.SetActive(false);
        Object.Destroy(mOrgItem);

        // The grid is repositioned after the clones are parented, so they lay out side by side.
        tempParent.GetComponent<UIGrid>().repositionNow = true;
        tempParent.GetComponent<UIGrid>().Reposition();

        for (int i = 0; i < mResult.commonDropList.Length; ++i)
        {
            MonsterManager.CardType cardType = MonsterManager.GetCardType(mResult.commonDropList[i].inventoryId);
            MstMonster chara = null;
            WeaponData equip = null;
            ItemData item = null;
            int limit = 0;
            if (cardType == MonsterManager.CardType.Chara)
            {
                Dictionary<string, MstMonster> monsterMap = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
                // The direct lookup relies on InitParam having removed drops with no master data.
                chara = monsterMap[mResult.commonDropList[i].inventoryId.ToString()];
                // Characters and equipment take their limit from master data, while items keep 0.
                limit = chara.limit_num;
            }
            else if (cardType == MonsterManager.CardType.Equip)
            {
                Dictionary<string, WeaponData> equipMap = ISettingGetter<LitJson.JsonData, WeaponData>.GetAll();
                equip = equipMap[mResult.commonDropList[i].inventoryId.ToString()];
                limit = equip.limit_num;
            }
            else if (cardType == MonsterManager.CardType.Item)
            {
                Dictionary<string, ItemData> itemMap = ISettingGetter<LitJson.JsonData, ItemData>.GetAll();
                item = itemMap[mResult.commonDropList[i].inventoryId.ToString()];
            }
            UISprite charaBase = mGetItemList[i].transform.Find("chara").GetComponent<UISprite>();
            charaBase.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(mResult.commonDropList[i].inventoryId);
            charaBase.spriteName = UtilityGame.GetCardId(mResult.commonDropList[i].inventoryId);

            UISprite flebe=mGetItemList[i].transform.Find("fream").GetComponent<UISprite>();
            if (cardType == MonsterManager.CardType.Chara)
            {
                flebe.spriteName = UtilityGame.GetSmallFrameElement(chara.chara_rare, chara.chara_element);
            }
            else if (cardType == MonsterManager.CardType.Equip)
            {
                flebe.spriteName = UtilityGame.GetSmallFrameAtktype(equip.equip_rare, equip.atktype);
            }
            else if (cardType == MonsterManager.CardType.Item)
            {
                // Items of category 3 use the fixed awake-item frame; other items get a rarity and
                // element frame.
                if (item.category == 3)
                {
                    flebe.spriteName = UICardControll.awakeitemframe;
                }
                else
                {
                    flebe.spriteName = UtilityGame.GetSmallFrameElement(item.item_rare, item.element);
                }
            }
            
            //initialize rareup
            int rareUp = 0;
            // Four limit-break icons, rebith_01 to rebith_04. rareUp is 0 here, so each icon
            // depends only on its position and on limit, and an empty sprite name hides it.
            for (int count = 0; count < 4; count++)
            {
                string spriteName = string.Empty;
                UISprite rebithRare = mGetItemList[i].transform.Find(string.Format("rebith/rebith_0{0}", (count + 1))).GetComponent<UISprite>();
                if (rebithRare)
                {
                    UtilityGame.GetLimitBreakIconSprite(count, rareUp, limit, out spriteName);
                    if (spriteName == string.Empty)
                    {
                        rebithRare.gameObject.SetActive(false);
                    }
                    else
                    {
                        rebithRare.gameObject.SetActive(true);
                        rebithRare.spriteName = spriteName;
                    }
                }
            }
            
            UILabel lv = mGetItemList[i].transform.Find("Lv").GetComponent<UILabel>();
            // Items show no level text.
            if (cardType != MonsterManager.CardType.Item)
            {
                lv.text = "Lv.1";
            }
            else
            {
                lv.text = string.Empty;
            }
            GameObject NewIcon = mGetItemList[i].transform.Find("New").gameObject;
            // The same newFlag later decides whether UpdateTreasure shows the new-card screen.
            if (mResult.commonDropList[i].newFlag)
            {
                NewIcon.SetActive(true);
            }
            else
            {
                NewIcon.SetActive(false);
            }

            UISprite char0Icon = mGetItemList[i].transform.Find("item").GetComponent<UISprite>();
            if (char0Icon != null)
            {
                char0Icon.spriteName = UtilityGame.GetResultItemSprite(mResult.commonDropList[i].inventoryId);
            }
            // Each card stays hidden until its reveal.
            mGetItemList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Builds the popup once under this window's parent and keeps it hidden. Its close action
    /// clears mIsCallMaskBonusDialog, which the MASKLVUPBONUS step waits on.
    /// </summary>
    void InitMaskLvUpBonusDialog()
    {
        GameObject dialog = Instantiate(prefabMaskLvUpBonusPopup) as GameObject;
        UIControllBase.SetParent(dialog, this.transform.parent);
        maskLvUpBonusDialog = dialog.AddComponent<MaskLvUpBonusDialog>();
        maskLvUpBonusDialog.SetCloseAciont(() => {
            mIsCallMaskBonusDialog = false;
        });
        maskLvUpBonusDialog.SetView(false);
    }
    //--------------------------------------------
    private void UpdateCoin()
    {
        if (mGetCoinLabel == null)
        {
            return;
        }
        // The loop sound starts once, and only when there are coins to count.
        if (mIsCoinSE == false && 0<mGetCoin)
        {
            SystemBase<AudioManager2>.Instance.StopSELoop();
            SystemBase<AudioManager2>.Instance.StopAll();
            SystemBase<AudioManager2>.Instance.ReqSELoop("se_MixExp");
            mIsCoinSE = true;
        }
        // The label is drawn before the count advances, so the first frame shows 0. Example: 300
        // coins at progress 0.5 show 150.
        int tempNum=Utility.RoundToInt(Mathf.Lerp(0, mGetCoin, mCoinCount));
        mGetCoinLabel.text = string.Format("{0}", tempNum);

        mCoinCount += Time.deltaTime;
        // At the end of the count the exact total replaces the rounded value and the sound stops.
        if (mCoinCount > 1.0f)
        {
            mCoinCount = 1.0f;
            mGetCoinLabel.text = string.Format("{0}", mGetCoin);

            SystemBase<AudioManager2>.Instance.StopSELoop();
            SystemBase<AudioManager2>.Instance.StopAll();
        }
    }

    private void UpdateExp()
    {
        if (mNextLevelExpLabel == null)
        {
            return;
        }
        if (mExpGaugeSlider == null)
        {
            return;
        }
        // The loop sound starts once, and only when EXP was gained.
        if (mIsExpSE == false && 0<mGetExp)
        {
            SystemBase<AudioManager2>.Instance.StopSELoop();
            SystemBase<AudioManager2>.Instance.StopAll();
            SystemBase<AudioManager2>.Instance.ReqSELoop("se_MixExp");
            mIsExpSE = true;
        }
        // Example: next 100, have 40 and gain 90 give nextExp 60 and afterExp -30. That sets the
        // carry to 30 and afterExp to 0, so the label counts 60 to 0 and the gauge goes from 0.4
        // to 1.
        int nextExp = mNextLevelExp - mHaveNextLevelExp;
        int afterExp = nextExp - mGetExp;
        if (afterExp < 0 && mNextLevelExp != 0)
        {
            mCarryOverExp = Mathf.Abs(afterExp);
            afterExp = 0;
        }else if(mIsLevelUp && mExpCount >= 1.0f)
        {
            // The level-up dialog opens once; Update then waits for it to close before MASKEXP.
            if (!mIsCallLevelUpDialog)
            {
                LevelUpDialogController.setActive();
                mIsCallLevelUpDialog = true;
                SystemBase<AudioManager2>.Instance.StopSELoop();
                SystemBase<AudioManager2>.Instance.StopAll();
                mIsLevelUpEnd = true;
                mLevelUpUI.SetActive(false);
                mLevelUpUI.GetComponent<Animator>().enabled = false;
            }
        }
        else if (mExpCount >= 1.0f)
        {
            // The animation has finished without a level-up: stop the sound and report the end.
            SystemBase<AudioManager2>.Instance.StopSELoop();
            SystemBase<AudioManager2>.Instance.StopAll();
            mIsLevelUpEnd = true;
            mLevelUpUI.SetActive(false);
            mLevelUpUI.GetComponent<Animator>().enabled = false;
        }

        // With no next-level amount, show a dash and skip the animation for this frame.
        if (mNextLevelExp <= 0)
        {
            SystemBase<AudioManager2>.Instance.StopSELoop();
            SystemBase<AudioManager2>.Instance.StopAll();
            mNextLevelExpLabel.text = string.Format("-");
            mExpGaugeSlider.value = 0;
            return;
        }
        // ラベル
        int tempNum = Utility.RoundToInt(Mathf.Lerp(nextExp, afterExp, mExpCount));
        mNextLevelExpLabel.text = string.Format("{0}", tempNum);

        // ゲージ
        float startGauge = (float)mHaveNextLevelExp / (float)mNextLevelExp;
        // The end point is clamped at 1, because EXP beyond this level is carried into the next
        // one.
        float endGauge = ((float)mHaveNextLevelExp + (float)mGetExp)/(float)mNextLevelExp;
        if (endGauge >= 1.0f)
        {
            endGauge = 1.0f;
        }
        float tempGauge = Mathf.Lerp(startGauge, endGauge, mExpCount);
        mExpGaugeSlider.value = tempGauge;

        // The label reached 0, so a level has been filled. The carried EXP becomes the new gain,
        // the thresholds are recomputed for the next level, and the animation restarts from an
        // empty gauge.
        if (tempNum <= 0)
        {
            mGetExp = mCarryOverExp;
            mLevelBefore++;

            mTotalLevelExp = UtilityGame.CalcUserTotalExp(mLevelBefore);
            mNextLevelExp = UtilityGame.CalcUserNextExp(mLevelBefore);

            // 現在の経験値ではなく、取得経験値を渡す
            mHaveNextLevelExp = 0;


            // Switching the banner off and on restarts its animation for each level crossed.
            mLevelUpUI.SetActive(false);
            mLevelUpUI.SetActive(true);
            SystemBase<AudioManager2>.Instance.ReqSE("se_LevelUp");
            // Restarts the next level's animation; the increment below still adds this frame's
            // time.
            mExpCount = 0.0f;
        }

        mExpCount += Time.deltaTime;
        if (mExpCount > 1.0f)
        {
            mExpCount = 1.0f;
        }
    }

    private void UpdateTreasure()
    {
        // With no drops there is nothing to reveal; TREASURE waits for a click.
        if (mResult.commonDropList == null)
        {
            return;
        }
        // While auto synthesis is active the reveal pauses; UpdateAutosynthetic returns here when
        // it closes.
        if (AutoSyntheticController.getInstance().isActive())
        {
            mStep = eStep.AUTOSYNTHETIC;
            return;
        }

        // アニメ終了
        if (mAnimList.Count <= animListIndex)
        {
            // Every card has been revealed; the step now waits for a click.
            return;
        }
        int i = animListIndex;
        AnimatorStateInfo animState = mAnimList[i].GetCurrentAnimatorStateInfo(0);
        // First phase of card i: play the sound, show the card, trigger "in", and queue the action
        // that sets mbAnimPlay.
        if (mIsFlashAnim == false && mIsFlashAnimEndList[i]==false)
        {
            Debug.Log("Request Flash : {0} ------------------------------------------------------------------------------", i);
            SystemBase<AudioManager2>.Instance.ReqSE("se_ItemGet");
            mIsFlashAnim = true;
            mGetItemList[i].SetActive(true);
            mGetItemList[i].GetComponent<Animator>().SetTrigger("in");
            System.Action acction = new System.Action(() =>
            {
                mbAnimPlay = true;
            });
            QueboxCollection.Que.Add(new QueEntity_Default( acction),0.6f);
            // Cleared after queuing, so the second phase waits for the queued action.
            mbAnimPlay = false;
        }
        else if (mbAnimPlay && mIsFlashAnimEndList[i]==false)
        {
            // Second phase: a new card goes through the new-card handling, and any other card is
            // passed to auto synthesis.
            if (mResult.commonDropList[i].newFlag)
            {
                // This guard keeps the new-card handling from running again for the same card
                // while its screen is open.
                if (mIsGetNewCardList[i] == false)
                {
                    mGetNewCardIndex = i;
                    mIsGetNewCardList[i] = true;
                    System.Action callBackPushOK = new System.Action(() =>
                    {
                        Debug.Log("CallBackPushOK ------------------------------------------------------------------------------");
                        mIsFlashAnim = false;
                        mIsFlashAnimEndList[mGetNewCardIndex] = true;
                        SetActiveUI(true);
                        // On OK, the callback clears the effect_02 tint on every revealed card up
                        // to the current one, then moves to the next card.
                        for (int j = 0; j <= animListIndex; ++j)
                        {
                            mGetItemList[j].transform.FindChild("effect_02").GetComponent<UISprite>().color =
                                new Color32(255, 255, 255, 0);
                        }
                        animListIndex++;
                    });
                    // The revealed cards' animators are frozen and the main UI hidden while the
                    // new-card handling runs.
                    for (int j = 0; j <= animListIndex; ++j)
                    {
                        mGetItemList[j].GetComponent<Animator>().enabled = false;
                    }
                    SetActiveUI(false);
                    MonsterManager.CardType cardType = MonsterManager.GetCardType(mResult.commonDropList[i].inventoryId);
                    if (cardType == MonsterManager.CardType.Chara)
                    {
                        Dictionary<string, MstMonster> monsterMap = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
                        MstMonster tmp = monsterMap[mResult.commonDropList[i].inventoryId.ToString()];
                        // Hands the master data and callBackPushOK to LLState_GetCard through
                        // BackGroundFrame.additive_state; the card finishes only when that
                        // callback runs.
                        BackGroundFrame.additive_state = new LLState_GetCard(tmp, true, callBackPushOK);
                    }
                    else if (cardType == MonsterManager.CardType.Equip)
                    {
                        // Equipment and items have no card screen, so they are marked finished at
                        // once and the index moves on to the next card.
                        mIsFlashAnim = false;
                        mIsFlashAnimEndList[mGetNewCardIndex] = true;
                        SetActiveUI(true);
                        animListIndex++;
                    }
                    else if (cardType == MonsterManager.CardType.Item)
                    {
                        mIsFlashAnim = false;
                        mIsFlashAnimEndList[mGetNewCardIndex] = true;
                        SetActiveUI(true);
                        animListIndex++;
                    }
                }
            }
            else
            {
                // Gives the id to AutoSyntheticController and finishes the card at once; the next
                // frame's isActive check decides whether to enter AUTOSYNTHETIC.
                AutoSyntheticController.getInstance().SetInventoryId(mResult.commonDropList[i].inventoryId);
                mIsFlashAnim = false;
                mIsFlashAnimEndList[i] =true;
                animListIndex++;
            }
        }
    }

    private void UpdateMaskExp()
    {
        // Animates only when there is mask info and some shown slot gained EXP; otherwise it goes
        // straight on, with no bonus popup flag set.
        if (mResult.maskInfoList != null && mMaskGetExp)
        {
            if (mIsMaskExpSE == false)
            {
                SystemBase<AudioManager2>.Instance.ReqSELoop("se_MixExp");
                mIsMaskExpSE = true;
            }
            bool isLoopFlag = false;
            for (int i = 0; i < 3; ++i)
            {
                if (mMaskState[i] != null)
                {
                    // UpdateParam returns true while its slot is still animating; the force-end
                    // flag makes slots finish at once.
                    bool isLoop = mMaskState[i].UpdateParam(mMaskExpForceEnd);
                    if (isLoop)
                    {
                        isLoopFlag = true;
                    }
                }
            }
            // Once every slot has finished, the sound stops and SetParam decides whether the bonus
            // popup is shown; MASKLVUPBONUS waits while it is.
            if (isLoopFlag == false)
            {
                SystemBase<AudioManager2>.Instance.StopSELoop();
                SystemBase<AudioManager2>.Instance.StopAll();
                mIsCallMaskBonusDialog = maskLvUpBonusDialog.SetParam(mResult.maskInfoList);
                maskLvUpBonusDialog.SetView(mIsCallMaskBonusDialog);
                Debug.Log("mIsCallMaskBonusDialog {0}", mIsCallMaskBonusDialog);
                mStep = eStep.MASKLVUPBONUS;
            }
        }
        else
        {
            mStep = eStep.MASKLVUPBONUS;
        }
    }

    private void UpdateAutosynthetic(){
    // Once auto synthesis closes, the step returns to TREASURE, and every finished card (all
    // indexes below animListIndex) has its animator frozen and its effect_02 tint cleared.
    if (!AutoSyntheticController.getInstance().isActive())
        {
            mStep = eStep.TREASURE;
            for (int j = 0; j < animListIndex; ++j)
            {
                mGetItemList[j].GetComponent<Animator>().enabled = false;
                mGetItemList[j].transform.FindChild("effect_02").GetComponent<UISprite>().color =
                    new Color32(255, 255, 255, 0);
            }
        }
    }

    /// <summary>
    /// Shows or hides the stage, coin, EXP and card sections together; UpdateTreasure hides them
    /// while a new card is being handled.
    /// </summary>
    private void SetActiveUI(bool isActive)
    {
        GameObject stage = mMainWindow.Find("stage").gameObject;
        if (stage != null)
        {
            stage.SetActive(isActive);
        }
        GameObject coin = mMainWindow.Find("coin").gameObject;
        if (coin != null)
        {
            coin.SetActive(isActive);
        }
        GameObject exp = mMainWindow.Find("exp").gameObject;
        if (exp != null)
        {
            exp.SetActive(isActive);
        }
        GameObject getCard = mMainWindow.Find("get_card").gameObject;
        if (getCard != null)
        {
            getCard.SetActive(isActive);
        }
    }
}
