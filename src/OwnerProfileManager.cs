using System;

/// <summary>
/// Profile location whose tables can be reloaded in place through Reload.
/// </summary>
public class OwnerProfileManager : Lobby_Basic<OwnerProfileManager>
{
	//override confirms. for using Legacy system of ILSU method.
	public override string AutoComponentName ()
	{
		return null;
	}
	
	//can override confirms. for using not implimented Message System.
	public override void setMessageTable ()
	{
	}	
	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<OwnerProfileManager> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<OwnerProfileManager>;
	}

	//collection variable is now necessary.
	object _collection;
	object collection {
		get {
			// The collection is built once and bound to this object's gameObject, so Reload finds
			// and replaces components on the same object that loaded them.
			if (_collection==null) {
				_collection = new LSUser_OwnerProfileManager<OwnerProfileManager> () {
					gameObject = base.gameObject,
				};
			}
			return _collection;
		}
	}



	//ローディングリストを再読み込み
	private void _Reload()
	{
		Debug.Log( "BackGroundFrame.getInstance().laststate? {0}", BackGroundFrame.getInstance().laststate );

Debug.LogWarning( "call OwnerProfileManager.Reload..." );
		LSUser_OwnerProfileManager< OwnerProfileManager > collection_ = this.collection as LSUser_OwnerProfileManager<OwnerProfileManager>;

		// Only the ReloadList tables are renewed; the tutorial master from List stays as loaded.
		foreach( System.Type i in collection_.ReloadList() )
		{
			UnityEngine.Component comp = collection_.gameObject.GetComponent( i );
			if( comp != null )
			{
				// Unity's Destroy takes effect after the current frame, so the old and new
				// components briefly exist together.
				UnityEngine.Object.Destroy( comp );
			}
			collection_.gameObject.AddComponent( i );
		}

		//リロード時間を更新
		LoadJsons_GetUrlList.pre_load_time = DateTime.Now;
	}
	
	public static void Reload()
	{
		getInstance()._Reload();
	}
}
