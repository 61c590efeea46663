using UnityEngine;

/// <summary>
/// Lobby screen of the other menu (settings, profile, help, social…); loads the hint and serial
/// code campaign tables.
/// </summary>
[AddComponentMenu("AP_Scripts/Lobby/Other")]
public class Lobby_Other : Lobby_Basic<Lobby_Other>
{
	private object _collection;
	/// <summary>
	/// Built on first access and bound to the screen instance's GameObject; later reads reuse it.
	/// </summary>
	private object collection
	{
		get
		{
			if (this._collection == null)
			{
				this._collection = new LSUser_LobbyOther<Lobby_Other>
				{
					gameObject = LocationEntityBase<Lobby_Other>.getInstance().gameObject
				};
			}
			return this._collection;
		}
	}
	protected override ILoadStreamUserCollection<Lobby_Other> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_Other>;
	}
}
