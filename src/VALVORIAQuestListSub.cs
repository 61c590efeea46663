using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the sub-quests of the area chosen on the quest screen (APEvent_Lobby_Dungeon.current_quest): one copy of
/// the row template per stage of the QuestListSub table on that map, named by its part (MenuSub_Item01), its
/// APEvent_Lobby_DungeonSubMenu holding the stage with the player's clear of it (QuestListSubTrn). The row's parts are
/// handed to it (SetTarget_QuestListSub, with their telegrams) and its tap enters the stage.
/// A row template of the coop screens (an IAPEvent_Lobby_Coop) gets the coop quests (APEvent_Lobby_CoopMenu) or the coop
/// sub-quests of APEvent_Lobby_Coop.current_quest instead, loaded by the coop matching screen.
/// </summary>
public class VALVORIAQuestListSub : VALVORIADefault
{
	public VALVORIAQuestListSub() { }

	public override void PostAction()
	{
		base.PostAction();
		IAPEvent_Lobby_Coop coop = newpref.GetComponent<IAPEvent_Lobby_Coop>();
		if (coop != null)
		{
			BuildCoop(coop is APEvent_Lobby_CoopMenu);
			return;
		}
		Dictionary<string, QuestListSubTrn> states = ISettingGetter<JsonData_QuestListSubTrn, QuestListSubTrn>.GetAll();
		foreach (KeyValuePair<string, QuestListSub> stage in ILoadJsonUserDefault<QuestListSub>.GetInstance().GetAll())
		{
			QuestListSub sub = stage.Value;
			QuestListSubTrn state;
			if (sub.mapId != APEvent_Lobby_Dungeon.current_quest.index) { continue; }
			sub.clear = states.TryGetValue(stage.Key, out state) ? state.clear : 0;
			GameObject row = FactoryPrefab.Create(newpref, newpref.name + sub.partId.PadLeft(2, '0'));
			row.GetComponent<APEvent_Lobby_DungeonSubMenu>().currentdata = sub;
			foreach (VALVORIASendMessageTelegram part in row.GetComponentsInChildren<VALVORIASendMessageTelegram>(true))
			{
				if (part.gameObject != row) { row.SendMessage("SetTarget_QuestListSub", part); }
			}
			Attach_UIButtonMessage(row, "Event_Select_EntryOf_MenuSub_Item", null, "OnClick");
		}
		newpref.SetActive(false);
	}

	void BuildCoop(bool menu)
	{
		IEnumerable<object> rows = menu ? ILoadJsonUserNlib<JsonData_CoopQuestList, QuestList>.GetInstance().GetAll().Values.Cast<object>()
			: ILoadJsonUserNlib<JsonData_CoopQuestListSub, QuestListSub>.GetInstance().GetAll().Values.Where(sub => sub.mapId == APEvent_Lobby_Coop.current_quest.index).Cast<object>();
		foreach (object data in rows)
		{
			GameObject row = FactoryPrefab.Create(newpref, newpref.name);
			row.GetComponent<IAPEvent_Lobby_Coop>().currentdata = data;
			foreach (VALVORIASendMessageTelegram part in row.GetComponentsInChildren<VALVORIASendMessageTelegram>(true))
			{
				if (part.gameObject != row) { row.SendMessage(menu ? "SetTarget_CoopMenu" : "SetTarget_QuestListSub", part); }
			}
			Attach_UIButtonMessage(row, menu ? "Event_Select_EntryOf_Menu_Item" : "Event_Select_EntryOf_MenuSub_Item", null, "OnClick");
		}
		newpref.SetActive(false);
	}
}
