/*
 * Keeps the orthographic size of the camera that renders this object's layer in step with the
 * screen. It recalculates only when the screen size has changed since the last pass, or every
 * frame while screen debugging is on. It then records the new size and re-enables the UIAnchor
 * components under this object.
 */
using UnityEngine;

public class AspectScaleCamera : MonoBehaviour
{
    public static Vector2 size = new Vector2(Screen.width, Screen.height);

    Vector2 lastSize = new Vector2();
    private bool isScaled
    {
        get
        {
            return LoaderSetting.instance.screen_debuging
                || lastSize.x != Screen.width || lastSize.y != Screen.height;
        }
    }

    private void setLastScreenSize()
    {
        lastSize.x = Screen.width;
        lastSize.y = Screen.height;

        Debug.Log("AspectScaleCamera.screen set at {0}\n@{1}", lastSize, LoadUri.getUriName(this.transform));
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

        Camera cam = NGUITools.FindCameraForLayer(this.gameObject.layer);

		// Height-to-width ratio of the screen, scaled by the manual width over the manual height;
		// e.g. manual 640×960 on a 1080×1920 screen gives (640·1920)/(960·1080) ≈ 1.185.
		cam.orthographicSize = (m_x_aspect * Screen.height) / (m_y_aspect * Screen.width);

        setLastScreenSize();
    }
}
