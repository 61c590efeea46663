using UnityEngine;

/// <summary>
/// Back and home buttons of the lobby footer (children "btn_back" and "btn_home"). A screen can
/// take over the back button with SetBackBtnMethod; every screen change drops that again.
/// </summary>
public class LobbyFooterPartsController : UIControllBase
{
	static LobbyFooterPartsController instance;
	Transform btn_back;
	Transform btn_home;

	protected override void awakeControll()
	{
		instance = this;
	}

	protected override void startControll()
	{
		btn_back = findTransform("btn_back");
		btn_home = findTransform("btn_home");
	}

	protected override void destroyControll()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>表示・非表示を切り替える</summary>
	public static void SetVisibilty(bool bl)
	{
		if (instance != null)
		{
			instance.gameObject.SetActive(bl);
		}
	}

	public static void SetBtnVisibiltyBack(bool bl)
	{
		if (instance != null && instance.btn_back != null)
		{
			NGUITools.SetActive(instance.btn_back.gameObject, bl);
		}
	}

	public static void SetBtnVisibiltyHome(bool bl)
	{
		if (instance != null && instance.btn_home != null)
		{
			NGUITools.SetActive(instance.btn_home.gameObject, bl);
		}
	}

	/// <summary>
	/// The back button sends method to target once instead of going back; null, null restores it.
	/// </summary>
	public static void SetBackBtnMethod(GameObject target, string method)
	{
		APEvent_Lobby.setBackButtonMethod(target, method);
	}
}
