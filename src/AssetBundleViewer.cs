/// <summary>
/// Debug viewer of the downloaded asset bundles (state LLState_AssetBundleViewer): a location
/// that loads its own parts and messages like the others; back returns to the boot frame.
/// </summary>
public class AssetBundleViewer : LocationDefault<AssetBundleViewer> {
	public AssetBundleViewer () {
	}
}
