/*
 * Holds the base and material choices of a strengthening and derives the material count, exp and
 * price from them, redrawing the labels and the start button on every change. A monster base uses
 * the monster materials and an equipment base the equipment materials, while items add to either.
 * The start button asks the root screen for the matching combine call only when CanStart holds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Strengthening confirmation: the base (monster or equipment), the materials (cards of the base's kind,
/// items), the exp they give (UtilityGame.CalcPowerUpExp, the material's level row of MstBuildUp as its
/// exp base, items their exp_base) and the money the combine costs (UtilityGame.CalcPowerUpPrice of each
/// material card). "btn_start" sends the combine; while no material is chosen or the player's money is
/// short of the price it does nothing. "btn_back" calls the screen's back method, "btn_add" goes back to
/// the materials.
/// </summary>
public class MonsterStrengtheningExecution : UIControllBase
{
	private MonsterStrengthening strengtheningRoot;
	private MonsterJoin baseUnit;
	private EquipJoin baseEquip;
	/// <summary>
	/// The material arrays start empty and the setters turn null into empty, so Sum and Length
	/// never meet null.
	/// </summary>
	private MonsterJoin[] materialUnits = new MonsterJoin[0];
	private EquipJoin[] materialEquips = new EquipJoin[0];
	private ItemJoin[] materialItems = new ItemJoin[0];
	private int[] materialItemNum = new int[0];
	private bool isItemStrengtheningStart = false;
	/// <summary>
	/// Both back targets are set by SetBackButtonMethod. Until then the back buttons do nothing.
	/// </summary>
	private GameObject backTarget;
	private string backMethod;

	private UILabel name_Label;
	private UILabel level_Label;
	private UILabel material_num_Label;
	private UILabel exp_Label;
	private UILabel price_Label;
	private UIButton btn_start;

	public void SetReceiver(MonsterStrengthening root)
	{
		strengtheningRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		if (flag) UpdateView();
	}

	public void SetBackButtonMethod(GameObject target, string method)
	{
		backTarget = target;
		backMethod = method;
	}

	/// <summary>The button that adds materials (the remove card prefab of the lists).</summary>
	public void SetAddMaterialObj(Object prefab)
	{
		if (prefab == null) return;
		GameObject obj = Instantiate(prefab) as GameObject;
		obj.name = "btn_add";
		SetParent(obj, gameObject);
		// The add button shares OnBackButton with btn_back.
		AddEventTrigger(obj, this, "OnBackButton");
	}

	public void SetBaseUnitData(MonsterJoin mj)
	{
		baseUnit = mj;
		UpdateView();
	}

	public void SetBaseEquipData(EquipJoin ej)
	{
		baseEquip = ej;
		UpdateView();
	}

	public void SetMaterialUnitData(MonsterJoin[] mjs)
	{
		materialUnits = mjs ?? new MonsterJoin[0];
		// Monster and equipment materials exclude each other: setting one kind clears the other.
		materialEquips = new EquipJoin[0];
		UpdateView();
	}

	public void SetMaterialEquipData(EquipJoin[] ejs)
	{
		materialEquips = ejs ?? new EquipJoin[0];
		materialUnits = new MonsterJoin[0];
		UpdateView();
	}

	public void SetMaterialItemData(ItemJoin[] ijs, int[] useNum)
	{
		materialItems = ijs ?? new ItemJoin[0];
		materialItemNum = useNum ?? new int[0];
		UpdateView();
	}

	public bool isUnitSelected()
	{
		return baseUnit != null;
	}

	public bool isEquipSelected()
	{
		return baseEquip != null;
	}

	public bool IsItemStrengtheningStart()
	{
		return isItemStrengtheningStart;
	}

	public void OnItemStrengtheningStart(bool flag)
	{
		isItemStrengtheningStart = flag;
	}

	static int ExpBase(int level)
	{
		MstBuildUp row;
		// The material's level is the key, as a string, into MstBuildUp. A missing level gives an
		// exp base of 0.
		return ISettingGetter<LitJson.JsonData, MstBuildUp>.GetAll().TryGetValue(level.ToString(), out row) ? row.exp : 0;
	}

	/// <summary>The exp the chosen materials give the base.</summary>
	public int CalcExp()
	{
		int element = baseUnit != null ? baseUnit.mst.chara_element : 0;
		string chara = baseUnit != null ? baseUnit.mst.index : null;
		// Monster materials are compared with the base's element and index. Equipment materials
		// pass element 0 for both and no indexes.
		int exp = baseUnit != null ? materialUnits.Sum(m => UtilityGame.CalcPowerUpExp(m.trn.level, ExpBase(m.trn.level), element, m.mst.chara_element, m.trn.awkCount, m.trn.limitbreakCount, chara, m.mst.index))
			: materialEquips.Sum(m => UtilityGame.CalcPowerUpExp(m.trn.level, ExpBase(m.trn.level), 0, 0, m.trn.awkCount, m.trn.limitbreakCount));
		// Items pair with counts by position, stopping at the shorter array. An item with exp_base
		// 100 used 3 times adds 300.
		for (int i = 0; i < materialItems.Length && i < materialItemNum.Length; i++) {
			exp += materialItems[i].mst.exp_base * materialItemNum[i];
		}
		return exp;
	}

	/// <summary>The money the combine costs.</summary>
	public int CalcPrice()
	{
		// Items add nothing to the price. Each material card adds CalcPowerUpPrice of its
		// sell_base, level, awake count and limit-break count.
		return baseUnit != null ? materialUnits.Sum(m => UtilityGame.CalcPowerUpPrice(m.mst.sell_base, m.trn.level, m.trn.awkCount, m.trn.limitbreakCount))
			: materialEquips.Sum(m => UtilityGame.CalcPowerUpPrice(m.mst.sell_base, m.trn.level, m.trn.awkCount, m.trn.limitbreakCount));
	}

	private int MaterialNum()
	{
		// Cards plus the item counts: 2 cards and items used {3, 1} give 6.
		return (baseUnit != null ? materialUnits.Length : materialEquips.Length) + materialItemNum.Sum();
	}

	/// <summary>A base and a material are chosen and the player has the money.</summary>
	public bool CanStart()
	{
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		// A missing profile blocks the start, and a price equal to the money is allowed.
		return (baseUnit != null || baseEquip != null) && 0 < MaterialNum() && profile != null && CalcPrice() <= profile.money;
	}

	private void UpdateView()
	{
		if (name_Label) name_Label.text = baseUnit != null ? baseUnit.mst.name : (baseEquip != null ? baseEquip.mst.name : string.Empty);
		if (level_Label) level_Label.text = (baseUnit != null ? baseUnit.trn.level : (baseEquip != null ? baseEquip.trn.level : 0)).ToString();
		if (material_num_Label) material_num_Label.text = MaterialNum().ToString();
		if (exp_Label) exp_Label.text = CalcExp().ToString();
		if (price_Label) price_Label.text = CalcPrice().ToString();
		// The button state follows CanStart, so it reflects the current money each time the view
		// is drawn.
		if (btn_start) SetButtonEnagle(btn_start.gameObject, CanStart());
	}

	public void OnStrengtheningStartButton()
	{
		// A missing root or a failed CanStart only plays the cancel sound.
		if (strengtheningRoot == null || !CanStart()) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// int.Parse throws on an item_id that is not a number.
		int[] itemIds = materialItems.Select(c => int.Parse(c.trn.item_id)).ToArray();
		// Counts are cut to the item count so the two arrays match.
		int[] itemNum = materialItemNum.Take(itemIds.Length).ToArray();
		if (baseUnit != null) {
			int[] ids = materialUnits.Select(c => c.trn.userInventoryId).ToArray();
			strengtheningRoot.ReqInventoryCombineCards(baseUnit.trn.userInventoryId, ids, itemIds, itemNum, ids);
		} else {
			int[] ids = materialEquips.Select(c => c.trn.userEquipId).ToArray();
			strengtheningRoot.ReqEquipCombineCards(baseEquip.trn.userEquipId, ids, itemIds, itemNum, ids);
		}
	}

	void OnBackButton()
	{
		// Nothing happens, not even a sound, until SetBackButtonMethod has given a target and a
		// method.
		if (backTarget != null && !string.IsNullOrEmpty(backMethod)) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			backTarget.SendMessage(backMethod);
		}
	}

	protected override void awakeControll()
	{
		name_Label = getWidget<UILabel>("name_Label");
		level_Label = getWidget<UILabel>("level_Label");
		material_num_Label = getWidget<UILabel>("material_num_Label");
		exp_Label = getWidget<UILabel>("exp_Label");
		price_Label = getWidget<UILabel>("price_Label");
		btn_start = getWidgetContainer<UIButton>("btn_start");
		if (btn_start != null) {
			AddEventTrigger(btn_start.gameObject, this, "OnStrengtheningStartButton");
		}
		UIButton btn_back = getWidgetContainer<UIButton>("btn_back");
		if (btn_back != null) {
			AddEventTrigger(btn_back.gameObject, this, "OnBackButton");
		}
	}
}
