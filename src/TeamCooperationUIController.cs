/*
 * Drives the co-op battle HUD: the operation timer, the turn wait panels, the player display and
 * the continue countdown. InitSetting, called from Awake, finds these panels by fixed child paths
 * and hides the timer and wait panels. Each frame, once a quest exists, WSCoopBattle exists and
 * the quest is matched, Update writes the timers and shows wait panel A or B by whose turn it is,
 * gated by the flag SetActive stores. SingleModePopUp shows a single-button dialog and hides the
 * co-op panels.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamCooperationUIController : SystemBase<TeamCooperationUIController> {
    /// <summary>
    /// The parts InitSetting looks up: the operation timer, the wait panels (A on your own turn, B
    /// on the other player's), the players' display and the continue wait with its countdown.
    /// </summary>
    GameObject mTimeParts  = null;
    GameObject mWaitParts  = null;
    GameObject mWaitPartsA = null;
    GameObject mWaitPartsB = null;
    GameObject mWaitContineParts = null;

    GameObject mPlayerDispParts = null;

    GameObject mWaitContineCountParts = null;

    /// <summary>
    /// Set by SetActive even when its guards return early, and read by Update to decide whether
    /// wait panels show.
    /// </summary>
    bool is_active = false;

    void Awake() {
        InitSetting();
    }

    void Update() {

        // These guards run in order, so the quest is checked before its matching flag is read.
        if (LocationEntityBase<Quest>.getInstance() == null) {
            return;
        }

        if (WSCoopBattle.Instance == null) {
            return;
        }

        if(!LocationEntityBase<Quest>.getInstance().matchingflg) {
            return;
        }


        if(WSCoopBattle.Instance.mIsInputFlg) {
            // The label is looked up each frame, and the timer is truncated: 12.8 shows as "12".
            UILabel label = mTimeParts.transform.Find("frame/time").GetComponent<UILabel>();
            label.text = string.Format("{0}", (int)WSCoopBattle.Instance.mOperationTimer);

            // Panel A shows on this player's turn and panel B on the partner's; when inactive,
            // only the parent and that turn's panel are hidden.
            if(WSCoopBattle.Instance.mIsMyTurn) {
                if(is_active) {
                    mWaitParts.SetActive(true);
                    mWaitPartsA.SetActive(true);
                    mWaitPartsB.SetActive(false);
                }
                else {
                    mWaitParts.SetActive(false);
                    mWaitPartsA.SetActive(false);
                }
            }
            else {
                if(is_active) {
                    mWaitParts.SetActive(true);
                    mWaitPartsA.SetActive(false);
                    mWaitPartsB.SetActive(true);
                }
                else {
                    mWaitParts.SetActive(false);
                    mWaitPartsB.SetActive(false);
                }
            }
        }
        else {
            // Without input, the timer and wait panels are hidden; only SetActive(true) shows the
            // timer again.
            mTimeParts.SetActive(false);
            mWaitParts.SetActive(false);
        }

        if(WSCoopBattle.Instance.mIsContinue) {
            UILabel label = mWaitContineCountParts.transform.Find("frame/time").GetComponent<UILabel>();
            // The continue countdown is truncated the same way.
            label.text = string.Format("{0}", (int)WSCoopBattle.Instance.mContinueOperationTimer);
        }

    }

    public void SetActive(bool isActive) {
        // Stored before the guards so Update sees the latest choice even outside a matched quest.
        is_active = isActive;
        if (LocationEntityBase<Quest>.getInstance() == null) {
            return;
        }
        
        if(!LocationEntityBase<Quest>.getInstance().matchingflg) {
            return;
        }

        mTimeParts.SetActive(isActive);
        mWaitParts.SetActive(isActive);

        mPlayerDispParts.SetActive(isActive);
    }

    public void SetActiveContinueWait(bool isActive) {
        // The quest guards apply only when showing; hiding always goes through.
        if(isActive) {
            if (LocationEntityBase<Quest>.getInstance() == null) {
                return;
            }
        
            if(!LocationEntityBase<Quest>.getInstance().matchingflg) {
                return;
            }
        }

        mWaitContineParts.SetActive(isActive);
        
        mWaitContineCountParts.SetActive(isActive);

        if(isActive) {
            Transform trans = mWaitContineCountParts.transform.Find("frame/Label");
        }

    }

    public void SetActiveContinueTimer(bool isActive) {
        if(isActive) {
            if (LocationEntityBase<Quest>.getInstance() == null) {
                return;
            }
        
            if(!LocationEntityBase<Quest>.getInstance().matchingflg) {
                return;
            }
        }

        mWaitContineCountParts.SetActive(isActive);
    }

    /// <summary>
    /// Must run before Update or any SetActive call; a missing child makes the .gameObject access
    /// throw.
    /// </summary>
    public void InitSetting() {
        mTimeParts = gameObject.transform.Find("time_parts").gameObject;
        mWaitParts = gameObject.transform.Find("wait_parts").gameObject;
        mWaitPartsA = mWaitParts.transform.Find("wait_A").gameObject;
        mWaitPartsB = mWaitParts.transform.Find("wait_B").gameObject;
        mPlayerDispParts = gameObject.transform.Find("player_parts").gameObject;
        mWaitContineParts = gameObject.transform.Find("continue_wait_parts").gameObject;
        mWaitContineCountParts = gameObject.transform.Find("continue_count_parts").gameObject;
        mTimeParts.SetActive(false);
        mWaitParts.SetActive(false);
    }
    
    public void SingleModePopUp(int no) {
        // The one "はい" button just closes the dialog.
        var buttons = new Dictionary<DialogController.selector, DialogController.Customize>() {
            {DialogController.selector.submit, new DialogController.Customize(){text = "はい",action = ()=> {DialogController.setActive(false); }}},
        };

        string title = Messages.get(LocationEntityBase<QuestMainMenu>.getInstance().transform, "APEvent_QuestMainMenu.Event_SingleMode_Title");
        string retireText = Messages.get(LocationEntityBase<QuestMainMenu>.getInstance().transform, "APEvent_QuestMainMenu.Event_Retire_SingleMode");
        string connectionLossText = Messages.get(LocationEntityBase<QuestMainMenu>.getInstance().transform, "APEvent_QuestMainMenu.Event_ConnectionLoss_SingleMode");
        // 0 shows the retire message; any other number shows the connection-loss message.
        if(no == 0) {
            DialogController.setActive(new string[] {title, retireText}, buttons);
        }
        else {
            DialogController.setActive(new string[] {title, connectionLossText}, buttons);
        }
        // Hides the timer, wait and player panels, leaving is_active unchanged.
        mTimeParts.SetActive(false);
        mWaitParts.SetActive(false);
        mPlayerDispParts.SetActive(false);
    }

}
