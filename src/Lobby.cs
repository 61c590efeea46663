using UnityEngine;

/// <summary>
/// The lobby shell (state LLState_Lobby): profile header, footer, information window and the
/// main panel that the lobby screens load into. It loads the quest states and the home banners.
/// </summary>
[AddComponentMenu("AP_Scripts/Lobby/Lobby")]
public class Lobby : LocationDefault<Lobby>
{
	object _collection;
	object collection {
		get {
			if (_collection == null) {
				_collection = new LSUser_Lobby<Lobby> () {
					gameObject = base.gameObject,
				};
			}
			return _collection;
		}
	}

	protected override ILoadStreamUserCollection<Lobby> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<Lobby>;
	}

	/// <summary>
	/// Sends the client log written so far, once the lobby is shown.
	/// </summary>
	public void CallLogSend ()
	{
		AppLogger logger = Object.FindObjectOfType<AppLogger> ();
		if (logger != null) {
			logger.SendLog ();
		}
	}
}
