/*
 * Returns an empty array from List, so this collection names no types.
 */
using System;
using System.Collections.Generic;

public class LSUser_Lobby_DungeonTeamselect<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		return new Type[0];
	}
}
