using UnityEngine;

/// <summary>
/// Popup of the abilities of the card shown in a card detail. While it is shown the back key
/// answers it instead of the screen; the OK button closes it.
/// </summary>
public class CardDetailAbilityDialog : MonoBehaviour
{
	private static CardDetailAbilityDialog mInstance;

	/// <summary>True while the popup is shown.</summary>
	public static bool IsActiveDialog { get; private set; }

	private void Awake()
	{
		mInstance = this;
		Transform okBtn = transform.Find("pop_window/ok_btn");
		if (okBtn != null)
		{
			LPDNGUI.AddEventTrigger(okBtn.gameObject, this, "OnOkButton");
		}
	}

	private void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
			IsActiveDialog = false;
		}
	}

	/// <summary>Shows or hides the popup.</summary>
	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		IsActiveDialog = flag;
	}

	private void OnOkButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		SetView(false);
	}
}
