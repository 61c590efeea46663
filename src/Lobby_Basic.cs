using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Shared base for lobby screens; T is the concrete screen type itself.
/// </summary>
public abstract class Lobby_Basic<T> : LocationDefault<T> where T: class
{
	/// <summary>
	/// Lays out every grid and table of this screen again (on their next update).
	/// </summary>
	public void repositionNow()
	{
		foreach (UIGrid grid in GetComponentsInChildren<UIGrid>(true)) grid.repositionNow = true;
		foreach (UITable table in GetComponentsInChildren<UITable>(true)) table.repositionNow = true;
	}
}
