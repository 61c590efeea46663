/*
 * Shows the arousal result by looking up the awoken card among the owned cards by its base id. The
 * card is a monster for InventoryAwakeItemResult and an equipment for EquipAwakeItemResult. The
 * SetResult overload that ran last decides whether OK returns to the card list or the equipment
 * list.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The arousal's result: the awoken card's name and its new awake level, read from the reloaded
/// owned cards; "btn_ok" (or the back key, by OnOk) returns to the list the card came from.
/// </summary>
public class MonsterArousalResult : UIControllBase
{
	private MonsterArousal arousalRoot;
	private MonsterStrengtheningAbilityDialog abilityPopup;
	/// <summary>
	/// Set by SetResult and read by OnOk to choose the list to return to.
	/// </summary>
	private bool isEquip;

	private UILabel name_Label;
	private UILabel awake_Label;

	public void SetReceiver(MonsterArousal root)
	{
		arousalRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void CreateAbilityPopup(Object prefab)
	{
		if (prefab == null) return;
		GameObject obj = Instantiate(prefab) as GameObject;
		SetParent(obj, gameObject);
		abilityPopup = obj.AddComponent<MonsterStrengtheningAbilityDialog>();
		// The ability popup starts hidden. A null prefab leaves abilityPopup null.
		abilityPopup.SetView(false);
	}

	public void SetResult(InventoryAwakeItemResult result)
	{
		isEquip = false;
		// If no owned card has this id, the name is blank and the awake level reads 0.
		MonsterJoin mj = MonsterManager.JoinOfHaving().FirstOrDefault(c => c.trn.userInventoryId == result.base_id);
		SetLabels(mj != null ? mj.mst.name : string.Empty, mj != null ? mj.trn.awkCount : 0);
	}

	public void SetResult(EquipAwakeItemResult result)
	{
		isEquip = true;
		EquipJoin ej = MonsterManager.JoinOfHavingEquip().FirstOrDefault(c => c.trn.userEquipId == result.base_id);
		SetLabels(ej != null ? ej.mst.name : string.Empty, ej != null ? ej.trn.awkCount : 0);
	}

	private void SetLabels(string name, int awake)
	{
		// Either label may be missing from the prefab, so each is checked before it is set.
		if (name_Label) name_Label.text = name;
		if (awake_Label) awake_Label.text = awake.ToString();
	}

	void OnOk()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		SetView(false);
		// SendMessage looks the method name up on the root's object at run time.
		arousalRoot.SendMessage(isEquip ? "GoToEquipList" : "GoToCardList");
	}

	protected override void awakeControll()
	{
		name_Label = getWidget<UILabel>("name_Label");
		awake_Label = getWidget<UILabel>("awake_Label");
		UIButton btn_ok = getWidgetContainer<UIButton>("btn_ok");
		if (btn_ok != null)
		{
			AddEventTrigger(btn_ok.gameObject, this, "OnOk");
		}
	}
}
