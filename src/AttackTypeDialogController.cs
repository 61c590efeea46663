/*
 * Keeps one live instance in a static field so the battle menu can open, close and page the help
 * through static calls. Every call does nothing while no instance exists. Opening always starts at
 * page 0, and only the current page's object stays active.
 */
using UnityEngine;

/// <summary>
/// The battle menu's help on the attack types: pages shown one at a time (the children of its
/// pages object), turned with NextPage/PrevPage.
/// </summary>
public class AttackTypeDialogController : MonoBehaviour
{
	private static AttackTypeDialogController mInstance;
	public GameObject[] pages = new GameObject[0];
	private int mPage;

	public static int Page
	{
		// Reports 0 when no instance exists.
		get { return mInstance != null ? mInstance.mPage : 0; }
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
		mInstance.ShowPage(0);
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

	public static void NextPage()
	{
		// Paging stops at either end instead of wrapping around.
		if (mInstance != null && mInstance.mPage + 1 < mInstance.pages.Length)
		{
			mInstance.ShowPage(mInstance.mPage + 1);
		}
	}

	public static void PrevPage()
	{
		if (mInstance != null && mInstance.mPage > 0)
		{
			mInstance.ShowPage(mInstance.mPage - 1);
		}
	}

	void ShowPage(int page)
	{
		mPage = page;
		// Null entries are skipped. An index outside the array leaves every page hidden.
		for (int i = 0; i < pages.Length; i++)
		{
			if (pages[i] != null)
			{
				pages[i].SetActive(i == page);
			}
		}
	}
}
