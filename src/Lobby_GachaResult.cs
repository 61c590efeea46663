using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Lobby screen of a gacha draw's result; loads the particle settings of its effects.
/// </summary>
[AddComponentMenu("AP_Scripts/Lobby_Gasha_Result/Lobby_GachaResult")]
public class Lobby_GachaResult : Lobby_Basic<Lobby_GachaResult>
{
	private object _collection;
	private object collection
	{
		get
		{
			if (this._collection == null)
			{
				this._collection = new LSUser_LobbyGachaResult<Lobby_GachaResult>
				{
					gameObject = LocationEntityBase<Lobby_GachaResult>.getInstance().gameObject
				};
			}
			return this._collection;
		}
	}
	protected override ILoadStreamUserCollection<Lobby_GachaResult> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_GachaResult>;
	}
}
