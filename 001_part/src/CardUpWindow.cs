using UnityEngine;

/// <summary>
/// The enlarged card picture of a card detail, opened from the card and closed by a tap on it.
/// </summary>
public class CardUpWindow : UIControllBase
{
	protected override void awakeControll()
	{
		AddEventTrigger(gameObject, this, "OnClose");
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	private void OnClose()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		SetView(false);
	}
}
