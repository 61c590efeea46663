/// <summary>
/// How asset bundles are opened from memory.
/// </summary>
public class assetbundle_manager
{
	public enum usingCreateFromMemoryType
	{
		Empty,
		Memory,
		MemoryImmediate,
	}
}
