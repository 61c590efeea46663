using UnityEngine;

/// <summary>Screen helpers of the UI.</summary>
public class UIUtility
{
	/// <summary>Width of the real screen in pixels.</summary>
	public static int realScreenSizeX
	{
		get { return Screen.width; }
	}

	/// <summary>Height of the real screen in pixels.</summary>
	public static int realScreenSizeY
	{
		get { return Screen.height; }
	}
}
