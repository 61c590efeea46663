using UnityEngine;

/// <summary>
/// The battle options (auto tactics): closing it with its button stores the chosen tactics in the
/// save data; the battle closes it by itself without storing.
/// </summary>
public class BattleOptionDialogController : MonoBehaviour
{
	private static BattleOptionDialogController mInstance;

	public static BattleOptionDialogController getInstance()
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
		if (SystemBase<BattleSystem>.Instance != null)
		{
			SystemBase<BattleSystem>.Instance.saveTactics();
		}
		CloseWindowNoSave();
	}

	public static void CloseWindowNoSave()
	{
		if (mInstance == null)
		{
			return;
		}
		mInstance.gameObject.SetActive(false);
	}
}
