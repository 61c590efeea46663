using UnityEngine;

/// <summary>
/// Builds the sub-quests of the area chosen on the quest screen (APEvent_Lobby_Dungeon.current_quest): one copy of
/// the row template per stage of the QuestListSub table on that map, its APEvent_Lobby_DungeonSubMenu holding the
/// stage. The row's parts are handed to it (SetTarget_QuestListSub, with their telegrams) and its tap enters the stage.
/// </summary>
public class VALVORIAQuestListSub : VALVORIADefault
{
	public VALVORIAQuestListSub() { }

	public override void PostAction()
	{
		base.PostAction();
		foreach (QuestListSub sub in ILoadJsonUserDefault<QuestListSub>.GetInstance().GetAll().Values)
		{
			if (sub.mapId != APEvent_Lobby_Dungeon.current_quest.index) { continue; }
			GameObject row = FactoryPrefab.Create(newpref, newpref.name);
			row.GetComponent<APEvent_Lobby_DungeonSubMenu>().currentdata = sub;
			foreach (VALVORIASendMessageTelegram part in row.GetComponentsInChildren<VALVORIASendMessageTelegram>(true))
			{
				if (part.gameObject != row) { row.SendMessage("SetTarget_QuestListSub", part); }
			}
			Attach_UIButtonMessage(row, "Event_Select_EntryOf_MenuSub_Item", null, "OnClick");
		}
		newpref.SetActive(false);
	}
}
