/*
 * Dungeon lobby tab that switches among eight sub-states by type, in the same way as the other
 * lobby tabs. Execute defers the base load until tables are loaded. callActive resets the
 * selection and flags the quest list for reload. A back press returns to Home only when no
 * sub-state is current; otherwise it just sets onBackKey.
 */
using UnityEngine;
using System;

public class LLState_Lobby_Dungeon : LLState_Lobby_Base<Lobby_Dungeon>{
	
    ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_DungeonAreaSelectPopup(),
        new LLState_Lobby_DungeonCoop(),
		new LLState_Lobby_DungeonSubMenu(),
        new LLState_Lobby_DungeonMenu(),
        new LLState_Lobby_DungeonSideStory(),
        new LLState_Lobby_DungeonRemuneration(),
        new LLState_Lobby_DungeonTeamselect(), 
        new LLState_Lobby_DungeonCoopDetail(),
    };

	public LLState_Lobby_Dungeon(bool startup_setactive=false) : base(startup_setactive){
        onBackKey = false;
    }

	public System.Type currentLobbyState{ get; set;}
    public bool webViewPermit { get; set; }

    /// <summary>The areas' table (QuestList_001) is loaded before the screen builds its map.</summary>
    public override void Execute(){
        // base.Execute is passed as the completion callback, so the base load starts only after
        // the tables are loaded.
        LLState_Lobby_OtherAdvList.LoadTables(base.Execute);
    }

    public override ILocationLoaderOnState[] subStateArray(){return states;}
	public override void changeSubState(Type t){
		changeLobbyState (t);
	}
   
    /// <summary>
    /// Clears the current sub-state and the selected category so reopening the tab starts at its
    /// top level.
    /// </summary>
    public override void callActive()
    {
        webViewPermit = true;
        onBackKey = false;
        currentLobbyState = null;
        APEvent_Lobby_Dungeon._current_categ_event = null;
        APEvent_Lobby_Dungeon.reload_quest_list = true;
        base.callActive();
    }
    public override void callNonActive()
	{
		webViewPermit = false;
		base.callNonActive();
	}

	public override void OnBackButton(){
		if (APEvent_Lobby_Dungeon.IsOtherWindowActive ())
			return;
		onBackKey = true;
        //backbuttonがおされた時の挙動
        if (currentLobbyState == null)
        {
            // Only with no sub-state open: plays the cancel sound and switches to Home.
            SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
            NaviCharacterController.CharaLoadCancel = false;
            APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Home));
        }
	}
	
	public void changeLobbyState(Type t){
		currentLobbyState = null;
		foreach(var state in states) {
			if(
				LocationEntityBase< BackGroundFrame >.getInstance().getAdditionStateInstance(state.GetType()) == null
				&&state.GetType()==t
			){
				BackGroundFrame.additive_state = state;
			}
			if (state.GetType() == t) {
				currentLobbyState = t;
				state.callActive ();
			} else {
				if (!state.isActive())
					continue;
				state.callNonActive ();
			}
			// Called on every pass of the loop, so only the value after the last state counts: the
			// mask is shown when the requested type was found.
			APEvent_Lobby_Dungeon.setVisibiltyOfBgMask (currentLobbyState != null);
		}
	}
}
