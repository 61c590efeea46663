public class Pvp24Result : LocationDefault<Pvp24Result>
{
	/// <summary>
	/// Static, so the value is shared by every instance, and LSUser_Pvp24Result reads it.
	/// </summary>
	public static Define.eGameMode gamemode;

	// ゴーストモードか？.
	public static bool isGhostMode {
		// Friend battles count as ghost mode too. The non-short-circuit | still yields a plain
		// boolean OR here.
		get { return
				gamemode == Define.eGameMode.Pvp23Ghost | gamemode == Define.eGameMode.Pvp24Ghost | gamemode == Define.eGameMode.FriendBattle; }
	}

	public static bool isPvpBoss {
		get{ return gamemode == Define.eGameMode.Pvp23Boss | gamemode == Define.eGameMode.Pvp24Boss; }
	}


	/// <summary>The end call loads first: the result root builds itself as soon as its parts arrive and reads the end result.</summary>
	protected override bool DataBeforeContent { get { return true; } }

	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<Pvp24Result> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<Pvp24Result>;
	}
	
	//collection variable is now necessary.
	object _collection;
	object collection {
		get {
			// Without an instance a collection with no gameObject is returned but not cached,
			// so it is built again later.
			if( LocationEntityBase<Pvp24Result>.getInstance() == null )
			{
				Debug.Log( "QuestResult.getInstance() is NULL ----------------------------------------------------" );
				if (_collection==null) {
					return new LSUser_Pvp24Result<Pvp24Result> ();
				}
			} else {
				if (_collection==null) {
					_collection = new LSUser_Pvp24Result<Pvp24Result> () {
						gameObject = LocationEntityBase<Pvp24Result>.getInstance().gameObject,
					};
				}
			}
			return _collection;
		}
	}
}
