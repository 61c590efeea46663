/*
 * Builds its LSUser_LobbyShop collection on first access, caches it, and binds it to the
 * gameObject of the LocationEntityBase instance. getLSUserCollectionClass passes that collection
 * to the base.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby/Shop")]
public class Lobby_Shop : Lobby_Basic<Lobby_Shop>
{
	private object _collection;
	private object collection
	{
		get
		{
			if (this._collection == null)
			{
				this._collection = new LSUser_LobbyShop<Lobby_Shop>
				{
					gameObject = LocationEntityBase<Lobby_Shop>.getInstance().gameObject
				};
			}
			return this._collection;
		}
	}
	protected override ILoadStreamUserCollection<Lobby_Shop> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_Shop>;
	}
	/// <summary>
	/// Queues the shop tutorial when the tutorial step is at least 3, shop is unread and category
	/// 93 is not already set. The category check keeps it from being re-queued while category 93 is
	/// active.
	/// </summary>
	private void Start()
	{
		if (Account.getTutorial.Step >= 3 && !Account.isReaded(Define.eTutorialID.shop) && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 93)
		{
			SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 93;
			SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
			Account.setState(Define.eTutorialID.shop, Define.eTutorialState.INIT, null);
		}
	}
}
