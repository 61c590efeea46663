/// <summary>
/// Asset bundle opening: how bundles are created, and the download progress shown meanwhile.
/// </summary>
public class LoadAssetBundle
{
	public enum CreateFrom
	{
		File,
		Memory,
		Streaming,
	}

	public enum progress
	{
		None,
		Loading,
	}

	/// <summary>How bundles read from memory are opened (Empty: from files, so no history to keep).</summary>
	public static assetbundle_manager.usingCreateFromMemoryType usingCreateFromType = assetbundle_manager.usingCreateFromMemoryType.Empty;

	public static progress current { get; private set; }

	public static void setProgress(progress p)
	{
		current = p;
	}

	public static void clearProgress()
	{
		current = progress.None;
	}
}
