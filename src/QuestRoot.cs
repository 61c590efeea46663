using UnityEngine;

/// <summary>
/// Root of the quest's team select (QuestTeamSelect): the team chosen there starts the quest of
/// APEvent_Lobby_Dungeon.current_questsub with the helper, as the team select's entry does.
/// </summary>
public class QuestRoot : MonoBehaviour
{
	public QuestCooper cooper;

	/// <summary>Joins the view's team select (team_select) to this root, with the helper chosen before it, and the card detail (card_detail).</summary>
	void Start()
	{
		cooper = APEvent_Lobby_DungeonCoop.Cooper.Count > 0 ? APEvent_Lobby_DungeonCoop.Cooper[0].currentdata as QuestCooper : null;
		QuestTeamSelect select = transform.Find("team_select").gameObject.AddComponent<QuestTeamSelect>();
		select.SetReceiver(this);
		select.SetCooperData(cooper);
		CardDetailRoot detail = GetComponentInChildren<CardDetailRoot>(true);
		detail.InitObjects();
		detail.SetBackButtonMethod(gameObject, "CloseDetail");
	}

	/// <summary>The detail's back button closes it: the team select shows again.</summary>
	void CloseDetail()
	{
		GetComponentInChildren<CardDetailRoot>(true).SetView(false);
	}

	/// <summary>Starts the quest with that deck.</summary>
	public void ReqBattleStart(int deckId)
	{
		APEvent_Lobby_Dungeon.current_deck = deckId;
		APEvent_Lobby_Dungeon.StartQuest(cooper);
	}

	/// <summary>Told before the team select opens the helper's equipment window beside it; the root has no view to switch.</summary>
	public void ReqFrienfEq()
	{
	}

	/// <summary>Opens the detail of the card pressed (an empty slot opens none).</summary>
	public void SelectUnitDetail(MonsterJoin mj)
	{
		if (mj == null) { return; }
		CardDetailRoot root = GetComponentInChildren<CardDetailRoot>(true);
		if (root != null) { root.SetMonsterJoin(mj); root.SetView(true); }
	}
}
