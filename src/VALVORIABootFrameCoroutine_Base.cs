using System.Collections;
using UnityEngine;

/// <summary>
/// A boot frame part that plays a coroutine on its object (current) when Action is called; next
/// is the step a playing part runs after it.
/// </summary>
public class VALVORIABootFrameCoroutine_Base : VALVORIADefault
{
	/// <summary>The step waiting to run after the current part has played.</summary>
	public static VALVORIABootFrameCoroutine_Base next { get; set; }

	public GameObject current { get { return newpref; } }

	protected virtual IEnumerator play()
	{
		yield break;
	}

	/// <summary>Plays the part's coroutine on the background frame.</summary>
	public void Action()
	{
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(play());
	}
}
