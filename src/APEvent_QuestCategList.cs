using UnityEngine;

/// <summary>
/// Handler on a quest category button of the quest screen, one per category the player has
/// (made by VALVORIAQuestCategList): currentdata is that category. A tap makes it the screen's
/// current category, and the map of it is shown again.
/// </summary>
public class APEvent_QuestCategList : AttachPrefabEvent_Base
{
	public QuestCategList currentdata;

	public void OnClick()
	{
		// Taps made while the lobby is not on the quest screen (a transition) do nothing.
		if (LLState_Base<Lobby>.currentChildState != typeof(LLState_Lobby_Dungeon)) return;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		APEvent_Lobby_Dungeon.current_categ = currentdata;
		APEvent_Lobby_Dungeon.Event_Select_ChangeCategory();
	}
}
