/*
 * Per-slot banner view. Awake caches the object's UISprite and its child UIButtons and registers
 * OnBannerButton for clicks. The controller later supplies the click target, the loaded atlas and
 * sprite name, and the banner record. A click forwards the record to the target as an
 * Event_Select_Bannar message.
 */
using System.Collections.Generic;
using UnityEngine;

public class HomeBannerSprite : MonoBehaviour
{
    UISprite mSprite;
    List<UIButton> mButtons;
    GameObject mTarget;
    BannerList mBanner;

    public BannerList BannerInfo { get { return mBanner; } }

    public void SetAtlasAndSprite(UIAtlas atlas, string spriteName)
    {
        if (mSprite != null)
        {
            mSprite.atlas = atlas;
            mSprite.spriteName = spriteName;
            if (mButtons != null)
            {
                foreach (var button in mButtons)
                {
                    // Only buttons that tween this sprite get the new name for all four states, so
                    // hovering or pressing does not swap back to an older image.
                    if (button.tweenTarget == mSprite.gameObject)
                    {
                        button.disabledSprite = spriteName;
                        button.hoverSprite = spriteName;
                        button.pressedSprite = spriteName;
                        button.normalSprite = spriteName;
                    }
                }
            }
        }
    }
    public void SetBannerInfo( BannerList banner)
    {
        mBanner = banner;
    }
    public void SetButtonTarget(GameObject target)
    {
        mTarget = target;
    }

    // ボタン設定
    void Awake()
    {
        mSprite = this.gameObject.GetComponent<UISprite>();
        mButtons = new List<UIButton>(this.gameObject.GetComponentsInChildren<UIButton>());

        LPDNGUI.AddEventTrigger(this.gameObject, this, "OnBannerButton", "onClick");
    }
    void OnBannerButton()
    {
        // Until both SetButtonTarget and SetBannerInfo have run, clicks are ignored.
        if (mTarget != null && mBanner != null)
        {
            mTarget.SendMessage("Event_Select_Bannar", mBanner);
        }
    }
}
