using UnityEngine;

/// <summary>The chapter clear after the quest that completes it.</summary>
public class ChapterClearDialogController : MonoBehaviour
{
	private static ChapterClearDialogController mInstance;
	private bool mIsOpen;

	public static ChapterClearDialogController getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public static void setActive()
	{
		if (mInstance == null)
		{
			return;
		}
		mInstance.mIsOpen = true;
		mInstance.gameObject.SetActive(true);
	}

	/// <summary>True once the dialog has been closed (or when there is none).</summary>
	public static bool IsClose()
	{
		return mInstance == null || !mInstance.mIsOpen;
	}

	/// <summary>The close button.</summary>
	public void OnClose()
	{
		mIsOpen = false;
		gameObject.SetActive(false);
	}
}
