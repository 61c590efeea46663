using UnityEngine;

/// <summary>
/// Builds the helpers of the helper select (location Lobby_DungeonCoop): one copy of the row template per helper of
/// the QuestCooper list, named item_0000, item_0001… as the game's other lists name their rows (so each can be
/// pressed), its APEvent_Lobby_DungeonCoop holding the helper. The row's parts are handed to it
/// (SetTarget_QuestCoop, with their telegrams) and its tap takes the helper and goes on to the team select.
/// </summary>
public class VALVORIAQuestCoop : VALVORIADefault
{
	public VALVORIAQuestCoop() { }

	public override void PostAction()
	{
		base.PostAction();
		int i = 0;
		foreach (QuestCooper helper in ILoadJsonUserNlib<JsonData_QuestCooper, QuestCooper>.GetInstance().GetAll().Values)
		{
			GameObject row = FactoryPrefab.Create(newpref, string.Format("item_{0:0000}", i++));
			row.GetComponent<APEvent_Lobby_DungeonCoop>().currentdata = helper;
			foreach (VALVORIASendMessageTelegram part in row.GetComponentsInChildren<VALVORIASendMessageTelegram>(true))
			{
				if (part.gameObject != row) { row.SendMessage("SetTarget_QuestCoop", part); }
			}
			Attach_UIButtonMessage(row, "Event_Select_EntryOf_Coop_ItemOk", null, "OnClick");
		}
		newpref.SetActive(false);
	}
}
