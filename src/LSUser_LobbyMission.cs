/*
 * Returns LoadJsons_MissionDetail as the only type this collection's List override names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class LSUser_LobbyMission<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		return new Type[]
		{
			typeof(LoadJsons_MissionDetail)
		};
	}
}
