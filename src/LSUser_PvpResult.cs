/*
 * Picks the PvpResult location's end loader from the static PvpResult.gamemode.
 */
using System.Collections.Generic;
using System;

// --------------------------------------------
// データローディング
// --------------------------------------------

public class LSUser_PvpResult<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		// Pvp23Ghost, Pvp24Ghost and FriendBattle load PvpQuestEnd; any other mode loads
		// PvpBossQuestEnd.
		if( PvpResult.isGhostMode )
		{
			return new Type[] {
				typeof( LoadJsons_PvpQuestEnd )
				};
		}

		return new Type[] {
				typeof( LoadJsons_PvpBossQuestEnd ),
				};
	}
}
