public class QuestResult : LocationDefault<QuestResult>
{
	/// <summary>The quest end's answer is there before the result dialog, which reads it when it wakes.</summary>
	protected override bool DataBeforeContent { get { return true; } }

	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<QuestResult> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<QuestResult>;
	}
	
	//collection variable is now necessary.
	object _collection;
	object collection {
		get {
			// Without an instance a collection with no gameObject is returned but not cached,
			// so it is built again later.
			if( LocationEntityBase<QuestResult>.getInstance() == null )
			{
				Debug.Log( "QuestResult.getInstance() is NULL ----------------------------------------------------" );
				if (_collection==null) {
					return new LSUser_QuestResult<QuestResult> ();
				}
			} else {
				if (_collection==null) {
					_collection = new LSUser_QuestResult<QuestResult> () {
						gameObject = LocationEntityBase<QuestResult>.getInstance().gameObject,
					};
				}
			}
			return _collection;
		}
	}
}
