/*
 * Drives the serial-code entry screen, with one component on each UI element that branches on its
 * GameObject name. The field_serial instance publishes its label through the static input_code,
 * and the limit and title labels are filled from the Lobby_OtherSerial entity set by the list
 * screen. The submit handler checks that entity and the typed code, then sends the code through a
 * throwaway LoadJsons_SerialCode loader queued on QueboxCollection. When loading finishes, the
 * returned status selects one field of a comma-separated message for the result dialog; success
 * returns to the serial list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

internal class APEvent_Lobby_OtherSerialInput : APEvent_Lobby_ChildBase
{
    /// <summary>
    /// Static so that the instance handling the submit button can read the label owned by the
    /// field_serial instance; OnDestroy sets it back to null.
    /// </summary>
    private static UILabel input_code;
    private LLState_Lobby_OtherSerialInput lobbyclass;

    void Start(){
        if(name == "field_serial"){
            input_code = gameObject.GetComponentInChildren<UILabel>();
        }

        if(name == "serial_limit"){
        UILabel limit_date = gameObject.GetComponentInChildren<UILabel>();
            // A null or empty limit_date_string shows a fixed message instead of a formatted date.
            if(!string.IsNullOrEmpty(LocationEntityBase<Lobby_OtherSerial>.getInstance().limit_date_string)){
                limit_date.text = VALVORIAOtherSerial.ChangeFormat(LocationEntityBase<Lobby_OtherSerial>.getInstance().limit_date_string);
            }else{
                limit_date.text = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherSerialInput.Start");
            }
        }

        if(name == "title_Label"){
            UILabel title = gameObject.GetComponent<UILabel>();
            title.text = LocationEntityBase<Lobby_OtherSerial>.getInstance().title;
        }

        LobbyFooterPartsController.SetBackBtnMethod(gameObject,"Event_Select_Back");
        lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherSerialInput>();
    }

    void Update(){
        // Clearing the flag before going back means one raised flag triggers one back navigation,
        // not one per frame.
        if(lobbyclass.onBackKey){
            lobbyclass.onBackKey = false;
            Event_Select_Back();
        }
    }

	//-------------------------------------------------------------------------------------------
	//　ネットで取得する情報がある場合は、破棄前に必ずコレを呼び出すこと！
    //-------------------------------------------------------------------------------------------
    public override void OnDestroy () {
        input_code = null;
		base.OnDestroy();
    }

	//-------------------------------------------------------------------------------------------
	//　戻るボタンが押されたときに遷移する先を templete method に従い返却。
    //-------------------------------------------------------------------------------------------
    protected override Type backState(){
          SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
          return(typeof(LLState_Lobby_OtherSerial));
    }

    void Event_Select_Input(){
        int index = 0;
        // Goes back without sending anything when the campaign index is missing or not an integer,
        // or when no close date was set, since the request needs a numeric campaign id.
        if(string.IsNullOrEmpty(LocationEntityBase<Lobby_OtherSerial>.getInstance().index) || string.IsNullOrEmpty(LocationEntityBase<Lobby_OtherSerial>.getInstance().limit_date_string)|| !int.TryParse(LocationEntityBase<Lobby_OtherSerial>.getInstance().index,out index)){
            Event_Select_Back();
            return;
        }
        if(!string.IsNullOrEmpty(input_code.text)){
            InputSerialCode();
        }else{
            // Empty input uses field 0 as title, field 1 as body and field 2 as button label; the
            // dialog only closes and stays on this screen.
            string[] word = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherSerialInput.Event_Select_Input").Split(',');
            var dic = new Dictionary<DialogController.selector, DialogController.Customize>()
            {
                {DialogController.selector.submit, new DialogController.Customize()
                    {
                        text = word[2],
                        action = delegate()
                        {
                            DialogController.setActive(false);
                        }
                    }
                }
            };
            DialogController.setActive(word[0], word[1], dic);
        }
    }

    private void InputSerialCode(){
        // The loader lives on its own GameObject, which the completion callback destroys after
        // passing data_status to DispResult.
        var work = new GameObject();
        var script = work.AddComponent<LoadJsons_SerialCode>();
        int.TryParse( LocationEntityBase<Lobby_OtherSerial>.getInstance().index , out script.cp_id);
        script.code = input_code.text;
        Action callback = delegate()
        {
            DispResult(script.data_status);
            Destroy(work);
        };
        // The quebox polls isLoaded and runs the callback once it returns true.
        QueboxCollection.createQueboxAndAddQue("Event_Select_Input",()=>script.isLoaded() ,()=>callback());
    }

    private void DispResult(int result){
        int index;
        // Maps the status to a message field: 0 uses field 1, the five listed codes use fields 3
        // to 7, and any other value uses field 8. The message therefore needs at least nine
        // comma-separated fields. For example, status 250003 gives index 4 and shows word[4].
        switch (result) {
            case 0:
                index = 1;
                break;
            case 250005:
                index = 3;
                break;
            case 250003:
                index = 4;
                break;
            case 250001:
                index = 5;
                break;
            case 250002:
                index = 6;
                break;
            case 250004:
                index = 7;
                break;
            default:
                index = 8;
                break;
        }

        string[] word = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform,"APEvent_Lobby_OtherSerialInput.DispResult").Split(',');
        var dic = new Dictionary<DialogController.selector, DialogController.Customize>()
        {
            {DialogController.selector.submit, new DialogController.Customize()
                {
                    text = word[2],
                    action = delegate()
                    {
                        DialogController.setActive(false);
                        // Only a status of 0 leaves the screen when the dialog is closed; any
                        // other status leaves the typed code on screen for another try.
                        if(result == 0){
                            Event_Select_Back();
                        }
                    }
                }
            }
        };
        DialogController.setActive(word[0], word[index], dic);
    }

}
