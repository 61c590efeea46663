/*
 * Resolves a card's UI atlas and sprite name from an inventory ID by reading the atlas prefab from
 * an asset bundle that must already be loaded. LoadAsyncAssetBundle fetches that bundle in a
 * coroutine on the BackGroundFrame instance and then runs the caller's callback, after which
 * GetAtlas can find it. Each successful GetAtlas records a bundle-and-name key. Once more than
 * mUnloadNum distinct keys have built up, it calls Resources.UnloadUnusedAssets and starts
 * counting again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using SmartLocalization;

public class CardResManager : SystemBase<CardResManager>
{
    /// <summary>
    /// Distinct "bundle_name" keys loaded since the last unload; only the count matters.
    /// </summary>
    private List<string> mLoadedResourceList = new List<string>();
    /// <summary>
    /// Unload threshold: with 10, the eleventh distinct key makes the count 11, which is more than
    /// 10, and triggers an unload.
    /// </summary>
    private int mUnloadNum = 10;

    void Start()
    {
    }

    void Update()
    {
    }

    public UIAtlas GetAtlas(int inventryId, out string spriteName)
    {
        // Set first so that every failure path returns an empty sprite name alongside null.
        spriteName = string.Empty;

        string assetName = UtilityGame.GetCardAsset(inventryId);
        AssetBundle model = AssetBundleDLFromXML.instance.table(assetName);
        if (model == null)
        {
            Debug.LogError("GetAtlas: not found bundle, please preload this bundle ( {0} )", assetName);
            return null;
        }

        string name = UtilityGame.GetCardId(inventryId);

        var loader = new FactoryPrefabFromAssetBundle();
        var atlas = loader.load<UIAtlas>(assetName, name);
        if (atlas == null)
        {
            Debug.LogError("GetAtlas: not found atlas, bundle:{0}, name:{1}", assetName, name);
            return null;
        }

        AddLoadedList(assetName, name);
        // The list is cleared after unloading, so the next unload needs another 11 distinct keys.
        if(mLoadedResourceList.Count > mUnloadNum)
        {
            Resources.UnloadUnusedAssets();
            mLoadedResourceList.Clear();
            Debug.Log("GetAtlas: UnloadUnusedAssets");
        }

        spriteName = name;

        return atlas;
    }

    void AddLoadedList(string bundle, string name)
    {
        // Keys that are already present are skipped, so reloading the same atlas does not move the
        // count toward the threshold.
        string asset_name = string.Format("{0}_{1}", bundle, name);
        foreach (string data in mLoadedResourceList)
        {
            if (asset_name == data)
                return;
        }
        mLoadedResourceList.Add(asset_name);
    }
    
    bool isLoadedAssetBundle(int inventryId)
    {
		string assetName = UtilityGame.GetCardAsset(inventryId);

        AssetBundle model = AssetBundleDLFromXML.instance.table(assetName);
        if (model == null)
        {
            return false;
        }

        return true;
    }

    public void LoadAsyncAssetBundle(int inventryId, Action callback = null)
    {
        // If the bundle is already loaded, the callback runs synchronously within this call.
        if (!isLoadedAssetBundle(inventryId))
        {
            LocationEntityBase<BackGroundFrame>.getInstance()
                .StartCoroutine(LoadAssetBundle(inventryId, callback));
        }
        else if (callback != null)
        {
            callback();
        }
    }

    IEnumerator LoadAssetBundle(int inventryId, Action callback = null)
    {
        // load.
        string assetName = UtilityGame.GetCardAsset(inventryId);
        AssetBundle model = AssetBundleDLFromXML.instance.table(assetName);
        // Checked again because the bundle may have finished loading after the coroutine was
        // requested.
        if (model == null)
        {
            var loader = new FactoryAssetFromAssetBundle<GameObject>();
            LocationEntityBase<BackGroundFrame>.getInstance()
                .StartCoroutine(loader.loadAsync(assetName));

            TryLoop loop = new TryLoop().setMethod(() =>
            {
                return !(loader.isLoaded);
            });
            // Yields one frame per pass while the predicate reports that the loader is unfinished;
            // the callback runs after the loop ends.
            while (loop.Next())
            {
                yield return true;
            }
        }
        if (callback != null)
        {
            callback();
        }

    }

	
}
