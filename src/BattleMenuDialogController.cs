using UnityEngine;

/// <summary>
/// The battle menu (attack types, option, clear condition, retire): opened from the menu button
/// or the back key, it pauses the battle while it shows (hidden from the start).
/// </summary>
public class BattleMenuDialogController : MonoBehaviour
{
	private static BattleMenuDialogController mInstance;

	public static BattleMenuDialogController getInstance()
	{
		return mInstance;
	}

	public static bool IsOpen
	{
		get { return mInstance != null && mInstance.gameObject.activeSelf; }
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

	public static void OpenWindow()
	{
		if (mInstance == null)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
		mInstance.gameObject.SetActive(true);
		SystemBase<BattleSystem>.Instance.ReqPause(true);
	}

	public static void CloseWindow()
	{
		if (mInstance == null)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
		CloseWindowNoSE();
	}

	/// <summary>Closes the menu without the click sound (the battle closes it by itself).</summary>
	public static void CloseWindowNoSE()
	{
		if (mInstance == null)
		{
			return;
		}
		mInstance.gameObject.SetActive(false);
		SystemBase<BattleSystem>.Instance.ReqPause(false);
	}
}
