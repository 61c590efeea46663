using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Team select before a quest; loads the lists of LSUser_Lobby_DungeonTeamselect.
/// </summary>
public class Lobby_DungeonTeamselect : Lobby_Basic<Lobby_DungeonTeamselect>
{
	/// <summary>The screen's parts by type, registered by its handler.</summary>
	public Dictionary<APEvent_Lobby_DungeonTeamselect.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_DungeonTeamselect.objectType, GameObject>();

	object _collection;
	object collection
	{
		get
		{
			if (_collection == null)
			{
				_collection = new LSUser_Lobby_DungeonTeamselect<Lobby_DungeonTeamselect>
				{
					gameObject = base.gameObject
				};
			}
			return _collection;
		}
	}

	protected override ILoadStreamUserCollection<Lobby_DungeonTeamselect> getLSUserCollectionClass()
	{
		return collection as ILoadStreamUserCollection<Lobby_DungeonTeamselect>;
	}
}
