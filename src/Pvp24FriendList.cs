/*
 * Fills a PvP24 list with one row per QuestCooper setting entry and hands every row the Pvp24Root
 * receiver. A separate placeholder row can be added from a prefab.
 */
using UnityEngine;

public class Pvp24FriendList : FriendListBase<Pvp24FriendListItem>
{
	private Pvp24Root pvp24Root;

	public void SetReceiver(Pvp24Root root){
		pvp24Root = root;
	}
    
	public void SetView(bool flag){
        NGUITools.SetActive(gameObject, flag);
	}
	
    public void SetFriendNone(Object prefab){
		var goInstantiate = Instantiate(prefab) as GameObject;
		// The four-digit format gives item_9999 as the name, matching the item_NNNN naming of the
		// other rows.
		goInstantiate.name = string.Format("item_{0:0000}", 9999); //連番のためのfriend_sort_num
		SetParent(goInstantiate, listGrid.gameObject);
	    NGUITools.SetActive(goInstantiate, true);
		var item = goInstantiate.AddComponent<Pvp24FriendListItem>();
		item.SetReceiver(pvp24Root);
	}

	public void SetQuestCooper(){
		var allQuestCooper = ISettingGetter<JsonData_QuestCooper, QuestCooper>.GetAll ();
		var allList = System.Linq.Enumerable.ToList (allQuestCooper.Values);

		// CreateListItem may leave more rows in items than there are entries, so the loop shows
		// the first allList.Count rows and hides the rest.
		CreateListItem ((allList.Count));

		for (int i = 0; i < items.Count; i++) {
			items[i].SetReceiver (pvp24Root);

			if (i < allList.Count) {
				items [i].SetView (true);
				items [i].SetQooperData (allList [i]);
			} else {
				items [i].SetView (false);
			}
		}
	}
}
