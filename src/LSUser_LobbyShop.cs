/*
 * Returns two types from List, LoadJsons_LobbyShopSetting first and then LoadJsons_LobbyShopMenu.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class LSUser_LobbyShop<T> : ILoadStreamUserCollection<T>
{
	public override Type[] List()
	{
		return new Type[]
		{
			typeof(LoadJsons_LobbyShopSetting),
			typeof(LoadJsons_LobbyShopMenu)
		};
	}
}
