/*
 * Monster encyclopedia screen: going back opens the information window for the Other menu and
 * returns there, and skill dialog OK forwards to its close.
 */
using UnityEngine;

/// <summary>
/// モンスター図鑑
/// ・ナビ
/// </summary>
internal class APEvent_Lobby_MonsterZukan : APEvent_Lobby_ChildBase
{
	protected override System.Type backState()
	{
		APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Other));
		return typeof(LLState_Lobby_Other);
	}
	
	/// <summary>
	/// スキルダイアログ（OK）
	/// </summary>
	public void Event_SkillDialog_OK()
	{
		CardDetailSkillDialog.CardDetailSkillActionClose();
	}
}
