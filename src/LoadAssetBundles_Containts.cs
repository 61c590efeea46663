using UnityEngine;

/// <summary>
/// Loader of the asset bundles of a download list, put on the AssetBundleDLfromXML object: the
/// loading dialog shows its progress (0..1) and whether it only reads bundles already cached.
/// </summary>
public class LoadAssetBundles_Containts : MonoBehaviour
{
	public bool isCacheLoader;
	public float progress;
}
