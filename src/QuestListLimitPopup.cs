/*
 * Shows a quest's entry conditions in a popup. setActive turns the JSON into one text line per
 * entry, puts them in the label and shows the popup, and the close handler plays a cancel sound
 * and hides it. Awake registers the static instance and hides the popup.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Popup of the quest list that shows the entry conditions of a quest (its criteriaInfo), one per
/// line; the close button hides it.
/// </summary>
public class QuestListLimitPopup : MonoBehaviour
{
	private static QuestListLimitPopup mInstance;

	private UILabel Label_message;

	public static QuestListLimitPopup getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
		Label_message = GetComponentInChildren<UILabel>();
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public void setActive(JsonData criteriaInfo)
	{
		List<string> lines = new List<string>();
		// An array gives one line per element and an object gives one per value. Any other
		// non-null value gives a single line, and null leaves the label blank.
		if (criteriaInfo != null && criteriaInfo.IsArray)
		{
			for (int i = 0; i < criteriaInfo.Count; i++)
			{
				lines.Add(toLine(criteriaInfo[i]));
			}
		}
		else if (criteriaInfo != null && criteriaInfo.IsObject)
		{
			foreach (string key in criteriaInfo.Keys)
			{
				lines.Add(toLine(criteriaInfo[key]));
			}
		}
		else if (criteriaInfo != null)
		{
			lines.Add(toLine(criteriaInfo));
		}
		if (Label_message != null)
		{
			Label_message.text = string.Join("\n", lines.ToArray());
		}
		gameObject.SetActive(true);
	}

	static string toLine(JsonData item)
	{
		// Strings are shown as they are, and anything else as its JSON text.
		return (item != null && item.IsString) ? (string)item : (item != null ? item.ToJson() : string.Empty);
	}

	/// <summary>The close button.</summary>
	void OnClose()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		gameObject.SetActive(false);
	}
}
