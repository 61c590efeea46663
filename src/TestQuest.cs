/// <summary>
/// Produces no component name and uses an empty loader list, so no tables are loaded.
/// </summary>
public class TestQuest : LocationDefault<TestQuest>
{
	// 何もしない.
	public override string AutoComponentName (){ return null; }
	
	public override void setMessageTable ()
	{
	}
	
	public override void AutoComponentPreAction ()
	{
		base.AutoComponentPreAction ();
	}
	
	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<TestQuest> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<TestQuest>;
	}
	
	//collection variable is now necessary.
	object _collection;
	object collection {
		get {
			if (_collection==null) {
				_collection = new LSUser_TestQuest<TestQuest> () {
					gameObject = base.gameObject,
				};
			}
			return _collection;
		}
	}
}
