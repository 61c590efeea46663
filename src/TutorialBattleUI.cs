/// <summary>
/// A tutorial battle UI location whose load list comes from a lazily cached
/// LSUser_TutorialBattleUI, so only the tutorial message loader is read.
/// </summary>
public class TutorialBattleUI : LocationDefault<TutorialBattleUI>
{
	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<TutorialBattleUI> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<TutorialBattleUI>;
	}
	
	//collection variable is now necessary.
	object _collection;
	object collection {
		get {
			// If no instance exists yet, the collection is cached without a gameObject and is not
			// replaced later.
			if( LocationEntityBase<TutorialBattleUI>.getInstance() == null )
			{
				Debug.Log( "TutorialBattleUI.getInstance() is NULL ----------------------------------------------------" );
				if (_collection==null) {
					_collection = new LSUser_TutorialBattleUI<TutorialBattleUI> ();
				}
			} else {
				if (_collection==null) {
					_collection = new LSUser_TutorialBattleUI<TutorialBattleUI> () {
						gameObject = LocationEntityBase<TutorialBattleUI>.getInstance().gameObject,
					};
				}
			}
			return _collection;
		}
	}
}
