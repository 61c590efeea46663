/*
 * Drives one card of a team formation menu. It shows a monster's level, HP, attack, speed and
 * attack type, and holds a main and a sub equipment slot whose items change those figures and the
 * card's active and passive skills. awakeControll looks up the labels and attaches a
 * UICardControll, whose click and long press are forwarded to whatever object SetButtonMethod
 * registered. A monster is placed through SetCardInfo and equipment through SetEquipInfo, and each
 * equipment change ends in SetEquipParam, which redraws the stats. awakeControll must have run
 * first, since the labels are used without null checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterHenseiMenuCard : UIControllBase
{
	/**
	 * 装備タイプ（メイン／サブ）
	 */
	public enum eEquipType
	{
		main,
		sub,

		max,
	};

	private MonsterHensei henseiRoot;
	private UILabel level_num;
	private UILabel attack_num;
	private UILabel speed_num;
	private UILabel HP_number;
	private UILabel atk_type;
	private UISprite black;

	private UIButton UI_parts_card;
	private UICardControll cardCtrl;
	/// <summary>
	/// Indexed by eEquipType, with main at 0 and sub at 1; a null entry means the slot is empty.
	/// </summary>
	private EquipJoin[] equipData = new EquipJoin[(int)eEquipType.max];
	/// <summary>
	/// Slot that the list-taking SetEquipInfo fills; it is changed only through SetEquipType.
	/// </summary>
	private eEquipType nowSelectType = eEquipType.main;
	private UILabel main_EquipIcon;
	private UILabel sub_EquipIcon;
	private UISprite sub_attribute;

	/// <summary>
	/// Receiver and message names for click and long press, used by OnClickButton and OnLongPress
	/// through SendMessage.
	/// </summary>
	private GameObject buttonTarget;
	private string clickMethod;
	private string longpressMethod;

	/// <summary>
	/// Skill currently in effect on the card: it starts as the monster's own skill in SetCardInfo
	/// and is then overwritten or restored by SetEquipInfo.
	/// </summary>
	private string activeSkillId;
	private int activeSkillLv;
	public string ActiveSkill
	{
		get { return activeSkillId; }
		set { activeSkillId = value; }
	}
	public int ActiveSkillLv
	{
		get { return activeSkillLv; }
		set { activeSkillLv = value; }
	}

	private string passiveSkillId;
	private int passiveSkillLv;
	public string PassiveSkill
	{
		get { return passiveSkillId; }
		set { passiveSkillId = value; }
	}
	public int PassiveSkillLv
	{
		get { return passiveSkillLv; }
		set { passiveSkillLv = value; }
	}

	/**
	 * マスタデータ取得
	 */
	public MstDefines mstDefines
	{
		get { return MstDefinesGetter.GetCommon(); }
	}

	/**
	 * カードに配置してる個体の返却
	 */
	public MonsterJoin monsterJoin
	{
		// Reads cardCtrl, which exists only after awakeControll has run.
		get { return cardCtrl.monsterJoin; }
	}

	/**
	 * 武器データ取得
	 */
	public EquipJoin mainEquip
	{
		get { return equipData[(int)eEquipType.main]; }
		set { equipData[(int)eEquipType.main] = value; }
	}

	public EquipJoin subEquip
	{
		get { return equipData[(int)eEquipType.sub]; }
		set	{ equipData[(int)eEquipType.sub] = value; }
	}

	public UILabel MainEquipIcon
	{
		get { return main_EquipIcon; }
		set { main_EquipIcon = value; }
	}

	public UILabel SubEquipIcon
	{
		get { return sub_EquipIcon; }
		set { sub_EquipIcon = value; }
	}

	/**
	 * 装備スロットが空いているかチェック
	 */
	public bool isEquipOk(eEquipType slot)
	{
		switch (slot)
		{
			case eEquipType.main: return isMainEquipOk();
			case eEquipType.sub:  return isSubEquipOk();
			// Any other value, including max, counts as a closed slot.
			default:              return false;
		}
	}

	/**
	 * 装備スロットの数を返却
	 */
	public int getEquipSlotNum()
	{
		// Two slots when the monster's rarity reaches ChrDefine.RareThreshold, otherwise one; this
		// reads monsterJoin.mst, so a monster must be on the card.
		bool isOverLove = (monsterJoin.mst.chara_rare >= ChrDefine.RareThreshold);
		return isOverLove ? 2 : 1;
	}

	/**
	 * 指定した装備データの返却
	 */
	public EquipJoin GetEquipJson(eEquipType type)
	{
		switch (type)
		{
			case eEquipType.main: return mainEquip;
			case eEquipType.sub: return subEquip;
		}

		return null;
	}

	/// <summary>
	/// The named methods are later invoked on target with SendMessage, passing this card; a null
	/// target or an empty name disables that gesture.
	/// </summary>
	public void SetButtonMethod(GameObject target, string clickmethod, string longpressmethod)
	{
		buttonTarget = target;
		clickMethod = clickmethod;
		longpressMethod = longpressmethod;
	}

	/// <summary>
	/// Places mj on this card. If another card in menuCards already holds the same userInventoryId,
	/// the two cards swap both monsters and equipment. When no other card matches, this card's
	/// equipment is cleared because ej_main and ej_sub stay null.
	/// </summary>
	public void SetCardInfo(MonsterJoin mj, List<MonsterHenseiMenuCard> menuCards)
	{
		EquipJoin ej_main = null;
		EquipJoin ej_sub = null;
		if (menuCards != null)
		{
			MonsterHenseiMenuCard selectCard = menuCards.Find(
				(obj) =>
				{
					if (obj.monsterJoin != null && obj.monsterJoin.trn != null && mj != null && mj.trn != null)
					{
						return obj.monsterJoin.trn.userInventoryId == mj.trn.userInventoryId;
					}
					return false;
				}
			);

			if (selectCard != null && selectCard != this)
			{
				// The other card takes this card's current monster before SetCardInfo(mj) below
				// replaces it.
				selectCard.SetCardInfo(cardCtrl.monsterJoin);
				//-- 入れ替え時、既にセットされた装備を保持する --//
				ej_main = selectCard.equipData[(int)eEquipType.main];
				ej_sub = selectCard.equipData[(int)eEquipType.sub];
				//--//

				selectCard.SetEquipInfo(eEquipType.main, equipData[(int)eEquipType.main]);
				selectCard.SetEquipInfo(eEquipType.sub, equipData[(int)eEquipType.sub]);
			}
		}
		// Main goes before sub: setting main hides the sub attribute icon, and setting sub shows
		// it again when it applies.
		SetCardInfo(mj);
		SetEquipInfo(eEquipType.main, ej_main);
		SetEquipInfo(eEquipType.sub, ej_sub);
	}

	public void SetCardInfo(MonsterJoin mj)
	{
		if (cardCtrl != null)
		{
			cardCtrl.monsterJoin = mj;
		}

		// Colors reset to the no-weapon value; SetEquipParam recolors them when equipment changes
		// a figure.
		HP_number.color = ChrDefine.COLOR_PARAM_NO_WEAPON;
		attack_num.color = ChrDefine.COLOR_PARAM_NO_WEAPON;
		speed_num.color = ChrDefine.COLOR_PARAM_NO_WEAPON;

		if (mj != null && mj.trn != null)
		{
			level_num.text = string.Format("Lv.{0}", mj.trn.level);
			attack_num.text = mj.trn.attack.ToString();
			speed_num.text = mj.trn.speed.ToString();
			HP_number.text = mj.trn.hitPoint.ToString();
			atk_type.text = ChrDefine.GetAtkTypeName((ChrDefine.eAtkType)mj.mst.atktype);

			ActiveSkill = mj.trn.active_s_id;
			ActiveSkillLv = mj.trn.active_s_lv;
			PassiveSkill = string.Empty;
			PassiveSkillLv = 0;

			// Every button state uses the normal sprite, so the card image stays the same when
			// hovered, pressed or disabled.
			UI_parts_card.hoverSprite = UI_parts_card.normalSprite;
			UI_parts_card.pressedSprite = UI_parts_card.normalSprite;
			UI_parts_card.disabledSprite = UI_parts_card.normalSprite;
			// The dark overlay is optional; it is hidden for a filled card and shown for an empty
			// one.
			if (black)
			{
				black.gameObject.SetActive(false);
			}
		}
		else
		{
			level_num.text = string.Empty;
			attack_num.text = "---";
			speed_num.text = "---";
			HP_number.text = "---";
			atk_type.text = "---";

			ActiveSkill = string.Empty;
			ActiveSkillLv = 0;
			PassiveSkill = string.Empty;
			PassiveSkillLv = 0;

			UI_parts_card.hoverSprite = UI_parts_card.normalSprite;
			UI_parts_card.pressedSprite = UI_parts_card.normalSprite;
			UI_parts_card.disabledSprite = UI_parts_card.normalSprite;
			if (black)
			{
				black.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Places ej in the nowSelectType slot, after searching both slot indexes of every card in
	/// menuCards for the same item by trn.index. If another card holds it, that card's slot is
	/// emptied. If it sits in this card's other slot, main and sub are swapped first. Example: ej
	/// is in this card's sub while nowSelectType is main, so the swap moves ej to main and the old
	/// main to sub, and then ej is set into main again.
	/// </summary>
	public void SetEquipInfo(EquipJoin ej, List<MonsterHenseiMenuCard> menuCards)
	{
		MonsterHenseiMenuCard selectCard = null;
		int selectType = 0;
		if (menuCards != null)
		{
			MonsterHenseiMenuCard.eEquipType myType = this.nowSelectType;

			for (int ii = 0; ii < 2; ii++)
			{
				MonsterHenseiMenuCard s = menuCards.Find(
					(obj) =>
					{
						// Find runs immediately within this iteration, so the captured ii is the
						// current slot index.
						if (obj.equipData[ii] != null && obj.equipData[ii].trn != null && ej != null && ej.trn != null)
						{
							return obj.equipData[ii].trn.index == ej.trn.index;
						}
						return false;
					}
				);

				if (s != null)
				{
					// A match in the very slot being filled on this same card needs no move.
					if (s != this || myType != (eEquipType)ii)
					{
						if (s != this)
						{
							// A later match at index 1 replaces one found at index 0.
							selectCard = s;
							selectType = ii;
						}
						else
						{
							//-- スロットが空いているならメイン・サブを入れ替え --//
							EquipJoin tmp = equipData[(int)eEquipType.main];
							EquipJoin newJoin = equipData[(int)eEquipType.sub];
							SetEquipInfo(eEquipType.main, newJoin);
							SetEquipInfo(eEquipType.sub, tmp);
							//--//
						}
					}
				}
			}
		}
		if (selectCard == null)
		{
			SetEquipInfo(nowSelectType, ej);
		}
		else
		{
			// The previous holder loses the item before this card takes it, so the item is not
			// left on both cards.
			selectCard.SetEquipInfo((eEquipType)selectType, null);
			SetEquipInfo(nowSelectType, ej);
		}
	}

	/** 装備スロットのタイプ（メイン・サブ）を保持 */
	public void SetEquipType(eEquipType type)
	{
		nowSelectType = type;
	}

	/**
	 * 装備中の装備スロットを更新する
	 */
	public void UpdateEquipInfo()
	{
		// Slots that are closed for the current monster are emptied. Both slots are then reapplied
		// in main-then-sub order so that skills and stats are recomputed.
		if (!isMainEquipOk())
		{
			//-- スロットが開かれていなければ、装備をクリア --//
			mainEquip = null;
		}

		if (!isSubEquipOk())
		{
			//-- サブスロットが開かれていなければ、装備をクリア --//
			subEquip = null;
		}

		SetEquipInfo(eEquipType.main, mainEquip);
		SetEquipInfo(eEquipType.sub, subEquip);
	}

	/**
	 * 装備情報をセットする
	 * @param type	装備タイプ
	 * @param ej	装備する武器（解除の場合はnull指定）
	 */
	public void SetEquipInfo(eEquipType type, EquipJoin ej)
	{
		// Stored even when the slot is closed; SetEquipParam ignores closed slots when it computes
		// the figures.
		equipData[(int)type] = ej;

		MonsterJoin mj = this.monsterJoin;
		bool chkType = false;
		// A null ej or an empty card falls to the else branch, which restores the defaults for
		// that slot.
		if (ej != null && mj != null)
		{
			//-- 【パラメータ更新】 --//
			//--- 【グールの場合】 ---/
			if (mj.mst.chara_race == 2)
			{
				// Mainスロットが「アクティブ」
				if (type == eEquipType.main)
				{
					// ActiveSkillのみ上書き
					ActiveSkill = ej.trn.active_s_id;
					ActiveSkillLv = ej.trn.active_s_lv;
				}
				// Subスロットが「パッシブ」
				else if (isEquipOk(eEquipType.sub))
				{
					// A closed sub slot leaves the passive skill unchanged.
					PassiveSkill = ej.trn.passive_s_id;
					PassiveSkillLv = 1;					// 1固定（ボーナスマスクは無い）
				}
			}

			//--- 【調査員の場合】 ---//
			else if (type == eEquipType.sub)
			{
				// Other races reach here only for the sub slot; main equipment leaves their skills
				// unchanged.
				MstDefines md = MstDefinesGetter.GetCommon();

				//-- 属性に応じた属性アイコンを表示 --//
				int attrKey = int.Parse(ej.mst.attribute);
				// int.Parse above throws for a non-numeric attribute. A number missing from
				// attribute_sprite leaves the icon hidden; otherwise the sprite name is the table
				// entry plus "_small".
				if (md.attribute_sprite.ContainsKey(attrKey))
				{

					chkType = true;
					sub_attribute.spriteName = string.Format("{0}_small", md.attribute_sprite[attrKey]);
				}

				//-- マスカー配置なら、パッシブスキル取得有効 --//
				// スキルレベルはビジュアルで操作できないので「1」を直接セット
				if (ej.mst.mask_support_effect_level <= ej.trn.level)
				{
					PassiveSkill = ej.trn.passive_s_id;
					PassiveSkillLv = 1;					// 1固定（ボーナスマスクは無い）
				}
				else
				{
					PassiveSkill = string.Empty;
					PassiveSkillLv = 0;
				}
			}
		}
		else
		{
			//-- 解除時はデフォルト値に戻す --//
			if (type == eEquipType.main)
			{
				// ActiveSkillをデフォルトに差し戻し
				ActiveSkill = (mj != null) ? mj.trn.active_s_id : string.Empty;
				ActiveSkillLv = (mj != null) ? mj.trn.active_s_lv : 0;
			}
			else
			{
				// PassiveSkillは非装備状態を指定
				PassiveSkill = string.Empty;
				PassiveSkillLv = 0;
			}
		}

		// chkType is true only for a sub slot item whose attribute has a sprite, so any other call
		// hides the icon.
		NGUITools.SetActive(sub_attribute.gameObject, chkType);

		// Stats are redrawn from both slots after every slot change.
		SetEquipParam();
	}


	/// <summary>
	/// Recomputes the shown figures from the monster's base values plus the equipment in open
	/// slots. Example for race 2: base attack 100, main +20 and sub -5 give 115 in the add color; a
	/// total of 0 keeps the no-weapon color.
	/// </summary>
	public void SetEquipParam()
	{
		TrnEquip mainTrnEquip = (mainEquip != null) ? mainEquip.trn : null;
		TrnEquip subTrnEquip = (subEquip != null) ? subEquip.trn : null;
		bool calcFlg = true;

		//-- サブ／メインスロットチェック --//
		if (!isMainEquipOk())
		{
			mainTrnEquip = null;
		}

		if (!isSubEquipOk())
		{
			subTrnEquip = null;
		}

		// With nothing usable equipped, the base values are shown and both icons are hidden.
		if (mainTrnEquip == null && subTrnEquip == null)
		{
			calcFlg = false;
		}
		//--//

		//-- 装着武器の数値加算 --//
		HP_number.color = ChrDefine.COLOR_PARAM_NO_WEAPON;
		attack_num.color = ChrDefine.COLOR_PARAM_NO_WEAPON;
		speed_num.color = ChrDefine.COLOR_PARAM_NO_WEAPON;
		atk_type.color = ChrDefine.COLOR_PARAM_NO_WEAPON;

		// Read from cardCtrl; if either is null, the card shows "---" for every figure.
		TrnMonster trnMons = cardCtrl.trnMonster;
		MstMonster mstMons = cardCtrl.mstMonster;
		if (trnMons != null && mstMons != null)
		{
			if (calcFlg)
			{
				if (mstMons.chara_race == 2)
				{
					//-- グール --//
					int equipValueHp = ((mainTrnEquip != null ? mainTrnEquip.hitPoint : 0)
										+ (subTrnEquip!=null ? subTrnEquip.hitPoint:0));

					if (equipValueHp != 0)
					{
						HP_number.color = (equipValueHp > 0) ? ChrDefine.COLOR_PARAM_ADD_WEAPON : ChrDefine.COLOR_PARAM_SUB_WEAPON;
					}
					HP_number.text = string.Format("{0}", trnMons.hitPoint + equipValueHp);

					int equipValueAttack = ((mainTrnEquip != null ? mainTrnEquip.attack : 0) 
											+ (subTrnEquip !=null?subTrnEquip.attack:0));

					if (equipValueAttack != 0)
					{
						attack_num.color = (equipValueAttack > 0) ? ChrDefine.COLOR_PARAM_ADD_WEAPON : ChrDefine.COLOR_PARAM_SUB_WEAPON;
					}
					attack_num.text = string.Format("{0}", trnMons.attack + equipValueAttack);

					int equipValueSpeed = ((mainTrnEquip != null ? mainTrnEquip.speed : 0)
											+ (subTrnEquip !=null?subTrnEquip.speed:0));
					if (equipValueSpeed != 0)
					{
						speed_num.color = (equipValueSpeed > 0) ? ChrDefine.COLOR_PARAM_ADD_WEAPON : ChrDefine.COLOR_PARAM_SUB_WEAPON;
					}
					speed_num.text = string.Format("{0}", trnMons.speed + equipValueSpeed);
				}
				else
				{
					//-- 調査員 --//
					// Subスロットのマスクのみ
					int equipValueHp = subTrnEquip != null ? subTrnEquip.GetMaskTotalHitpoint(mstMons) : 0;
					if (equipValueHp != 0)
					{
						HP_number.color = (equipValueHp>0)?ChrDefine.COLOR_PARAM_ADD_WEAPON : ChrDefine.COLOR_PARAM_SUB_WEAPON;
					}
					HP_number.text = string.Format("{0}", trnMons.hitPoint + equipValueHp);

					int equipValueAttack = subTrnEquip != null ? subTrnEquip.GetMaskTotalAttack(mstMons) : 0;
					if (equipValueAttack != 0)
					{
						attack_num.color = (equipValueAttack > 0) ? ChrDefine.COLOR_PARAM_ADD_WEAPON : ChrDefine.COLOR_PARAM_SUB_WEAPON;
					}
					attack_num.text = string.Format("{0}", trnMons.attack + equipValueAttack);

					int equipValueSpeed = subTrnEquip != null ? subTrnEquip.GetMaskTotalSpeed(mstMons) : 0;
					if (equipValueSpeed != 0)
					{
						speed_num.color = (equipValueSpeed > 0) ? ChrDefine.COLOR_PARAM_ADD_WEAPON : ChrDefine.COLOR_PARAM_SUB_WEAPON;
					}
					speed_num.text = string.Format("{0}", trnMons.speed + equipValueSpeed);
				}

				// Read from mainEquip directly, with -1 marking no main item; a type equal to the
				// monster's own is shown in the normal color.
				int equipValueAtkType = (mainEquip != null && mainEquip.mst != null) ? mainEquip.mst.atktype : -1;
				if (equipValueAtkType != -1 && equipValueAtkType != mstMons.atktype) {
					//-- 武器装備によるタイプ変化にも対応 --//
					atk_type.color = ChrDefine.COLOR_PARAM_ADD_WEAPON;
					atk_type.text = ChrDefine.GetAtkTypeName((ChrDefine.eAtkType)equipValueAtkType);
				} else {
					atk_type.text = ChrDefine.GetAtkTypeName((ChrDefine.eAtkType)mstMons.atktype);
				}

				// MainEquipIcon and SubEquipIcon are assigned only through their setters, so they
				// must be set before this runs.
				NGUITools.SetActive(MainEquipIcon.gameObject, mainTrnEquip != null);
				NGUITools.SetActive(SubEquipIcon.gameObject, subTrnEquip != null);
			}
			else
			{
				HP_number.text = string.Format("{0}", trnMons.hitPoint);
				attack_num.text = string.Format("{0}", trnMons.attack);
				speed_num.text = string.Format("{0}", trnMons.speed);
				atk_type.text = ChrDefine.GetAtkTypeName((ChrDefine.eAtkType)mstMons.atktype);

				NGUITools.SetActive(MainEquipIcon.gameObject, false);
				NGUITools.SetActive(SubEquipIcon.gameObject, false);
			}
		}
		else
		{
			HP_number.text = "---";
			attack_num.text = "---";
			speed_num.text = "---";
			atk_type.text = "---";

			NGUITools.SetActive(MainEquipIcon.gameObject, false);
			NGUITools.SetActive(SubEquipIcon.gameObject, false);
		}
	}

	private void OnClickButton()
	{
		// Plays the accept sound and sends the message with this card as the argument; a destroyed
		// target or an empty method name does nothing.
		if (buttonTarget && !string.IsNullOrEmpty(clickMethod))
		{
			// 決定音コール
			systemAudio.ReqSE("se_Accept");

			buttonTarget.SendMessage(clickMethod, this);
		}
	}

	private void OnLongPress()
	{
		if (buttonTarget && !string.IsNullOrEmpty(longpressMethod))
		{
			// 決定音コール
			systemAudio.ReqSE("se_Accept");

			buttonTarget.SendMessage(longpressMethod, this);
		}
	}

	private bool isMainEquipOk()
	{
		if (monsterJoin != null)
		{
			// The main slot opens when the master data starts with at least one slot or after the
			// first limit break.
			if (monsterJoin.mst.first_weapon_slot >= 1 || monsterJoin.trn.limitbreakCount >= 1)
			{
				return true;
			}
		}

		return false;
	}

	private bool isSubEquipOk()
	{
		if (monsterJoin != null)
		{
			// GHOUL always has the sub slot, HUMAN needs two initial slots or two limit breaks,
			// and any other race has none.
			switch ((ChrDefine.eRace)monsterJoin.mst.chara_race)
			{
				case ChrDefine.eRace.GHOUL:
					return true;

				case ChrDefine.eRace.HUMAN:
					if (monsterJoin.mst.first_weapon_slot >= 2 || monsterJoin.trn.limitbreakCount >= 2)
					{
						return true;
					}
					break;
			}
		}

		return false;
	}

	protected override void awakeControll()
	{
		//-- Widget制御が上位プロセスでやられているようなので、getWidget()で取得した物でないと取れない --//
		attack_num = transform.FindChild("atk/num").GetComponent<UILabel>();
		speed_num = transform.FindChild("speed/num").GetComponent<UILabel>();
		HP_number = transform.FindChild("HP/num").GetComponent<UILabel>();
		atk_type = transform.FindChild("atk_type/Label").GetComponent<UILabel>();
		// The overlay is optional; black stays null when there is no such child.
		if (gameObject.transform.FindChild("black"))
		{
			black = gameObject.transform.FindChild("black").GetComponent<UISprite>();
		}

		UI_parts_card = getWidgetContainer<UIButton>("UI_parts_card");

		level_num = UI_parts_card.transform.FindChild("Lv").GetComponent<UILabel>();

		if (UI_parts_card != null)
		{
			UI_parts_card.gameObject.SetActive(true);

			// The card control is added at runtime, and its click and long press call
			// OnClickButton and OnLongPress on this object.
			cardCtrl = UI_parts_card.gameObject.AddComponent<UICardControll>();
			cardCtrl.SetViewMode(UICardControll.ViewMode.Hensei);
			cardCtrl.LabelParam = UICardControll.LabelParamEnum.Level;
			cardCtrl.SetButtonMethod(gameObject, "OnClickButton", "OnLongPress");
		}

		sub_attribute = getWidget<UISprite>("sub_attribute");
		if (sub_attribute != null)
		{
			// The attribute icon starts hidden until a sub item with a known attribute is set.
			NGUITools.SetActive(sub_attribute.gameObject, false);
		}
		if (black)
		{
			NGUITools.SetActive(black.gameObject, false);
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
