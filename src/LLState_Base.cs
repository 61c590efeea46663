using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A state whose screen is the location T: Execute loads T (the callback runs once T exists, before
/// its content has loaded), Close removes it. callActive/callNonActive show and hide it, also
/// before it has loaded.
/// </summary>
public class LLState_Base<T> : ILocationLoaderOnState where T : class
{
	/// <summary>Runs once the location exists.</summary>
	public Action callback;

	/// <summary>The sub-state last switched to.</summary>
	public static Type currentChildState { get; set; }

	/// <summary>Whether the location is to be shown.</summary>
	protected bool setactive = true;

	LocationEntityBase<T> location { get { return LocationEntityBase<T>.getInstance() as LocationEntityBase<T>; } }

	public override GameObject location_instance { get { return location != null && location.state == this ? location.gameObject : null; } }
	public override ILocationEntity location_hundler { get { return location; } }

	public override void Execute()
	{
		LocationEntityBase<T>.LoadLocation(() => {
			location.state = this;
			if (callback != null) callback();
			location.OnLoaded += apply;
		});
	}

	/// <summary>Shows or hides the loaded location as asked (hiding earlier would stop its loading).</summary>
	void apply()
	{
		if (location_instance != null && location.isProgressFinish) location_instance.SetActive(setactive);
	}

	public override void Close()
	{
		// A location no state claimed (loaded by the state's own Execute, as the battle's) goes with the state too.
		if (location != null && (location.state == this || location.state == null)) LocationEntityBase<T>.ClearLocation();
	}

	public override void callActive()
	{
		setactive = true;
		apply();
	}

	public override void callNonActive()
	{
		setactive = false;
		apply();
	}

	/// <summary>
	/// Each sub-screen acts through the instance of its type the frame holds, added or queued (so
	/// one a handler queued just before the switch is the one shown); the target with none is
	/// queued from subStateArray. The target is shown and the other shown sub-screens are hidden.
	/// A type that is none of them hides them all.
	/// </summary>
	public override void changeSubState(Type t)
	{
		foreach (var entry in subStateArray())
		{
			ILocationLoaderOnState state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(entry.GetType())
				?? BackGroundFrame.additive_state_list.FirstOrDefault(c => c.GetType() == entry.GetType());
			if (state == null && entry.GetType() == t)
			{
				BackGroundFrame.additive_state = state = entry;
			}
			if (state == null)
			{
				continue;
			}
			if (state.GetType() == t)
			{
				state.callActive();
			}
			else if (state.isActive())
			{
				state.callNonActive();
			}
		}
	}
}
