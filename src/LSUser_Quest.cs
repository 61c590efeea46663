/*
 * Supplies the Quest location's load list: the battle setting tables, in a fixed order.
 */
using System.Collections.Generic;
using System;

// --------------------------------------------
// データローディング
// --------------------------------------------

public class LSUser_Quest<T> : ILoadStreamUserCollection<T>
{
	/// <summary>
	/// It takes no input and reads no state, so every quest loads the same seventeen setting
	/// loaders.
	/// </summary>
	public override Type[] List()
	{
		// battleTableSetting is among them; Quest.AutoComponentName reads its entry "0" in ghost
		// mode.
		return new Type[]{
			// setting
			typeof(LoadJsons_AttackMenusetting),
			typeof(LoadJsons_Labelingsetting),
			typeof(LoadJsons_Particlesetting),
			typeof(LoadJsons_EnemySetting),
			typeof(LoadJsons_PlayerSetting),
			typeof(LoadJsons_RivalSetting),
			typeof(LoadJsons_battleTableSetting),
			typeof(LoadJsons_VoiceSetting),
			typeof(LoadJsons_BattleSystemParam),
			typeof(LoadJsons_ConditionList),
			typeof(LoadJsons_AppearBoss),
			typeof(LoadJsons_DeadMessage),
			typeof(LoadJsons_GimmickColorSetting),
			typeof(LoadJsons_QuinqueBreakPosition),
			typeof(LoadJsons_SceneParameter),
			typeof(LoadJsons_GimmickParam),
			typeof(LoadJsons_GimmickProperty),
		};
	}
}
