using UnityEngine;

/// <summary>
/// The helper list before a quest (on the ".instantiate" object of the helper screen): opens the
/// detail view (the telegram's detail prefab, a CardDetailRoot) of a tapped helper's card.
/// </summary>
public class QuestCoopList : MonoBehaviour
{
	static FriendItemTelegram prefab;

	public static void setPrefab(FriendItemTelegram telegram)
	{
		prefab = telegram;
	}

	static CardDetailRoot detailRoot
	{
		get { return prefab != null && prefab.prefabDetail != null ? prefab.prefabDetail.GetComponent<CardDetailRoot>() : null; }
	}

	public static void callCreateDetail(TrnMonster trn)
	{
		if (trn == null) { return; }
		MonsterJoin mj = new MonsterJoin() { trn = trn, mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(trn.mstId) };
		CoopTeamSelectMenu.ShowDetail(detailRoot, mj, null, null);
	}

	public void SelectUnitDetail(MonsterJoin mj)
	{
		CoopTeamSelectMenu.ShowDetail(detailRoot, mj, null, null);
	}

	public void SelectUnitDetail(EquipJoin ej)
	{
		CoopTeamSelectMenu.ShowDetail(detailRoot, null, ej, null);
	}

	public void SelectUnitDetail(ItemJoin ij)
	{
		CoopTeamSelectMenu.ShowDetail(detailRoot, null, null, ij);
	}
}
