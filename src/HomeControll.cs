using UnityEngine;

/// <summary>
/// Home screen controller: opens the card detail (child "card_detail") of the unit tapped on the
/// home screen. The detail (a CardDetailRoot) receives the unit through SetMonsterJoin; its back button or the header's closes it.
/// </summary>
public class HomeControll : SystemBase<HomeControll>
{
	Transform card_detail;
	public MonsterJoin selectedUnit { get; private set; }

	/// <summary>
	/// Sets the home list up once the home character is shown: no unit selected, detail closed.
	/// </summary>
	public void InitList()
	{
		selectedUnit = null;
		card_detail = transform.Find("card_detail");
		if (card_detail != null)
		{
			NGUITools.SetActive(card_detail.gameObject, false);
			CardDetailRoot root = card_detail.GetComponent<CardDetailRoot>();
			if (root != null)
			{
				root.InitObjects();
				root.SetBackButtonMethod(gameObject, "CloseDetail");
			}
		}
	}

	/// <summary>The detail's back button closes it.</summary>
	void CloseDetail()
	{
		LobbyFooterPartsController.SetBackBtnMethod(null, null);
		card_detail.GetComponent<CardDetailRoot>().SetView(false);
	}

	public void SelectUnitDetail(MonsterJoin mj)
	{
		if (mj == null || mj.mst == null)
		{
			return;
		}
		selectedUnit = mj;
		if (card_detail != null)
		{
			NGUITools.SetActive(card_detail.gameObject, true);
			LobbyFooterPartsController.SetBackBtnMethod(gameObject, "CloseDetail");
			card_detail.gameObject.BroadcastMessage("SetMonsterJoin", mj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
