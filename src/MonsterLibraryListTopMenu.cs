/*
 * Drives the header bar of a library list: three tab toggles, a title, count labels and filter,
 * sort, reset and decision buttons. awakeControll looks up every widget by name, wires the filter
 * and sort buttons to their handlers, registers itself with a MonsterLibrary on the parent, and
 * hides the reset, decision and count-base objects. startControll then fills the count labels from
 * library setting data and MonsterManager joins. The owner supplies tab handlers through
 * SetTubButtonMethod and dialog openers through SetSortAndFilterDialogMethod; until then those
 * controls do nothing.
 */
using UnityEngine;
using System;
using System.Linq;

public class MonsterLibraryListTopMenu : UIControllBase
{
	/// <summary>
	/// Values 0, 1 and 2 double as indexes into the method name array of SetTubButtonMethod.
	/// </summary>
	public enum TubToggle
	{
		Tub01,
		Tub02,
		Tub03,
	}

	protected UILabel title_Label;
	protected UIToggle tub_01;		//モンスターライブラリ
	protected UIToggle tub_02;		//装備品ライブラリ
	protected UIToggle tub_03;		//アイテムライブラリ
	protected Transform tub1_num_base;
	protected Transform tub2_num_base;
	protected UILabel tub1_num_Label;
	protected UILabel tub2_num_Label;

	protected UILabel unit_num_Label;
	protected UILabel equip_num_Label;

	protected UIButton btn_refinement;
	protected UIButton btn_sorting;
	protected UIButton btn_reset;
	protected UIButton btn_decision;

	/// <summary>
	/// Set by SetSortAndFilterDialogMethod; while null, the matching button neither plays a sound
	/// nor opens anything.
	/// </summary>
	Action onSortDialog = null;
	Action onFilterDialog = null;

	MonsterLibrary libraryRoot = null;


	/// <summary>
	/// Shows or hides the whole menu; when list_tf is given, it also moves the menu to that
	/// transform's world position.
	/// </summary>
	public void SetView(bool flag, Transform list_tf = null)
	{
		NGUITools.SetActive(gameObject, flag);

		if (list_tf != null)
		{
			transform.position = list_tf.position;
		}
	}

	public void SetTubButtonMethod(MonoBehaviour target, string[] methodName)
	{
		// With fewer than three names no handler is registered at all; names past the third are
		// ignored.
		if (methodName.Length < 3)
			return;

		AddEventTrigger(tub_01.gameObject, target, methodName[(int)TubToggle.Tub01], "onPress");
		AddEventTrigger(tub_02.gameObject, target, methodName[(int)TubToggle.Tub02], "onPress");
		AddEventTrigger(tub_03.gameObject, target, methodName[(int)TubToggle.Tub03], "onPress");
	}

	public void SetDecisionButtonVisible(bool flag)
	{
		if (btn_decision == null)
		{
			return;
		}
		btn_decision.gameObject.SetActive(flag);
	}

	public void SetResetButtonVisible(bool flag)
	{
		if (btn_reset == null)
		{
			return;
		}
		btn_reset.gameObject.SetActive(flag);
	}

	public void SetTitle(string title)
	{
		if (title_Label != null)
		{
			title_Label.text = title;
		}
	}

	public void SetSortAndFilterDialogMethod(Action openSortDialog, Action openFilterDialog)
	{
		this.onSortDialog = openSortDialog;
		this.onFilterDialog = openFilterDialog;
	}

	/// <summary>
	/// Turns on only the chosen tab and turns off the other two; a value outside the enum changes
	/// nothing.
	/// </summary>
	public void SetTubToggle(TubToggle mode)
	{
		switch (mode)
		{
			case TubToggle.Tub01:
				{
					tub_01.value = true;
					tub_02.value = false;
					tub_03.value = false;
				}
				break;
			case TubToggle.Tub02:
				{
					tub_01.value = false;
					tub_02.value = true;
					tub_03.value = false;
				}
				break;
			case TubToggle.Tub03:
				{
					tub_01.value = false;
					tub_02.value = false;
					tub_03.value = true;
				}
				break;
		}
	}


	/// <summary>
	/// Counts are filled once at start, so callers use these Update methods to refresh them after
	/// the data changes.
	/// </summary>
	public void UpdatePossessNum()
	{
		SetUnitPossessNum();//ユニットの所持数
		SetEquipPossessNum();//装備品の所持数
	}

