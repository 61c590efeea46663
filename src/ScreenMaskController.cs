using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mask that blocks taps while something runs: each caller holds it under its own key, and it
/// stays up while any key is held. Shown with the frame's ScreenFilter.
/// </summary>
public class ScreenMaskController
{
	static HashSet<string> keys = new HashSet<string>();

	public static bool isActive { get { return keys.Count > 0; } }

	public static bool checkKey(string key)
	{
		return keys.Contains(key);
	}

	public static void setActive(bool flag, string key)
	{
		if (flag) keys.Add(key);
		else keys.Remove(key);
		if (LocationEntityBase<BackGroundFrame>.getInstance() == null) return;
		GameObject mask = BackGroundFrame.getScreenMaskObject(BackGroundFrame.ScreenFilter.ScreenFilter);
		if (mask != null) mask.SetActive(isActive);
	}
}
