/*
 * Drives one quest row in the coop sub menu. SetTarget_QuestListSub records each reporting widget
 * in the Lobby_CoopSubMenu location's shared map and fills labels and the new and clear badges
 * from the QuestListSub in currentdata. Selecting the row works out the stamina cost, halved under
 * the ap boost, then shows a notice, offers recovery, or asks to start hosting. The recovery offer
 * leads either to a recovery request, whose result RecoveryEnergyDelegate applies to the owner
 * profile, or, without paid points, to a purchase prompt. A static IsSelected flag, cleared in
 * OnEnable, blocks repeated start and back requests.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;

/// <summary>
/// サブメニュー呼び出しスクリプト
/// </summary>
public class APEvent_Lobby_CoopSubMenu : IAPEvent_Lobby_Coop
{
    /// <summary>
    /// The first token of a telegram's Parameter is parsed into one of these to choose both the map
    /// key and the field shown.
    /// </summary>
    public enum objectType
    {
        quest_menu_sub_label,
        MenuSub,
        MenuSub_Window,
        MenuSub_Item,
        achievement_bronze,
        achievement_gold,
        achievement_silver,
        btn_remunerate,
        level,
        LP,
        quest_name,
        remain,
        state_new,
        state_clear,
    }
    /// <summary>
    /// Shared by every row, and set only on the start and back paths; the dialog paths leave it
    /// clear, so the row can be tapped again after a dialog closes.
    /// </summary>
    static bool IsSelected = false;
    /// <summary>
    /// Null when no Lobby_CoopSubMenu location instance exists; otherwise every row writes into
    /// that instance's dictionary.
    /// </summary>
    static Dictionary<objectType, GameObject> listObject { get { return LocationEntityBase<Lobby_CoopSubMenu>.getInstance()!=null ? LocationEntityBase<Lobby_CoopSubMenu>.getInstance().listObject : null; } }
    void SetTarget_QuestListSub(VALVORIASendMessageTelegram args)
    {
        QuestListSub _data = this.currentdata as QuestListSub;
        GameObject target = args.gameObject;
        // Parameter is either a name or a name and a bool, e.g. "state_new,false" registers the
        // badge and hides it.
        string[] sublabel = args.Parameter.Split(',');
        listObject[MyRefretion.parseEnum<objectType>(sublabel[0])] = args.gameObject;
        if (sublabel.Length > 1)
        {
            args.gameObject.SetActive(bool.Parse(sublabel[1]));
        }
        // Turns a null field into an empty string before ToString is called.
        Func<object, string> cast = (_inparam) => { if (_inparam == null) { _inparam = string.Empty; } return _inparam.ToString(); };
        switch (MyRefretion.parseEnum<objectType>(sublabel[0]))
        {

            // MenuSub_Item and state_new are only registered; their visibility comes from the
            // optional bool, and for state_new also from the state_clear case.
            case objectType.MenuSub_Item:
                break;
            case objectType.LP:
                target.GetComponentInChildren<UILabel>().text = cast(_data.stamina).ToString();
                break;
            case objectType.level:
                target.GetComponentInChildren<UILabel>().text =  cast(_data.level).ToString();
                break;
            case objectType.quest_name:
                {
                    target.GetComponentInChildren<UILabel>().text = cast(_data.name).ToString();
                }
                break;
            case objectType.remain:
                target.GetComponentInChildren<UILabel>().text = cast(_data.remain).ToString();
                break;
            case objectType.state_new:
                break;
            case objectType.state_clear:
                // Looks up state_new, so this relies on state_new's telegram arriving first, since
                // getListObject returns null otherwise. A cleared quest shows the clear badge, and
                // an enabled quest never played shows the new badge. An enabled quest that was
                // played but not cleared keeps whatever the parameters set, and a disabled quest
                // changes neither badge.
                if (_data.isEnabled == true)
                {
                    if (_data.clear != 0)
                    {
                        getListObject(objectType.state_new).SetActive(false);
                        getListObject(objectType.state_clear).SetActive(true);
                    }
                    else if (_data.playCount == 0)
                    {
                        getListObject(objectType.state_new).SetActive(true);
                        getListObject(objectType.state_clear).SetActive(false);
                    }
                }
                break;
            case objectType.quest_menu_sub_label:
                // This label is always blanked rather than filled from the data.
                target.GetComponentInChildren<UILabel>().text = string.Empty;
                break;
        }
    }

    public static GameObject getListObject(objectType type)
    {
        // Returns null both when no location instance exists and when the widget has not
        // registered yet.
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
        // Enum.Parse is case-sensitive and throws if typename matches no member.
        objectType type = (objectType)System.Enum.Parse(typeof(objectType), typename);
        return getListObject(type);
    }

    void OnEnable()
    {
        // Clears the shared lock whenever a row becomes active, so a reopened sub menu accepts
        // start and back again.
        IsSelected = false;
    }

    #region sendMessage input

    void Event_Select_EntryOf_MenuSub_Item()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");   
        QuestListSub _data = this.currentdata as QuestListSub;
        // Cost example: stamina 15 under the ap boost becomes CeilToInt(7.5) = 8, while stamina 10
        // becomes 5; without the boost the full value is charged.
        int PayLP = _data.stamina;
        if (APEvent_Lobby_Coop.current_quest.getBootType == QuestList.boostTypeEnum.ap)
        {
            Debug.Log("************ boostTypeEnum.ap {0}", PayLP);
            PayLP = Mathf.CeilToInt(PayLP / 2f);
            Debug.Log("************                  {0}", PayLP);
        }


        // A cost above maximum stamina can never be paid, so it gets a plain notice; checking it
        // first keeps such quests away from the recovery offer.
        if (PayLP > ParameterUserProfile.OwnerProfile.maxStamina)
        {
            CreateSubmitDialog("APEvent_Lobby_CoopSubMenu.Max_Stamina_Not_Enough");
        }
        else if (PayLP > ParameterUserProfile.OwnerProfile.stamina)
        {
            // The message holds four comma-separated parts: two dialog texts, then the yes and no
            // button labels, so a comma inside a text would shift the labels.
            string[] Message = Messages.get(this.transform, "APEvent_Lobby_CoopSubMenu.Event_Select_RecoveryEnergy").Split(',');
            DialogController.setActive(new string[] { Message[0], Message[1]}, 
                new Dictionary<DialogController.selector, DialogController.Customize>()
                {
                        {DialogController.selector.yes, new DialogController.Customize{text = Message[2], action=()=>{
                            // Handed to the dialog close call: a player with no paid points (zero
                            // or less) gets the purchase prompt one step later, while any other
                            // player gets a recovery request whose result goes to
                            // RecoveryEnergyDelegate.
                            Action WaitAction = () => {
                                if (ParameterUserProfile.OwnerProfile.totalPaidPoint <= 0)
                                {
                                    StartCoroutine(
                                        CreateBuyItemDialog()
                                        );
                                }
                                else
                                {
                                    (gameObject.AddComponent<LoadJsons_RecoveryEnergy>()).onFinish = RecoveryEnergyDelegate;
                                }
                            };
                            DialogController.setActive(false, WaitAction);
                        }}},
                        {DialogController.selector.no, new DialogController.Customize{text = Message[3], action=()=>{
                            DialogController.setActive(false, false);
                        }}},
                }
            );
            Debug.Log("SetActive APEvent_Lobby_CoopSubMenu.Event_Select_RecoveryEnergy ================================================================");
        }
        else
        {
            // The lock is checked only on this path and after the sound, so repeat taps still play
            // the accept sound but send only one start request.
            if (IsSelected)
            {
                return;
            }
            IsSelected = true;
            this.SendMessage(APEvent_Lobby_Coop.methodname_Load_CheckStart_Host, this);
        }
    }
    void Start()
    {
        if (currentdata != null)
        {
            Func<bool> /*enabled*/ check = () =>
            {
                IAPEvent_Lobby_Coop parent;
                return (currentdata != null) ? (currentdata as QuestListSub).isEnabled : ((parent = transform.parent.GetComponent(GetType()) as IAPEvent_Lobby_Coop) != null) ? (parent.currentdata as QuestListSub).isEnabled : false;
            };
            new LPDNGUI().Ready(transform.parent, new UriElement() { APEvent = GetType().ToString(), UIButton_isEnabled = check().ToString() })
                .Execute(this.gameObject);
        }
    }
    /// <summary>
    /// Shares IsSelected with the start request, so a row that has asked to host ignores back, and
    /// back blocks every row.
    /// </summary>
    void Event_Select_Prev()
    {
        if (IsSelected)
        {
            return;
        }
        IsSelected = true;
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");   
        APEvent_Lobby_Coop.StaticEvent_Select_Prev();
    }
    #endregion

    void RecoveryEnergyDelegate(RecoveryEnergy result)
    {
        // A null result leaves the profile and the UI untouched, and no dialog appears.
        if (result != null)
        {
            // Reads the owner profile, sets stamina from the recovery result and assigns the
            // profile back through the OwnerProfile setter.
            UserProfile _Profile = ParameterUserProfile.OwnerProfile;
            _Profile.stamina = result.stamina;
            ParameterUserProfile.OwnerProfile = _Profile;

            LocalPush.maxLifeTime = 0;
            CreateSubmitDialog("APEvent_Lobby_CoopSubMenu.RecoveryEnergy_Complete");

            // After the local stamina update, starts a polling load with the owner profile loader.
            LoadStreamPolling.Create((ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile));
        }
    }
        void CreateSubmitDialog(string MessageName)
        {
            // The message holds three comma-separated parts: two dialog texts and the submit
            // button label; the submit button only closes the dialog.
            string[] Message = Messages.get(this.transform, MessageName).Split(',');
            DialogController.setActive(new string[] { Message[0], Message[1]},
                new Dictionary<DialogController.selector, DialogController.Customize>()
            {
                {DialogController.selector.submit, new DialogController.Customize{text = Message[2], action=()=>{
                    DialogController.setActive(false, false);
                }}},
            }
            );
            Debug.Log("SetActive CreateSubmitDialog : {0}================================================================", MessageName);
        }
                System.Collections.IEnumerator CreateBuyItemDialog()
                {
                    // WaitForSeconds counts scaled time, so this delay stretches when timeScale is
                    // lowered and never ends at zero.
                    yield return new WaitForSeconds(0.1f);
                    // Four comma-separated parts again: two texts, then the yes and no labels.
                    string[] Message = Messages.get(this.transform, "APEvent_Lobby_CoopSubMenu.Buy_Item").Split(',');
                    DialogController.setActive(new string[] { Message[0], Message[1]},
                        new Dictionary<DialogController.selector, DialogController.Customize>()
                    {
                        {DialogController.selector.yes, new DialogController.Customize{text = Message[2], action=()=>{
                            // Handed to the purchase state. It plays the cancel sound, steps the
                            // purchase state through its two events, removes it from the
                            // background frame and shows the stone text again, undoing the hide
                            // below.
                            Action WaitAction = () => {
                                SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");   
                                LLState_Purchase purchaseState = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Purchase)) as LLState_Purchase;
                                purchaseState.changeState(typeof(APEvent_Purchase));
                                purchaseState.changeState(typeof(APEvent_BackButton_Purchase));
                                LocationEntityBase<BackGroundFrame>.RemoveLocation(purchaseState);
                                APEvent_Lobby.StoneTextB_SetActive(true);
                            };
                            // Stores a new purchase state carrying WaitAction as the frame's
                            // additive state, then hides the stone text that only WaitAction
                            // restores, and closes this dialog.
                            BackGroundFrame.additive_state = new LLState_Purchase(WaitAction);
                            APEvent_Lobby.StoneTextB_SetActive(false);
                            DialogController.setActive(false, false);
                        }}},
                        {DialogController.selector.no, new DialogController.Customize{text = Message[3], action=()=>{
                            DialogController.setActive(false, false);
                        }}},
                    }
                    );
                    Debug.Log("SetActive CreateBuyItemDialog : APEvent_Lobby_CoopSubMenu.Buy_Item================================================================");
                }


}
