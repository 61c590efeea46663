using UnityEngine;

/// <summary>
/// モンスター強化
/// ・ナビ
/// </summary>
internal class APEvent_Lobby_MonsterKyouka : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// Back from enhancement returns to the monster menu.
	/// </summary>
	protected override System.Type backState()
	{
		return typeof(LLState_Lobby_Monster);
	}
	
	/// <summary>
	/// スキルダイアログ（OK）
	/// </summary>
	public void Event_SkillDialog_OK()
	{
		CardDetailSkillDialog.CardDetailSkillActionClose();
	}
}
