/*
 * Handles a tap on one serial-campaign entry. It looks up the campaign record keyed by this
 * GameObject's name. A missing or expired campaign gets a one-button dialog that also destroys the
 * entry. Otherwise the campaign's index, close date and name are copied into the shared
 * Lobby_OtherSerial entity, which the input state reads, before switching to that state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

internal class APEvent_Lobby_OtherSerial : APEvent_Lobby_ChildBase
{

    //-------------------------------------------------------------------------------------------
	//　戻るボタンが押されたときに遷移する先を templete method に従い返却。
    //-------------------------------------------------------------------------------------------
    protected override Type backState(){
          SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
          return(typeof(LLState_Lobby_Other));
    }

    void Start(){
        LobbyFooterPartsController.SetBackBtnMethod(gameObject,"Event_Select_Back");
    }

    void Update(){
        // Polled every frame: the back-button hook is registered again once each time this state's
        // isInit flag is cleared, and setting the flag stops it repeating.
        var state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherSerial>();
        if(!state.isInit){
            LobbyFooterPartsController.SetBackBtnMethod(gameObject,"Event_Select_Back");
            state.isInit=true;
        }
    }

    void Event_Select_SerialInput(){
        LobbyOtherSerial serial = ILoadJsonUserDefault<LobbyOtherSerial>.GetInstance().Get(this.name);

        if(serial == null)
        {
            // The message is a comma-separated list: field 0 is the title, field 2 the button
            // label and field 3 the body for the missing-record case.
            string[] word_error = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherSerial.Event_Select_SerialInput").Split(',');
            var dic = new Dictionary<DialogController.selector, DialogController.Customize>()
            {
                {DialogController.selector.submit, new DialogController.Customize()
                    {
                        text = word_error[2],
                        action = delegate()
                        {
                            DialogController.setActive(false);
                            Destroy(this.gameObject);
                        }
                    }
                }
            };
            DialogController.setActive(word_error[0], word_error[3], dic);
            return;
        }

        // The current time is converted with GetJstTime and formatted as a 12-digit yyyyMMddHHmm
        // string, and closedate is compared with it as a string. A closedate that sorts before it
        // counts as expired; an equal string still passes.
        string deadline = MyDateTime.GetJstTime(ParameterUserProfile.OwnerProfile.NowDateTime).ToString("yyyyMMddHHmm");
        if(serial.closedate.CompareTo(deadline) < 0){
            string[] word_deadline = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherSerial.Event_Select_SerialInput").Split(',');
            var dic = new Dictionary<DialogController.selector, DialogController.Customize>()
            {
                {DialogController.selector.submit, new DialogController.Customize()
                    {
                        text = word_deadline[2],
                        action = delegate()
                        {
                            DialogController.setActive(false);
                            Destroy(this.gameObject);
                        }
                    }
                }
            };
            // Reuses the missing-record message but takes field 1 as the body.
            DialogController.setActive(word_deadline[0], word_deadline[1], dic);
            return;
        }

        // The input screen reads these three values in Start and Event_Select_Input, so they must
        // be set before the state change.
        LocationEntityBase<Lobby_OtherSerial>.getInstance().index = serial.index;
        LocationEntityBase<Lobby_OtherSerial>.getInstance().limit_date_string = serial.closedate;
        LocationEntityBase<Lobby_OtherSerial>.getInstance().title = serial.name;
        changeState(typeof(LLState_Lobby_OtherSerialInput));
        return;
    }
}
