using UnityEngine;

/// <summary>
/// モンスター売却
/// ・ナビ
/// </summary>
internal class APEvent_Lobby_MonsterSale : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// Back from the sale screen returns to the monster menu.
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
