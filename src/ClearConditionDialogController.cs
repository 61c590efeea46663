/*
 * Shows or hides the clear-condition view through static calls on the last awakened instance, with
 * a click sound. Calls do nothing when no instance exists.
 */
using UnityEngine;

/// <summary>The battle menu's view of the quest's clear condition.</summary>
public class ClearConditionDialogController : MonoBehaviour
{
	private static ClearConditionDialogController mInstance;

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		// Clears the static only while it still points here, so a newer instance isn't lost.
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public static void OpenWindow()
	{
		if (mInstance == null)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
		mInstance.gameObject.SetActive(true);
	}

	public static void CloseWindow()
	{
		if (mInstance == null)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
		mInstance.gameObject.SetActive(false);
	}
}
