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
		if (detailRoot != null) { detailRoot.SetMonsterJoin(mj); detailRoot.SetView(true); }
	}

	public void SelectUnitDetail(EquipJoin ej)
	{
		if (detailRoot != null) { detailRoot.SetEquipJoin(ej); detailRoot.SetView(true); }
	}

	public void SelectUnitDetail(ItemJoin ij)
	{
		if (detailRoot != null) { detailRoot.SetItemJoin(ij); detailRoot.SetView(true); }
	}
}
