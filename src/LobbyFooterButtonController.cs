/*
 * Footer controller that keeps one static instance so other code can hide the footer or look up
 * its cursor targets. On awake, when the common pvp23_close_bool setting is true, the fifth footer
 * button gets its collider disabled and its close marker shown. Its PvP stamina and timer children
 * are hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// フッターボタン制御
/// </summary>
public class LobbyFooterButtonController : LobbyFooterController
{
	/// <summary>
	/// Shared by every instance: the latest awake sets it and destroy clears it.
	/// </summary>
	private static LobbyFooterController instance;

	protected override void destroyControll()
	{
		instance = null;
		base.destroyControll ();
	}

	protected override void awakeControll()
	{
		base.awakeControll ();
		instance = this;

		if (MstDefinesGetter.GetCommon().pvp23_close_bool)
		{
			var ts_button = gameObject.transform.FindChild("footer_button_Grid/footer_button_05");
			// Each child lookup is null-checked, so a footer without that button or child is left
			// as is.
			if (ts_button != null)
			{
				var button = ts_button.GetComponent<UIButton>();
				var collider = ts_button.GetComponent<BoxCollider>();
				collider.enabled = false;
				button.enabled = false;
				button.enabled = true;

				var ts_close = ts_button.FindChild("close");
				if (ts_close != null)
				{
					ts_close.gameObject.SetActive(true);
				}
				var ts_pvp = ts_button.FindChild("pvp_stamina");
				if (ts_pvp != null)
				{
					ts_pvp.gameObject.SetActive(false);
				}
				var ts_time = ts_button.FindChild("text_time");
				if (ts_time != null)
				{
					ts_time.gameObject.SetActive(false);
				}
			}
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

	/// <summary>
	/// 表示対象のオブジェクトを辞書型で取得する
	/// </summary>
	/// <returns>対象オブジェクトを保持する辞書</returns>
	public static Dictionary<int, GameObject> GetCursorDic()
	{
		Dictionary<int, GameObject> retObjs = new Dictionary<int, GameObject>();
		if (instance != null)
		{
			// Includes inactive children, so hidden buttons still get an entry.
			Transform[] ts = instance.GetComponentsInChildren<Transform>(true);
			foreach (string curName in Enum.GetNames(typeof(NaviCharacterController.eCursorTarget)))
			{
				// Keys are the enum's integer values. Names with no matching child are skipped,
				// and the first match wins if child names repeat.
				Transform t = Array.Find<Transform>(ts, (c) => { return c.name == curName; });
				if (t != null)
				{
					int key = (int)Enum.Parse(typeof(NaviCharacterController.eCursorTarget), t.name);
					retObjs.Add(key, t.gameObject);
				}
			}
		}
		return retObjs;
	}
}
