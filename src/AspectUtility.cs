/*
 * Letterboxes or pillarboxes the attached camera so its viewport keeps the aspect ratio of the
 * manual width and height in LoaderSetting. Awake caches a UIViewport and runs Update once. Each
 * Update that sees a changed screen size, or runs while debugging is on, does four things: it
 * computes a centred rect with calcAspect, applies it to the camera, records the size and
 * re-enables child UIAnchors. It then sets the viewport's fullSize to the inverse of the rect
 * height.
 */
using UnityEngine;

public class AspectUtility : MonoBehaviour
{
    public static Vector2 size = new Vector2(Screen.width, Screen.height);

    [SerializeField]
    Rect rect;
    [SerializeField]
    UIViewport viewport;

    [SerializeField]
    Vector2 lastSize = new Vector2();

    public bool isScaled
    {
        get
        {
            return LoaderSetting.instance.screen_debuging
                || lastSize.x != Screen.width || lastSize.y != Screen.height;
        }
    }

    void Awake()
    {
        viewport = this.GetComponent<UIViewport>();
        this.Update();
    }

    private void setLastScreenSize()
    {
        lastSize.x = Screen.width;
        lastSize.y = Screen.height;

        {
            var list = this.gameObject.GetComponentsInChildren<UIAnchor>();
            foreach( var entry in list)
            {
                entry.enabled = true;
            }
        }
    }

    public float m_y_aspect
    {
        get
        {
            return LoaderSetting.instance.screen_manualHeight;
        }
    }

    public float m_x_aspect
    {
        get
        {
            return LoaderSetting.instance.screen_manualWidth;
        }
    }


    void Update()
    {
        if (!isScaled)
        {
            return;
        }

        Camera cam = this.GetComponent<Camera>();

        rect = calcAspect(m_x_aspect, m_y_aspect);
        cam.rect = rect;

        setLastScreenSize();

        if( null != viewport)
        {
            // A letterboxed height below 1 gives a fullSize above 1; e.g. height 0.844 gives about
            // 1.185.
            viewport.fullSize = 1.0f / rect.height;
        }
    }

    //! 比
	public Rect calcAspect(float width, float height)
	{
		// The result is a normalized rect centred on screen: full width with reduced height when
		// the screen is relatively narrower than the target, otherwise full height with reduced
		// width.
		float aspect = width / height;
		float wk = (float)Screen.width / (float)Screen.height;

		float aspecth = (wk / aspect);
		Rect out_rect = new Rect(0, 0, 1, 1);
		// E.g. target 640×960 (0.667) on a 1080×1920 screen (0.5625): aspecth is about 0.844, so y
		// ≈ 0.078 and height ≈ 0.844, leaving bars above and below.
		if (aspecth < 1)
		{
			out_rect.x = 0;
			out_rect.y = (1 - aspecth) / 2;
			out_rect.width = 1;
			out_rect.height = aspecth;
		}
		else
		{
			float aspectw = 1 / aspecth;
			out_rect.x = (1 - aspectw) / 2;
			out_rect.y = 0;
			out_rect.width = aspectw;
			out_rect.height = 1;
		}
		return out_rect;
	}

}
