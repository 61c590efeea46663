/*
 * Monster management screen: going back returns to the monster menu without a sound. The two tab
 * handlers only log a click, and skill dialog OK forwards to its close.
 */
using UnityEngine;

/// <summary>
/// モンスター管理
/// ・ナビ
/// </summary>
internal class APEvent_Lobby_MonsterCardBox : APEvent_Lobby_ChildBase
{
    protected override System.Type backState()
    {
		return typeof(LLState_Lobby_Monster);
    }
	
	private void Event_testClickMonsterTab(){Debug.Log("MonsterTab_Click");}
	private void Event_testClickWeaponTab(){Debug.Log("WeaponTab_Click");}
	
	/// <summary>
	/// スキルダイアログ（OK）
	/// </summary>
	public void Event_SkillDialog_OK()
	{
		CardDetailSkillDialog.CardDetailSkillActionClose();
	}
}
