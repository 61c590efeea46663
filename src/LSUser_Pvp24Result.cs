/*
 * Builds the Pvp24Result location's load list from the static Pvp24Result.gamemode.
 */
using System.Collections.Generic;
using System;

// --------------------------------------------
// データローディング
// --------------------------------------------

public class LSUser_Pvp24Result<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		// Ghost mode covers Pvp23Ghost, Pvp24Ghost and FriendBattle; both branches return
		// LoadJsons_Pvp24QuestEnd alone.
		if( Pvp24Result.isGhostMode )
		{
			return new Type[] {
				typeof( LoadJsons_Pvp24QuestEnd )
				};
		}

		return new Type[] {
				typeof( LoadJsons_Pvp24QuestEnd ),
				};
	}
}
