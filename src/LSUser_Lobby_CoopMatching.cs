/*
 * Returns two types from List, LoadJsons_CoopQuestList first and then LoadJsons_CoopQuestListSub.
 */
using System;
using System.Collections.Generic;

public class LSUser_Lobby_CoopMatching<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		return new Type[]
		{
			typeof(LoadJsons_CoopQuestList),
			typeof(LoadJsons_CoopQuestListSub)
		};
	}
}
