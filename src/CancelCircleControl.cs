/*
 * Shows a circle sprite at the mouse position and fades it in. awakeControll sets the static
 * instance and destroyControll clears it. CallCancelCircle places and shows the circle and
 * restarts the fade, updateControll raises the alpha each frame while the circle is visible, and
 * clearCancelCircle hides it.
 */
using UnityEngine;

public class CancelCircleControl : UIControllBase
{
    private static CancelCircleControl mInstance;
    public Vector3 persViewPos = new Vector3();

	private UISprite 	mSprite;
    private GameObject  mCancelCircle;
    private float       mFade;
    private bool        mbVisible = false;

    public Vector3  setPos = new Vector3();

	private static readonly float FadeAddRate = 5.0f;

    public static CancelCircleControl getInstance()
    {
        return mInstance;
    }

	protected override void awakeControll()
	{
        mInstance = this;
        mCancelCircle = gameObject.transform.Find("cancel").gameObject;
        mCancelCircle.SetActive(false);
        mSprite = this.getWidget<UISprite>("cancel");        
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
        if (mbVisible == true)
        {
            mSprite.alpha = mFade;
            // Alpha is written before it is increased, so the first frame shows alpha 0. At a rate
            // of 5 per second it reaches 1 after 0.2 seconds and is clamped there.
            mFade += Time.deltaTime * FadeAddRate;

            if (mFade > 1f)
            {
                mFade = 1f;
            }
        }
	}

	protected override void destroyControll()
	{
        mInstance = null;
		base.destroyControll();
	}
	
    /// <summary>
    /// キャンセル表示サークルの出現
    /// </summary>
	public void CallCancelCircle( Camera camera ) {
        float	persWidth = 580f;
        float	persHeight = 360f;

        // スクリーン座標からカード側のカメラで描画している座標系に変換
        persViewPos = Vector3.zero;
        // Maps the mouse into a 1160 by 720 space centred on zero. On a 1920-wide screen, mouse x
        // 960 gives 0 and mouse x 1920 gives 580.
        persViewPos.x = (Input.mousePosition.x / Screen.width) * persWidth * 2f - persWidth;
        persViewPos.y = (Input.mousePosition.y / Screen.height) * persHeight * 2f - persHeight;

        mCancelCircle.transform.localPosition = persViewPos;

        mCancelCircle.SetActive( true );
        mFade = 0f;
        mbVisible = true;
    }

    /// <summary>
    /// キャンセル表示サークルの消去
    /// </summary>
    public void clearCancelCircle() {
        mCancelCircle.SetActive( false );
        mbVisible = false;
    }

}
