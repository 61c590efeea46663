using UnityEngine;

/// <summary>Bonus of the quest's round clears: the rounds left and the presents of each.</summary>
public class RoundBonusDialogController : MonoBehaviour
{
	private static RoundBonusDialogController mInstance;
	private bool mIsOpen;
	public QuestListSub.RoundClearInfo[] Infos;
	public int ClearCount;

	public static RoundBonusDialogController getInstance()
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

	public static void setActive(QuestListSub.RoundClearInfo[] infos, int clearCount)
	{
		if (mInstance == null)
		{
			return;
		}
		mInstance.Infos = infos;
		mInstance.ClearCount = clearCount;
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
