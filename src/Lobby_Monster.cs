/*
 * Builds its LSUser_LobbyMonster collection on first access, caches it, and binds it to the
 * gameObject of the LocationEntityBase instance. getLSUserCollectionClass hands that collection to
 * the base. Start may begin the hensei tutorial.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby/Monster")]
public class Lobby_Monster : Lobby_Basic<Lobby_Monster>
{
	private object _collection;
	private object collection
	{
		get
		{
			if (this._collection == null)
			{
				this._collection = new LSUser_LobbyMonster<Lobby_Monster>
				{
					gameObject = LocationEntityBase<Lobby_Monster>.getInstance().gameObject
				};
			}
			return this._collection;
		}
	}
	protected override ILoadStreamUserCollection<Lobby_Monster> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_Monster>;
	}
	private void Start()
	{
		// This check also requires that no lobby tutorial is playing. It then sets
		// mIsPlayTutorial, which keeps Lobby_Dungeon waiting in WaitCheck and blocks this branch
		// from running again.
		if (Account.getTutorial.Step >= 3 && !SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial && !Account.isReaded(Define.eTutorialID.hensei) && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 92)
		{
			SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 92;
			SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
			Account.setState(Define.eTutorialID.hensei, Define.eTutorialState.INIT, null);
			SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial = true;
		}
	}
}
