using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handler of the coop quest screen (location Lobby_Coop). The chosen coop quest is kept in
/// current_quest; a part sends the method named by a methodname_Load_* with itself and the
/// sub-screen for its row opens.
/// </summary>
public class APEvent_Lobby_Coop : APEvent_Lobby_ChildBase
{
	/// <summary>Parts of the coop screen itself, registered in listMainObject.</summary>
	public enum objectMainType
	{
		Main,
	}

	public static Dictionary<objectMainType, GameObject> listMainObject = new Dictionary<objectMainType, GameObject>();
	public static QuestList current_quest = null;
	/// <summary>The coop sub-quest the start check (matching) was opened for.</summary>
	public static QuestListSub current_questsub = null;

	public static readonly string methodname_Load_MenuSub = "Load_MenuSub";
	public static readonly string methodname_Load_CheckStart_Host = "Load_CheckStart_Host";

	/// <summary>One step back: from the sub-quests to the coop quests, from there to home.</summary>
	public static void StaticEvent_Select_Prev()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		LLState_Lobby_Coop coop = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Coop>();
		if (coop != null && coop.currentLobbyState == typeof(LLState_Lobby_CoopSubMenu))
		{
			current_quest = null;
			changeState(typeof(LLState_Lobby_CoopMenu));
			return;
		}
		NaviCharacterController.CharaLoadCancel = false;
		changeState(typeof(LLState_Lobby_Home));
	}

	void Load_MenuSub(IAPEvent_Lobby_Coop from)
	{
		current_quest = from.currentdata as QuestList;
		changeState(typeof(LLState_Lobby_CoopSubMenu));
	}

	/// <summary>The player hosts the chosen sub-quest: the start check (matching) opens.</summary>
	void Load_CheckStart_Host(IAPEvent_Lobby_Coop from)
	{
		current_questsub = from.currentdata as QuestListSub;
		changeState(typeof(LLState_Lobby_CoopCheckStart));
	}
}
