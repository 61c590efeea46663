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

	/// <summary>Shows the card of the detail's picture enlarged (its "card" sprite takes the art, "special" marks a special skill).</summary>
	public void SetCardPicture(CardPicture picture, bool isSpecialSkill)
	{
		UISprite card = getWidget<UISprite>("card");
		if (card != null && picture != null && picture.mCard != null)
		{
			card.atlas = picture.mCard.atlas;
			card.spriteName = picture.mCard.spriteName;
		}
		Transform special = transform.Find("special");
		if (special != null)
		{
			NGUITools.SetActive(special.gameObject, isSpecialSkill);
		}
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
