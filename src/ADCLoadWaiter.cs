using UnityEngine;

/// <summary>
/// Tells a fader whether the object it fades is there and active.
/// </summary>
public class ADCLoadWaiter
{
	GameObject target;

	public ADCLoadWaiter(GameObject target)
	{
		this.target = target;
	}

	public bool isReady()
	{
		return target != null && target.activeInHierarchy;
	}
}
