/// <summary>
/// Loads prefabs and other assets out of the opened asset bundles.
/// </summary>
public class FactoryPrefabFromAssetBundle : FactoryAssetFromAssetBundle<UnityEngine.Object>
{
	public FactoryPrefabFromAssetBundle()
	{
	}
}
