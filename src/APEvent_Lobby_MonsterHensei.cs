using UnityEngine;

/// <summary>
/// モンスター編成
/// ・ナビ
/// </summary>
internal class APEvent_Lobby_MonsterHensei : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// Back goes straight to the monster menu with no cancel sound.
	/// </summary>
	protected override System.Type backState()
	{
		return typeof(LLState_Lobby_Monster);
	}
	
	/// <summary>
	/// 戻る
	/// </summary>
	protected void Event_Select_Back()
	{
		// Back changes state directly to the monster menu.
		changeState(backState());
	}
	
	/// <summary>
	/// スキルダイアログ（OK）
	/// </summary>
	public void Event_SkillDialog_OK()
	{
		CardDetailSkillDialog.CardDetailSkillActionClose();
	}
}
