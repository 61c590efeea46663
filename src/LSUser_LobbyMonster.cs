/*
 * Returns LoadJsons_LobbyMonster as the only type this collection's List override names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class LSUser_LobbyMonster<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		return new Type[]
		{
			typeof(LoadJsons_LobbyMonster)
		};
	}
}
