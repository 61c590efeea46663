using UnityEngine;

/// <summary>
/// Team edit's equipment header: the character whose equipment is changed, the slot (main or sub),
/// and its equipment cost against its equip point ("cost_Label").
/// </summary>
public class MonsterHenseiListEquipCharMenu : UIControllBase
{
	private MonsterHenseiMenuCard baseCard;
	private MonsterHenseiMenuCard.eEquipType equipType;
	private UILabel name_Label;
	private UILabel cost_Label;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		if (flag) UpdateView();
	}

	public void SetBaseChar(MonsterHenseiMenuCard card, MonsterHenseiMenuCard.eEquipType type)
	{
		baseCard = card;
		equipType = type;
		UpdateView();
	}

	public MonsterJoin GetBaseChar()
	{
		return baseCard != null ? baseCard.monsterJoin : null;
	}

	/// <summary>The equipment cost the character can carry.</summary>
	public int GetCurrentEquipPoint()
	{
		return UtilityGame.CalcEquipCostLimit(GetBaseChar());
	}

	/// <summary>The cost of the main and sub equipment the character carries.</summary>
	public int GetCurrentEquipCost()
	{
		if (baseCard == null) return 0;
		return UtilityGame.CalcEquipCost(baseCard.mainEquip, GetBaseChar()) + UtilityGame.CalcEquipCost(baseCard.subEquip, GetBaseChar());
	}

	/// <summary>The cost of the equipment in the slot being changed.</summary>
	public int GetSelectTypeEquipCost()
	{
		return baseCard == null ? 0 : UtilityGame.CalcEquipCost(baseCard.GetEquipJson(equipType), GetBaseChar());
	}

	private void UpdateView()
	{
		MonsterJoin mj = GetBaseChar();
		if (name_Label) name_Label.text = mj != null ? mj.mst.name : string.Empty;
		if (cost_Label) cost_Label.text = string.Format("{0}/{1}", GetCurrentEquipCost(), GetCurrentEquipPoint());
	}

	protected override void awakeControll()
	{
		name_Label = getWidget<UILabel>("name_Label");
		cost_Label = getWidget<UILabel>("cost_Label");
	}
}
