public class VSequenceViewer : LocationDefault<VSequenceViewer>
{
	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<VSequenceViewer> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<VSequenceViewer>;
	}
	
	//collection variable is now necessary.
	object _collection;
	object collection {
		get {
			// getInstance() must not be null on first access; the collection is then cached for
			// this object's lifetime.
			if (_collection==null) {
				_collection = new LSUser_VSequenceViewer<VSequenceViewer> () {
					gameObject = LocationEntityBase<VSequenceViewer>.getInstance().gameObject,
				};
			}
			return _collection;
		}
	}
}
