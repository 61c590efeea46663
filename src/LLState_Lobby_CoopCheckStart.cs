/*
 * Handles the back button for the Lobby_CoopCheckStart lobby state by playing the cancel sound,
 * returning to the previous state and logging.
 */
using UnityEngine;

public class LLState_Lobby_CoopCheckStart : LLState_Lobby_CoopChildBase<Lobby_CoopCheckStart>
{
    public LLState_Lobby_CoopCheckStart()
    {
    }
    public override void OnBackButton()
    {
        // Presses while this state is inactive are ignored, so no sound plays and no state change
        // happens.
        if (this.isActive())
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
            APEvent_Lobby_CoopCheckStart.GoBackPrevState();
            Debug.Log(this.ToString());
        }
    }
}
