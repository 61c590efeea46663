/*
 * Shows a dialog that lists awakening-ability rows built from Awake_data entries. On awake it
 * finds the grid, hides its "item00" row as a template, and wires btn_center's click to
 * OnOkButton. SetParam clears old rows, clones the template for each entry with a positive
 * need_awake_number, adds a MonsterStrengtheningAbilityItem to each clone, and asks the grid to
 * re-lay out. The OK button plays a sound and runs the callback given to SetCloseAction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class MonsterStrengtheningAbilityDialog : UIControllBase
{
    private List<MonsterStrengtheningAbilityItem> itemList = new List<MonsterStrengtheningAbilityItem>();

    private UIGrid grid;
    private GameObject item_origin;
    private UIButton btn_center;

    private Animator animator;
    private float elapsed;
    private Action onCloseAction;

    /// <summary>
    /// 活性状態のパラメータを返します。
    /// </summary>
    public bool IsActive { get { return this.gameObject.activeSelf; } }

    /// <summary>
    /// 指定したboolによりダイアログの表示、非表示を設定します。
    /// </summary>
    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);
    }

    /// <summary>
    /// コールバックを設定します。
    /// </summary>
    public void SetCloseAction(Action action)
    {
        onCloseAction = action;
    }



    /// <summary>
    /// Each call clears the old rows first. With a null list, or no template found by
    /// awakeControll, the dialog is left empty.
    /// </summary>
    public void SetParam(List<Awake_data> datalist)
    {
        ClearItemAll();
        if (null != datalist && null != item_origin)
        {
			int index = 0;
            foreach (Awake_data data in datalist) 
			{
				// 必要覚醒数が１以上
				if ( 0 < data.need_awake_number ) {

		            GameObject obj = Instantiate(item_origin) as GameObject;
			        SetParent(obj, grid.transform);
					// index counts only the entries that are kept, so if the first entry is
					// skipped, the next row shown is still item_0000.
					obj.name = string.Format( "item_{0:0000}", index );
					index++;
					NGUITools.SetActive (obj, true);

		            MonsterStrengtheningAbilityItem item = obj.AddComponent<MonsterStrengtheningAbilityItem>();
			        item.SetParam(data);
				    itemList.Add(item);
				}
            }
			// The grid lays the new rows out on its next update, not right away.
			grid.repositionNow = true;
        }
    }



    /// <summary>
    /// OKボタンが押された時の処理を行います。
    /// </summary>
    private void OnOkButton()
    {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        if (null != onCloseAction)
        {
            // The dialog does not hide itself here; the callback must close it, for example
            // through SetView(false).
            onCloseAction();
        }
    }

    #region 一時オブジェクト生成

    /// <summary>
    /// 全ての一時オブジェクトのクリアを行います
    /// </summary>
    private void ClearItemAll()
    {
        if (null == itemList) { return; }
        if (itemList.Count <= 0) { return; }

        itemList.ForEach(obj =>
        {
            if (obj)
            {
                UnityEngine.Object.Destroy(obj.gameObject);
            }
        });
        itemList.Clear();
    }

    #endregion

    protected override void awakeControll()
    {
        animator = this.gameObject.GetComponent<Animator>();

        grid = getWidgetContainer<UIGrid>("grid");
        if (null != grid)
        {
            Transform item_origin_tf = grid.transform.Find("item00");
            if (item_origin_tf) {
				item_origin = item_origin_tf.gameObject;
				// The template stays hidden so only its clones show; each clone is activated after
				// it is made.
				NGUITools.SetActive (item_origin, false);
			}
        }

        btn_center = getWidgetContainer<UIButton>("btn_center");
        if (null != btn_center)
        {
            AddEventTrigger(btn_center.gameObject, this, "OnOkButton", "onClick");
        }

    }
    protected override void startControll()
    {
    }
    protected override void updateControll()
    {
    }
    protected override void destroyControll()
    {
    }
}
