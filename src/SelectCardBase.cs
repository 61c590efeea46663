/*
 * Small number or member badge that attaches itself to a card: SetCardControll parents it under
 * the card and shows it, or hides it when given null. SetValue writes either a text number or a
 * member sprite, plus a background, into widgets bound in awakeControll, skipping any that were
 * not found.
 */
using UnityEngine;

public class SelectCardBase : UIControllBase 
{
    /// <summary>
    /// Member names are passed through ToString as sprite names, so each must match an atlas sprite
    /// exactly and renaming one changes the sprite requested.
    /// </summary>
    public enum eSpriteName
    {
        menu_number_base02,
        menu_number_base04,
        menu_number_base03,
        menu_number_base,
        menu_number_base_2,
    };
    public enum eMemberSpriteName
    {
        menu_number_L,
        menu_number_M1,
        menu_number_M2,
    };

	protected UISprite Background;
	protected UISprite Member;
	protected UILabel	Label;
	public UICardControll	_cardCtrl;

    public UICardControll uiCardControll
    {
        get { return _cardCtrl; }
    }

    /// <summary>
    /// Doesn't re-show Label or hide Member, so after the member overload the text stays hidden
    /// until something else activates it.
    /// </summary>
    public void SetValue(string text, eSpriteName sprite = eSpriteName.menu_number_base)
    {
        if (Label != null)
        {
            Label.text = text;
        }
        if (Background != null)
        {
            Background.spriteName = sprite.ToString();
        }
    }
    public void SetValue(eMemberSpriteName memName, eSpriteName bgName = eSpriteName.menu_number_base)
    {
        if (Label != null)
        {
            Label.gameObject.SetActive(false);
        }
        if (Member != null)
        {
            Member.gameObject.SetActive(true);
            Member.spriteName = memName.ToString();
        }
        if (Background != null)
        {
            Background.spriteName = bgName.ToString();
        }
    }

	public void	SetView( bool flag )
	{
		NGUITools.SetActive( gameObject, flag );
	}

    public void SetCardControll(UICardControll cardCtrl)
    {
        _cardCtrl = cardCtrl;
        if (_cardCtrl != null)
        {
            SetParent(gameObject, cardCtrl.transform);
            SetView(true);
        }
        else
        {
            SetView(false);
        }
    }

	protected override void awakeControll ()
	{
		Background	= getWidget<UISprite>("Background");
		Member			= getWidget<UISprite>("member");
		Label		= getWidget<UILabel>("Label");
	}

	protected override void startControll ()
	{

	}

	protected override void updateControll ()
	{

	}
	
	protected override void destroyControll ()
	{

	}

}
