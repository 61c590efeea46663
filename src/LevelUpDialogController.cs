using UnityEngine;

/// <summary>The player's level up after a quest.</summary>
public class LevelUpDialogController : MonoBehaviour
{
	private static LevelUpDialogController mInstance;
	private bool mIsOpen;

	public static LevelUpDialogController getInstance()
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
