/*
 * Fills one rival card on the selection screen. SetParam shows the rival's difficulty frame,
 * title, name and rank, and fills up to two type slots, first from the rival's sub-unit list and
 * then from an optional helper's leader. It hides the leftover slots and rates attack, HP and
 * speed against the player as one to five stars. The leader's card is drawn last through SetIcon.
 * awakeControll gathers the widgets by child name, including five star sprites per stat, and wires
 * the OK button, which hands the stored rival to the owning Pvp24EnemyCombatSelection set by
 * SetReceiver.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class Pvp24EnemyCombatSelectionWindow : UIControllBase
{
	UICardControll UI_parts_card;
	UISprite title;
	UIButton ok_btn;
	UILabel designation;
	UILabel Label_name;
	UILabel ranking_number;
	List<UISprite> status01_stars;
	List<UISprite> status02_stars;
	List<UISprite> status03_stars;
	UISprite type_icon01;
	UILabel type01;
	UISprite type_icon02;
	UILabel type02;
	Pvp24EnemyCombatSelection pvp24EnemyCombatSelection;
	PvpSurvivalRivalData _rivalData;
	
	/// <summary>
	/// Member names double as sprite names through ToString, so renaming a member changes which
	/// sprite is shown.
	/// </summary>
	enum eTitleSpriteName
	{ 
		base01, base02, base03
	};

	enum eTypeIcon
	{
		ikon_ghoull, ikon_ccg
	};

	/// <summary>
	/// Label outline colours: red goes with the ghoull icon and black with the ccg icon.
	/// </summary>
	readonly UnityEngine.Color32 outline_ghoull = new UnityEngine.Color32(255, 0, 0, 255);
	readonly UnityEngine.Color32 outline_ccg = new UnityEngine.Color32(0, 0, 0, 255);

	public void SetReceiver(Pvp24EnemyCombatSelection root)
	{
		pvp24EnemyCombatSelection = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	/// <summary>
	/// helper may be null. When given, its leader can take a free type slot, and its leader and
	/// weapons add to the stat totals.
	/// </summary>
	public void SetParam(PvpSurvivalRivalData data, PvpSurvivalRivalData helper)
	{
		_rivalData = data;
		// With a null rival every widget keeps its previous content.
		if (_rivalData == null){ return; }

		// Starts from the rival's own totals; helper stats are added further down, before the star
		// comparison.
		PvpEvaluationParameter total = new PvpEvaluationParameter();
		total.attackTotal = _rivalData.attackTotal;
		total.hitPointTotal = _rivalData.hitPointTotal;
		total.speedTotal = _rivalData.speedTotal;		

		if (title != null)
		{
			// A shows base03, B shows base02 and C shows base01; any other id leaves the previous
			// frame sprite.
			switch (data.difficultyId)
			{
				case "A":
					title.spriteName = eTitleSpriteName.base03.ToString();
					break;
				case "B":
					title.spriteName = eTitleSpriteName.base02.ToString();
					break;
				case "C":
					title.spriteName = eTitleSpriteName.base01.ToString();
					break;
			}
		}
		if (designation != null)
		{
			designation.text = TitleDataGetter.CreateTitle(data.honorIdList);
		}
		if (Label_name != null)
		{
			Label_name.text = data.nickname;
		}
		if (ranking_number != null)
		{
			// Ranks above zero show the number with a rank suffix; zero or below shows a fixed
			// out-of-ranking text.
			if (0 < data.rank)
			{
				ranking_number.text = string.Format("{0}位", data.rank);
			}
			else
			{
				ranking_number.text = string.Format("圏外");
			}
		}

		// idx is the next free type slot and is shared by the three passes below. Sub units fill
		// slots first, then the helper's leader takes one, and then the remaining slots are
		// hidden.
		int idx = 0;

		if(_rivalData.subInventoryIdList != null)
		{
			for (; idx < _rivalData.subInventoryIdList.Length; idx++)
			{
				UISprite icon = null;
				UILabel label = null;
				MstMonster trnMonster = null;

				// Only slots 0 and 1 have widgets, so a third or later sub unit leaves trnMonster
				// null and is skipped.
				switch (idx)
				{
					case 0:
						icon = type_icon01;
						label = type01;
						trnMonster = MstMonsterGetter.GetMstMonster(_rivalData.subInventoryIdList[idx]);
						break;
					case 1:
						icon = type_icon02;
						label = type02;
						trnMonster = MstMonsterGetter.GetMstMonster(_rivalData.subInventoryIdList[idx]);
						break;
					case 2:

						break;
					default:
						break;
				}

				if (trnMonster != null)
				{
					NGUITools.SetActive(icon.gameObject, true);
					NGUITools.SetActive(label.gameObject, true);

					// Race 2 gets the ccg icon and black outline, and every other race gets the
					// ghoull icon and red outline. The label text is set only when the race exists
					// in the common defines; otherwise it keeps its previous text.
					if (trnMonster.chara_race == 2)
					{
						if (icon != null)
						{
							icon.spriteName = eTypeIcon.ikon_ccg.ToString();
						}

						if (label != null)
						{
							if (MstDefinesGetter.GetCommon().race.ContainsKey(trnMonster.chara_race))
							{
								label.text = MstDefinesGetter.GetCommon().race[trnMonster.chara_race];
							}
							label.effectColor = outline_ccg;
						}
					}
					else
					{
						if (icon != null)
						{
							icon.spriteName = eTypeIcon.ikon_ghoull.ToString();
						}

						if (label != null)
						{
							if (MstDefinesGetter.GetCommon().race.ContainsKey(trnMonster.chara_race))
							{
								label.text = MstDefinesGetter.GetCommon().race[trnMonster.chara_race];
							}
							label.effectColor = outline_ghoull;
						}
					}
				}
			}
		}
	
		// friend
		if (3 > idx && helper != null && helper.inventoryLeader != null)
		{
			UISprite icon = null;
			UILabel label = null;
			MstMonster trnMonster = null;
			int key;

			// The helper's leader is looked up by its inventoryId converted to a string and takes
			// slot idx. For example, after one sub unit it lands in slot 1.
			key = helper.inventoryLeader.inventoryId;


			trnMonster = MstMonsterGetter.GetMstMonster(key.ToString());

			switch (idx)
			{
				case 0:
					icon = type_icon01;
					label = type01;
					break;
				case 1:
					icon = type_icon02;
					label = type02;
					break;
				case 2:

					break;
				default:
					break;
			}

			if (trnMonster != null && icon != null && label != null)
			{
				NGUITools.SetActive(icon.gameObject, true);
				NGUITools.SetActive(label.gameObject, true);

				if (trnMonster.chara_race == 2)
				{
					if (icon != null)
					{
						icon.spriteName = eTypeIcon.ikon_ccg.ToString();
					}

					if (label != null)
					{
						if (MstDefinesGetter.GetCommon().race.ContainsKey(trnMonster.chara_race))
						{
							label.text = MstDefinesGetter.GetCommon().race[trnMonster.chara_race];
						}
						label.effectColor = outline_ccg;
					}
				}
				else
				{
					if (icon != null)
					{
						icon.spriteName = eTypeIcon.ikon_ghoull.ToString();
					}

					if (label != null)
					{
						if (MstDefinesGetter.GetCommon().race.ContainsKey(trnMonster.chara_race))
						{
							label.text = MstDefinesGetter.GetCommon().race[trnMonster.chara_race];
						}
						label.effectColor = outline_ghoull;
					}
				}
			}

			// idx advances even when the lookup found nothing or the slot has no widgets, so that
			// slot is not hidden by the loop below.
			++idx;
		}

		// For example, with no sub units and no helper idx is 0, so both type slots are hidden;
		// slot 2 has no widgets to hide.
		for (; idx < 3; idx++)
		{
			UISprite icon = null;
			UILabel label = null;

			switch (idx)
			{
				case 0:
					icon = type_icon01;
					label = type01;
					break;
				case 1:
					icon = type_icon02;
					label = type02;
					break;
				case 2:

					break;
				default:
					break;
			}

			if (icon != null && label != null)
			{
				NGUITools.SetActive(icon.gameObject, false);
				NGUITools.SetActive(label.gameObject, false);
			}
		}

		// The helper's leader and both weapons add their attack, HP and speed to the rival's
		// totals.
		if (helper != null)
		{
            if (helper.inventoryLeader != null)
            {
                total.attackTotal += helper.inventoryLeader.attack;
                total.hitPointTotal += helper.inventoryLeader.hitPoint;
                total.speedTotal += helper.inventoryLeader.speed;
            }

            if (helper.weapon != null)
            {
                total.attackTotal += helper.weapon.attack;
                total.hitPointTotal += helper.weapon.hitPoint;
                total.speedTotal += helper.weapon.speed;
            }

            if (helper.weapon2 != null)
            {
                total.attackTotal += helper.weapon2.attack;
                total.hitPointTotal += helper.weapon2.hitPoint;
                total.speedTotal += helper.weapon2.speed;
            }
		}

		// Without the player's evaluation parameters the stars are not updated and keep their
		// previous state.
		if (SystemBase<QuestManager>.Instance != null && SystemBase<QuestManager>.Instance.PlayerEvalutionParam != null)
		{
			SetStarsParam(SystemBase<QuestManager>.Instance.PlayerEvalutionParam, total);
		}

		SetIcon(_rivalData.inventoryLeader);
	}

	void OnOkButton()
	{
        // Plays the accept sound and passes the rival stored by the last SetParam to the owner,
        // which shows the battle confirmation.
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if (pvp24EnemyCombatSelection != null)
		{
			pvp24EnemyCombatSelection.ReqBattleStart(_rivalData);
		}
	}

	/// <summary>
	/// index is set from inventoryId before the master row is read from the table by that index;
	/// the card then shows the level label.
	/// </summary>
	void SetIcon(TrnMonster trnMonster)
	{
		if (UI_parts_card != null)
		{
			trnMonster.index = trnMonster.inventoryId.ToString();
			UI_parts_card.monsterJoin = new MonsterJoin
			{
				mst = ISettingGetter<JsonData, MstMonster>.table(trnMonster.index),
				trn = trnMonster
			};
			UI_parts_card.LabelParam = UICardControll.LabelParamEnum.Level;
		}
	}

	void SetStarsParam(PvpEvaluationParameter player, PvpEvaluationParameter rival)
	{
		// Each ratio is rival over player, so a rival with twice the player's attack gives 2.0
		// here.
		float calc01 = (float)rival.attackTotal / (float)player.attackTotal;
		float calc02 = (float)rival.hitPointTotal / (float)player.hitPointTotal;
		float calc03 = (float)rival.speedTotal / (float)player.speedTotal;

		SetStarts(status01_stars, CalcStarsNum(calc01));
		SetStarts(status02_stars, CalcStarsNum(calc02));
		SetStarts(status03_stars, CalcStarsNum(calc03));
	}

	/// <summary>
	/// Counts the thresholds lying strictly below rate and returns at least 1. A rate of 0.9 passes
	/// 0, 0.5 and 0.8, giving 3 stars. Exactly 1.1 still gives 3, 1.25 gives 5, and 0 or below
	/// gives 1.
	/// </summary>
	int CalcStarsNum(float rate)
	{
		float[] radios = new float[] { 0f, 0.5f, 0.8f, 1.1f, 1.2f };
		int num = 0;

		for (int i = 0; i < radios.Length; i++)
		{
			if(radios[i] < rate)
			{
				++num;
			}
		}

		if(num == 0)
		{
			num = 1;
		}

		return num;
	}

	/// <summary>
	/// Turns on the first num stars and turns off the rest, skipping null entries; num 3 shows
	/// star_01 to star_03.
	/// </summary>
	void SetStarts(List<UISprite> stars, int num)
	{
		if (stars == null){ return; }

		for (int i = 0; i < stars.Count; i++)
		{
			if (stars[i] != null)
			{
				if (i < num)
				{
					NGUITools.SetActive(stars[i].gameObject, true);
				}
				else
				{
					NGUITools.SetActive(stars[i].gameObject, false);
				}
			}
		}
	}

	protected override void awakeControll()
	{
		{
			Transform UI_parts_card_obj = findTransform("UI_parts_card");

			if (UI_parts_card_obj != null)
			{
				// The card component is added at runtime rather than taken from the scene.
				UI_parts_card = UI_parts_card_obj.gameObject.AddComponent<UICardControll>();
			}
		}

		title = getWidget<UISprite>("title");
		ok_btn = getWidgetContainer<UIButton>("ok_btn");

		if(ok_btn != null)
		{
			AddEventTrigger(ok_btn.gameObject, this, "OnOkButton", "onClick");
		}
		designation = getWidget<UILabel>("designation");
		Label_name = getWidget<UILabel>("name");
		ranking_number = getWidget<UILabel>("ranking_number");
		status01_stars = new List<UISprite>();
		{
			Transform status01_obj = findTransform("status01");
			if (status01_obj != null)
			{
				// Stars are named star_01 to star_05 and added in order, so list index i is star
				// i+1. If the status object is missing the list stays empty and SetStarts changes
				// nothing.
				for (int i = 0; i < 5; i++)
				{
					UISprite star = findMonoBehaviour<UISprite>(status01_obj.gameObject, string.Format("star_{0:00}", i + 1), false);
					status01_stars.Add(star);
				}
			}
		}
		status02_stars = new List<UISprite>();
		{
			Transform status02_obj = findTransform("status02");
			if (status02_obj != null)
			{
				for (int i = 0; i < 5; i++)
				{
					UISprite star = findMonoBehaviour<UISprite>(status02_obj.gameObject, string.Format("star_{0:00}", i + 1), false);
					status02_stars.Add(star);
				}
			}
		}
		status03_stars = new List<UISprite>();
		{
			Transform status03_obj = findTransform("status03");
			if (status03_obj != null)
			{
				for (int i = 0; i < 5; i++)
				{
					UISprite star = findMonoBehaviour<UISprite>(status03_obj.gameObject, string.Format("star_{0:00}", i + 1), false);
					status03_stars.Add(star);
				}
			}
		}
		type_icon01 = getWidget<UISprite>("type_icon01");
		type01 = getWidget<UILabel>("type01");
		type_icon02 = getWidget<UISprite>("type_icon02");
		type02 = getWidget<UILabel>("type02");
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
