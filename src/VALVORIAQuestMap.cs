using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the areas of the quest screen (location Lobby_Dungeon): one copy of the area template per area of the
/// QuestList_001 table, named stageNN, open as the quest states (QuestListTrn) say, with its APEvent_QuestMap on the
/// spot holding the area. Registers the screen's own parts (the map anchor, and the root's ChangePart, MapMask,
/// BgMask) with APEvent_Lobby_Dungeon.
/// </summary>
public class VALVORIAQuestMap : VALVORIADefault
{
	public VALVORIAQuestMap() { }

	public override void PostAction()
	{
		base.PostAction();
		Transform root = LoadUri.getRootTransform(parent_transform);
		APEvent_Lobby_Dungeon.listMainObject[APEvent_Lobby_Dungeon.objectMainType.MapAnchor] = parent_transform.gameObject;
		foreach (APEvent_Lobby_Dungeon.objectMainType type in new[] { APEvent_Lobby_Dungeon.objectMainType.ChangePart, APEvent_Lobby_Dungeon.objectMainType.MapMask, APEvent_Lobby_Dungeon.objectMainType.BgMask })
		{
			APEvent_Lobby_Dungeon.listMainObject[type] = root.Find(type.ToString()).gameObject;
		}

		Dictionary<string, QuestListTrn> states = ISettingGetter<JsonData_QuestListTrn, QuestListTrn>.GetAll();
		foreach (QuestList_001 row in ILoadJsonUserDefault<QuestList_001>.GetInstance().GetAll().Values)
		{
			QuestListTrn state;
			GameObject area = FactoryPrefab.Create(newpref, "stage" + row.index.PadLeft(2, '0'));
			area.transform.Find("spot").gameObject.AddComponent<APEvent_QuestMap>().currentdata = new QuestList()
			{
				index = row.index, name = row.name, inventoryId = row.inventoryId, isEnabled = states.TryGetValue(row.index, out state) && state.isEnabled
			};
		}
		newpref.SetActive(false);
	}
}
