using UnityEngine;

/// <summary>
/// The coop team select (object "UI_layout_coopteam_select"): opens the detail view of a tapped
/// card of the team (its CardDetailRoot child).
/// </summary>
public class CoopTeamSelectMenu : UIControllBase
{
	CardDetailRoot detailRoot { get { return GetComponentInChildren<CardDetailRoot>(true); } }

	public void SelectUnitDetail(MonsterJoin mj)
	{
		ShowDetail(detailRoot, mj, null, null);
	}

	public void SelectUnitDetail(EquipJoin ej)
	{
		ShowDetail(detailRoot, null, ej, null);
	}

	public void SelectUnitDetail(ItemJoin ij)
	{
		ShowDetail(detailRoot, null, null, ij);
	}

	/// <summary>Opens the detail view with the card (the one join given), when there is a detail view.</summary>
	public static void ShowDetail(CardDetailRoot root, MonsterJoin mj, EquipJoin ej, ItemJoin ij)
	{
		if (root == null) { return; }
		if (mj != null) { root.SetMonsterJoin(mj); } else if (ej != null) { root.SetEquipJoin(ej); } else { root.SetItemJoin(ij); }
		root.SetView(true);
	}
}
