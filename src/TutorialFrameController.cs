/*
 * Shows one numbered overlay part out of up to 48 child objects under the tutorial frame, and
 * turns a tap marker on or off for a few of them. InitSetting caches the children and hides the
 * frame. The window controller then calls SetActive with a message's mask and picture ids, and
 * SetActiveArrow with its mask and tap ids. IsHide tells TapEvent that the frame was opened this
 * way and can be closed together with the window.
 */
using UnityEngine;

public class TutorialFrameController : SystemBase<TutorialFrameController>
{
    /// <summary>
    /// Filled by InitSetting and null until then, so both mask methods need InitSetting to run
    /// first. A slot whose child is missing holds null.
    /// </summary>
    private GameObject[] mPartList;
    private const int MASK_NUM = 48;
    /// <summary>
    /// Compared after the mask id is made 0-based, so mask id 34 is the part whose "picture" sprite
    /// is swapped; picture_id 5 gives "Tutorial_picture_05".
    /// </summary>
    private const int PIC_ON_MASK = 33;

    //----------------------------------- 関数 -----------------------------------
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetActive(bool isEnable)
    {
        gameObject.SetActive(isEnable);
    }

    private bool mIsHide = false;
    public bool IsHide { get { return mIsHide; } }
    /// <summary>
    /// Reads false when no instance exists; otherwise it reads the frame's own active flag.
    /// </summary>
    public static bool IsActiveFrame { get { return ( SystemBase<TutorialFrameController>.Instance != null ) ? SystemBase<TutorialFrameController>.Instance.gameObject.activeSelf : false; } }

    public void SetActive( int activeNum , int picture_id = 0 )
    {
        // Mask id 0 hides the whole frame; every other id is 1-based.
        if (activeNum == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        // Mask id 1 selects index 0 (part_01). An id above 48 logs an error and leaves the frame
        // as it was.
        activeNum--;
        if (activeNum >= this.mPartList.Length)
        {
            Debug.LogError("mPartList OverFlow -------------------------------");
            return;
        }

        gameObject.SetActive(true);

        for (int i = 0; i < this.mPartList.Length; i++)
        {
            if (mPartList[i] == null)
            {
                continue;
            }
            // Every part is hidden first, so only the chosen one remains visible.
            mPartList[i].SetActive(false);
            if (i == activeNum)
            {
                mPartList[i].SetActive( true );
                // 画像変更
                if (activeNum == PIC_ON_MASK)
                {
                    Transform pictureTransform = mPartList[i].transform.Find("picture") as Transform;
                    if (pictureTransform != null)
                    {
                        UISprite pictureSprite = pictureTransform.GetComponent<UISprite>();
                        if (pictureSprite)
                        {
                            pictureSprite.spriteName = string.Format("Tutorial_picture_{0:00}" , picture_id );
                        }
                    }
                }
            }

        }

        // Set on every successful show and read by TapEvent when it closes the window.
        mIsHide = true;
    }

    public void SetActiveArrow( int activeNum , int tap_id )
    {
        if (activeNum == 0)
        {
            return;
        }

        // Only these four mask ids carry an arrow; any other id returns without change.
        if ( activeNum != 3 && activeNum != 14 && activeNum != 19 && activeNum != 20 )
        {
            return;
        }

        activeNum--;
        if (activeNum >= this.mPartList.Length)
        {
            Debug.LogError("mPartList OverFlow -------------------------------");
            return;
        }

        GameObject tap = mPartList[activeNum].transform.Find("arrow/tap").gameObject as GameObject;
        if ( tap != null )
        {
            // tap_id 0 hides the tap marker; any other value shows it.
            if(tap_id == 0)
            {
                tap.SetActive(false);
            }
            else
            {
                tap.SetActive(true);
            }
        }
    }

    public void InitSetting()
    {
        this.mPartList = new GameObject[MASK_NUM];

        string index = string.Empty;
        for (int i = 0; i < this.mPartList.Length; i++)
        {
            // i = 0 gives "part_01", so a slot index is always the mask id minus one.
            index = string.Format("part_{0:00}" , i + 1 );

            Transform partTransform = this.gameObject.transform.Find( index );
            if ( partTransform != null )
            {
                mPartList[i] = partTransform.gameObject;
            }
            else
            {
                mPartList[i] = null;
            }
        }

        // The frame starts hidden until a message shows a mask.
        this.gameObject.SetActive( false );
    }

}
