using System;
using UnityEngine;

/// <summary>
/// Put by a sequence step on the object its tween moves: the tween calls callback_methodname when
/// it ends (iTween's oncomplete, a tween's EventDelegate), which runs the step's callback once and
/// takes the component off again.
/// </summary>
public class AttachSequenceHundle : MonoBehaviour
{
	public const string callback_methodname = "OnFinishTween";

	/// <summary>What the step does when the tween has ended.</summary>
	public Action callback;

	public void OnFinishTween()
	{
		Action call = callback;
		callback = null;
		Destroy(this);
		if (call != null) call();
	}
}
