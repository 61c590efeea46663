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
		if (detailRoot != null) { detailRoot.SetMonsterJoin(mj); detailRoot.SetView(true); }
	}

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
