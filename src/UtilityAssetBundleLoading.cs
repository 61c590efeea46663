/*
 * Static helpers for asset bundle loading. Most calls go to the tutorial or default loader
 * depending on Account.IsTutorial. CleanCache wipes caches and saved settings, then reboots.
 * Reload<T> resets a location, queues a completion check and installs a pre-action that starts
 * loading the config.
 */
using System;
using System.Collections;
using UnityEngine;

public static class UtilityAssetBundleLoading
{
	public static bool develop
	{
		get {
			return LoaderSetting.instance.Debug_LoadStreaming;
		}
	}

	public static void CleanCache()
	{
		string item = "UtilityAssetBundleLoading.CleanCache";

		// Marks loading as active under this item key for the duration of the cleanup.
		LoadBase.isLoading( true, item );

		AssetBundleCacheIO.ClearNow( true );

		SaveGameList<ABSettingFormat, ABSettingSaveJsonData>.Delete();

		OnBoot reboot = GameObject.FindObjectOfType<OnBoot>();

		// Reboot runs this delegate with its continuation, which is held back until Caching
		// reports ready after the cache clean.
		Action<Action> rebootClass = delegate( Action exec )
		{
			Caching.CleanCache();
			Action anno = () => {
				exec();
				Debug.Log( "finished Caching.CleanCache()" );
			};
			reboot.StartCoroutine( checkCacheReady( anno ) );
		};
		reboot.Reboot( rebootClass );
	}
	static IEnumerator checkCacheReady( Action callback ) {
		while( true ) {
			if( Caching.ready ) {
				callback();
				yield break;
			}
			// Yielding a value resumes the loop on the next frame, so readiness is checked once
			// per frame.
			yield return true;
		}
	}


	public static void ClearLocation()
	{
		if( Account.IsTutorial )
			LocationEntityBase<AssetBundleTutorialLoading>.ClearLocation();
		else
			LocationEntityBase<AssetBundleLoading>.ClearLocation();
	}
	public static void ReloadAtDefaultOrTutorial( Action callback, Action error = null)
	{
		if( Account.IsTutorial )
			IAssetBundleDL<AssetBundleTutorialLoading>.Reload( callback , error );
		else
			IAssetBundleDL<AssetBundleLoading>.Reload( callback , error );
	}

	public static void ReadyAtDefaultOrTutorial( Action callback, Action error = null)
	{
		if( Account.IsTutorial )
			IAssetBundleDL<AssetBundleTutorialLoading>.Ready( callback, error );
		else
			IAssetBundleDL<AssetBundleLoading>.Ready( callback, error );
	}

	public static void UpdateAndReadyAtDefaultOrTutorial( Action callback, Action error = null)
	{
		if( Account.IsTutorial )
			IAssetBundleDL<AssetBundleTutorialLoading>.UpdateAndReady( callback , error );
		else
			IAssetBundleDL<AssetBundleLoading>.UpdateAndReady( callback, error );
	}

	public static bool isFinishAtDefaultOrTutorial {
		get {
			return Account.IsTutorial ? IAssetBundleDL<AssetBundleTutorialLoading>.isFinish : IAssetBundleDL<AssetBundleLoading>.isFinish;
		}
	}


	public static void Reload<T>( Action cb, Action OnMissingConfig, IAssetBundleReloadSetting setting ) where T : class
	{
		if( develop )
			Debug.Log( "call Reload @ {0}/ isLoadAsset :{1}, fromServer: {2}", typeof(T), setting.type, setting.fromServer );

		Action OnLoadedConfig = null;

		if( OnLoadedConfig == null )  OnLoadedConfig = ()=>{};

		// Substitutes a no-op so the logging handler below can be appended to a null argument.
		if( OnMissingConfig == null ) OnMissingConfig = ()=>{};

		OnLoadedConfig += ()=>{
			if( develop ) Debug.Log( ".OnLoadedConfig @ {0}", typeof(T) );
		};

		OnMissingConfig += ()=>{
			if( develop ) Debug.LogError( ".OnMissingConfig @ {0}", typeof(T) );
		};

		LocationEntityBase<T>.ClearLocation();
		LocationEntityBase<T>.LoadLocation( ()=>{} );


		// Type, callback hash and current time keep the queue id distinct across repeated reloads.
		string QUEBOXT_ID = "Reload."+typeof(T)+cb.GetHashCode()+Time.time;
		int counter = 0;
		int countok = 10;
		Func<bool> CheckDownloadState = () => {
			LoadAssetBundle.setProgress( LoadAssetBundle.progress.Loading );
			// The counter advances only while isFinish is true, so the check succeeds on the
			// twelfth finished poll (counter 11 exceeds 10). Progress is set on every poll.
			return IAssetBundleDL<T>.isFinish ? ( counter++ ) > countok : false;
		};
		Action finallize = ()=>{
			IAssetBundleDL<T> abdl = LocationEntityBase<T>.getInstance() as IAssetBundleDL<T>;
			// cb runs only when every asset has loaded, but the progress display is cleared either
			// way.
			if( abdl != null && abdl.isLoadedOfAllAssets ) {
				cb();
			}
			LoadAssetBundle.clearProgress();
		};


		QueboxCollection.createQueboxAndAddQue( QUEBOXT_ID, CheckDownloadState, finallize );


		IAssetBundleDL<T> iab = LocationEntityBase<T>.getInstance() as IAssetBundleDL<T>;
		iab.AddPreAction = () => {
			iab.LoadSetting = setting;
			iab.LoadSetting.isShowGauge = iab.view_information();
			Debug.Log( "********* instance.download {0}, {1}", typeof(T), AssetBundleDLFromXML.getController(typeof(T)) );
			iab.download =  AssetBundleDLFromXML.getController( typeof(T) );
			// The config is fetched from the server only when the setting asks for it and release
			// bundles are enabled; otherwise it loads locally.
			iab.download.LoadXml( setting.fromServer && LoaderSetting_Method.IS_RELEASE_BUNDLE, iab.getCategory(), OnLoadedConfig, OnMissingConfig );
		};
	}

}
