using UnityEngine;

/// <summary>
/// Top menu of strengthening's lists: title, the monster/equipment/item tabs (the item tab only while
/// materials are chosen), the chosen base (in the base card menu's "name_Label"), sort, filter and the
/// decision button of the material choice (sent to the object set with SetOkBtnMethod), which it takes
/// from team edit's top menu (MonsterHenseiListTopMenu).
/// </summary>
public class MonsterStrengtheningListTopMenu : MonsterHenseiListTopMenu
{
	private GameObject baseCardMenu;
	private UILabel base_name_Label;

	public void SetTubButtonMethod(MonoBehaviour target, string[] methodName)
	{
		if (methodName.Length < 3) return;
		AddEventTrigger(tub_01.gameObject, target, methodName[0], "onClick");
		AddEventTrigger(tub_02.gameObject, target, methodName[1], "onClick");
		AddEventTrigger(tub_03.gameObject, target, methodName[2], "onClick");
	}

	public void SetBaseCardMenu(GameObject obj)
	{
		baseCardMenu = obj;
		SetParent(obj, gameObject);
		base_name_Label = findMonoBehaviour<UILabel>(obj, "name_Label", true);
		NGUITools.SetActive(baseCardMenu, false);
	}

	public void SetBase(MonsterJoin mj)
	{
		SetBaseName(mj != null ? mj.mst.name : null);
	}

	public void SetBase(EquipJoin ej)
	{
		SetBaseName(ej != null ? ej.mst.name : null);
	}

	private void SetBaseName(string name)
	{
		if (base_name_Label) base_name_Label.text = name ?? string.Empty;
		if (baseCardMenu) NGUITools.SetActive(baseCardMenu, name != null);
	}

	/// <summary>The tabs each mode shows: monster and equipment to choose the base, all three for materials.</summary>
	public void SetTubViewMode(MonsterStrengthening.ViewMode mode)
	{
		bool material = mode != MonsterStrengthening.ViewMode.CardList && mode != MonsterStrengthening.ViewMode.EquipList
			&& mode != MonsterStrengthening.ViewMode.CardList02 && mode != MonsterStrengthening.ViewMode.EquipList02;
		TubSetActiveAll(true);
		NGUITools.SetActive(tub_03.gameObject, material);
		if (baseCardMenu != null && !material) NGUITools.SetActive(baseCardMenu, false);
	}

	public void TubSetActiveAll(bool flag)
	{
		NGUITools.SetActive(tub_01.gameObject, flag);
		NGUITools.SetActive(tub_02.gameObject, flag);
		NGUITools.SetActive(tub_03.gameObject, flag);
	}

	protected override void awakeControll()
	{
		base.awakeControll();
		MonsterStrengthening root = transform.parent.GetComponent<MonsterStrengthening>();
		if (root != null) {
			root.SetStrengtheningListTopMenu(this);
		}
	}
}