	public void UpdateUnitPossessNum()
	{
		SetUnitPossessNum();//ユニットの所持数
	}

	public void UpdateEquipPossessNum()
	{
		SetEquipPossessNum();//装備品の所持数
	}

	//ソートダイアログ開く
	void OnSortButton()
	{
		if (onSortDialog != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

			onSortDialog();
		}
	}

	//フィルターダイアログ開く
	void OnFilterButton()
	{
		if (onFilterDialog != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

			onFilterDialog();
		}
	}

	//ユニットの所持数
	void SetUnitPossessNum()
	{
		// maxNum is the number of library setting records, and num counts joined entries that have
		// master data; with 120 records and 45 such entries the label reads "120/45".
		int maxNum = ISettingGetter<JsonData_TrnMonsterLibrary, TrnMonsterLibrary>.GetAll().Count;

		int num = MonsterManager.JoinOfLibrary(null, null, false).Where(c => c.mst != null).Count();

		if(unit_num_Label)
		{
			unit_num_Label.text = string.Format("{0}/{1}", maxNum, num);
		}
	}

	//装備品の所持数
	void SetEquipPossessNum()
	{
		int maxNum = ISettingGetter<JsonData_TrnEquipLibrary, TrnEquipLibrary>.GetAll().Count;

		int num = MonsterManager.JoinOfEquipLibrary(null, null, false).Where(c => c.mst != null).Count();

		if(equip_num_Label)
		{
			equip_num_Label.text = string.Format("{0}/{1}", maxNum, num);
		}
	}


	//--------------------------------------共通メソッド-------------------------------------------
	//初期化
	protected override void awakeControll()
	{
		title_Label	= getWidget<UILabel>("title_Label");

		// tub_01 and tub_02 must be found first, because the count labels are looked up beneath
		// them.
		Transform	tf = findTransform("tub_01");
		tub_01	= tf.GetComponent<UIToggle>();
		unit_num_Label = findMonoBehaviour<UILabel>(tub_01.gameObject, "tub_num", false);

		tf = findTransform("tub_02");
		tub_02	= tf.GetComponent<UIToggle>();
		equip_num_Label = findMonoBehaviour<UILabel>(tub_02.gameObject, "tub_num", false);

		tf = findTransform("tub_03");
		tub_03 = tf.GetComponent<UIToggle>();

		// Both bases must exist, since their gameObject is dereferenced below without a null
		// check.
		tub1_num_base = findTransform("tub1_num_base");
		tub2_num_base = findTransform("tub2_num_base");

		tub1_num_Label = findMonoBehaviour<UILabel>(tub1_num_base.gameObject, "num_Label", false);
		tub2_num_Label = findMonoBehaviour<UILabel>(tub2_num_base.gameObject, "num_Label", false);

		// Both buttons are bound by method name string, so renaming OnFilterButton or OnSortButton
		// stops the click from reaching them.
		btn_refinement = getWidgetContainer<UIButton>("btn_refinement");	if(btn_refinement != null)	AddEventTrigger(btn_refinement.gameObject, this, "OnFilterButton", "onClick");

		btn_sorting = getWidgetContainer<UIButton>("btn_sorting");	if (btn_sorting != null)
		{
			// The sort button starts hidden but keeps its click handler, so showing it later is
			// enough to make it work.
			NGUITools.SetActive(btn_sorting.gameObject, false);
			AddEventTrigger(btn_sorting.gameObject, this, "OnSortButton", "onClick");
		}

		btn_reset = getWidgetContainer<UIButton>("btn_reset");
		btn_decision = getWidgetContainer<UIButton>("btn_decision");

		// Requires a parent transform; if the parent has a MonsterLibrary, it is handed this menu.
		libraryRoot = transform.parent.GetComponent<MonsterLibrary>();
		if (libraryRoot != null)
		{
			libraryRoot.SetLibraryListTopMenu(this);
		}

		SetDecisionButtonVisible(false);
		SetResetButtonVisible(false);

		tub1_num_base.gameObject.SetActive(false);
		tub2_num_base.gameObject.SetActive(false);
	}

	//スタート
	protected override void startControll()
	{
		UpdatePossessNum();
	}

	//更新
	protected override void updateControll()
	{
		
	}
}
