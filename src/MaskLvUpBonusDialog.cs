using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popup of the masks' level-up bonuses after a quest: one MaskLvUpBonusitem per mask (the
/// items under the popup), shown only when a mask crossed a bonus level; closing it runs the
/// close action.
/// </summary>
public class MaskLvUpBonusDialog : MonoBehaviour
{
	private Action mCloseAction;

	public void SetCloseAciont(Action action)
	{
		mCloseAction = action;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	/// <summary>Fills an item per mask info; true when any of them has a bonus to show.</summary>
	public bool SetParam(EndQuestResultMaskInfoList[] maskInfoList)
	{
		bool any = false;
		if (maskInfoList == null)
		{
			return false;
		}
		MaskLvUpBonusitem[] items = GetComponentsInChildren<MaskLvUpBonusitem>(true);
		for (int i = 0; i < items.Length; i++)
		{
			bool shown = i < maskInfoList.Length && items[i].SetParam(maskInfoList[i]);
			any |= shown;
		}
		return any;
	}

	/// <summary>The close button.</summary>
	public void OnClose()
	{
		SetView(false);
		if (mCloseAction != null)
		{
			mCloseAction();
		}
	}
}
