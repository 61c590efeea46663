using System;
using System.Collections;

/// <summary>
/// The stone shop (purchase) as an overlay on the current screen: its screens are sub-states
/// switched by changeState; the end action of its opener runs when the player closes it.
/// </summary>
public class LLState_Purchase : LLState_Base<Purchase>
{
	/// <summary>
	/// Close steps: no screen of the purchase has these types, so changeState to them hides the
	/// shown screen before the purchase state is removed.
	/// </summary>
	public class OnCloseShop { }
	public class OnDestroy { }

	Action end_action;

	ILocationLoaderOnState[] states = new ILocationLoaderOnState[] {
		new LLState_PurchaseSelectProduct(),
		new LLState_PurchaseHistory(),
	};

	/// <summary>The product list shows first, once the purchase has loaded.</summary>
	public LLState_Purchase(Action end = null)
	{
		end_action = end;
		this.callback += () => {
			LocationEntityBase<Purchase>.getInstance().OnLoaded += () => changeState(typeof(LLState_PurchaseSelectProduct));
		};
	}

	public override ILocationLoaderOnState[] subStateArray() { return states; }

	/// <summary>Shows the sub-state of the type (loading it first), hides the others.</summary>
	public void changeState(Type t) { changeSubState(t); }

	/// <summary>
	/// The player closes the purchase: its opener's end action runs (it removes this state), or with
	/// none the state is removed. It runs a frame later: the device's back also reaches the screen
	/// under the purchase (the gacha reads its onBackKey on its next update), which then still finds
	/// the purchase open and leaves that back to it.
	/// </summary>
	public override void OnBackButton()
	{
		LocationEntityBase<Purchase>.getInstance().StartCoroutine(closeNextFrame());
	}

	IEnumerator closeNextFrame()
	{
		yield return null;
		if (end_action != null) end_action();
		else RemoveLocation();
	}

	/// <summary>Removed (closed, or dropped by a footer switch): its screens, also those still queued, and an open age question go with it.</summary>
	public override void Close()
	{
		BackGroundFrame.additive_state_list.RemoveAll(c => Array.IndexOf(states, c) >= 0);
		foreach (ILocationLoaderOnState state in states)
			if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(state.GetType()) == state)
				LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
		LLState_PurchaseConfirmAge age = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_PurchaseConfirmAge>();
		if (age != null) LocationEntityBase<BackGroundFrame>.RemoveLocation(age);
		base.Close();
	}
}
