/*
 * Returns two types from List, LoadJsons_LobbyOtherHint first and then LoadJsons_LobbyOtherSerial.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class LSUser_LobbyOther<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		return new Type[]
		{
			typeof(LoadJsons_LobbyOtherHint),
			typeof(LoadJsons_LobbyOtherSerial)
		};
	}
}
