/*
 * Builds the helper list for the quest root. SetQuestCooper makes one item per stored QuestCooper
 * and passes each item the root, and SetFriendNone adds a single placeholder item from a prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class PvpFriendList : FriendListBase<PvpFriendListItem>
{
	private PvpQuestRoot pvpQuestRoot = null;

	public void SetReceiver(PvpQuestRoot root)
	{
		this.pvpQuestRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(base.gameObject, flag);
	}

	public void SetFriendNone(UnityEngine.Object prefab)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		// The prefab must instantiate as a GameObject, and the item is named item_9999.
		gameObject.name = string.Format("item_{0:0000}", 9999);
		UIControllBase.SetParent(gameObject, this.listGrid.gameObject);
		NGUITools.SetActive(gameObject, true);
		PvpFriendListItem pvpFriendListItem = gameObject.AddComponent<PvpFriendListItem>();
		pvpFriendListItem.SetReceiver(this.pvpQuestRoot);
	}

	public void SetQuestCooper()
	{
		Dictionary<string, QuestCooper> all = ISettingGetter<JsonData_QuestCooper, QuestCooper>.GetAll();
		List<QuestCooper> FriendQuestCooper = all.Values.ToList<QuestCooper>();
		this.CreateListItem(FriendQuestCooper.Count);
		// Each item gets the root before its data. Items beyond the cooper count are hidden rather
		// than removed.
		for (int i = 0; i < this.items.Count; i++){
			this.items[i].SetReceiver(this.pvpQuestRoot);
			if (i < FriendQuestCooper.Count){
				this.items[i].SetView(true);
				this.items[i].SetQooperData(FriendQuestCooper[i]);
			}else{
				this.items[i].SetView(false);
			}
		}
	}
}
