using UnityEngine;

/// <summary>Plays the tweens of its object from the start each time the object is shown.</summary>
public class UITweenPlayer : MonoBehaviour
{
	void OnEnable()
	{
		foreach (UITweener tween in GetComponents<UITweener>())
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
}
