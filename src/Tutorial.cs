// QuestロケーションのようなものだけどTutorial用に作る.
public class Tutorial : LocationDefault<Tutorial>
{
	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<Tutorial> getLSUserCollectionClass ()
	{
		// The getter always builds an LSUser_Tutorial, so this cast never yields null.
		return collection as ILoadStreamUserCollection<Tutorial>;
	}

	//collection variable is now necessary.
	object _collection;
	/// <summary>
	/// Built lazily and cached. If no Tutorial instance exists yet, it is built without a
	/// gameObject, and that copy stays cached even after an instance appears.
	/// </summary>
	object collection {
		get {
			if( LocationEntityBase<Tutorial>.getInstance() == null )
			{
				Debug.Log( "Tutorial.getInstance() is NULL ----------------------------------------------------" );
				if (_collection==null) {
					_collection = new LSUser_Tutorial<Tutorial> ();
				}
			} else {
				if (_collection==null) {
					_collection = new LSUser_Tutorial<Tutorial> () {
						gameObject = LocationEntityBase<Tutorial>.getInstance().gameObject,
					};
				}
			}
			return _collection;
		}
	}
}
