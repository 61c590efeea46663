/*
 * VSequenceViewer's load list holds just the monster master loader.
 */
using System.Collections.Generic;
using System;

public class LSUser_VSequenceViewer<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		return new Type[] {
			typeof(LoadJsons_MstMonster)
		};
	}
}
