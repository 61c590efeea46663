using UnityEngine;

/// <summary>
/// Arousal confirmation: the chosen monster or equipment, its awake level, the awake item of its race
/// (MonsterArousal.MatrialItemJoin) with the count held against the count one awakening uses
/// (awake_item_use); "btn_arousal" asks the screen to send the awakening, and does nothing while too few
/// items are held.
/// </summary>
public class MonsterArousalExecution : UIControllBase
{
	private MonsterArousal arousalRoot;
	private MonsterJoin baseUnit;
	private EquipJoin baseEquip;

	private UILabel name_Label;
	private UILabel awake_Label;
	private UILabel item_name_Label;
	private UILabel item_num_Label;
	private UIButton btn_arousal;

	public void SetReceiver(MonsterArousal root)
	{
		arousalRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void ResetUnitData()
	{
		baseUnit = null;
		baseEquip = null;
	}

	public void SetBaseUnitData(MonsterJoin mj)
	{
		baseUnit = mj;
		baseEquip = null;
		UpdateView();
	}

	public void SetBaseEquipData(EquipJoin ej)
	{
		baseEquip = ej;
		baseUnit = null;
		UpdateView();
	}

	/// <summary>The awake item of the chosen card's race that the player holds, or null.</summary>
	private ItemJoin MaterialItem()
	{
		if (arousalRoot == null || arousalRoot.MatrialItemJoin == null) return null;
		int race = baseUnit != null ? baseUnit.mst.chara_race : (baseEquip != null ? baseEquip.mst.chara_race : -1);
		return arousalRoot.MatrialItemJoin.Find(c => c.mst.chara_race == race);
	}

	/// <summary>How many awake items one awakening uses.</summary>
	private int UseNum()
	{
		if (baseUnit != null) return baseUnit.mst.awake_item_use;
		return baseEquip != null ? 1 : 0;
	}

	private bool IsEnoughItem()
	{
		ItemJoin item = MaterialItem();
		return item != null && 0 < UseNum() && UseNum() <= item.trn.num;
	}

	private void UpdateView()
	{
		ItemJoin item = MaterialItem();
		if (name_Label) name_Label.text = baseUnit != null ? baseUnit.mst.name : (baseEquip != null ? baseEquip.mst.name : string.Empty);
		if (awake_Label) awake_Label.text = (baseUnit != null ? baseUnit.trn.awkCount : (baseEquip != null ? baseEquip.trn.awkCount : 0)).ToString();
		if (item_name_Label) item_name_Label.text = item != null ? item.mst.name : string.Empty;
		if (item_num_Label) item_num_Label.text = string.Format("{0}/{1}", item != null ? item.trn.num : 0, UseNum());
		if (btn_arousal) SetButtonEnagle(btn_arousal.gameObject, IsEnoughItem());
	}

	void OnArousalButton()
	{
		if (arousalRoot == null || !IsEnoughItem())
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		int item_id = int.Parse(MaterialItem().mst.index);
		if (baseUnit != null)
		{
			arousalRoot.ReqInventoryAwakeItem(baseUnit.trn.userInventoryId, item_id, UseNum());
		}
		else if (baseEquip != null)
		{
			arousalRoot.ReqEquipAwakeItem(baseEquip.trn.userEquipId, item_id, UseNum());
		}
	}

	protected override void awakeControll()
	{
		name_Label = getWidget<UILabel>("name_Label");
		awake_Label = getWidget<UILabel>("awake_Label");
		item_name_Label = getWidget<UILabel>("item_name_Label");
		item_num_Label = getWidget<UILabel>("item_num_Label");
		btn_arousal = getWidgetContainer<UIButton>("btn_arousal");
		if (btn_arousal != null)
		{
			AddEventTrigger(btn_arousal.gameObject, this, "OnArousalButton");
		}
	}
}
