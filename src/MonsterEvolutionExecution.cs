/*
 * Drives the evolution confirmation screen for either a monster or an equipment card.
 * awakeControll finds the widgets and wires the buttons. SetReceiver and CreateMaterials must run
 * before SetUnitData or SetEquipData, which fill the current-stats panel, a preview of the card at
 * the next limit-break count, the cost label and one material card per required item unit. Those
 * fill methods also decide whether the synthesize button is enabled, and they record _viewmode,
 * base_user_inventory_id, use_item_ids and useConfirmationDialog. The button and card handlers
 * then read that shared state to send the evolve request, confirm rare materials, return to a list
 * or open detail views through evolutionRoot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonsterEvolutionExecution : UIControllBase
{
	/// <summary>
	/// Set by SetUnitData or SetEquipData and read by every switch-based handler below; while it is
	/// None, those handlers do nothing.
	/// </summary>
	public enum ViewMode
	{
		None,
		Unit,
		Equip
	}

	/// <summary>
	/// Member names double as sprite names, because GetRebirthSpriteName returns the member name as
	/// a string.
	/// </summary>
	public enum rebirth_sprite
	{
		icon_rebirth_on,
		icon_rebirth_off
	}

	/// <summary>
	/// Widgets of the current-state panel, filled by GetCharaBaseComponent; clicks on its card go
	/// to OnCardClick and long presses go to OnCardLongPress.
	/// </summary>
	public class CharaBase
	{
		public UILabel atk_num;

		public UILabel hp_num;

		public UILabel speed_num;

		public UILabel atk_type;

		public UICardControll UI_parts_card;
	}

	/// <summary>
	/// Widgets of the after-evolution panel, filled by GetCharaStatusBaseComponent; its card shows
	/// a copy of the unit with the limit-break count raised by one.
	/// </summary>
	public class CharaStatusBase
	{
		public UISprite skill_base;

		public UILabel level_number1;

		public UILabel level_number2;

		public UILabel attack_plus;

		public UILabel attack_num;

		public UILabel attack_num_next;

		public UILabel HP_num;

		public UILabel HP_num_next;

		public UILabel speed_num;

		public UILabel speed_num_next;

		/// <summary>
		/// Taken at setup from the first next-value label found, and reused for any next value that
		/// differs from the current one; unchanged next values are drawn white instead.
		/// </summary>
		public Color num_next_color;

		/// <summary>
		/// Filled with the fraction of the current level's experience already earned, from 0 to 1.
		/// </summary>
		public UISlider empirical_value;

		public UILabel empirical_num;

		public UICardControll UI_parts_card;
	}

	protected UIButton base_change_btn;

	protected UIButton synthetic_btn;

	protected CharaBase chara_base;

	protected CharaStatusBase chara_status_base;

	protected UIGrid UI_parts_card_grid;

	protected UILabel coin_num;

	/// <summary>
	/// Captured in awakeControll so the cost label can return to its prefab color after being drawn
	/// red for lack of money.
	/// </summary>
	protected Color coin_num_def_color;

	/// <summary>
	/// CreateMaterials fills this with one card per Define._evolution_material_max slot, and that
	/// count caps how many required material units are shown and sent.
	/// </summary>
	protected List<MonsterEvolutionMaterialCard> marerialCards;

	/// <summary>
	/// Holds userInventoryId in unit mode and userEquipId in equip mode; OnEvolutionStart sends it
	/// together with use_item_ids.
	/// </summary>
	protected int base_user_inventory_id;

	/// <summary>
	/// Gets one entry per required material unit that is held, or every unit during the tutorial,
	/// so an item needed three times appears three times; it is cleared on each SetUnitData or
	/// SetEquipData call.
	/// </summary>
	protected List<int> use_item_ids = new List<int>();

	protected ViewMode _viewmode;

	/// <summary>
	/// True when any held material put on a card has item_rare at or above ChrDefine.RareThreshold;
	/// OnEvolutionStartButton then asks for confirmation before starting.
	/// </summary>
	protected bool useConfirmationDialog;

	/// <summary>
	/// Both this target and backbuttonMethod must be set through SetBackButtonMethod (a live object
	/// and a non-empty name) before OnBackButton or OnCardClick send anything.
	/// </summary>
	private GameObject backbuttonTarget;

	private string backbuttonMethod;

	private MonsterEvolution evolutionRoot;

	/// <summary>
	/// Must be set through SetReceiver before SetUnitData or SetEquipData, which use it to look up
	/// the next stage's data.
	/// </summary>
	private MonsterEvolutionList evolutionList;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(base.gameObject, flag);
	}

	public void SetBackButtonMethod(GameObject target, string clickmethod)
	{
		backbuttonTarget = target;
		backbuttonMethod = clickmethod;
	}

	public void SetReceiver(MonsterEvolution root, MonsterEvolutionList list)
	{
		evolutionRoot = root;
		evolutionList = list;
	}

	/// <summary>
	/// Rebuilds the material slots from a prefab. Old grid children are destroyed, then
	/// Define._evolution_material_max cards are created hidden. This must run before SetUnitData or
	/// SetEquipData, or every required material is skipped for lack of slots.
	/// </summary>
	public void CreateMaterials(Object prefabCard)
	{
		List<GameObject> list = new List<GameObject>();
		// Children are gathered into a list first and destroyed afterwards, so the loop walks a
		// fixed set of children.
		for (int i = 0; i < UI_parts_card_grid.transform.childCount; i++)
		{
			list.Add(UI_parts_card_grid.transform.GetChild(i).gameObject);
		}
		list.ForEach(delegate(GameObject obj)
		{
			Object.Destroy(obj);
		});
		marerialCards.Clear();
		for (int j = 0; j < Define._evolution_material_max; j++)
		{
			GameObject gameObject = Object.Instantiate(prefabCard) as GameObject;
			// Gives one-based, two-digit names, so j = 0 gives UI_parts_card_01 and j = 9 gives
			// UI_parts_card_10.
			gameObject.name = $"UI_parts_card_{j + 1:00}";
			SetParent(gameObject, UI_parts_card_grid.transform);
			MonsterEvolutionMaterialCard monsterEvolutionMaterialCard = gameObject.AddComponent<MonsterEvolutionMaterialCard>();
			// Click and long press are routed by method name to OnMaterialCardClick and
			// OnMaterialCardLongPress on this object.
			monsterEvolutionMaterialCard.SetButtonMethod(base.gameObject, "OnMaterialCardClick", "OnMaterialCardLongPress");
			marerialCards.Add(monsterEvolutionMaterialCard);
			// Slots start hidden; the fill methods show only as many as there are required units.
			NGUITools.SetActive(monsterEvolutionMaterialCard.gameObject, false);
		}
	}

	/// <summary>
	/// モンスター進化処理のデータをセットする
	/// </summary>
	public void SetUnitData(MonsterJoin mj, EvolutionConfirmationData data)
	{
		// Recorded so the later button and card handlers send unit requests and unit detail views.
		_viewmode = ViewMode.Unit;
		List<ItemJoin> boxItemJoin = MonsterManager.JoinOfHavingItem(null, null, true).ToList();
		List<ItemJoin> itemLibraryJoin = MonsterManager.JoinOfItemLibrary(null, null, false).ToList();
		// Looks up the stage after this one (limit-break count + 1). A null result disables the
		// button and leaves the preview panel unchanged.
		EvolutionConfirmationData nextEvolutionConfirmationData = evolutionList.GetEvolutionConfirmationData(mj.trn.mstId, mj.trn.limitbreakCount + 1);
		bool canEvolve = true;
		base_user_inventory_id = mj.trn.userInventoryId;

		chara_base.atk_num.text = mj.trn.attack.ToString();
		chara_base.hp_num.text = mj.trn.hitPoint.ToString();
		chara_base.speed_num.text = mj.trn.speed.ToString();
		if (MstDefinesGetter.GetCommon().attacktype.ContainsKey(mj.mst.atktype))
		{
			chara_base.atk_type.text = MstDefinesGetter.GetCommon().attacktype[mj.mst.atktype];
		}
		else
		{
			chara_base.atk_type.text = string.Empty;
		}
		chara_base.UI_parts_card.monsterJoin = mj;
		// Below the stage's max_level, the base card gets a short-cost look, a gray mask and a
		// centered text label.
		if (mj.trn.level < data.limitBreakInfo.max_level)
		{
			canEvolve = false;
			if (chara_base != null && chara_base.UI_parts_card != null)
			{
				chara_base.UI_parts_card.SetViewMode(UICardControll.CardViewState.CardCostShort);
				chara_base.UI_parts_card.SetViewMode(UICardControll.CardViewState.GrayMask);
				chara_base.UI_parts_card.LabelCenter = "LV不足";
			}
		}
		else if (chara_base != null && chara_base.UI_parts_card != null)
		{
			chara_base.UI_parts_card.SetViewMode(UICardControll.CardViewState.CardDefault);
			chara_base.UI_parts_card.SetViewMode(UICardControll.CardViewState.GrayMaskOff);
		}
		if (ParameterUserProfile.OwnerProfile != null)
		{
			// This assignment replaces the level result above, so at this point canEvolve depends
			// only on money; the level is tested again further down when a next stage exists.
			canEvolve = data.limitBreakInfo.synthetic_cost <= ParameterUserProfile.OwnerProfile.money;
		}
		else
		{
			canEvolve = false;
		}
		coin_num.text = data.limitBreakInfo.synthetic_cost.ToString();
		// Red is used when there is no profile or money is below the cost; for example, with cost
		// 500 and money 499 the label is red and canEvolve is false.
		if (ParameterUserProfile.OwnerProfile == null || ParameterUserProfile.OwnerProfile.money < data.limitBreakInfo.synthetic_cost)
		{
			coin_num.color = Color.red;
		}
		else
		{
			coin_num.color = coin_num_def_color;
		}
		// Material state from an earlier call is dropped before the cards are refilled.
		use_item_ids.Clear();
		useConfirmationDialog = false;
		if (data.limitBreakInfo != null)
		{
			// i is the slot index shared by all materials, while j counts units within one
			// material.
			int i = 0;
			Dictionary<string, int> materialDic = data.limitBreakInfo.GetMaterialDic();
			// Each entry fills item.Value slots in dictionary order. For example, needs {A:3, B:2}
			// with A held twice and B not held give slots 0 and 1 as enabled A cards, slot 2 as a
			// disabled A card, and slots 3 and 4 as disabled library B cards; canEvolve becomes
			// false.
			foreach (KeyValuePair<string, int> item in materialDic)
			{
				ItemJoin tmpItemJoin = boxItemJoin.Find((ItemJoin c) => c.mst.index == item.Key);
				for (int j = 0; j < item.Value; j++)
				{
					// Units beyond the slot count are skipped: they are not shown, not added to
					// use_item_ids and do not affect canEvolve.
					if (i >= marerialCards.Count)
					{
						continue;
					}
					NGUITools.SetActive(marerialCards[i].gameObject, true);
					// During the tutorial, every unit is filled from an ItemJoin built from master
					// data with num set to the required count, so ownership is not checked.
					if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial)
					{
						ItemJoin tutorialJoin = new ItemJoin
						{
							mst = ItemDataGetter.GetItemData(item.Key),
							trn = new TrnItem
							{
								num = item.Value,
								category = 2,
								item_id = item.Key
							}
						};
						use_item_ids.Add(int.Parse(tutorialJoin.trn.item_id));
						marerialCards[i].SetViewMode(UICardControll.ViewMode.Normal);
						marerialCards[i].itemJoin = tutorialJoin;
						marerialCards[i].LabelParam = UICardControll.LabelParamEnum.None;
						marerialCards[i].SetButtonEnable(true);
					}
					else if (tmpItemJoin != null && j < tmpItemJoin.trn.num)
					{
						// The held branch is taken only while j is below the owned count; with
						// trn.num 2 and item.Value 3, j = 0 and 1 land here and j = 2 falls to the
						// missing branch.
						if (ChrDefine.RareThreshold <= tmpItemJoin.mst.item_rare)
						{
							useConfirmationDialog = true;
						}
						// int.Parse throws on a non-numeric item_id.
						use_item_ids.Add(int.Parse(tmpItemJoin.trn.item_id));
						marerialCards[i].SetViewMode(UICardControll.ViewMode.Normal);
						marerialCards[i].itemJoin = tmpItemJoin;
						marerialCards[i].LabelParam = UICardControll.LabelParamEnum.None;
						marerialCards[i].SetButtonEnable(true);
					}
					else
					{
						// Any missing unit disables evolution, and its card is shown with its
						// button disabled.
						canEvolve = false;
						if (tmpItemJoin != null)
						{
							marerialCards[i].SetViewMode(UICardControll.ViewMode.Normal);
							marerialCards[i].itemJoin = tmpItemJoin;
							marerialCards[i].LabelParam = UICardControll.LabelParamEnum.None;
						}
						else
						{
							// An item that is not owned at all is looked up in the item library
							// and shown in Library view; the Find returns null if the library has
							// no match.
							ItemJoin itemLibrary = itemLibraryJoin.Find((ItemJoin c) => c.mst.index == item.Key);
							marerialCards[i].SetViewMode(UICardControll.ViewMode.Library);
							marerialCards[i].itemJoin = itemLibrary;
							marerialCards[i].LabelParam = UICardControll.LabelParamEnum.None;
						}
						marerialCards[i].SetButtonEnable(false);
					}
					i++;
				}
			}
			// Slots left over after all requirements are hidden, so fewer requirements than slots
			// leave the tail invisible.
			for (; i < marerialCards.Count; i++)
			{
				NGUITools.SetActive(marerialCards[i].gameObject, false);
			}
			// Asks the grid to lay out again now that the set of visible cards has changed.
			UI_parts_card_grid.repositionNow = true;
		}
		else
		{
			canEvolve = false;
		}
		if (nextEvolutionConfirmationData != null)
		{
			// This re-applies the level requirement that the money check above overwrote.
			if (mj.trn.level < data.limitBreakInfo.max_level)
			{
				canEvolve = false;
			}
			// At exactly max_level, both numbers are wrapped in NGUI color tags; below it, plain
			// text is used.
			if (mj.trn.level == data.limitBreakInfo.max_level)
			{
				chara_status_base.level_number1.text = $"Lv.[ffd700]{mj.trn.level}[-]/[ffd700]{data.limitBreakInfo.max_level}[-]";
			}
			else
			{
				chara_status_base.level_number1.text = $"Lv.{mj.trn.level}/{data.limitBreakInfo.max_level}";
			}
			// The second label pairs the current level with the next stage's max_level inside a
			// color tag.
			chara_status_base.level_number2.text = $"Lv.{mj.trn.level}/[56ea00]{nextEvolutionConfirmationData.limitBreakInfo.max_level}[-]";
			// Each stat is computed twice with the same level and inputs, differing only in
			// limit-break count (current versus +1), so the panel shows the effect of the
			// evolution alone.
			int attackNow = UtilityGame.CalcAtk(int.Parse(mj.mst.index), mj.trn.level, mj.mst.chara_mini_atk, mj.mst.chara_max_atk, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount, mj.trn.awkCount, showAdd: true);
			int attackNext = UtilityGame.CalcAtk(int.Parse(mj.mst.index), mj.trn.level, mj.mst.chara_mini_atk, mj.mst.chara_max_atk, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount + 1, mj.trn.awkCount, showAdd: true);
			int hpNow = UtilityGame.CalcHp(int.Parse(mj.mst.index), mj.trn.level, mj.mst.chara_mini_hp, mj.mst.chara_max_hp, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount, mj.trn.awkCount, showAdd: true);
			int hpNext = UtilityGame.CalcHp(int.Parse(mj.mst.index), mj.trn.level, mj.mst.chara_mini_hp, mj.mst.chara_max_hp, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount + 1, mj.trn.awkCount, showAdd: true);
			int speedNow = UtilityGame.CalcSpeed(int.Parse(mj.mst.index), mj.trn.level, mj.mst.chara_mini_speed, mj.mst.chara_max_speed, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount, mj.trn.awkCount, showAdd: true);
			int speedNext = UtilityGame.CalcSpeed(int.Parse(mj.mst.index), mj.trn.level, mj.mst.chara_mini_speed, mj.mst.chara_max_speed, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount + 1, mj.trn.awkCount, showAdd: true);
			chara_status_base.attack_num.text = attackNow.ToString();
			chara_status_base.attack_num_next.text = attackNext.ToString();
			if (chara_status_base.attack_plus != null)
			{
				// The gain is shown only if the optional attack_plus label exists;
				// GetCharaStatusBaseComponent hides that label at setup.
				chara_status_base.attack_plus.text = (attackNext - attackNow).ToString();
			}
			chara_status_base.HP_num.text = hpNow.ToString();
			chara_status_base.HP_num_next.text = hpNext.ToString();
			chara_status_base.speed_num.text = speedNow.ToString();
			chara_status_base.speed_num_next.text = speedNext.ToString();
			// Unchanged next values are drawn white, and changed ones in num_next_color.
			if (attackNow == attackNext)
			{
				chara_status_base.attack_num_next.color = Color.white;
			}
			else
			{
				chara_status_base.attack_num_next.color = chara_status_base.num_next_color;
			}
			if (hpNow == hpNext)
			{
				chara_status_base.HP_num_next.color = Color.white;
			}
			else
			{
				chara_status_base.HP_num_next.color = chara_status_base.num_next_color;
			}
			if (speedNow == speedNext)
			{
				chara_status_base.speed_num_next.color = Color.white;
			}
			else
			{
				chara_status_base.speed_num_next.color = chara_status_base.num_next_color;
			}
			int nextLvExp = UtilityGame.CalcNextLvExp(mj.mst.chara_rare, mj.trn.level, mj.mst.chara_race);
			int expInLevel = UtilityGame.CalcExpFromTotalExp(mj.mst.chara_rare, mj.trn.exp, mj.mst.chara_race);
			// Uses float division. For example, 30 of 120 experience gives 0.25 on the slider and
			// 90 in the remaining text below.
			chara_status_base.empirical_value.value = (float)expInLevel / (float)nextLvExp;
			chara_status_base.empirical_num.text = $"あと[ffff00]{nextLvExp - expInLevel}[-]";
			// A new TrnMonster copy with limitbreakCount + 1 lets the preview card render the
			// evolved state while mj itself stays unchanged.
			chara_status_base.UI_parts_card.monsterJoin = new MonsterJoin
			{
				mst = mj.mst,
				trn = new TrnMonster
				{
					userInventoryId = mj.trn.userInventoryId,
					inventoryId = mj.trn.inventoryId,
					mstId = mj.trn.mstId,
					level = mj.trn.level,
					exp = mj.trn.exp,
					skillId = mj.trn.skillId,
					skillLevel = mj.trn.skillLevel,
					limitbreakCount = mj.trn.limitbreakCount + 1,
					awkCount = mj.trn.awkCount,
					awakeCount = mj.trn.awakeCount,
					speedMax = mj.trn.speedMax,
					weaponType = mj.trn.weaponType,
					weaponType2 = mj.trn.weaponType2
				}
			};
			chara_status_base.UI_parts_card.LabelParam = UICardControll.LabelParamEnum.None;
			// The skill area is shown when the passive skill changes with the next stage, or
			// otherwise when chara_race is not 2.
			if (data.limitBreakInfo.passive_s_id != nextEvolutionConfirmationData.limitBreakInfo.passive_s_id)
			{
				NGUITools.SetActive(chara_status_base.skill_base.gameObject, true);
			}
			else if (mj != null && mj.mst.chara_race != 2)
			{
				NGUITools.SetActive(chara_status_base.skill_base.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(chara_status_base.skill_base.gameObject, false);
			}
		}
		else
		{
			canEvolve = false;
		}
		// The tutorial forces a zero cost display and an enabled button, overriding every check
		// above.
		if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial)
		{
			coin_num.text = "0";
			coin_num.color = coin_num_def_color;
			canEvolve = true;
		}
		// Final gate: true only with enough money, every shown material held, a next stage present
		// and level at max_level, unless the tutorial forced it.
		SetButtonEnagle(synthetic_btn.gameObject, canEvolve);
	}

	/// <summary>
	/// 装備進化処理のデータをセットする
	/// </summary>
	public void SetEquipData(EquipJoin ej, EvolutionConfirmationData data)
	{
		// Same flow as SetUnitData but with equipment fields; there is no tutorial handling, the
		// base card's level marking happens only when a next stage exists, and the remaining-exp
		// text has no prefix.
		_viewmode = ViewMode.Equip;
		List<ItemJoin> boxItemJoin = MonsterManager.JoinOfHavingItem(null, null, true).ToList();
		List<ItemJoin> itemLibraryJoin = MonsterManager.JoinOfItemLibrary(null, null, false).ToList();
		EvolutionConfirmationData nextEvolutionConfirmationData = evolutionList.GetEvolutionConfirmationData(ej.trn.mstId, ej.trn.limitbreakCount + 1);
		bool canEvolve = true;
		base_user_inventory_id = ej.trn.userEquipId;

		chara_base.atk_num.text = ej.trn.attack.ToString();
		chara_base.hp_num.text = ej.trn.hitPoint.ToString();
		chara_base.speed_num.text = ej.trn.speed.ToString();
		if (MstDefinesGetter.GetCommon().attacktype.ContainsKey(ej.mst.atktype))
		{
			chara_base.atk_type.text = MstDefinesGetter.GetCommon().attacktype[ej.mst.atktype];
		}
		else
		{
			chara_base.atk_type.text = string.Empty;
		}
		chara_base.UI_parts_card.equipJoin = ej;
		// This result is replaced by the money check that follows; the level is checked again when
		// a next stage exists.
		if (ej.trn.level < data.limitBreakInfo.max_level)
		{
			canEvolve = false;
		}
		if (ParameterUserProfile.OwnerProfile != null)
		{
			canEvolve = data.limitBreakInfo.synthetic_cost <= ParameterUserProfile.OwnerProfile.money;
		}
		else
		{
			canEvolve = false;
		}
		coin_num.text = data.limitBreakInfo.synthetic_cost.ToString();
		if (ParameterUserProfile.OwnerProfile == null || ParameterUserProfile.OwnerProfile.money < data.limitBreakInfo.synthetic_cost)
		{
			coin_num.color = Color.red;
		}
		else
		{
			coin_num.color = coin_num_def_color;
		}
		use_item_ids.Clear();
		useConfirmationDialog = false;
		if (data.limitBreakInfo != null)
		{
			int i = 0;
			Dictionary<string, int> materialDic = data.limitBreakInfo.GetMaterialDic();
			foreach (KeyValuePair<string, int> item in materialDic)
			{
				ItemJoin tmpItemJoin = boxItemJoin.Find((ItemJoin c) => c.mst.index == item.Key);
				for (int j = 0; j < item.Value; j++)
				{
					if (i >= marerialCards.Count)
					{
						continue;
					}
					NGUITools.SetActive(marerialCards[i].gameObject, true);
					marerialCards[i].LabelParam = UICardControll.LabelParamEnum.CardNo;
					if (tmpItemJoin != null && j < tmpItemJoin.trn.num)
					{
						if (ChrDefine.RareThreshold <= tmpItemJoin.mst.item_rare)
						{
							useConfirmationDialog = true;
						}
						use_item_ids.Add(int.Parse(tmpItemJoin.trn.item_id));
						marerialCards[i].SetViewMode(UICardControll.ViewMode.Normal);
						marerialCards[i].itemJoin = tmpItemJoin;
						marerialCards[i].LabelParam = UICardControll.LabelParamEnum.None;
						marerialCards[i].SetButtonEnable(true);
					}
					else
					{
						canEvolve = false;
						if (tmpItemJoin != null)
						{
							marerialCards[i].SetViewMode(UICardControll.ViewMode.Normal);
							marerialCards[i].itemJoin = tmpItemJoin;
							marerialCards[i].LabelParam = UICardControll.LabelParamEnum.None;
						}
						else
						{
							ItemJoin itemLibrary = itemLibraryJoin.Find((ItemJoin c) => c.mst.index == item.Key);
							marerialCards[i].SetViewMode(UICardControll.ViewMode.Library);
							marerialCards[i].itemJoin = itemLibrary;
							marerialCards[i].LabelParam = UICardControll.LabelParamEnum.None;
						}
						marerialCards[i].SetButtonEnable(false);
					}
					i++;
				}
			}
			for (; i < marerialCards.Count; i++)
			{
				NGUITools.SetActive(marerialCards[i].gameObject, false);
			}
			UI_parts_card_grid.repositionNow = true;
		}
		else
		{
			canEvolve = false;
		}
		if (nextEvolutionConfirmationData != null)
		{
			if (ej.trn.level < data.limitBreakInfo.max_level)
			{
				// Marks the base card with a short-cost look and a text label, without the gray
				// mask used in unit mode.
				canEvolve = false;
				if (chara_base != null && chara_base.UI_parts_card != null)
				{
					chara_base.UI_parts_card.SetViewMode(UICardControll.CardViewState.CardCostShort);
					chara_base.UI_parts_card.LabelCenter = "LV不足";
				}
			}
			else if (chara_base != null && chara_base.UI_parts_card != null)
			{
				chara_base.UI_parts_card.SetViewMode(UICardControll.CardViewState.CardDefault);
			}
			if (ej.trn.level == data.limitBreakInfo.max_level)
			{
				chara_status_base.level_number1.text = $"Lv.[ffd700]{ej.trn.level}[-]/[ffd700]{data.limitBreakInfo.max_level}[-]";
			}
			else
			{
				chara_status_base.level_number1.text = $"Lv.{ej.trn.level}/{data.limitBreakInfo.max_level}";
			}
			chara_status_base.level_number2.text = $"Lv.{ej.trn.level}/[56ea00]{nextEvolutionConfirmationData.limitBreakInfo.max_level}[-]";
			int attackNow = UtilityGame.CalcAtk(int.Parse(ej.mst.index), ej.trn.level, ej.mst.add_mini_atk, ej.mst.add_max_atk, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount, ej.trn.awkCount, showAdd: true);
			int attackNext = UtilityGame.CalcAtk(int.Parse(ej.mst.index), ej.trn.level, ej.mst.add_mini_atk, ej.mst.add_max_atk, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount + 1, ej.trn.awkCount, showAdd: true);
			int hpNow = UtilityGame.CalcHp(int.Parse(ej.mst.index), ej.trn.level, ej.mst.add_mini_hp, ej.mst.add_max_hp, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount, ej.trn.awkCount, showAdd: true);
			int hpNext = UtilityGame.CalcHp(int.Parse(ej.mst.index), ej.trn.level, ej.mst.add_mini_hp, ej.mst.add_max_hp, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount + 1, ej.trn.awkCount, showAdd: true);
			int speedNow = UtilityGame.CalcSpeed(int.Parse(ej.mst.index), ej.trn.level, ej.mst.add_mini_speed, ej.mst.add_max_speed, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount, ej.trn.awkCount, showAdd: true);
			int speedNext = UtilityGame.CalcSpeed(int.Parse(ej.mst.index), ej.trn.level, ej.mst.add_mini_speed, ej.mst.add_max_speed, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount + 1, ej.trn.awkCount, showAdd: true);
			chara_status_base.attack_num.text = attackNow.ToString();
			chara_status_base.attack_num_next.text = attackNext.ToString();
			if (chara_status_base.attack_plus != null)
			{
				chara_status_base.attack_plus.text = (attackNext - attackNow).ToString();
			}
			chara_status_base.HP_num.text = hpNow.ToString();
			chara_status_base.HP_num_next.text = hpNext.ToString();
			chara_status_base.speed_num.text = speedNow.ToString();
			chara_status_base.speed_num_next.text = speedNext.ToString();
			if (attackNow == attackNext)
			{
				chara_status_base.attack_num_next.color = Color.white;
			}
			else
			{
				chara_status_base.attack_num_next.color = chara_status_base.num_next_color;
			}
			if (hpNow == hpNext)
			{
				chara_status_base.HP_num_next.color = Color.white;
			}
			else
			{
				chara_status_base.HP_num_next.color = chara_status_base.num_next_color;
			}
			if (speedNow == speedNext)
			{
				chara_status_base.speed_num_next.color = Color.white;
			}
			else
			{
				chara_status_base.speed_num_next.color = chara_status_base.num_next_color;
			}
			// The experience values use the equipment's rare value where unit mode uses
			// chara_rare.
			int nextLvExp = UtilityGame.CalcNextLvExp(ej.mst.rare, ej.trn.level, ej.mst.chara_race);
			int expInLevel = UtilityGame.CalcExpFromTotalExp(ej.mst.rare, ej.trn.exp, ej.mst.chara_race);
			chara_status_base.empirical_value.value = (float)expInLevel / (float)nextLvExp;
			chara_status_base.empirical_num.text = (nextLvExp - expInLevel).ToString();
			chara_status_base.UI_parts_card.equipJoin = new EquipJoin
			{
				mst = ej.mst,
				trn = new TrnEquip
				{
					userEquipId = ej.trn.userEquipId,
					equipId = ej.trn.equipId,
					mstId = ej.trn.mstId,
					level = ej.trn.level,
					exp = ej.trn.exp,
					limitbreakCount = ej.trn.limitbreakCount + 1,
					awkCount = ej.trn.awkCount,
					awakeCount = ej.trn.awakeCount
				}
			};
			chara_status_base.UI_parts_card.LabelParam = UICardControll.LabelParamEnum.None;
			// In equip mode the skill area is shown either when the passive changes or whenever ej
			// is non-null.
			if (data.limitBreakInfo.passive_s_id != nextEvolutionConfirmationData.limitBreakInfo.passive_s_id)
			{
				NGUITools.SetActive(chara_status_base.skill_base.gameObject, true);
			}
			else if (ej != null)
			{
				NGUITools.SetActive(chara_status_base.skill_base.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(chara_status_base.skill_base.gameObject, false);
			}
		}
		else
		{
			canEvolve = false;
		}
		SetButtonEnagle(synthetic_btn.gameObject, canEvolve);
	}

	/// <summary>
	/// Clears both join kinds from the preview card, so it holds no unit or equipment until the
	/// next fill call.
	/// </summary>
	public void ResetUnitData()
	{
		chara_status_base.UI_parts_card.monsterJoin = null;
		chara_status_base.UI_parts_card.equipJoin = null;
	}

	/// <summary>
	/// 戻るボタン処理
	/// </summary>
	public void OnBackButton()
	{
		// Plays the cancel sound and sends the configured message only when both the target and
		// the method name are set.
		if (backbuttonTarget && !string.IsNullOrEmpty(backbuttonMethod))
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			backbuttonTarget.SendMessage(backbuttonMethod);
		}
	}

	/// <summary>
	/// 進化開始ボタン処理
	/// </summary>
	public void OnEvolutionStartButton()
	{
		// The tutorial skips the rare-material confirmation.
		if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial)
		{
			OnEvolutionStart();
		}
		else if (useConfirmationDialog)
		{
			string[] data = null;
			// The comma-separated message gives four fields: the first two go to
			// DialogController.setActive as its text array, and the third and fourth label the yes
			// and no choices; fewer than four fields would throw when indexed.
			data = Messages.get(LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.ConfirmationDialog").Split(',');
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			if (data != null)
			{
				Dictionary<DialogController.selector, DialogController.Customize> dic2 = new Dictionary<DialogController.selector, DialogController.Customize>
				{
					{
						DialogController.selector.yes,
						new DialogController.Customize
						{
							text = data[2],
							action = delegate
							{
								OnEvolutionStart();
								DialogController.setActive(flag: false);
							}
						}
					},
					{
						DialogController.selector.no,
						new DialogController.Customize
						{
							text = data[3],
							action = delegate
							{
								OnEvolutionCancel();
								DialogController.setActive(flag: false);
							}
						}
					}
				};
				// Yes starts the evolution and No returns to the list; both close the dialog
				// afterwards.
				DialogController.setActive(new string[2]
				{
					data[0],
					data[1]
				}, dic2);
			}
		}
		else
		{
			OnEvolutionStart();
		}
	}

	/// <summary>
	/// 進化開始キャンセル
	/// </summary>
	protected virtual void OnEvolutionCancel()
	{
		// Returns to the list that matches the mode through SendMessage on evolutionRoot; with
		// None, nothing happens.
		switch (_viewmode)
		{
		case ViewMode.Unit:
			if (evolutionRoot != null)
			{
				evolutionRoot.SendMessage("GoToCardList");
			}
			break;
		case ViewMode.Equip:
			if (evolutionRoot != null)
			{
				evolutionRoot.SendMessage("GoToEquipList");
			}
			break;
		}
	}

	/// <summary>
	/// 進化開始
	/// </summary>
	protected virtual void OnEvolutionStart()
	{
		// Sends base_user_inventory_id and a snapshot array of use_item_ids through the request
		// that matches the mode; the unit tutorial uses the free limit-break request.
		switch (_viewmode)
		{
		case ViewMode.Unit:
			if (evolutionRoot != null)
			{
				if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial)
				{
					evolutionRoot.ReqInventoryFreeLimitBreak(base_user_inventory_id, use_item_ids.ToArray());
				}
				else
				{
					evolutionRoot.ReqEvolveInventory(base_user_inventory_id, use_item_ids.ToArray());
				}
			}
			break;
		case ViewMode.Equip:
			if (evolutionRoot != null)
			{
				evolutionRoot.ReqEvolveEquip(base_user_inventory_id, use_item_ids.ToArray());
			}
			break;
		}
	}

	/// <summary>
	/// カードをクリックで画面遷移
	/// </summary>
	protected virtual void OnCardClick(UICardControll ucc)
	{
		// Clicking the base card behaves like the back button but plays the accept sound.
		if (backbuttonTarget && !string.IsNullOrEmpty(backbuttonMethod))
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			backbuttonTarget.SendMessage(backbuttonMethod);
		}
	}

	/// <summary>
	/// カードを長押しで詳細表示
	/// </summary>
	protected virtual void OnCardLongPress(UICardControll ucc)
	{
		// Opens the detail view of the base card with view_skill true, using the join field that
		// matches the mode.
		switch (_viewmode)
		{
		case ViewMode.Unit:
			if (evolutionRoot != null)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
				evolutionRoot.SelectUnitDetail(ucc.monsterJoin, view_skill: true);
			}
			break;
		case ViewMode.Equip:
			if (evolutionRoot != null)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
				evolutionRoot.SelectUnitDetail(ucc.equipJoin, view_skill: true);
			}
			break;
		}
	}

	/// <summary>
	/// Material card clicks are wired here by name in CreateMaterials, and this method has no
	/// effect.
	/// </summary>
	protected virtual void OnMaterialCardClick(UICardControll ucc)
	{
	}

	protected virtual void OnMaterialCardLongPress(UICardControll ucc)
	{
		// Opens the detail view of the material card's item, which may be a library entry for an
		// unowned item.
		if (evolutionRoot != null)
		{
			evolutionRoot.SelectUnitDetail(ucc.itemJoin);
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		}
	}

	/// <summary>
	/// カードを長押しで詳細表示
	/// </summary>
	protected virtual void OnAfterCardLongPress(UICardControll ucc)
	{
		// Handles both the click and the long press of the preview card; unlike OnCardLongPress,
		// it passes view_skill false.
		switch (_viewmode)
		{
		case ViewMode.Unit:
			if (evolutionRoot != null)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
				evolutionRoot.SelectUnitDetail(ucc.monsterJoin, view_skill: false);
			}
			break;
		case ViewMode.Equip:
			if (evolutionRoot != null)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
				evolutionRoot.SelectUnitDetail(ucc.equipJoin, view_skill: false);
			}
			break;
		}
	}

	/// <summary>
	/// Fills the CharaBase widgets from child objects of gobj; does nothing if charaStatus or gobj
	/// is null.
	/// </summary>
	private void GetCharaBaseComponent(ref CharaBase charaStatus, GameObject gobj)
	{
		if (charaStatus != null && !(gobj == null))
		{
			Transform transform_child = findTransform(gobj, "atk");
			// Each stat label is a child named num under the matching stat object.
			charaStatus.atk_num = findMonoBehaviour<UILabel>(transform_child.gameObject, "num", nullCheck: false);
			transform_child = findTransform(gobj, "HP");
			charaStatus.hp_num = findMonoBehaviour<UILabel>(transform_child.gameObject, "num", nullCheck: false);
			transform_child = findTransform(gobj, "speed");
			charaStatus.speed_num = findMonoBehaviour<UILabel>(transform_child.gameObject, "num", nullCheck: false);
			transform_child = findTransform(gobj, "atk_type");
			charaStatus.atk_type = findMonoBehaviour<UILabel>(transform_child.gameObject, "Label", nullCheck: false);
			UIButton UI_parts_card = findMonoBehaviour<UIButton>(gobj, "UI_parts_card", nullCheck: false);
			if (UI_parts_card != null)
			{
				// Adds the card controller to the button's object and routes its click and long
				// press to this object by method name.
				charaStatus.UI_parts_card = UI_parts_card.gameObject.AddComponent<UICardControll>();
				charaStatus.UI_parts_card.SetButtonMethod(base.gameObject, "OnCardClick", "OnCardLongPress");
			}
		}
	}

	/// <summary>
	/// Fills the CharaStatusBase widgets from gobj; does nothing if charaStatus or gobj is null.
	/// </summary>
	private void GetCharaStatusBaseComponent(ref CharaStatusBase charaStatus, GameObject gobj)
	{
		if (charaStatus != null && !(gobj == null))
		{
			charaStatus.skill_base = findMonoBehaviour<UISprite>(gobj, "skill_base", nullCheck: false);
			charaStatus.level_number1 = findMonoBehaviour<UILabel>(gobj, "level_number1", nullCheck: false);
			charaStatus.level_number2 = findMonoBehaviour<UILabel>(gobj, "level_number2", nullCheck: false);
			charaStatus.attack_plus = findMonoBehaviour<UILabel>(gobj, "attack_plus", nullCheck: false);
			// This reads the chara_status_base field directly, so awakeControll must assign that
			// field before making this call.
			if (chara_status_base.attack_plus != null)
			{
				NGUITools.SetActive(chara_status_base.attack_plus.gameObject, false);
			}
			charaStatus.attack_num = findMonoBehaviour<UILabel>(gobj, "attack_num", nullCheck: false);
			charaStatus.attack_num_next = findMonoBehaviour<UILabel>(gobj, "attack_num_next", nullCheck: false);
			charaStatus.HP_num = findMonoBehaviour<UILabel>(gobj, "HP_num", nullCheck: false);
			charaStatus.HP_num_next = findMonoBehaviour<UILabel>(gobj, "HP_num_next", nullCheck: false);
			charaStatus.speed_num = findMonoBehaviour<UILabel>(gobj, "speed_num", nullCheck: false);
			charaStatus.speed_num_next = findMonoBehaviour<UILabel>(gobj, "speed_num_next", nullCheck: false);
			charaStatus.empirical_value = findMonoBehaviour<UISlider>(gobj, "Slider", nullCheck: false);
			charaStatus.empirical_num = findMonoBehaviour<UILabel>(gobj, "empirical_num", nullCheck: false);
			// The first next-value label found supplies num_next_color; if none exists, the color
			// keeps its default value.
			if (charaStatus.attack_num_next != null)
			{
				charaStatus.num_next_color = charaStatus.attack_num_next.color;
			}
			else if (charaStatus.HP_num_next != null)
			{
				charaStatus.num_next_color = charaStatus.HP_num_next.color;
			}
			else if (charaStatus.speed_num_next != null)
			{
				charaStatus.num_next_color = charaStatus.speed_num_next.color;
			}
			UIButton UI_parts_card = findMonoBehaviour<UIButton>(gobj, "UI_parts_card", nullCheck: false);
			if (UI_parts_card != null)
			{
				charaStatus.UI_parts_card = UI_parts_card.gameObject.AddComponent<UICardControll>();
				// Both click and long press on the preview card go to OnAfterCardLongPress.
				charaStatus.UI_parts_card.SetButtonMethod(base.gameObject, "OnAfterCardLongPress", "OnAfterCardLongPress");
			}
		}
	}

	/// <summary>
	/// True when the master card_type equals either given type; false when mst is null.
	/// </summary>
	private bool CheckCardType(MonsterJoin mj, ChrDefine.eCardType type1, ChrDefine.eCardType type2)
	{
		if (mj.mst != null)
		{
			return mj.mst.card_type == (int)type1 || mj.mst.card_type == (int)type2;
		}
		return false;
	}

	/// <summary>
	/// Converts the flag to the matching rebirth_sprite member name.
	/// </summary>
	private string GetRebirthSpriteName(bool flag)
	{
		if (flag)
		{
			return rebirth_sprite.icon_rebirth_on.ToString();
		}
		return rebirth_sprite.icon_rebirth_off.ToString();
	}

	/// <summary>
	/// Each time the object is activated, the button's current isEnabled state is re-applied
	/// through SetButtonEnagle.
	/// </summary>
	private void OnEnable()
	{
		if (synthetic_btn != null)
		{
			SetButtonEnagle(synthetic_btn.gameObject, synthetic_btn.isEnabled);
		}
	}

	/// <summary>
	/// One-time setup: finds the buttons and wires their clicks, creates the widget holders, then
	/// fills them from the chara_base and chara_status_base objects.
	/// </summary>
	protected override void awakeControll()
	{
		base_change_btn = getWidgetContainer<UIButton>("base_change_btn");
		if (base_change_btn != null)
		{
			AddEventTrigger(base_change_btn.gameObject, this, "OnBackButton", "onClick");
			base_change_btn.isEnabled = true;
		}
		synthetic_btn = getWidgetContainer<UIButton>("synthetic_btn");
		if (synthetic_btn != null)
		{
			AddEventTrigger(synthetic_btn.gameObject, this, "OnEvolutionStartButton", "onClick");
			// The synthesize button starts disabled until SetUnitData or SetEquipData decides its
			// state.
			SetButtonEnagle(synthetic_btn.gameObject, flag: false);
		}
		chara_base = new CharaBase();
		chara_status_base = new CharaStatusBase();
		marerialCards = new List<MonsterEvolutionMaterialCard>();
		// Both panel objects are dereferenced without a null check, so the prefab must contain
		// them.
		Transform transform = findTransform("chara_base");
		GetCharaBaseComponent(ref chara_base, transform.gameObject);
		transform = findTransform("chara_status_base");
		GetCharaStatusBaseComponent(ref chara_status_base, transform.gameObject);
		UI_parts_card_grid = getWidgetContainer<UIGrid>("UI_parts_card_grid");
		coin_num = getWidget<UILabel>("coin_num");
		if (coin_num != null)
		{
			// The prefab color is kept so SetUnitData and SetEquipData can restore it after
			// drawing the cost red.
			coin_num_def_color = coin_num.color;
		}
	}

	/// <summary>
	/// The start, update and destroy hooks do nothing for this screen.
	/// </summary>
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
