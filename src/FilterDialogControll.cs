using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the filter dialogs: one toggle a filter flag (made from the "btn_00" toggle under "grid"),
/// opened with the receiver's flags; "btn_ok" sends the toggles' values to the receiver's method
/// ("ListFilter" unless one is passed) and closes, "btn_close" closes without sending.
/// </summary>
public class FilterDialogControll : UIControllBase
{
	UIGrid uiGrid;
	GameObject btn_origin;
	List<UIToggle> toggles = new List<UIToggle>();

	GameObject receiverObject;
	string receiverMethodName = "ListFilter";

	public bool IsActive
	{
		get { return gameObject.activeSelf; }
	}

	/// <summary>Call once: one toggle a text, named "btn_00", "btn_01" and so on.</summary>
	protected void CreateButton(string[] toggleTexts)
	{
		if (toggleTexts == null || uiGrid == null || btn_origin == null) return;

		for (int i = 0; i < toggleTexts.Length; i++)
		{
			GameObject btnNow = (i == 0) ? btn_origin : GameObject.Instantiate(btn_origin) as GameObject;
			SetParent(btnNow, uiGrid.gameObject);
			btnNow.name = string.Format("btn_{0:00}", i);
			foreach (UILabel label in btnNow.GetComponentsInChildren<UILabel>(true))
			{
				label.text = toggleTexts[i];
			}
			toggles.Add(btnNow.GetComponentInChildren<UIToggle>(true));
		}
		uiGrid.repositionNow = true;
	}

	public void OpenDialog(GameObject receiver, bool[] flags, string methodName = null)
	{
		receiverObject = receiver;
		if (!string.IsNullOrEmpty(methodName)) receiverMethodName = methodName;
		NGUITools.SetActive(gameObject, true);
		for (int i = 0; i < toggles.Count && flags != null && i < flags.Length; i++)
		{
			toggles[i].value = flags[i];
		}
	}

	void OnOkButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if (receiverObject != null)
		{
			receiverObject.SendMessage(receiverMethodName, toggles.ConvertAll(t => t.value).ToArray());
		}
		CloseDialog();
	}

	public void OnCloseButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		CloseDialog();
	}

	public void CloseDialog()
	{
		NGUITools.SetActive(gameObject, false);
	}

	protected override void awakeControll()
	{
		UIButton btn_close = getWidgetContainer<UIButton>("btn_close");
		if (btn_close != null)
		{
			AddEventTrigger(btn_close.gameObject, this, "OnCloseButton");
		}
		UIButton btn_ok = getWidgetContainer<UIButton>("btn_ok");
		if (btn_ok != null)
		{
			AddEventTrigger(btn_ok.gameObject, this, "OnOkButton");
		}
		uiGrid = getWidgetContainer<UIGrid>("grid");
		Transform child = findTransform("btn_00");
		if (child != null)
		{
			btn_origin = child.gameObject;
		}
	}
}
