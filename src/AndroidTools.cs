/// <summary>
/// The device's tools (the clipboard): a device's part, not rebuilt here; a plain stand-in that
/// records what it is told.
/// </summary>
public class AndroidTools
{
	/// <summary>The text last put on the clipboard.</summary>
	public static string ClipBoard { get; private set; }

	public static void SetClipBoard(string text)
	{
		ClipBoard = text;
	}
}
