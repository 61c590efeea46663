/*
 * Each frame, sets the width and height of the sibling UIPanel's base clip region to the screen
 * size minus the two offsets, keeping the region's centre.
 */
using UnityEngine;

public class NGUIUtil_ScalableUIClippingMask : MonoBehaviour
{
    public int offsetHight = 0;
    public int offsetWidth = 0;

    public int sizeh
    {
        get { return Screen.height - offsetHight; }
    }
    public int sizew
    {
        get { return Screen.width - offsetWidth; }
    }
    UIPanel instance = null;
    void Awake()
    {
        instance = GetComponent<UIPanel>();
    }

    void Update()
    {
        OnChange();
    }

    void OnChange()
    {
        if (instance != null)
        {
            // Non-positive results are skipped. For example, a 1080x1920 screen with offsetHight
            // 200 gives a 1080x1720 clip region.
            if (this.sizeh > 0 && this.sizew > 0)
            {
                instance.baseClipRegion = new Vector4(instance.baseClipRegion.x, instance.baseClipRegion.y, (float)this.sizew, (float)this.sizeh);
            }
        }
    }
}
