/*
 * Adjusts the sibling UIRoot so its height follows the configured manual size, scaled to the
 * current screen aspect. Update works only when the screen size has changed since the last pass or
 * debugging is on. It then records the size and re-enables every child UIAnchor. The static screen
 * and size values hold the applied design size and its aspect factor for other code to read.
 */
using UnityEngine;

public class NGUIUtil_ScalableUIRoot : MonoBehaviour
{
    private UIRoot root;
    private Vector2 lastSize = new Vector2();

    private static Vector2 _screen = new Vector2(Screen.width, Screen.height);
    /// <summary>
    /// Starts at 1, because _screen is initialised first with the current screen size.
    /// </summary>
    private static float _size = screen.x * Screen.height / (screen.y * Screen.width);

    public static Vector2 screen { get { return _screen; } }
    public static float size { get { return _size; } }

    public int mHeight
    {
        get
        {
            return LoaderSetting.instance.screen_manualHeight;
        }
    }

    public int mWidth
    {
        get
        {
            return LoaderSetting.instance.screen_manualWidth;
        }
    }

    /// <summary>
    /// lastSize starts at (0,0), which differs from any real screen size, so the first Update
    /// counts as scaled.
    /// </summary>
    bool isScaled
    {
        get
        {
            return LoaderSetting.instance.screen_debuging ||
                lastSize.x != Screen.width || lastSize.y != Screen.height;
        }
    }

    void setLastScreenSize()
    {
        lastSize.x = Screen.width;
        lastSize.y = Screen.height;
        Debug.Log("last screen at {0}", lastSize);

        UIAnchor[] Billboards = gameObject.GetComponentsInChildren<UIAnchor>();
        foreach (UIAnchor bill in Billboards)
        {
            bill.enabled = true;
        }
    }

    void Update()
    {
        if (!isScaled) return;
        if (root == null) root = GetComponent<UIRoot>();
        // Returning here leaves lastSize unchanged, so the check repeats each frame until root and
        // both manual sizes are valid.
        if (!root || mWidth <= 0 || mHeight <= 0) return;

        int height = mHeight;
        int width = mWidth;

        float waspectRatio = (float)(Screen.height * mWidth) / (Screen.width * mHeight);
        float haspectRatio = (float)(Screen.width * mHeight) / (Screen.height * mWidth);

        // For example, manual 640x960 on a 1080x1920 screen gives a ratio of 1228800/1036800 ≈
        // 1.185, so height becomes 1137.
        height = (int)(height * waspectRatio);
        width = (int)(width * haspectRatio);

        if (root.scalingStyle == UIRoot.Scaling.FixedSize)
        {
            root.manualHeight = height;
        }
        else
        {
            root.minimumHeight = height;
            root.maximumHeight = height;
            setScreen();
        }
        Debug.Log("scalable \n{0}, {1}, {2}", root.scalingStyle, root.minimumHeight, LoaderSetting.instance.screen_manualWidth);
        setLastScreenSize();
    }

    void setScreen()
    {
        _screen = new Vector2(LoaderSetting.instance.screen_manualWidth, root.minimumHeight);
        // With the numbers above, 640*1920/(1137*1080) ≈ 1.0007, close to 1 because the height
        // already matches the screen aspect.
        _size = screen.x * Screen.height / (screen.y * Screen.width);
        Debug.Log("set screen {0}", screen);
    }
}
