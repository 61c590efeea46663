using System.Collections.Generic;
using System;

// --------------------------------------------
// データローディング
// --------------------------------------------

public class LSUser_QuestResult<T> : ILoadStreamUserCollection<T>
{
	/// <summary>
	/// Reads the static PvpResult.gamemode, not any QuestResult field: the mock battle ends with
	/// EndFriendBattle, every other quest with QuestEnd.
	/// </summary>
	public override Type[] List()
	{
		if( PvpResult.gamemode == Define.eGameMode.FriendBattle)
		{
			return new Type[] {
				typeof( LoadJsons_FriendBattleEnd )
				};
		}else{
			return new Type[] {
				typeof( LoadJsons_QuestEnd )
				};
		}
	}
}
