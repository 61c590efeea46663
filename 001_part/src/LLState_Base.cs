using System;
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
		if (location != null && location.state == this) LocationEntityBase<T>.ClearLocation();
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
	/// A sub-screen not yet loaded is added when it is the target; the target is shown and the
	/// other shown sub-screens are hidden. A type that is none of them hides them all.
	/// </summary>
	public override void changeSubState(Type t)
	{
		foreach (var state in subStateArray())
		{
			if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(state.GetType()) == null && state.GetType() == t)
			{
				BackGroundFrame.additive_state = state;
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
