/*
 * Confirms the tutorial character choice. SetActive only stores the chosen inventory id.
 * PushYesButton sends an init-game request and queues a handler that hides this dialog and the
 * selection dialog, saves the id and picks the next state. The skip flag or result code 119997
 * ends the tutorial and goes to login check; otherwise a quest state with map 1, part 99 and quest
 * 1 runs inside a sequence state.
 */
using System;
using UnityEngine;

public class DecideCharacterDialogController : MonoBehaviour
{
    private static DecideCharacterDialogController mInstance;            //■ 自身のインスタンス
    /// <summary>
    /// Read when the init-game request completes; SetActive only stores this value and changes no
    /// visibility.
    /// </summary>
    public int mInventoryID;			//タップしたキャラのID

    public static DecideCharacterDialogController getInstance()
    {
        return mInstance;
    }

    public virtual void OnDestroy()
    {

    }

    // Use this for initialization
    void Awake()
    {
        mInstance = this;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitSetting()
    {
        //キャラクターを決める
        mInstance.gameObject.SetActive(false);

    }
    public void SetActive(int InventoryID)
    {
        mInstance.mInventoryID = InventoryID;
    }

    public void PushYesButton()
    {
        string queboxID = base.gameObject.ToString() + base.gameObject.GetHashCode();
        Func<bool> condition = () =>
        {
            return ILoadJsonUserNlib<JsonData_InitGameDummy, InitGameResult>.GetInstance() != null && ILoadJsonUserNlib<JsonData_InitGameDummy, InitGameResult>.GetInstance().isLoaded();
        };

        Action action = () => {

            mInstance.gameObject.SetActive(false);
            CharacterSelectDialogController.getInstance().gameObject.SetActive(false);

            Account.SetDecideCharID(mInstance.mInventoryID);

            // The tutorial advances only while it is still at step 0.
            if (Account.getTutorial.Step == 0)
            {
                Account.AddTutorialStep();
            }

            LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile);

            if (TutorialSkipController.IsSkip || ILoadJsonUserNlib<JsonData_InitGameDummy, InitGameResult>.GetInstance().response_container.result_code == 119997)
            {
                Account.ForceEndTutorial();
                BackGroundFrame.next_state = new LLState_LoginCheck();
                return;
            }
            // ガチャに飛ぶ用
            QuestCheckTelegram checkTelegram = new QuestCheckTelegram() { mapid = 1, partid = 99, questid = 1 };
            System.Action nilAction = () =>
            {
            };

            // The sequence state gets an empty action and the quest state as its last entry.
            BackGroundFrame.next_state = new LLState_VSequence(typeof(LLState_LoginCheck), nilAction, new LLState_Quest(checkTelegram, false));
        };

        // InitGameを送る
        Tutorial.getInstance().gameObject.AddComponent<LoadJsons_InitGame>();

        QueboxCollection.createQueboxAndAddQue(queboxID, condition, action);
    }

    public void PushNoButton()
    {
        mInstance.gameObject.SetActive(false);

    }
}
