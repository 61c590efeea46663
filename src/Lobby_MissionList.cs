using UnityEngine;

/// <summary>
/// The mission list screen: its loader (LSUser_LobbyMission) gets the missions, then MissionList
/// lists them; shown again, it asks the server for their progress again.
/// </summary>
public class Lobby_MissionList : Lobby_Basic<Lobby_MissionList>
{
	object _collection;
	object collection {
		get {
			if (_collection == null) {
				_collection = new LSUser_LobbyMission<Lobby_MissionList>() { gameObject = base.gameObject };
			}
			return _collection;
		}
	}

	protected override ILoadStreamUserCollection<Lobby_MissionList> getLSUserCollectionClass()
	{
		return collection as ILoadStreamUserCollection<Lobby_MissionList>;
	}

	public override void AutoComponentPostAction()
	{
		MissionList list = GetComponentInChildren<MissionList>(true);
		if (list != null) list.Refresh();
	}

	void OnEnable()
	{
		if (isProgressFinish) StartCoroutine(reload());
	}

	System.Collections.IEnumerator reload()
	{
		LoadJsons_MissionDetail loader = GetComponent<LoadJsons_MissionDetail>();
		loader.Reload();
		while (!loader.isLoaded()) yield return null;
		AutoComponentPostAction();
	}
}
