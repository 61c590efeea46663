using UnityEngine;

/// <summary>
/// The card picture of a card detail (under its "card" object): the card art, its number (placed at
/// the N or the UR anchor, mNoOffset_Mode tells which), its element, the four limit-break marks and
/// the R and SSR frames. The enlarged card window copies it.
/// </summary>
public class CardPicture
{
	/// <summary>Which anchor the card number uses.</summary>
	public static class NO_MODE
	{
		public const int N = 0;
		public const int UR = 1;
	}

	public UISprite mCard;
	public UILabel mCardNo;
	public UISprite mElement;
	public UISprite[] mLimit = new UISprite[4];
	public int mNoOffset_Mode;
	public Transform mNoOffset_N;
	public Transform mNoOffset_UR;
	public UISprite mRCardFrame;
	public UISprite mSSRCardFrame;

	/// <summary>The parts under card (each made blank where the prefab lacks it, as a placeholder does).</summary>
	public CardPicture(Transform card)
	{
		mCard = card.GetComponent<UISprite>();
		mCardNo = Part<UILabel>(card, "card_no");
		mElement = Part<UISprite>(card, "element");
		for (int i = 0; i < mLimit.Length; i++)
		{
			mLimit[i] = Part<UISprite>(card, string.Format("limit_{0:00}", i + 1));
		}
		mNoOffset_N = Part<Transform>(card, "no_offset_N");
		mNoOffset_UR = Part<Transform>(card, "no_offset_UR");
		mRCardFrame = Part<UISprite>(card, "frame_R");
		mSSRCardFrame = Part<UISprite>(card, "frame_SSR");
	}

	static T Part<T>(Transform card, string name) where T : Component
	{
		Transform part = card.Find(name);
		if (part == null)
		{
			part = new GameObject(name).transform;
			part.parent = card;
		}
		T c = part.GetComponent<T>();
		return (c != null) ? c : part.gameObject.AddComponent<T>();
	}
}
