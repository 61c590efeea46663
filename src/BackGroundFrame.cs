/*
 * Background location that holds pending location changes and screen mask objects, exposed through
 * static accessors that always go to the singleton instance. Callers queue a replacing state in
 * next_state, several states in the additive list, or one state in additive_state_single.
 * checkState applies at most one of these kinds per call, in that priority order, and clears what
 * it applied. Startup waits until the preload bundle has finished and its table is found. After
 * loading it shows a tap prompt the first time, waits for a click, then queues the boot frame
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class BackGroundFrame : LocationDefault<BackGroundFrame>
{
	public enum ScreenFilter
	{
		ScreenFilter,
		ScreenBlack,
		ScreenWhite
	}

	/// <summary>
	/// Static, so it outlives any instance: only the first tapAttention run in the process shows
	/// the prompt and waits for input.
	/// </summary>
	static bool firstWait = true;
	public UILabel progress_view_object;

	ILocationLoaderOnState _next_state;
	public static ILocationLoaderOnState next_state {
		get {return LocationEntityBase<BackGroundFrame>.getInstance()._next_state;}
		set {LocationEntityBase<BackGroundFrame>.getInstance()._next_state = value;}
	}

	List<ILocationLoaderOnState> _additive_state_list = new List<ILocationLoaderOnState>();
	public static List<ILocationLoaderOnState> additive_state_list {
		get {return LocationEntityBase<BackGroundFrame>.getInstance()._additive_state_list;}
		// Assigning appends each element to the existing list rather than replacing it.
		set {
			foreach( ILocationLoaderOnState ls in value )
				LocationEntityBase<BackGroundFrame>.getInstance()._additive_state_list.Add( ls );
		}
	}
	public static ILocationLoaderOnState additive_state {
		// Reads the first queued state without removing it, while the setter appends, so repeated
		// sets queue several states.
		get {return LocationEntityBase<BackGroundFrame>.getInstance()._additive_state_list.Count > 0 ? LocationEntityBase<BackGroundFrame>.getInstance()._additive_state_list.ElementAt(0) : null;}
		set {LocationEntityBase<BackGroundFrame>.getInstance()._additive_state_list.Add( value );}
	}

	ILocationLoaderOnState _additive_state_single;
	public static ILocationLoaderOnState additive_state_single {
		get {return LocationEntityBase<BackGroundFrame>.getInstance()._additive_state_single;}
		set {LocationEntityBase<BackGroundFrame>.getInstance()._additive_state_single = value;}
	}

	string asset_preload { get { return LoaderSetting.instance.setting_AssetBundleFilename.preload_asset; } }


	void Start()
	{
		foreach( IMainframeUpdateTask task in LoaderSetting.mainframe_update_task ) {
			base.StartCoroutine( task.play() );
		}
	}
	
	public static void ScreenAlpha( float set ) {
		// Requires a black mask that has a TweenAlpha child to be registered in screenfiler.
		getScreenMaskObject( ScreenFilter.ScreenBlack ).GetComponentInChildren<TweenAlpha>().value = set;
	}
	
	public static GameObject getScreenMaskObject( ScreenFilter filter = ScreenFilter.ScreenBlack )
	{
		// Keyed by the enum name, e.g. ScreenFilter.ScreenWhite looks up "ScreenWhite"; an
		// unregistered filter yields null.
		return LocationEntityBase<BackGroundFrame>.getInstance().screenfiler.ContainsKey(filter.ToString()) ? LocationEntityBase<BackGroundFrame>.getInstance().screenfiler[filter.ToString()] : null;
	}

	public static ACIFader getScreenFader( ScreenFilter filter = ScreenFilter.ScreenBlack )
	{
		GameObject gobj = getScreenMaskObject( filter );
		return gobj != null ? gobj.GetComponentInChildren<ACIFader>() : null;
	}
	
	public Dictionary<string, GameObject> screenfiler = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// Only the replacing state and masks are cleared; both additive queues keep their contents.
	/// </summary>
	public static void Reset()
	{
		next_state = null;
		LocationEntityBase<BackGroundFrame>.getInstance().screenfiler.Clear();
	}

	//------------------------ Task 初期起動用の物
	public override string AutoComponentName()      { return this.name; }
	public override bool   AutoComponentPreActionFinished() {
		// Ready once the preloading location exists, its download has finished and a table is
		// registered under the preload asset name.
		return
			LocationEntityBase<AssetBundlePreLoading>.getInstance() != null &&
				IAssetBundleDL<AssetBundlePreLoading>.isFinish            &&
				AssetBundleDLFromXML.instance.table( asset_preload ) != null
		;
	}
	public override void   AutoComponentPreAction()
	{
		PluginInterface.Initialize();

		PlayerSetting_Android ps = new PlayerSetting_Android();
		ps.execute();
		Debug.Log( "load PlayerSetting  ...{0}", ps );

		AssetBundleCacheIO.ClearNow( false );
		// The preload asset is loaded only after the local reload calls back, so it never starts
		// before ReloadLocal completes.
		IAssetBundleDL<AssetBundlePreLoading>.ReloadLocal( ()=>{
			base.StartCoroutine( new FactoryPrefabFromAssetBundle().loadAsync( asset_preload, null ) );
			Debug.Log( "AssetBundlePreLoading. ReloadLocal. ok" );
		} );

		base.AutoComponentPreAction();
	}

	public override void AutoComponentPostAction()
	{
		// Appends a handler on each call, so the tap coroutine starts once per PostAction call
		// each time loading finishes.
		OnLoaded += () => {
			base.StartCoroutine("tapAttention");
		};
		base.AutoComponentPostAction();
	}
	
	IEnumerator tapAttention()
	{
		if( firstWait ) {
			GameObject gobj = GameObject.Find("Tap_Button");
			if (gobj) {
				for (int i=0; i<gobj.transform.childCount; i++) {
					Transform tf = gobj.transform.GetChild(i);
					NGUITools.SetActive(tf.gameObject, true);
				}
			}
			// Polls every 0.01 seconds until the primary mouse button or a touch goes down.
			while( !Input.GetMouseButtonDown(0) ) {
				yield return new WaitForSeconds(0.01f);
			}
			firstWait = false;
		}

		// The boot state is only queued here; checkState performs the actual location change.
		next_state = new LLState_BootFrame();
		yield break;
	}

	public static void checkState()
	{
		if( LocationEntityBase<BackGroundFrame>.getInstance() == null ) return;
		if(	next_state != null ) {
			// A boot frame queued while a state is active is logged as a logout, and any other
			// change as a state change.
			if( next_state.GetType() == typeof(LLState_BootFrame) && LocationEntityBase<BackGroundFrame>.getInstance().state != null ) {
				AppLogger.Write( LoaderSetting.LoggerType.LOGOUT, next_state );
			} else {
				AppLogger.Write( LoaderSetting.LoggerType.CHANGESTATE, next_state );
			}
			LocationEntityBase<BackGroundFrame>.ChangeLocation( next_state );
			next_state = null;
		}
		else if( additive_state_list != null && additive_state_list.Count > 0 ) {
			foreach( ILocationLoaderOnState als in additive_state_list )
				LocationEntityBase<BackGroundFrame>.AdditiveLocation( als );
			additive_state_list.Clear();
		}
		else if( additive_state_single != null )
		{
			LocationEntityBase<BackGroundFrame>.AdditiveLocationSingle( additive_state_single );
			additive_state_single = null;
		}
	}


	/// <summary>
	/// True if getAdditionStateInstance finds an instance, or if the additive list holds a state of
	/// exactly TState; subclasses do not match and additive_state_single is not checked.
	/// </summary>
	public bool ConfirmAdditionStateInstance<TState>() where TState : class
	{
		TState instant = getAdditionStateInstance<TState>();
		if( instant != null ) return true;
		
		if( additive_state_list.Count > 0 ) {
			return additive_state_list.Where((ILocationLoaderOnState c) => (c.GetType().Equals(typeof(TState)))).Count() > 0;
		}
		
		return false;
	}
}
