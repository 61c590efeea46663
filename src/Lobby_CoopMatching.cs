/*
 * Builds its LSUser_Lobby_CoopMatching collection on first access, caches it, and binds it to the
 * gameObject of the LocationEntityBase instance. getLSUserCollectionClass passes that collection
 * to the base class. listObject is a public map from objectType to GameObject and starts empty.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_CoopMatching/CoopMatching")]
public class Lobby_CoopMatching : Lobby_Basic<Lobby_CoopMatching>
{
	private object _collection;
	public Dictionary<APEvent_Lobby_CoopMatching.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_CoopMatching.objectType, GameObject>();
	private object collection
	{
		get
		{
			if (this._collection == null)
			{
				this._collection = new LSUser_Lobby_CoopMatching<Lobby_CoopMatching>
				{
					gameObject = LocationEntityBase<Lobby_CoopMatching>.getInstance().gameObject
				};
			}
			return this._collection;
		}
	}
	protected override ILoadStreamUserCollection<Lobby_CoopMatching> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_CoopMatching>;
	}
}
