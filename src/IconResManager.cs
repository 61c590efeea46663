/*
 * Loads character icon atlases from the single icon bundle, which must already be loaded. It
 * counts distinct bundle-and-name keys, and once more than mUnloadNum have been recorded it calls
 * Resources.UnloadUnusedAssets and clears the count.
 */
using UnityEngine;
using System.Collections.Generic;

using SmartLocalization;

public class IconResManager : SystemBase<IconResManager>
{
    private List<string> mLoadedResourceList = new List<string>();
    /// <summary>
    /// With 6, the seventh distinct atlas triggers the unload.
    /// </summary>
    private int mUnloadNum = 6;

    void Start()
    {

    }

    void Update()
    {
    }

    public UIAtlas GetChrAtlas(int mst_id)
    {
        // この中に全アイコンが入っている
        string assetName = UtilityGame.GetIconAsset();
        AssetBundle model = AssetBundleDLFromXML.instance.table(assetName);
        if (model == null)
        {
            Debug.LogError("GetAtlas: not found bundle, please preload this bundle ( {0} )", assetName);
            return null;
        }

        string name = UtilityGame.GetChrIconAtlas(mst_id);

        var loader = new FactoryPrefabFromAssetBundle();
        var atlas = loader.load<UIAtlas>(assetName, name);

        // The key is recorded even when load returns no atlas, and a repeated name is not counted
        // twice.
        AddLoadedList(assetName, name);
        if (mLoadedResourceList.Count > mUnloadNum)
        {
            Resources.UnloadUnusedAssets();
            mLoadedResourceList.Clear();
            Debug.Log("GetAtlas: UnloadUnusedAssets");
        }

        return atlas;
    }

    void AddLoadedList(string bundle, string name)
    {
        string asset_name = string.Format("{0}_{1}", bundle, name);
        foreach (string data in mLoadedResourceList)
        {
            if (asset_name == data)
                return;
        }
        mLoadedResourceList.Add(asset_name);
    }

}
