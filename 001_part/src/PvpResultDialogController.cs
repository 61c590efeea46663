using UnityEngine;

/// <summary>The result dialog of a PvP battle; IsEnd once the player has closed it.</summary>
public class PvpResultDialogController : MonoBehaviour
{
	private static PvpResultDialogController mInstance;
	private bool mIsEnd;

	public static PvpResultDialogController getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public bool IsEnd()
	{
		return mIsEnd;
	}

	/// <summary>The player closes the result.</summary>
	public void OnClose()
	{
		mIsEnd = true;
		gameObject.SetActive(false);
	}
}
