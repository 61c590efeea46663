/// <summary>
/// Both screens pass their own type to LocationDefault and add no setup of their own.
/// </summary>
public class LoginNotice : LocationDefault<LoginNotice> {
	public LoginNotice () {
	}

	/// <summary>The close button closes the notice, as back does.</summary>
	void Event_Select_Close () {
		state.OnBackButton();
	}
}
public class Takeover : LocationDefault<Takeover> {
	public Takeover () {
	}
}

/// <summary>
/// Base of every location: on creation it loads its messages (Message_&lt;name&gt;), its prefab
/// parts (UriOfPrefab_&lt;name&gt;), attaches its APEvent_&lt;root name&gt; handler, runs the data
/// loaders of getLSUserCollectionClass, then reports isProgressFinish and calls OnLoaded.
/// AutoComponentName null means a location that loads nothing.
/// </summary>
public class LocationDefault<T> : LocationEntityBase<T> where T : class
{
	/// <summary>The name the location's content files are found by.</summary>
	public virtual string AutoComponentName() { return typeof(T).ToString(); }

	/// <summary>Registers the location's message table.</summary>
	public virtual void setMessageTable()
	{
		string name = AutoComponentName();
		if (name != null) Messages.setTable(name, new Message_ja(name));
	}

	public virtual void AutoComponentPreAction()
	{
		setMessageTable();
	}

	public virtual bool AutoComponentPreActionFinished() { return true; }

	public virtual void AutoComponentPostAction() { }

	/// <summary>Whether the data loaders load before the content, which then waits for ContentReady.</summary>
	protected virtual bool DataBeforeContent { get { return false; } }
	protected virtual bool ContentReady() { return true; }

	/// <summary>The data loaders of this location, or null for none.</summary>
	protected virtual ILoadStreamUserCollection<T> getLSUserCollectionClass() { return null; }

	/// <summary>The loads the location has begun, in order (its content name each time); isProgressFinish tells when they are done.</summary>
	public System.Collections.Generic.List<string> ProgressList = new System.Collections.Generic.List<string>();

	protected override void Awake()
	{
		base.Awake();
		StartCoroutine(Loading());
	}

	System.Collections.IEnumerator Loading()
	{
		// One frame later, so whoever created the location has set it up.
		yield return null;
		ILoadStreamUserCollection<T> collection = getLSUserCollectionClass();
		if (DataBeforeContent && collection != null) {
			if (collection.gameObject == null) collection.gameObject = gameObject;
			collection.Load();
			while (!collection.isLoaded()) yield return null;
		}
		isDataLoaded = true;
		while (!ContentReady()) yield return null;
		string name = AutoComponentName();
		ProgressList.Add(name);
		AutoComponentPreAction();
		while (!AutoComponentPreActionFinished()) yield return null;

		if (name != null) {
			LoadPrefabs prefabs = new LoadPrefabs(transform, name);
			yield return StartCoroutine(prefabs.Load());
			while (!Messages.isLoaded(name)) yield return null;
		} else {
			// No content: the location's own texts (its dialogs) are still read.
			while (!Messages.isLoaded(gameObject.name)) yield return null;
		}

		System.Type apevent = LoadUri.getTypeAPEvent(transform);
		if (apevent != null && GetComponent(apevent) == null) gameObject.AddComponent(apevent);

		if (collection != null && !DataBeforeContent) {
			if (collection.gameObject == null) collection.gameObject = gameObject;
			collection.Load();
			while (!collection.isLoaded()) yield return null;
		}

		AutoComponentPostAction();
		isProgressFinish = true;
		Debug.Log("location loaded ...{0}", typeof(T));
		if (OnLoaded != null) OnLoaded();
	}

	/// <summary>Lets go of the assets the location no longer shows.</summary>
	public void UnloadAssets()
	{
		UnityEngine.Resources.UnloadUnusedAssets();
	}

	static SaveGame saveInstance;
	/// <summary>The save data kept under this location's name, null while it is not loaded.</summary>
	public static SaveGame getSaveInstance()
	{
		if (saveInstance == null && getInstance() != null) {
			saveInstance = new SaveGame((getInstance() as UnityEngine.Component).name, LoaderSetting.instance.SAVEGAME_VERSION);
		}
		return saveInstance;
	}
}
