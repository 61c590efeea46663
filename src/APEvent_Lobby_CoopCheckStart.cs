/// <summary>
/// Handler of the coop start check (location Lobby_CoopCheckStart), where the matched members
/// confirm before the quest. objectType names the parts the screen registers in its listObject.
/// </summary>
public class APEvent_Lobby_CoopCheckStart : APEvent_Lobby_ChildBase
{
	public enum objectType
	{
	}

	/// <summary>
	/// Leaves the start check for the coop sub-quest list it was opened from.
	/// </summary>
	public static void GoBackPrevState()
	{
		changeState(typeof(LLState_Lobby_CoopSubMenu));
	}

	/// <summary>The start press on the team check: this player is ready; the host starts once every member of the room is.</summary>
	void Event_Select_Start()
	{
		WSMatchingView view = SystemBase<WSMatchingView>.Instance;
		if (view == null || !view.isFriendConnect)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		view.sendQuestReady();
		if (GetComponent<CheckStartMenu>().status.mUserHost && view.isQuestReady)
		{
			view.sendQuestStart();
		}
	}
}
