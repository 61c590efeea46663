using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handler of the quest screen (location Lobby_Dungeon). The quest choice is kept across the
/// screen's sub-screens in statics: category, quest (map), sub-quest and deck. A part sends the
/// method named by a methodname_Load_* with itself, and the sub-screen for its row opens.
/// </summary>
public class APEvent_Lobby_Dungeon : APEvent_Lobby_ChildBase
{
	/// <summary>Parts of the quest screen itself, registered in listMainObject.</summary>
	public enum objectMainType
	{
		MapAnchor,
		ChangePart,
		MapMask,
		BgMask,
	}

	public static Dictionary<objectMainType, GameObject> listMainObject = new Dictionary<objectMainType, GameObject>();

	public static QuestCategList current_categ = new QuestCategList();
	/// <summary>The category tap being handled; cleared each time the screen is shown.</summary>
	public static VALVORIASendMessageTelegram _current_categ_event = null;
	public static QuestList current_quest = null;
	public static QuestListSub current_questsub = null;
	public static int current_deck = 1;
	/// <summary>Raised each time the screen is shown: the quest list is asked for again.</summary>
	public static bool reload_quest_list = false;
	/// <summary>Information message the screen shows once it has loaded (set by who opened it).</summary>
	public static string reserve_massage = null;

	public static readonly string methodname_Load_MenuSub = "Load_MenuSub";
	public static readonly string methodname_Load_Remunerate = "Load_Remunerate";
	public static readonly string methodname_Load_Coop = "Load_Coop";
	public static readonly string methodname_Load_Teamselect = "Load_Teamselect";
	public static readonly string methodname_Load_Confirm = "Load_Confirm";

	/// <summary>
	/// True while a lobby overlay or the quest screen's own area select popup is open.
	/// </summary>
	public static bool IsOtherWindowActive()
	{
		return APEvent_Lobby.IsOtherWindowActive()
			|| LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_DungeonAreaSelectPopup>() != null
				&& LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_DungeonAreaSelectPopup>().isActive();
	}

	/// <summary>The background mask behind the sub-screens.</summary>
	public static void setVisibiltyOfBgMask(bool bl)
	{
		GameObject mask;
		if (listMainObject.TryGetValue(objectMainType.BgMask, out mask) && mask != null)
		{
			mask.SetActive(bl);
		}
	}

	/// <summary>
	/// Back to the map: no quest chosen, the map parts shown again.
	/// </summary>
	public static void panelReset()
	{
		current_quest = null;
		current_questsub = null;
	}

	/// <summary>
	/// The category changed (or the screen opened): the map of current_categ is shown again.
	/// </summary>
	public static void Event_Select_ChangeCategory()
	{
		panelReset();
		reload_quest_list = true;
		GameObject change;
		if (listMainObject.TryGetValue(objectMainType.ChangePart, out change) && change != null)
		{
			change.SetActive(true);
		}
	}

	/// <summary>One step back: from a sub-screen to the map, from the map to home.</summary>
	public static void StaticEvent_Select_Prev()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		LLState_Lobby_Dungeon dungeon = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Dungeon>();
		if (dungeon != null && dungeon.currentLobbyState != null)
		{
			panelReset();
			changeState(typeof(LLState_Lobby_Dungeon));
			return;
		}
		NaviCharacterController.CharaLoadCancel = false;
		changeState(typeof(LLState_Lobby_Home));
	}

	/// <summary>
	/// Waits for the quest states of the lobby (LoadJsons_QuestListTrn), then calls back.
	/// </summary>
	public static void CheckEventList(Action callback)
	{
		QueboxCollection.createQueboxAndAddQue("APEvent_Lobby_Dungeon.CheckEventList", () =>
		{
			var trn = ILoadJsonUserNlib<JsonData_QuestListTrn, QuestListTrn>.GetInstance();
			return trn == null || trn.isLoaded();
		}, callback);
	}

	void Load_MenuSub(IAPEvent_Lobby_Dungeon from)
	{
		current_quest = from.currentdata as QuestList;
		// The rows are built for current_quest: a list built for another area is dropped first.
		LocationEntityBase<BackGroundFrame>.RemoveLocation(LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_DungeonSubMenu>());
		changeState(typeof(LLState_Lobby_DungeonSubMenu));
	}

	void Load_Remunerate(IAPEvent_Lobby_Dungeon from)
	{
		current_questsub = from.currentdata as QuestListSub;
		changeState(typeof(LLState_Lobby_DungeonRemuneration));
	}

	void Load_Coop(IAPEvent_Lobby_Dungeon from)
	{
		current_questsub = from.currentdata as QuestListSub;
		// The helpers are asked for and their rows built (which point the lobby's back at the list) each time: a kept list is dropped first.
		LocationEntityBase<BackGroundFrame>.RemoveLocation(LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_DungeonCoop>());
		changeState(typeof(LLState_Lobby_DungeonCoop));
	}

	void Load_Teamselect(IAPEvent_Lobby_Dungeon from)
	{
		// The team select is built for the chosen helper: one built for another helper is dropped first.
		LocationEntityBase<BackGroundFrame>.RemoveLocation(LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_DungeonTeamselect>());
		changeState(typeof(LLState_Lobby_DungeonTeamselect));
	}

	/// <summary>The team select's entry passed its checks: it starts the quest with current_deck.</summary>
	void Load_Confirm(IAPEvent_Lobby_Dungeon from)
	{
		StartQuest(APEvent_Lobby_DungeonCoop.Cooper.Count > 0 ? APEvent_Lobby_DungeonCoop.Cooper[0].currentdata as QuestCooper : null);
	}

	/// <summary>
	/// Starts current_questsub with the helper and current_deck (LLState_QuestCheck: start id, stamina,
	/// quest start, then the battle); when the start fails, the team select is shown again.
	/// </summary>
	public static void StartQuest(QuestCooper friend)
	{
		QuestListSub sub = current_questsub;
		BackGroundFrame.additive_state = new LLState_QuestCheck(int.Parse(sub.mapId), int.Parse(sub.partId), int.Parse(sub.questId), friend, sub.name, current_deck,
			() => changeState(typeof(LLState_Lobby_DungeonTeamselect)));
	}
}
