/*
 * Coop lobby tab that switches among four sub-states by type. The requested state is registered
 * with the background frame if needed, activated and recorded in currentLobbyState. Switching to
 * any other state tears down the check-start state if it has a location, asking the matching view
 * to leave the room and re-adding a LoadJsons_CoopCancelMatching component. Back presses only set
 * onBackKey while active, and callActive clears it.
 */
using UnityEngine;
using System;

public class LLState_Lobby_Coop : LLState_Lobby_Base<Lobby_Coop>{
	
    ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
       new LLState_Lobby_CoopMatching(false),
       new LLState_Lobby_CoopMenu(),
       new LLState_Lobby_CoopSubMenu(),
       new LLState_Lobby_CoopCheckStart(),
    };

	public LLState_Lobby_Coop(bool startup_setactive=false) : base(startup_setactive){
	}

    public System.Type currentLobbyState{ get; set;}

	public override ILocationLoaderOnState[] subStateArray(){return states;}
	public override void changeSubState(Type t){
		changeLobbyState (t);
	}
	public void changeLobbyState(Type t){
        // Reset first so it stays null when t matches none of the four states.
        currentLobbyState = null;
        foreach(var state in states) {
			if(
                LocationEntityBase< BackGroundFrame >.getInstance().getAdditionStateInstance(state.GetType()) == null
          	&&state.GetType()==t
			){
				BackGroundFrame.additive_state = state;
			}
            if (state.GetType() == t)
            {
                currentLobbyState = t;
                state.callActive();
            }
            else if(state.GetType() == typeof(LLState_Lobby_CoopCheckStart)){
                if (state.location_instance != null)
                {
                    LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
                    if (SystemBase< WSMatchingView >.Instance != null) {
                        SystemBase< WSMatchingView >.Instance.requestRoomOut();
                    }
                    var com = LocationEntityBase< Lobby >.getInstance().gameObject.GetComponent< LoadJsons_CoopCancelMatching >();
                    if( com != null ) GameObject.Destroy( com );
                    Debug.Log( "call CancelMatching ***************************");
                    LocationEntityBase< Lobby >.getInstance().gameObject.AddComponent< LoadJsons_CoopCancelMatching >();
                }
            }
            else
            {
                // Inactive states are skipped, so callNonActive reaches only states that are
                // showing.
                if (!state.isActive()) continue;
                state.callNonActive();
            }

        }
		
	}
    public override void callActive()
    {
        onBackKey = false;
        base.callActive();
    }
    public override void OnBackButton(){
        if (this.isActive())
        {
            onBackKey = true;
        }
    }
}
