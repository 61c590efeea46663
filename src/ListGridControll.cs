/*
 * Base for scrollable NGUI grid lists. InitGridObject finds the drag and view roots, takes the
 * grid, its clipping panel and the draggable camera, links the viewport's drag camera and adds a
 * scroll bar controller. It must run before AddItemBase, which creates named items under the grid
 * and records them in itemBases. The scroll bar is recalculated whenever the grid repositions and
 * is updated every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListGridControll : UIControllBase
{
    protected UIGrid uiGrid = null;                     ///< UIGrid
    protected UIPanel uiGridPanel = null;               ///< ItemFrameクリッピング切り替えパネル
    protected GameObject gridGobj = null;               ///< UIGridを子に含むオブジェクト
    protected GameObject parentObject = null;           ///< 親オブジェクト
    protected GameObject viewportGobj = null;           ///< UIDragCameraを子に含むオブジェクト
    protected UIDraggableCamera draggableCamera = null; ///< DragRoot配下のUIDraggableCamera
    protected List<Camera> camraList = null;            ///< オブジェクト配下のカメラのリスト

    protected ScrollBarControll scrollBarCtrl = null;   ///< スクロールバー制御

    protected List<ItemObjBase> itemBases = null;       ///< 図鑑カードとマッチングリスト
    protected Vector3 ItemFrameSize;                    ///< ItemFrameのサイズ
    protected Vector3 uiGridoffset;                     ///< ３Ｄグリッドのオフセット

    /// <summary>
    /// Returns 0 when no UIGrid is set; callers substitute their own default.
    /// </summary>
    public int GridMaxPerLine
    {
        get 
        {
            if (uiGrid)
            {
                return uiGrid.maxPerLine;
            }
            return 0;
        }
    }

    /// <summary>
    /// If a root is not found, gridGobj or viewportGobj keeps whatever it already holds. Nothing is
    /// wired unless both are set, and in that case the existing grid children are destroyed.
    /// </summary>
    protected void InitGridObject()
    {
        Transform tmp = null;

        tmp = this.findObject<Transform>("DragRoot");
        if (tmp != null)
        {
            gridGobj = tmp.gameObject;
        }

        tmp = this.findObject<Transform>("ViewRoot");
        if (tmp != null)
        {
            viewportGobj = tmp.gameObject;
        }

        if (viewportGobj && gridGobj)
        {
            uiGrid = gridGobj.GetComponentInChildren<UIGrid>();
            uiGridPanel = gridGobj.GetComponentInChildren<UIPanel>();
            draggableCamera = gridGobj.GetComponentInChildren<UIDraggableCamera>();

            UIDragCamera udc = viewportGobj.GetComponentInChildren<UIDragCamera>();
            udc.draggableCamera = draggableCamera;
            // A new ScrollBarControll is added on every call that reaches this point.
            scrollBarCtrl = gameObject.AddComponent<ScrollBarControll>();
            scrollBarCtrl.scrollBar = viewportGobj.GetComponentInChildren<UIScrollBar>();

            uiGrid.onReposition = OnReposition;

            //クリッピングを行う
            if (uiGridPanel)
            {
                uiGridPanel.clipping = UIDrawCall.Clipping.SoftClip;
            }

            // Grid origin, recorded for CalcCenterLine.
            uiGridoffset = uiGrid.transform.localPosition;

            ClearItemAll();
        }
    }

    /// <summary>
    /// ItemBase型で指定した型を生成
    /// </summary>
    protected T AddItemBase<T>(int indexNo) where T : ItemObjBase
    {
        // Returns null until the draggable camera's bounds root has a child.
        if (draggableCamera == null || draggableCamera.rootForBounds == null || draggableCamera.rootForBounds.childCount == 0)
        {
            return default(T);
        }
        // Named by index with four digits; for example, 7 becomes 0007.
        GameObject itemObj = new GameObject(string.Format("{0:0000}", indexNo));

        T itembase = itemObj.AddComponent<T>();
        itembase.IndexNo = indexNo;
        itembase.widgetScale = ItemFrameSize;
        itembase.uiGridPanel = uiGridPanel;

        SetParent(itemObj, uiGrid.gameObject);
        itemBases.Add(itembase);
        return itembase;
    }

    protected void ClearItemAll()
    {
        if (uiGrid == null || uiGrid.transform.childCount == 0)
        {
            return;
        }
        // Children are gathered and deactivated first because Destroy takes effect only at the end
        // of the frame.
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < uiGrid.transform.childCount; ++i)
        {
            list.Add(uiGrid.transform.GetChild(i).gameObject);
            NGUITools.SetActive(uiGrid.transform.GetChild(i).gameObject, false);
        }
        list.ForEach(obj =>
        {
            Destroy(obj);
        });
        if (itemBases != null)
        {
            itemBases.Clear();
        }

    }

    /// <summary>
    /// Assigning transform.parent keeps the world position by default. The local position, scale
    /// and rotation are therefore saved and restored, so the object keeps its own values under the
    /// new parent.
    /// </summary>
    protected void SetParent(GameObject gobj, GameObject parent)
    {
        if (parent && gobj)
        {
            Vector3 pos = gobj.transform.localPosition;
            Vector3 scale = gobj.transform.localScale;
            Quaternion rot = gobj.transform.localRotation;

            gobj.transform.parent = parent.transform;
            gobj.transform.localPosition = pos;
            gobj.transform.localScale = scale;
            gobj.transform.localRotation = rot;
        }
    }

    protected void ReqGridReposition()
    {
        uiGrid.repositionNow = true;
    }

    protected void Recalculation()
    {
        scrollBarCtrl.Recalculation(draggableCamera, ref uiGridPanel);
    }

    /// <summary>
    /// Index番号から表示位置を計算
    /// </summary>
    protected Vector3 CalcGridPos(int index)
    {
        if (uiGrid == null)
        {
            return Vector3.zero;
        }
        if (uiGrid.maxPerLine <= 0)
        {
            return Vector3.zero;
        }

        Vector3 ret = Vector3.zero;

        int xcount = index % uiGrid.maxPerLine;
        int ycount = index / uiGrid.maxPerLine;

        ret.y = -(uiGrid.cellHeight * ycount);
        ret.x = uiGrid.cellWidth * xcount;

        return ret;
    }

    /// <summary>
    /// ３Ｄグリッドの中心行（下を０行とする）を取得
    /// </summary>
    protected int CalcCenterLine()
    {
        if (draggableCamera == null || uiGrid == null)
        {
            return 0;
        }
        Vector3 pos = draggableCamera.transform.localPosition;
        pos -= uiGridoffset;
        int line = (int)((Mathf.Abs(pos.y) + uiGrid.cellHeight) / uiGrid.cellHeight);
        return (line < 0) ? 0 : line;
    }

    /// <summary>
    /// Assigned to uiGrid.onReposition, so every grid layout pass refreshes the scroll bar.
    /// </summary>
    void OnReposition()
    {
        scrollBarCtrl.Recalculation(draggableCamera, ref uiGridPanel);
    }

    void OnChangeScrollBar()
    {
        if (uiGrid && scrollBarCtrl)
        {
            if (draggableCamera == null || draggableCamera.rootForBounds == null || draggableCamera.rootForBounds.childCount == 0)
            {
                return;
            }
            Camera camera = draggableCamera.camera;
            Vector3 pos = scrollBarCtrl.UpdateScrollCamPos(ref camera);

        }
    }

    //----- ----- -----

    protected override void awakeControll()
    {
        // Cameras under this object are collected once, at awake.
        itemBases = new List<ItemObjBase>();

        camraList = new List<Camera>();
        camraList.AddRange(gameObject.GetComponentsInChildren<Camera>());
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
        // Runs each frame once InitGridObject has added the controller.
        if (scrollBarCtrl)
        {
            scrollBarCtrl.UpdateScrollBar(uiGridPanel, draggableCamera);
        }
    }

    protected override void destroyControll()
    {
    }
}
