using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coop quest list inside the quest screen; loads the lists of LSUser_Lobby_DungeonCoop.
/// </summary>
public class Lobby_DungeonCoop : Lobby_Basic<Lobby_DungeonCoop>
{
	/// <summary>The screen's parts by type, registered by its handler.</summary>
	public Dictionary<APEvent_Lobby_DungeonCoop.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_DungeonCoop.objectType, GameObject>();

	object _collection;
	object collection
	{
		get
		{
			if (_collection == null)
			{
				_collection = new LSUser_Lobby_DungeonCoop<Lobby_DungeonCoop>
				{
					gameObject = base.gameObject
				};
			}
			return _collection;
		}
	}

	protected override ILoadStreamUserCollection<Lobby_DungeonCoop> getLSUserCollectionClass()
	{
		return collection as ILoadStreamUserCollection<Lobby_DungeonCoop>;
	}
}
