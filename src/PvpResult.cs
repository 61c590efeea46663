public class PvpResult : LocationDefault<PvpResult>
{
	/// <summary>The end call's answer is there before the result dialog, which shows it when it wakes.</summary>
	protected override bool DataBeforeContent { get { return true; } }

	/// <summary>
	/// Static mode shared by all instances; both LSUser_PvpResult and LSUser_QuestResult read it.
	/// </summary>
	public static Define.eGameMode gamemode;

	// ゴーストモードか？.
	public static bool isGhostMode {
		// Friend battles are grouped with the ghost modes.
		get { return
				gamemode == Define.eGameMode.Pvp23Ghost | gamemode == Define.eGameMode.Pvp24Ghost | gamemode == Define.eGameMode.FriendBattle; }
	}

	public static bool isPvpBoss {
		get{ return gamemode == Define.eGameMode.Pvp23Boss | gamemode == Define.eGameMode.Pvp24Boss; }
	}


	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<PvpResult> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<PvpResult>;
	}
	
	//collection variable is now necessary.
	object _collection;
	object collection {
		get {
			// Without an instance a collection with no gameObject is returned but not cached,
			// so it is built again later.
			if( LocationEntityBase<PvpResult>.getInstance() == null )
			{
				Debug.Log( "QuestResult.getInstance() is NULL ----------------------------------------------------" );
				if (_collection==null) {
					return new LSUser_PvpResult<PvpResult> ();
				}
			} else {
				if (_collection==null) {
					_collection = new LSUser_PvpResult<PvpResult> () {
						gameObject = LocationEntityBase<PvpResult>.getInstance().gameObject,
					};
				}
			}
			return _collection;
		}
	}
}
