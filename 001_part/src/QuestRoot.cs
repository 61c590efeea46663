using UnityEngine;

/// <summary>
/// Root of the quest's team select (QuestTeamSelect): the team chosen there starts the quest of
/// APEvent_Lobby_Dungeon.current_questsub with the helper, as the team select's entry does.
/// </summary>
public class QuestRoot : MonoBehaviour
{
	public QuestCooper cooper;

	/// <summary>Starts the quest with that deck.</summary>
	public void ReqBattleStart(int deckId)
	{
		APEvent_Lobby_Dungeon.current_deck = deckId;
		APEvent_Lobby_Dungeon.StartQuest(cooper);
	}

	/// <summary>The helper's equipment window opens over the team select.</summary>
	public void ReqFrienfEq()
	{
	}

	public void SelectUnitDetail(MonsterJoin mj)
	{
		CardDetailRoot root = GetComponentInChildren<CardDetailRoot>(true);
		if (root != null) { root.SetMonsterJoin(mj); root.SetView(true); }
	}
}
