/*
 * While this object is enabled, loads a loading-tips prefab from an asset bundle and creates it as
 * a child; disabling the object destroys the child. mIsInitialized becomes true on the first
 * OnDisable, so any OnEnable before that starts no load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// SceneコルーチンがLevelload中にほかのコルーチンにイベントを渡さなくなる時があるので、
/// コルーチンを走らせているGameObjectが止まるのならここもつられて止まるだろうというところに貼っておきます
/// </summary>
public class TipsLoadObject : MonoBehaviour 
{
	private bool		mIsInitialized = false;

	private bool		mIsLoading = false;			//ロード中かどうか
	private GameObject	mLoadingObj;				//表示するオブジェクト

	
	void OnEnable()
	{
		if( !mIsInitialized)
		{
			//初期化時に呼ばれてしまうのでその対策
			return;
		}

		// Skips the load when an object already exists or a load is already running, so tips are
		// not loaded twice.
		if( mLoadingObj == null && mIsLoading == false)
		{
			StartCoroutine( "LoadMatchingTips");
		}
	}

	//無効化されたらオブジェクト削除
	void OnDisable()
	{
		mIsInitialized = true;

		DestroyLoadingObj();
		mIsLoading = false;
	}
	
    IEnumerator LoadMatchingTips()
    {
		mIsLoading = true;
        FactoryAssetFromAssetBundle<GameObject> loader = new FactoryAssetFromAssetBundle<GameObject>();
		Debug.Log("**************** LoadMatchingTips Start");
        StartCoroutine(loader.loadAsync("UI_Default", "UI_layout_coop_loading", false, false));

		//ロード完了までポーリング
        TryLoop loop = new TryLoop().setMethod(()=>{return loader.isLoaded == false;});
        // Yields once per frame until the loader reports that loading is done.
        while (loop.Next()){ yield return true;}

        // When the load returns nothing, no object is created.
        if (loader.LoadAsyncResult == null){ yield break;}
        

        mLoadingObj = FactoryPrefab.Create(loader.LoadAsyncResult, gameObject);
        // The layer is set on this GameObject so the NGUI content draws in the "Screen" layer.
        NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("Screen"));    //NGUI表示物はScreenレイヤー
		mIsLoading = false;
		Debug.Log("********************** LoadMatchingTips end");
        yield break;
    }

	//破壊
	void DestroyLoadingObj()
	{
		if( mLoadingObj != null)
		{
			Destroy( mLoadingObj);
		}
	}
}
