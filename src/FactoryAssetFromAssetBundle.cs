/*
 * Gets an asset of type T out of a named bundle held by AssetBundleDLFromXML. loadAsync asks for
 * the bundle through LoadFromKeys when it is neither open nor already being loaded, and waits for
 * it. It then loads the path asynchronously, and either instantiates the result or marks it
 * through UnInstantiate. Callers poll isLoaded and read LoadAsyncResult. The static Load runs a
 * FactoryPrefabFromAssetBundle loader on the BackGroundFrame entity and passes its result to a
 * callback. The load methods read synchronously from a bundle that is already open.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class FactoryAssetFromAssetBundle <T> where T : class{
	
	public bool ifOnetimeToUnload = true;
	
	public FactoryAssetFromAssetBundle(){}
	
	/// <summary>
	/// A static field of a generic class, so one lock object is shared by every instance with the
	/// same T.
	/// </summary>
	private static object hundler = new object();
    public bool isLoaded{get;set;}
	private float progress_max { get { return 1; } }
	private float progress{get;set;}
	public T LoadAsyncResult{get;set;}
	
	/* static asset */
	public static IEnumerator Load (
		string bundlename
		, string prefabname ,System.Action<T> result){
		FactoryPrefabFromAssetBundle loader = new FactoryPrefabFromAssetBundle();
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(bundlename, prefabname, true));
		TryLoop loop = new TryLoop().setMethod(() =>{ return !loader.isLoaded; });
		while(loop.Next())
		{
			yield return true;
		}
		// Hands the loaded asset to the caller's callback.
		result(loader.LoadAsyncResult as T);
	}
	
	/* share asset only */
	public bool Contains(
		string name
		, string path){
		// Returns false, with an error, when no controller exists or the bundle is not open, and
		// false for an empty path.
		if(AssetBundleDLFromXML.instance == null)
		{
			Debug.LogError("Missing asset of check Contains! \n ...{0},  {1}", name, path);
			return false;
		}
		if(string.IsNullOrEmpty(path)) return false;

		
		AssetBundle table = AssetBundleDLFromXML.instance.table(name);
		if(table == null)
		{
			Debug.LogError("Missing asset table!\n ...{0}", name);
			return false;
		}
		
		return table.Contains(path);
	}
	public IEnumerator loadAsync(
		string name
		, string path = null
		, bool instantiate = true
		, bool showinfo = false
		)
	{
		LoadBase.isLoadingHidden (true, this);
		isLoaded = false;
		
		System.Func<AssetBundle> getAsset = () => {return (AssetBundleDLFromXML.instance != null) ? AssetBundleDLFromXML.instance.table (name) : null;};
		System.Func<bool> isReserve = () => {
			return (AssetBundleDLFromXML.instance != null) ? AssetBundleDLFromXML.instance.hundle (name) != null && AssetBundleDLFromXML.instance.hundle (name).isLoadEntry : false;
		};
		System.Func<bool> isMissing = () => { return getAsset () == null; };
		// An unknown handler counts as an error, which ends the wait for the bundle.
		System.Func<bool> isError = () => { return AssetBundleDLFromXML.instance.hundle (name) != null ? AssetBundleDLFromXML.instance.hundle (name).isError : true; };


		if (AssetBundleDLFromXML.instance == null) {
			Debug.LogError ("Missing asset! \n ...{0},  {1}", name, path);
			goto finish;
		}
		
		// The bundle is requested only when it is absent and its handler is not already being
		// loaded, so concurrent callers do not start duplicate runs.
		if(isMissing() && !isReserve()){
			
			// The wait ends when the bundle arrives or the load run ends without it (no list names it,
			// or its download failed).
			bool loadRunEnded = false;
			AssetBundleDLFromXML.LoadFromKeys(new string[]{name}, () => { loadRunEnded = true; }, showinfo);
			while (isMissing() && !loadRunEnded) { yield return true; }
		}         
		
		//pass asset
		if (string.IsNullOrEmpty (path) && (bool)getAsset ()) {
			
		}
		else if (!isError () && !isMissing () && !getAsset ().Contains (path)) {
			Debug.LogWarning ("Missing asset! \n ...{0}: {1} / {2}: {3}", name, getAsset (), path, (!isMissing()) ? getAsset ().Contains (path).ToString() : "empty");
		}
		else {
			lock (hundler) {
				AssetBundle table = null;
				// Waits until the bundle opens or its handler reports an error.
				TryLoop preload = new TryLoop ().setMethod (() => { 
					table = getAsset();
					return (table == null && !isError());
				});
				
				while(preload.Next ()) {
					yield return true;
				}
				
				if (table == null) {
					Debug.LogError("Missing asset table!\n ...{0}", name);
					goto finish;
				}
				
				if (!string.IsNullOrEmpty (path)) {
					AssetBundleRequest request = table.LoadAsync (path, typeof(T));
					if(request == null){
						Debug.LogWarning ("Missing asset request!\n ...{0},{1}", path, typeof(T));
						goto finish;
					}
					TryLoop loop = new TryLoop().setMethod(() =>{
						progress = request.progress;
						return !request.isDone;
					});
					while(loop.Next())
					{
						yield return true;
					}
                    
					if (request.asset != null)
					{
						// Either a clone is returned, or the bundle's own object is returned after
						// being marked.
						LoadAsyncResult = instantiate ? UnityEngine.Object.Instantiate(request.asset) as T : UnInstantiate<T>(request.asset);
                    }
                    else
                    {
                        Debug.LogWarning ("Missing asset! \n...{0},  {1}", name, path);
                    }
				}
			}
		}
		// Every exit after the mark ends here, so callers that poll isLoaded go on and the mark is cleared.
		finish:
		isLoaded = true;
		
		LoadBase.isLoadingHidden (false, this);
		yield break;
	}
	public T0 load<T0> (
		string name
		, string path) where T0 : class {
		// Synchronous. A controller must exist; null is returned when the bundle is not open.
		if(AssetBundleDLFromXML.instance.table (name) == null)
		{
			Debug.LogError ("missing assetbundle at {0}",name);
			return null;
		}
		return AssetBundleDLFromXML.instance.table (name).Load(path, typeof(T0)) as T0;
	}
	public T load (
		string name
		, string path) {
		if(AssetBundleDLFromXML.instance.table (name) == null)
		{
			Debug.LogError ("missing assetbundle at {0}",name);
			return null;
		}
		return AssetBundleDLFromXML.instance.table (name).Load(path, typeof(T)) as T;
	}
	/// <summary>
	/// Returns the target itself, not a copy. A GameObject gets the
	/// VALVORIAFactoryAssetFromAssetBundle component added once; other types are only cast.
	/// </summary>
	public static T0 UnInstantiate<T0>(UnityEngine.Object target) where T0 : class
	{
		if (typeof(T0) == typeof(GameObject)) {
			VALVORIAFactoryAssetFromAssetBundle observeInstance = (target as GameObject).GetComponent<VALVORIAFactoryAssetFromAssetBundle>();
			if(observeInstance == null)
				(target as GameObject).AddComponent<VALVORIAFactoryAssetFromAssetBundle>();
		}
		

		return target as T0;
	}
}
