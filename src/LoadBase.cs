using System.Collections.Generic;

/// <summary>
/// Who is loading or waiting right now: each caller marks itself under its own handle. While any
/// visible loading is marked the screen mask is up.
/// </summary>
public class LoadBase
{
	static HashSet<object> loading = new HashSet<object>();
	static HashSet<object> hidden = new HashSet<object>();
	static HashSet<int> waiting = new HashSet<int>();
	static readonly string MASK_KEY = "LoadBase.isLoading";

	/// <summary>True while anything loads or waits.</summary>
	public static bool isLoading()
	{
		return loading.Count > 0 || hidden.Count > 0 || waiting.Count > 0;
	}

	/// <summary>Marks (true) or unmarks the handle as loading; returns whether anything still loads.</summary>
	public static bool isLoading(bool flag, object handle)
	{
		if (flag) loading.Add(handle);
		else loading.Remove(handle);
		ScreenMaskController.setActive(loading.Count > 0, MASK_KEY);
		return isLoading();
	}

	/// <summary>Marks a load that shows no loading mask.</summary>
	public static void isLoadingHidden<T>(bool flag, T handle)
	{
		if (flag) hidden.Add(handle);
		else hidden.Remove(handle);
	}

	/// <summary>Marks a wait (such as a relogin) by its hash.</summary>
	public static void isWaiting(bool flag, int hash)
	{
		if (flag) waiting.Add(hash);
		else waiting.Remove(hash);
	}
}
