using System;
using UnityEngine;

/// <summary>
/// A state of the background frame. It names one location, loads it when executed and removes it
/// when closed; states can hold sub-states (the screens inside it).
/// </summary>
public abstract class ILocationLoaderOnState
{
	/// <summary>The root object of the loaded location, null until it is loaded.</summary>
	public virtual GameObject location_instance { get { return null; } }
	/// <summary>The loaded location itself, for its progress.</summary>
	public virtual ILocationEntity location_hundler { get { return null; } }

	/// <summary>Loads the location of this state.</summary>
	public abstract void Execute();
	/// <summary>Removes the location of this state.</summary>
	public abstract void Close();

	public virtual void OnBackButton() { }
	public virtual void callActive() { }
	public virtual void callNonActive() { }
	public virtual bool isActive() { return location_instance != null && location_instance.activeSelf; }

	public virtual ILocationLoaderOnState[] subStateArray() { return new ILocationLoaderOnState[0]; }
	public virtual void changeSubState(Type t) { }

	/// <summary>Takes this state away from the background frame.</summary>
	public void RemoveLocation()
	{
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}
}
