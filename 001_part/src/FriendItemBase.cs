using UnityEngine;

/// <summary>
/// A row of a friend or helper list: the player's data and a card of its leader whose taps come
/// back to OnCardClick and OnCardLongPress.
/// </summary>
public class FriendItemBase : UIControllBase
{
	protected FriendData _frienddata;
	protected UICardControll uiCardControll;
	protected GameObject prefabCard;

	public FriendData frienddata { get { return _frienddata; } }

	/// <summary>The card prefab the row's icon is built from.</summary>
	public void CreateIcon(GameObject prefab)
	{
		prefabCard = prefab;
	}

	/// <summary>Keeps the data; a helper's leader card shows on the row's card.</summary>
	public void SetFriendData(FriendData data, bool select)
	{
		_frienddata = data;
		QuestCooper cooper = data as QuestCooper;
		if (uiCardControll != null && cooper != null)
		{
			uiCardControll.trnMonster = cooper.inventoryLeader;
		}
	}

	protected virtual void OnCardClick(UICardControll ucc) {}
	protected virtual void OnCardLongPress(UICardControll ucc) {}
}
