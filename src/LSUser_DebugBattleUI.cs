/*
 * DebugBattleUI's load list, which names no JSON types, so nothing is loaded.
 */
using System;
using System.Collections.Generic;

public class LSUser_DebugBattleUI<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List(){
		return new Type[]{
		};
	}
};
