using UnityEngine;

/// <summary>
/// Fades a screen filter (its TweenAlpha) in and out, in steps of the step time; a load waiter
/// decides when a fade may start.
/// </summary>
public class ACIFader : MonoBehaviour
{
	ADCLoadWaiter waiter;
	float steptime;

	public ACIFader setDelegater(ADCLoadWaiter waiter)
	{
		this.waiter = waiter;
		return this;
	}

	public ACIFader setStepTime(float time)
	{
		steptime = time;
		return this;
	}

	TweenAlpha tween { get { return GetComponentInChildren<TweenAlpha>(); } }

	/// <summary>Back to the clear, hidden start.</summary>
	public ACIFader toActionOfReset()
	{
		if (tween != null) tween.value = 0;
		return this;
	}

	/// <summary>Fades the filter in.</summary>
	public ACIFader toActionOfIn()
	{
		if (waiter == null || waiter.isReady()) TweenAlpha.Begin(gameObject, steptime, 1.0f);
		return this;
	}
}
