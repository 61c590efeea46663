/*
 * Loads an asset-bundle list as XML, from a server or a local path, and turns selected nodes of it
 * into handler entries. The entries are kept in one name-keyed dictionary that every static
 * accessor reads through the single instance. LoadXml must run first, because get, Count and
 * isLoaded read the loader it attaches. get merges the entries, may stop to show a cache-reload
 * dialog, and then runs a coroutine that opens the entries one at a time before calling back. The
 * unload methods release bundles in a coroutine that then frees unused assets and runs garbage
 * collection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class AssetBundleDLFromXML: MonoBehaviour {

    /// <summary>
    /// Set only by Awake. isNewAssetLoaded, NewAssetLoadedReset, Unload and LoadFromKeys use it
    /// without a null check, so a component must have awakened before they are called.
    /// </summary>
    private static AssetBundleDLFromXML _instance = null;
	/// <summary>
	/// Filled by the AddList delegate that get installs. It holds, without duplicates, the handlers
	/// whose isUpdateCheck is true, and each call to get clears it.
	/// </summary>
	public List<ABundleHundler> NewAsset = new List<ABundleHundler>();
    private SaveGameList<ABSettingFormat, ABSettingSaveJsonData> SaveDataOfAssetBundleHistoryCache;

    public static bool isNewAssetLoaded { get {return (_instance.NewAsset.Count > 0);}}
	public static void NewAssetLoadedReset(){
		_instance.NewAsset.Clear ();
	}
	
	public static AssetBundleDLFromXML instance { get{ return _instance; }}
    private float progress;
    /// <summary>
    /// The getter reads storage again on every access. The setter stores only when
    /// usingCreateFromType is not Empty; otherwise the value is dropped without notice.
    /// </summary>
    public SaveGameList<ABSettingFormat, ABSettingSaveJsonData> SaveDataOfAssetBundleHistory {
        get{
            SaveDataOfAssetBundleHistoryCache = SaveGameList<ABSettingFormat, ABSettingSaveJsonData>.read();
            return SaveDataOfAssetBundleHistoryCache;
        }
        set{
			if(LoadAssetBundle.usingCreateFromType != assetbundle_manager.usingCreateFromMemoryType.Empty)
				SaveGameList <ABSettingFormat, ABSettingSaveJsonData>.store (value);
        }
    }
    
    private ILoadXmlUser loader_instance { get; set; }
    /// <summary>
    /// ClearLoaderHundles destroys the components of these types that sit on this GameObject.
    /// </summary>
    static List<Type> ClearLoaderList = new List<Type>()
    {
        typeof(LoadAssetBundles_Containts),
        typeof(LoadJsons_GetResourceDownloadSignedUrl),
    };
    private float progress_max { get { return 1; } }
    
    public enum AddDownloadType
    {
        None,
        NewEntry,
        Versionup,
        Recover,
    }

    public static void Reset()
    {
        GameObject.Destroy(_instance);
        _instance = null;
    }
    /// <summary>
    /// Coroutines are stopped before the loader components are destroyed, so no running load uses a
    /// destroyed loader. Caching is reset even when no instance exists.
    /// </summary>
    public static void ClearLoaderHundles()
    {
        if(instance != null)
        {
            ABundleHundler.isStatickLoadEntry = null;
            //step-1: stop other asynccoroutine at ILoadXmlUser
            instance.StopAllCoroutines();
            
            //step-2: delete all loader
            foreach (Type load in ClearLoaderList)
            {
                Component[] delTargets =  instance.gameObject.GetComponents(load);
                foreach(Component dels in delTargets)
                {
                    GameObject.Destroy(dels);
                }
            }

            //step-3: unlink every loaded asset
            foreach (KeyValuePair<string, ABundleHundler> asset in getAssets())
            {
                asset.Value.isLoadEntry = false;
            }
        }
        
		//step-4: clear under the Caching
		AssetBundleCacheIO.InitCaching ();
    }
    public static AssetBundleDLFromXML getController(Type type)
    {
        // A component added here sets _instance in its own Awake, so later calls return that
        // component.
        return instance ?? LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<AssetBundleDLFromXML>();
    }

    void Awake()
    {
        _instance = this;
    }
	[SerializeField]
	public static Dictionary<string, bool> information_reserve_collection = new Dictionary<string, bool>();

	[SerializeField]
	IAssetBundleReloadSetting current_setting = null;

    [SerializeField]
    AssetBundleListSetting assetBundleListSetting = null;

    /// <summary>
    /// Records filename, category and path type in assetBundleListSetting, which get later compares
    /// against the saved copy. The old config for the key is removed before the new loader is
    /// attached, so only one loader is registered per key. setListLoaded or setListMissing runs
    /// when the load ends.
    /// </summary>
    public void LoadXml(bool fromServer, string category, Action setListLoaded, Action setListMissing)
    {
        LoaderSetting.pathType path_type = fromServer ? LoaderSetting.pathType.urlServerBundle : LoaderSetting.pathType.urlLocalBundle;
        string key = LoaderSetting_Method.getApiPath(category, path_type);


        assetBundleListSetting = new AssetBundleListSetting();
        assetBundleListSetting.filename = key;
        assetBundleListSetting.category = category;
        assetBundleListSetting.type = path_type;

        LoaderAttatch.RemoveConfig(key);
        if (fromServer)
            loader_instance = LoaderAttatch.setConfig<LoadXmls_AssetBundleList>(key);
        else
            loader_instance = LoaderAttatch.setConfig<LoadXmls_AssetBundleList_OfLocal>(key);


        loader_instance.setAction(setListLoaded, setListMissing);
        loader_instance.Load(category);

    }

    /// <summary>
    /// With no instance this returns a new empty dictionary, so additions to it are lost.
    /// </summary>
    public static Dictionary<string, ABundleHundler> getAssets()
    {
        return instance != null ? instance.assets : new Dictionary<string, ABundleHundler>();
    }
    private Dictionary<string, ABundleHundler> assets = new Dictionary<string, ABundleHundler>();
    /// <summary>
    /// A new key is added as it is. For a key already present, the new handler takes the slot but
    /// inherits the open AssetBundle. Example: "ui" is held with bundle B, and a reloaded list
    /// gives a fresh "ui" handler; that handler gets B, so the bundle stays usable.
    /// </summary>
    static void setAssets(Dictionary<string, ABundleHundler> addList)
    {
        if(addList.Count > 0)
        {
            foreach (KeyValuePair<string, ABundleHundler> kvp in addList)
            {
                if(!instance.assets.ContainsKey(kvp.Key))
                {
                    instance.assets.Add(kvp.Key, kvp.Value);
                }
                else{
					ABundleHundler assetbundle = instance.assets[kvp.Key];
					kvp.Value.assetbundle = assetbundle.assetbundle;
                    instance.assets[kvp.Key] = kvp.Value;
                }
            }
        }
    }

    public ABundleHundler hundle(string name)
    {
        // Returns null for an unknown name.
        return getAssets().ContainsKey(name) ? getAssets()[name] : null;
    }
    public AssetBundle table(string name)
    {
        // Returns null both for an unknown name and for a known handler whose bundle is not open
        // or was unloaded.
        return getAssets().ContainsKey(name) ? getAssets()[name].assetbundle : null;
    }

    public bool isLoaded()
    {
        return loader_instance.isLoaded();
    }

    //unloadList以外のAseetBundleを削減
    public static void UnloadWhitelisit(string[] dontUnloadkeys, bool bl=false, bool mustUnload=false)
    {
        Debug.Log ("call UnloadWhitelisit ... {0}", dontUnloadkeys != null ? dontUnloadkeys.Length : 0);
        // A null or empty list unloads everything, with mustUnlinkBundle false. Otherwise the
        // coroutine starts only if some key is not listed. Example: assets {a, b, c} with keys {b}
        // unloads a and c.
        if (dontUnloadkeys == null || dontUnloadkeys.Length == 0) {
            UnloadAll (bl, mustUnload, false);
        } else if (getAssets ().Count > 0 && dontUnloadkeys.Length > 0
           && getAssets()
                   .Where(c => {return !dontUnloadkeys.Contains(c.Key);})
                   .ToArray().Length > 0)
        {
           

            instance.StartCoroutine(instance._Unload(getAssets()
                    .Where(c => {return !dontUnloadkeys.Contains(c.Key);})
                    .Select((c) => {return c.Key;})
                    .ToArray()
						,bl, mustUnload));
        }

    }
    public static void UnloadAll(bool bl=false, bool mustUnload=false, bool mustUnlinkBundle = false)
    {
        if(getAssets().Count > 0)
        {
			instance.StartCoroutine(instance._Unload(getAssets().Select((c) => {return c.Key;}).ToArray(), bl, mustUnload, mustUnlinkBundle));
        }
    }
    /// <summary>
    /// mustUnload is true, so a handler's dontUnload flag is ignored. mustUnlinkBundle stays false,
    /// so the KEEPLINK_NOTUNLOAD setting can still skip the unload.
    /// </summary>
    public static void Unload(string[] keys, bool bl=false)
    {
        instance.StartCoroutine(instance._Unload(keys, bl, true));
    }
 
	/// <summary>
	/// An entry is unloaded only if its key is listed, its bundle is open, and either mustUnload is
	/// set or dontUnload is off. Clearing isLoadEntry and the bundle reference makes table() return
	/// null, so loadAsync will ask for the bundle again. bl is passed to AssetBundle.Unload.
	/// </summary>
	private IEnumerator _Unload(string[] keys, bool bl=false, bool mustUnload=false, bool mustUnlinkBundle=false)
    {
        IEnumerator _GCCollect =  GCCollect().GetEnumerator();
        // The first step runs GCCollect up to its first yield, so the "from" heap reading is taken
        // before anything is unloaded.
        _GCCollect.MoveNext();

		if ( mustUnlinkBundle || !LoaderSetting.instance.setting_AssetBundleLoad.KEEPLINK_NOTUNLOAD)
		{
			if (getAssets().Count > 0)
			{
				foreach (KeyValuePair<string, ABundleHundler> asset in getAssets())
				{
					if(keys.Contains(asset.Key) && asset.Value!=null && asset.Value.assetbundle != null)
					{
						if(mustUnload || !asset.Value.dontUnload){
							if (UtilityAssetBundleLoading.develop)
								Debug.Log ("unload assetbundle as  {0}", asset.Key);
							
							Debug.Log ("===================== mustUnlinkBundle =====================");
							asset.Value.isLoadEntry = false;
							asset.Value.assetbundle.Unload(bl);
							asset.Value.assetbundle =null;
						}
					}
				}
			}
		}
        
        //問われよるメモリを減らす
        yield return true;
        // Drains the rest of GCCollect: unused assets are freed, the GC runs, and the heap is read
        // a second time.
        while (_GCCollect.MoveNext()) { yield return true; }
    }

    public static IEnumerable GCCollect()
    {
        string from = getHeap ();
        yield return true;
		yield return Resources.UnloadUnusedAssets ();
		// The collection runs after UnloadUnusedAssets has been requested, and finalizers are
		// awaited before the heap is read again.
		GC.Collect();
        GC.WaitForPendingFinalizers();

        yield return true;

        string to = getHeap ();
        if (UtilityAssetBundleLoading.develop)
            Debug.Log ("called GC.Collect()  ...\nfrom: {0} / to:{1}", from, to);
    }

    static string getHeap(){
        // Total managed memory in bytes, plus the used heap in whole megabytes by integer
        // division. For example, 52,428,800 bytes gives 50MB.
        return "totalmemory:" + GC.GetTotalMemory(false) + "(heap:" + (Profiler.usedHeapSize / (1024 * 1024)) + "MB)";
    }
   
    public int Count(string index, string nodename)
    {
        // Counts the nodename children under the index node. The index node must exist, or the
        // call on its null result throws.
        return loader_instance.data.SelectSingleNode(LoadUri.getSelectNodeString(index)).SelectNodes(nodename).Count;
    }




	[ContextMenu("get_Information_reserve_collection")]
	void get_Information_reserve_collection(){
		Debug.Log ("information_reserve_collection? {0}", information_reserve_collection.Count);
		foreach (KeyValuePair<string, bool> info in information_reserve_collection) {
			Debug.Log ("...{0}/ {1}", info.Key, info.Value );
		}
	}
	/// <summary>
	/// Needs LoadXml to have finished and assetBundleListSetting to be set. Each nodename element
	/// under the index node becomes a handler, which is merged into the shared dictionary and added
	/// to setting.entries. The loading coroutine then calls callback when it is done.
	/// </summary>
	public void get(Action callback, string index, string nodename, IAssetBundleReloadSetting setting)
    {
		UrlTarget urlinstance = LoaderSetting_Method.urltarget_instance;
		// The current ticks are the fallback cache key, so the key changes on every call unless
		// the XML supplies one.
		urlinstance.BUNDLE_CACHE_KEY=(DateTime.Now.Ticks.ToString());
		
		System.Xml.XmlNode major_version = loader_instance.data.SelectSingleNode(LoadUri.getSelectNodeString(LoaderSetting.assetbundle_content_major_version));
		System.Xml.XmlNode cache_key_version = loader_instance.data.SelectSingleNode(LoadUri.getSelectNodeString(LoaderSetting.assetbundle_content_cache_key));

		if(major_version != null && major_version.SelectNodes(nodename).Count > 0)
		{
			// The version and cache key are taken from the first attribute of the first matching
			// child.
			LoaderSetting_Method.urltarget_instance.BUNDLE_MAJOR_VERSION = major_version.SelectSingleNode(nodename).Attributes[0].Value;
		}
		if(cache_key_version != null && cache_key_version.SelectNodes(nodename).Count > 0)
		{
			LoaderSetting_Method.urltarget_instance.BUNDLE_CACHE_KEY = cache_key_version.SelectSingleNode(nodename).Attributes[0].Value;
		}
		
        //[start]AutoReload
		AssetBundleListSetting saved = null;
		// The preload list skips the saved-setting check, so saved stays null and loading always
		// continues.
		if(index != LoaderSetting.instance.assetBundleContentsStrings.assetbundle_content_preloadid)
		{
	        assetBundleListSetting.BUNDLE_MAJOR_VERSION = LoaderSetting_Method.urltarget_instance.BUNDLE_MAJOR_VERSION;
	        assetBundleListSetting.BUNDLE_CACHE_KEY = LoaderSetting_Method.urltarget_instance.BUNDLE_CACHE_KEY;
	        assetBundleListSetting.index = index;
	        assetBundleListSetting.saved = false;
	        saved = LocationDefault<BackGroundFrame>.getSaveInstance().Read<AssetBundleListSetting>();
	        // The new setting is stored when nothing was saved before or when the saved one
	        // accepts it as an update.
	        if(saved == null || saved.isUpdateble(assetBundleListSetting))
	        {
	            assetBundleListSetting.saved = true;
	            LocationDefault<BackGroundFrame>.getSaveInstance().Store<AssetBundleListSetting>(assetBundleListSetting);
	        }
		}

        // Only an update to an earlier saved setting stops here; a first save goes on to load. The
        // load is abandoned, and confirming the dialog cleans the cache.
        if( saved != null && assetBundleListSetting.saved )
        {
            string reloadMessage = AutoCacheReloadMessage();
            DialogController.setActive (reloadMessage.Split (',')
                                  , () => {
                DialogController.setActive (false, () => {
                    UtilityAssetBundleLoading.CleanCache ();
                });
            }   );
            return;
        }
        //[end]

        System.Xml.XmlNode xmlNode = loader_instance.data.SelectSingleNode(LoadUri.getSelectNodeString(index));
        // A missing index node or no matching children returns without calling callback.
        if (xmlNode == null)
        {
            return;
        }
        else
        {
            if (xmlNode.SelectNodes(nodename).Count < 1)
            {
                return;
            }
            else
            {
                Dictionary<string, ABundleHundler> addList = new Dictionary<string, ABundleHundler>();
                System.Xml.XmlNodeList nodelist = xmlNode.SelectNodes(nodename);
                foreach (System.Xml.XmlElement node in nodelist)
                {
                    ABundleHundler assetSetting = new ABundleHundler().Set(node);

                    // Dictionary.Add throws if two elements in one list give the same name.
                    addList.Add(assetSetting.name, assetSetting);
                }


                // Merging first lets a reloaded handler inherit an open bundle before the
                // coroutine checks it.
                setAssets(addList);

                //重复的不会登入
                foreach (KeyValuePair<string, ABundleHundler> entry in addList)
                {
                    // Keys already in the setting keep their handler. A new handler is bound to
                    // the setting and kept only if isEntrieSafe passes.
                    if (setting.entries.ContainsKey(entry.Key))
                    {
                        continue;
                    }
                    entry.Value.SetSetting(setting);
                    if (entry.Value.isEntrieSafe())
                    {
                        setting.entries.Add(entry.Key, entry.Value);
                        
                    }
                }
				
				NewAssetLoadedReset();
				setting.AddList = (ss, tp)=>{
					if(ss.isUpdateCheck() && !NewAsset.Contains(ss))
						NewAsset.Add(ss);
				};
                setting.callback = callback;
                StartCoroutine(getToLoadListCoroutine(setting));
            }
        }
        
    }

    /// <summary>
    /// Loads the already-listed handlers whose keys are given. Keys not in the shared dictionary
    /// are dropped; with none left, the coroutine only calls callback. fromServer is false only
    /// when the keys include the preload asset filename. Each matched handler is rebound to this
    /// new setting.
    /// </summary>
    public static void LoadFromKeys(string[] keys, Action callback, bool view_information = true)
    {
		Debug.Log("<color=#12FF00>1.load keys at...{0}, {1}</color>", string.Join(", ", keys), view_information);
		IAssetBundleReloadSetting setting = new IAssetBundleReloadSetting(true, IAssetBundleReloadSetting.loadType.AllReloadAsset)
        {
			fromServer = !keys.Contains(LoaderSetting.instance.setting_AssetBundleFilename.preload_asset),
			isShowGauge = view_information,
            isCacheAccesss = true,

			access= IAssetBundleReloadSetting.accessFrom.FactoryAsset,
		};
		
        setting.entries = getAssets()
            .Where(c => { return keys.Contains(c.Key); })
            .ToDictionary(c => c.Key, c => { c.Value.SetSetting(setting); return c.Value; });
        setting.AddList = (ss, tp) => { };

        setting.callback = callback;
        instance.StartCoroutine(instance.getToLoadListCoroutine(setting));
    }

    /// <summary>
    /// Handlers run in order. A downloadable one is marked to open and reported as Recover;
    /// otherwise one that passes the update check is marked reloadable and reported as Versionup.
    /// Every handler gets UpdateCache.
    /// </summary>
    IEnumerator getToLoadListCoroutine(IAssetBundleReloadSetting setting)
    {
        Debug.Log("<color=#f00000>setting {0} </color>", string.Join("/ ", setting.entries.Select(c => {return c.Key;}).ToArray()));
		current_setting = setting;
		setReserveList(setting);

        foreach (ABundleHundler hundler in setting.entries.Values)
        {
            if (hundler.isDownloadable())
            {
                hundler.isOpenAssetBundle = true;
                hundler.Addfrom = ABundleHundler.AddType.isToLoadCoroutine_ResultGet;
				setting.AddList(hundler, AddDownloadType.Recover);
            }
            else if (hundler.isUpdateCheck())
            {
				hundler.isReloadable = true;
                hundler.Addfrom = ABundleHundler.AddType.none;
				setting.AddList(hundler, AddDownloadType.Versionup);
            }
            hundler.UpdateCache();

            if (hundler.isOpenAssetBundle)
            {
                StartCoroutine(hundler.isToLoadCoroutine());
                // Each opened handler is awaited before the next one starts, so a handler whose
                // loaded flag never sets holds up the rest and the callback.
                while (!hundler.isToLoadCoroutine_Loaded) { yield return true; }
                //必ず通さない. (e.g. WWWで取りこぼし)
                if (hundler.isToLoadCoroutine_ResultGet) { }
            }
			// Marks the handler as finished in the reserve table, but only if setReserveList
			// recorded it.
			if(information_reserve_collection.ContainsKey(hundler.name))
				information_reserve_collection[hundler.name] = true;
        }

        //clear keeper
		if(DialogLoadingController.getInstance() != null)
			DialogLoadingController.getInstance ().isAllDownload = false;
            
        // Runs only after every entry has been handled.
        setting.callback();
        yield break;
    }
	/// <summary>
	/// The table is cleared only when every recorded entry has finished, so an unfinished run keeps
	/// its entries. Example: {a:true, b:true} is cleared; {a:true, b:false} is kept, and a new
	/// downloadable c is added as false.
	/// </summary>
	void setReserveList(IAssetBundleReloadSetting setting)
	{
		if(information_reserve_collection.Count > 0)
		{
			if(information_reserve_collection.Where(c => {return !c.Value;}).Count() == 0)
			{
				information_reserve_collection.Clear();
			}
		}
		
		foreach(ABundleHundler info in setting.entries.Values)
		{
			if(info.isDownloadable() && !information_reserve_collection.ContainsKey(info.name) )
			{
				information_reserve_collection.Add(info.name, false);
			}
		}
	}
	
	//AssetBundleの存活状態で再Load頻度を抑える
	public void setToLoadList(string assetname, ABundleHundler setting)
	{
		// Reads the history from storage. A record with the same name is removed, the new record
		// is appended, and the list is written back; the setter may skip the write.
		SaveGameList<ABSettingFormat, ABSettingSaveJsonData> listhundle = SaveDataOfAssetBundleHistory;
		if(listhundle.list.Count > 0){
			for(int i = 0; i < listhundle.list.Count; i++)
			{
				ABSettingFormat fm = listhundle.list.ElementAt (i);
				if(assetname == fm.name)
				{
					listhundle.list.RemoveAt(i);
				}
			}
		}
		listhundle.list.Add(new ABSettingFormat().Set(setting));

		SaveDataOfAssetBundleHistory = listhundle;
	}

	public void OnDestroy(){
		// Destroys the GameObject that holds the loader attached by LoadXml.
		if (loader_instance != null)
			Destroy(loader_instance.gameObject);
    }
    private string AutoCacheReloadMessage()
    {
		return Messages.get (LocationEntityBase<BackGroundFrame>.getInstance ().transform, "AssetBundleDLFromXML.AutoCacheReloadMessage");
    }
}
