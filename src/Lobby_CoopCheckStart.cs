/*
 * Builds its LSUser_Lobby_CoopCheckStart collection on first access and caches it. The collection
 * is bound to the gameObject of the LocationEntityBase instance rather than to this component's
 * own object. getLSUserCollectionClass hands that collection to the base. listObject is public and
 * starts empty.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_CoopCheckStart/CoopCheckStart")]
public class Lobby_CoopCheckStart : Lobby_Basic<Lobby_CoopCheckStart>
{
	private object _collection;
	public Dictionary<APEvent_Lobby_CoopCheckStart.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_CoopCheckStart.objectType, GameObject>();
	/// <summary>
	/// The first read creates the collection and every later read returns the same cached object.
	/// </summary>
	private object collection
	{
		get
		{
			if (this._collection == null)
			{
				this._collection = new LSUser_Lobby_CoopCheckStart<Lobby_CoopCheckStart>
				{
					gameObject = LocationEntityBase<Lobby_CoopCheckStart>.getInstance().gameObject
				};
			}
			return this._collection;
		}
	}
	protected override ILoadStreamUserCollection<Lobby_CoopCheckStart> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_CoopCheckStart>;
	}
}
