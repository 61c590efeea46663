/// <summary>
/// BattleUI JSON を取得するのに使用.
/// </summary>
public class DebugBattleUI : LocationDefault<DebugBattleUI>
{
	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<DebugBattleUI> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<DebugBattleUI>;
	}
	
	//collection variable is now necessary.
	object _collection;
	object collection {
		get {
			// With no instance yet, the collection is created without a gameObject. It is cached,
			// so a later access does not attach one even after the instance appears.
			if( LocationEntityBase<DebugBattleUI>.getInstance() == null )
			{
				Debug.Log( "DebugBattleUI.getInstance() is NULL ----------------------------------------------------" );
				if (_collection==null) {
					_collection = new LSUser_DebugBattleUI<DebugBattleUI> ();
				}
			} else {
				if (_collection==null) {
					_collection = new LSUser_DebugBattleUI<DebugBattleUI> () {
						gameObject = LocationEntityBase<DebugBattleUI>.getInstance().gameObject,
					};
				}
			}
			return _collection;
		}
	}

	/// <summary>
	/// The switches start checked, as the panel takes them: a checked switch is one not asked for yet
	/// (the panel reads a switch whose value equals its battle flag as pressed).
	/// </summary>
	public override void AutoComponentPostAction()
	{
		foreach (UIToggle toggle in GetComponentsInChildren<UIToggle>(true)) {
			toggle.value = true;
		}
	}
}
