/*
 * Builds the evolution preview screen for a unit or a piece of equipment and passes the player's
 * actions to the MonsterStrengthening object given to SetReceiver. SetUnitData or SetEquipData
 * must run first. Each records the base id and view mode, shows current stats beside the stats
 * computed with limitbreakCount plus one, lays out the required material cards, collects the item
 * ids to spend into use_item_ids and decides whether the evolve button is enabled.
 * OnEvolutionStart then sends that stored id and item list to the receiver, and the card handlers
 * open detail views through it. Every handler does nothing while no receiver is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MonsterStrengtheningEvolutionExecution : MonsterEvolutionExecution
{
    /// <summary>
    /// Receiver for evolve requests and detail views. It stays null until SetReceiver runs, and
    /// every handler checks it before use.
    /// </summary>
    MonsterStrengthening strengtheningRoot;

    public MonsterStrengtheningEvolutionExecution()
    {

    }

    /// <summary>
    /// 元となる强化データを返す・処理を渡す
    /// </summary>
    /// <param name="root"></param>
    public void SetReceiver(MonsterStrengthening root)
    {
        strengtheningRoot = root;
    }




    /// <summary>
    /// ユニット画像用のデータ
    /// </summary>
    /// <param name="mj">ユニットデータ</param>
    /// <param name="lbdata">現在の进化情报</param>
    /// <param name="lbnext">次の进化情报</param>
    public void SetUnitData(MonsterJoin mj, LimitBreak lbdata, LimitBreak lbnext)
    {
        // _viewmode later decides which request OnEvolutionStart sends and which join the card
        // handlers read.
        _viewmode = ViewMode.Unit;

        // Both lists are taken once per call. haveItems decides what can be spent, and libItems
        // supplies display data for materials the player does not own.
        List<ItemJoin> haveItems = MonsterManager.JoinOfHavingItem().ToList();
        List<ItemJoin> libItems = MonsterManager.JoinOfItemLibrary().ToList();

        // Starts true and is cleared by each failed condition below. Its final value enables or
        // disables synthetic_btn at the end.
        bool enableEvolution = true;

        {
            // Kept for OnEvolutionStart, which sends it as the unit to evolve.
            base_user_inventory_id = mj.trn.userInventoryId;

            // 基础能力表示
            {
                chara_base.atk_num.text = mj.trn.attack.ToString();
                chara_base.hp_num.text = mj.trn.hitPoint.ToString();
                chara_base.speed_num.text = mj.trn.speed.ToString();

                // An unknown attack type shows an empty label instead of throwing
                // KeyNotFoundException on the indexer.
                if (MstDefinesGetter.GetCommon().attacktype.ContainsKey(mj.mst.atktype))
                {
                    chara_base.atk_type.text = MstDefinesGetter.GetCommon().attacktype[mj.mst.atktype];
                }
                else
                {
                    chara_base.atk_type.text = string.Empty;
                }
            }


            // 当前のスクロールの横に表示するカード
            chara_base.UI_parts_card.monsterJoin = mj;

			// 表示ーーーーーーーーーーーーーーーーーーーーー
			if (lbdata != null && mj.trn.level < lbdata.max_level) {
				enableEvolution = false;

				if (chara_base != null && chara_base.UI_parts_card != null) {
					chara_base.UI_parts_card.SetViewMode (UICardControll.CardViewState.CardCostShort);
					chara_base.UI_parts_card.SetViewMode (UICardControll.CardViewState.GrayMask);
					chara_base.UI_parts_card.LabelCenter = "LV不足";
                }
			}
			// 正常表示ーーーーーーーーーーーーーーーーーー
			else {
				if (chara_base != null && chara_base.UI_parts_card != null) {
					chara_base.UI_parts_card.SetViewMode (UICardControll.CardViewState.CardDefault);
					chara_base.UI_parts_card.SetViewMode (UICardControll.CardViewState.GrayMaskOff);
				}
			}


			// 所持金
			if (lbdata != null) {
				UserProfile profile = ParameterUserProfile.OwnerProfile;
				if (profile != null) {
					// This assigns rather than combines, so it replaces the level result set just
					// above. The level rule is applied again in the preview block further down. A
					// missing profile counts as unable to pay and shows the cost in red.
					enableEvolution = (lbdata.synthetic_cost <= profile.money);
				} else {
					enableEvolution = false;
				}

				coin_num.text = lbdata.synthetic_cost.ToString ();

				if (profile == null || profile.money < lbdata.synthetic_cost) {
					coin_num.color = Color.red;
				} else {
					coin_num.color = coin_num_def_color;
				}
			}


			// Reset before filling, so items or the rare-item confirmation flag from a previous
			// call are not carried over.
			use_item_ids.Clear ();
			useConfirmationDialog = false;


			// 素材用データ表示ーーーーーーーーーーーーーーー
			if (lbdata != null) {
				// 使用している素材表示
				{
					int i = 0;

					Dictionary<string, int> mat_dic = lbdata.GetMaterialDic ();
					foreach (KeyValuePair<string, int> mat in mat_dic) {
						// IDからデータを取得
						ItemJoin mst = haveItems.Find (c => c.mst.index == mat.Key);

						// Each required copy takes one card slot, and i carries the slot position
						// across all materials. Copy j is usable only if the player holds at least
						// j+1 of that item. With 3 required and trn.num 2, the slots for j=0 and
						// j=1 are usable, and j=2 is shown as missing, which disables evolution.
						for (int j = 0; j < mat.Value; ++j) {
							// Copies beyond the number of material cards are skipped. They are not
							// shown, not added to use_item_ids and not counted as missing.
							if (i < marerialCards.Count) {
								// 有効化
								NGUITools.SetActive (marerialCards [i].gameObject, (true));

								if (mst != null && j < mst.trn.num) {
										
									// ちょっと珍しいカードを使用するときは確認表示を行う
									if (ChrDefine.RareThreshold <= mst.mst.item_rare) {
										useConfirmationDialog = true;
									}

									// 使用必要なアイテムを追っ欠けしていく
									use_item_ids.Add (int.Parse (mst.trn.item_id));

									// マテリアル
									marerialCards [i].SetViewMode (UICardControll.ViewMode.Normal);
									marerialCards [i].itemJoin = mst;
									marerialCards [i].LabelParam = UICardControll.LabelParamEnum.None;
									marerialCards [i].SetButtonEnable (true);

								} else {
									// 足りない素材がある
									enableEvolution = false;

									if (mst != null) {
										// 素材が足りない
										marerialCards [i].SetViewMode (UICardControll.ViewMode.Normal);
										marerialCards [i].itemJoin = mst;
										marerialCards [i].LabelParam = UICardControll.LabelParamEnum.None;
									} else {
										// 所持していない
										ItemJoin libmst = libItems.Find (c => c.mst.index == mat.Key);

										marerialCards [i].SetViewMode (UICardControll.ViewMode.Library);
										marerialCards [i].itemJoin = libmst;
										marerialCards [i].LabelParam = UICardControll.LabelParamEnum.None;
									}
									// Missing materials are shown, but their buttons are disabled.
									marerialCards [i].SetButtonEnable (false);
								}

								i++;
							}
						}
					}

					// 使わない素材は非表示
					for (; i < marerialCards.Count; ++i) {
						NGUITools.SetActive (marerialCards [i].gameObject, (false));
					}

					// Asks the NGUI grid to lay out the visible cards again after the active set
					// changed.
					UI_parts_card_grid.repositionNow = true;
				}
			}
			else {
				// Without current evolution data there is no cost or material list, so evolution
				// stays disabled.
				enableEvolution = false;
			}




			// 进化後データ表示ーーーーーーーーーーーーーー
			if (lbdata != null && lbnext != null) {
				// Reapplies the level rule after the money check overwrote enableEvolution.
				if (mj.trn.level < lbdata.max_level) {
					enableEvolution = false;
				}

				// LV
				{
					// At exactly max level, both numbers are wrapped in NGUI color markup to
					// highlight them. The second label shows the next stage's level cap.
					if (mj.trn.level == lbdata.max_level) {
						chara_status_base.level_number1.text = string.Format ("Lv.[ffd700]{0}[-]/[ffd700]{1}[-]", (object)mj.trn.level, (object)lbdata.max_level);
					} else {
						chara_status_base.level_number1.text = string.Format ("Lv.{0}/{1}", (object)mj.trn.level, (object)lbdata.max_level);
					}
					chara_status_base.level_number2.text = string.Format ("Lv.{0}/[56ea00]{1}[-]", (object)mj.trn.level, (object)lbnext.max_level);
				}


				// 獲得每レベルあたりの攻撃力
				int curAtk = UtilityGame.CalcAtk (int.Parse (mj.mst.index), mj.trn.level, mj.mst.chara_mini_atk, mj.mst.chara_max_atk, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount, mj.trn.awkCount);
				int nextAtk = UtilityGame.CalcAtk (int.Parse (mj.mst.index), mj.trn.level, mj.mst.chara_mini_atk, mj.mst.chara_max_atk, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount + 1, mj.trn.awkCount);

				// 獲得每レベルあたりのHP
				int curHp = UtilityGame.CalcHp (int.Parse (mj.mst.index), mj.trn.level, mj.mst.chara_mini_hp, mj.mst.chara_max_hp, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount, mj.trn.awkCount);
				int nextHp = UtilityGame.CalcHp (int.Parse (mj.mst.index), mj.trn.level, mj.mst.chara_mini_hp, mj.mst.chara_max_hp, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount + 1, mj.trn.awkCount);

				// 獲得每レベルあたりのSpeed
				int curSpeed = UtilityGame.CalcSpeed (int.Parse (mj.mst.index), mj.trn.level, mj.mst.chara_mini_speed, mj.mst.chara_max_speed, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount, mj.trn.awkCount);
				int nextSpeed = UtilityGame.CalcSpeed (int.Parse (mj.mst.index), mj.trn.level, mj.mst.chara_mini_speed, mj.mst.chara_max_speed, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount + 1, mj.trn.awkCount);
				
				// 進化後データ
				chara_status_base.attack_num.text = curAtk.ToString();
				chara_status_base.attack_num_next.text = nextAtk.ToString();
				if (chara_status_base.attack_plus != null) {
					// attack_plus may be absent, hence the null check. It shows next minus
					// current, for example 1200 - 1000 = 200.
					chara_status_base.attack_plus.text = (nextAtk - curAtk).ToString();
				}
				chara_status_base.HP_num.text = curHp.ToString();
				chara_status_base.HP_num_next.text = nextHp.ToString();
				chara_status_base.speed_num.text = curSpeed.ToString();
				chara_status_base.speed_num_next.text = nextSpeed.ToString();

				// Values that evolution does not change stay white, and changed ones use
				// num_next_color.
				if (curAtk == nextAtk) {
					chara_status_base.attack_num_next.color = Color.white;
				} else {
					chara_status_base.attack_num_next.color = chara_status_base.num_next_color;
				}
				if (curHp == nextHp) {
					chara_status_base.HP_num_next.color = Color.white;
				} else {
					chara_status_base.HP_num_next.color = chara_status_base.num_next_color;
				}
				if (curSpeed == nextSpeed) {
					chara_status_base.speed_num_next.color = Color.white;
				} else {
					chara_status_base.speed_num_next.color = chara_status_base.num_next_color;
				}

				int nextExp = UtilityGame.CalcNextLvExp(mj.mst.chara_rare, mj.trn.level, mj.mst.chara_race);
				int currentExp = UtilityGame.CalcExpFromTotalExp(mj.mst.chara_rare, mj.trn.exp, mj.mst.chara_race);
	
				// The bar is currentExp divided by nextExp, and the label shows their difference.
				// For example, 30 and 120 give 0.25, and the label shows 90.
				chara_status_base.empirical_value.value = ((float)currentExp / (float)nextExp);
				chara_status_base.empirical_num.text = string.Format("あと[ffff00]{0}[-]", nextExp - currentExp);
				// A copy of trn with limitbreakCount raised by one lets the preview card draw the
				// evolved state without changing mj.trn. Fields not listed here keep their
				// defaults.
				chara_status_base.UI_parts_card.monsterJoin = new MonsterJoin()
				{
					mst = mj.mst,
					trn = new TrnMonster()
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

				// 进化スキルが変わるかどうか
				if(lbdata.passive_s_id != lbnext.passive_s_id)
				{
					NGUITools.SetActive (chara_status_base.skill_base.gameObject, (true));
				}
				// 進化召喚獣の場合、スキル非表示
				else if(mj != null && mj.mst.chara_race != 2)
				{
					NGUITools.SetActive (chara_status_base.skill_base.gameObject, (true));
				}
				else
				{
					NGUITools.SetActive(chara_status_base.skill_base.gameObject, false);
				}
			}
			else {
				enableEvolution = false;
			}
		}

		SetButtonEnagle (synthetic_btn.gameObject, enableEvolution);
	}


	/// <summary>
	/// 装備画像用のデータ
	/// </summary>
	/// <param name="ej">装備データ</param>
	/// <param name="lbdata">現在の進化情報</param>
	/// <param name="lbnext">次の進化情報</param>
	public void SetEquipData(EquipJoin ej, LimitBreak lbdata, LimitBreak lbnext)
	{
		// Same flow as SetUnitData, but for equipment. base_user_inventory_id holds the
		// userEquipId, and stats use the add_ ranges plus rare and grow_type_id from the equip
		// master.
		_viewmode = ViewMode.Equip;

		List<ItemJoin> haveItems = MonsterManager.JoinOfHavingItem().ToList();
		List<ItemJoin> libItems = MonsterManager.JoinOfItemLibrary().ToList();

		bool enableEvolution = true;

		{
			// OnEvolutionStart sends this id to ReqEvolveEquip while in Equip mode.
			base_user_inventory_id = ej.trn.userEquipId;

			// 基础能力表示
			{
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
			}


			// 当前のスクロールの横に表示するカード
			chara_base.UI_parts_card.equipJoin = ej;

			// 表示ーーーーーーーーーーーーーーーーーーーーー
			if (lbdata != null && ej.trn.level < lbdata.max_level) {
				// Here only the flag is cleared. The card's level state is set inside the preview
				// block, which runs only when lbnext is present.
				enableEvolution = false;
			}


			// 所持金
			if (lbdata != null) {
				UserProfile profile = ParameterUserProfile.OwnerProfile;
				if (profile != null) {
					// As on the unit screen, this assignment replaces the level result, and the
					// level rule is reapplied in the preview block.
					enableEvolution = (lbdata.synthetic_cost <= profile.money);
				} else {
					enableEvolution = false;
				}

				coin_num.text = lbdata.synthetic_cost.ToString ();

				if (profile == null || profile.money < lbdata.synthetic_cost) {
					coin_num.color = Color.red;
				} else {
					coin_num.color = coin_num_def_color;
				}
			}


			use_item_ids.Clear ();
			useConfirmationDialog = false;


			// 素材用データ表示ーーーーーーーーーーーーーーー
			if (lbdata != null) {
				// 使用している素材表示
				{
					int i = 0;

					Dictionary<string, int> mat_dic = lbdata.GetMaterialDic ();
					foreach (KeyValuePair<string, int> mat in mat_dic) {
						// IDからデータを取得
						ItemJoin mst = haveItems.Find (c => c.mst.index == mat.Key);

						for (int j = 0; j < mat.Value; ++j) {
							if (i < marerialCards.Count) {
								// 有効化
								NGUITools.SetActive (marerialCards [i].gameObject, (true));
								// For every shown card, this label is replaced with None in both
								// branches below.
								marerialCards [i].LabelParam = UICardControll.LabelParamEnum.CardNo;

								if (mst != null && j < mst.trn.num) {

									// ちょっと珍しいカードを使用するときは確認表示を行う
									if (ChrDefine.RareThreshold <= mst.mst.item_rare) {
										useConfirmationDialog = true;
									}

									// 使用必要なアイテムを追っ欠けしていく
									use_item_ids.Add (int.Parse (mst.trn.item_id));

									// マテリアル
									marerialCards [i].SetViewMode (UICardControll.ViewMode.Normal);
									marerialCards [i].itemJoin = mst;
									marerialCards [i].LabelParam = UICardControll.LabelParamEnum.None;
									marerialCards [i].SetButtonEnable (true);

								} else {
									// 足りない素材がある
									enableEvolution = false;

									if (mst != null) {
										// 素材が足りない
										marerialCards [i].SetViewMode (UICardControll.ViewMode.Normal);
										marerialCards [i].itemJoin = mst;
										marerialCards [i].LabelParam = UICardControll.LabelParamEnum.None;
									} else {
										// 所持していない
										ItemJoin libmst = libItems.Find (c => c.mst.index == mat.Key);

										marerialCards [i].SetViewMode (UICardControll.ViewMode.Library);
										marerialCards [i].itemJoin = libmst;
										marerialCards [i].LabelParam = UICardControll.LabelParamEnum.None;
									}
									marerialCards [i].SetButtonEnable (false);
								}

								i++;
							}
						}
					}

					// 使わない素材は非表示
					for (; i < marerialCards.Count; ++i) {
						NGUITools.SetActive (marerialCards [i].gameObject, (false));
					}

					UI_parts_card_grid.repositionNow = true;
				}
			}
			else {
				enableEvolution = false;
			}




			// 进化後データ表示ーーーーーーーーーーーーーー
			if (lbdata != null && lbnext != null) {
				// Reapplies the level rule after the money check and marks the card as lacking
				// level. Unlike the unit screen, no grey mask is set or cleared.
				if (ej.trn.level < lbdata.max_level) {
					enableEvolution = false;

					if (chara_base != null && chara_base.UI_parts_card != null) {
						chara_base.UI_parts_card.SetViewMode (UICardControll.CardViewState.CardCostShort);
						chara_base.UI_parts_card.LabelCenter = "LV不足";
                    }
				}
				// 正常表示ーーーーーーーーーーーーーーーーーー
				else {
					if (chara_base != null && chara_base.UI_parts_card != null) {
						chara_base.UI_parts_card.SetViewMode (UICardControll.CardViewState.CardDefault);
					}
				}


				// LV
				{
					if (ej.trn.level == lbdata.max_level) {
						chara_status_base.level_number1.text = string.Format ("Lv.[ffd700]{0}[-]/[ffd700]{1}[-]", (object)ej.trn.level, (object)lbdata.max_level);
					} else {
						chara_status_base.level_number1.text = string.Format ("Lv.{0}/{1}", (object)ej.trn.level, (object)lbdata.max_level);
					}
					chara_status_base.level_number2.text = string.Format ("Lv.{0}/[56ea00]{1}[-]", (object)ej.trn.level, (object)lbnext.max_level);
				}


				// 獲得每レベルあたりの攻撃力
				int curAtk = UtilityGame.CalcAtk (int.Parse (ej.mst.index), ej.trn.level, ej.mst.add_mini_atk, ej.mst.add_max_atk, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount, ej.trn.awkCount);
				int nextAtk = UtilityGame.CalcAtk (int.Parse (ej.mst.index), ej.trn.level, ej.mst.add_mini_atk, ej.mst.add_max_atk, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount + 1, ej.trn.awkCount);

				// 獲得每レベルあたりのHP
				int curHp = UtilityGame.CalcHp (int.Parse (ej.mst.index), ej.trn.level, ej.mst.add_mini_hp, ej.mst.add_max_hp, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount, ej.trn.awkCount);
				int nextHp = UtilityGame.CalcHp (int.Parse (ej.mst.index), ej.trn.level, ej.mst.add_mini_hp, ej.mst.add_max_hp, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount + 1, ej.trn.awkCount);

				// 獲得每レベルあたりのSpeed
				int curSpeed = UtilityGame.CalcSpeed (int.Parse (ej.mst.index), ej.trn.level, ej.mst.add_mini_speed, ej.mst.add_max_speed, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount, ej.trn.awkCount);
				int nextSpeed = UtilityGame.CalcSpeed (int.Parse (ej.mst.index), ej.trn.level, ej.mst.add_mini_speed, ej.mst.add_max_speed, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount + 1, ej.trn.awkCount);

				// 進化後データ
				chara_status_base.attack_num.text = curAtk.ToString();
				chara_status_base.attack_num_next.text = nextAtk.ToString();
				if (chara_status_base.attack_plus != null) {
					chara_status_base.attack_plus.text = (nextAtk - curAtk).ToString();
				}
				chara_status_base.HP_num.text = curHp.ToString();
				chara_status_base.HP_num_next.text = nextHp.ToString();
				chara_status_base.speed_num.text = curSpeed.ToString();
				chara_status_base.speed_num_next.text = nextSpeed.ToString();

				if (curAtk == nextAtk) {
					chara_status_base.attack_num_next.color = Color.white;
				} else {
					chara_status_base.attack_num_next.color = chara_status_base.num_next_color;
				}
				if (curHp == nextHp) {
					chara_status_base.HP_num_next.color = Color.white;
				} else {
					chara_status_base.HP_num_next.color = chara_status_base.num_next_color;
				}
				if (curSpeed == nextSpeed) {
					chara_status_base.speed_num_next.color = Color.white;
				} else {
					chara_status_base.speed_num_next.color = chara_status_base.num_next_color;
				}

				int nextExpMax = UtilityGame.CalcNextLvExp(ej.mst.rare, ej.trn.level, ej.mst.chara_race);
				int currentExp = UtilityGame.CalcExpFromTotalExp(ej.mst.rare, ej.trn.exp, ej.mst.chara_race);

				chara_status_base.empirical_value.value = ((float)currentExp / (float)nextExpMax);
				// Shows only the remaining exp number, without the prefix text used on the unit
				// screen.
				chara_status_base.empirical_num.text = (nextExpMax - currentExp).ToString();
				// The preview card gets a copy with limitbreakCount plus one, so ej.trn itself is
				// left unchanged.
				chara_status_base.UI_parts_card.equipJoin = new EquipJoin()
				{
					mst = ej.mst,
					trn = new TrnEquip()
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

				// 進化スキルが変わるかどうか
				if(lbdata.passive_s_id != lbnext.passive_s_id)
				{
					NGUITools.SetActive (chara_status_base.skill_base.gameObject, (true));
				}
				else if(ej != null)
				{
					NGUITools.SetActive (chara_status_base.skill_base.gameObject, (true));
				}
				else
				{
					NGUITools.SetActive(chara_status_base.skill_base.gameObject, false);
				}
			}
			else {
				enableEvolution = false;
			}
		}

		SetButtonEnagle (synthetic_btn.gameObject, enableEvolution);
	}

	/// <summary>
	/// Nothing to undo, because the stored id and item list are rebuilt by the next SetUnitData or
	/// SetEquipData call.
	/// </summary>
	protected override void OnEvolutionCancel()
	{

	}

	protected override void OnEvolutionStart()
	{
		// Relies on the id and use_item_ids stored by the last Set call. ToArray passes a copy, so
		// a later refill of the list does not alter the sent request.
		switch (_viewmode)
		{
			case ViewMode.Unit:
				// ユニット
				if (strengtheningRoot != null)
				{
					strengtheningRoot.ReqEvolveInventory(base_user_inventory_id, use_item_ids.ToArray());
				}
			break;
			case ViewMode.Equip:
				// 装備
				if (strengtheningRoot != null)
				{
					strengtheningRoot.ReqEvolveEquip(base_user_inventory_id, use_item_ids.ToArray());
				}
			break;
		}
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		// A tap behaves exactly like a long press on the current card.
		OnCardLongPress (ucc);
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		switch (_viewmode) {
		case ViewMode.Unit:
			if (strengtheningRoot != null) {
				SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
				// true marks this as the current card. OnAfterCardLongPress passes false for the
				// preview card, whose join carries limitbreakCount plus one.
				strengtheningRoot.SelectUnitDetail (ucc.monsterJoin, true);
			}
			break;
		case ViewMode.Equip:
			if (strengtheningRoot != null) {
				SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
				strengtheningRoot.SelectUnitDetail (ucc.equipJoin, true);
			}
			break;
		}
	}

	protected override void OnMaterialCardClick(UICardControll ucc)
	{
		
	}

	protected override void OnMaterialCardLongPress(UICardControll ucc)
	{
		if (strengtheningRoot != null) {
			// For an unowned material, this is the library entry that was placed on the card.
			strengtheningRoot.SelectUnitDetail (ucc.itemJoin);
			SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
		}
	}

	protected override void OnAfterCardLongPress(UICardControll ucc)
	{
		switch (_viewmode)
		{
			case ViewMode.Unit:
				if (strengtheningRoot != null)
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
					// ucc here is the preview card, so the detail view receives the copied join
					// with the raised limitbreakCount.
					strengtheningRoot.SelectUnitDetail(ucc.monsterJoin, false);
				}
			break;
			case ViewMode.Equip:
				if (strengtheningRoot != null)
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
					strengtheningRoot.SelectUnitDetail(ucc.equipJoin, false);
				}
			break;
		}
	}

    protected override void awakeControll()
    {
        base.awakeControll();
        // Runs the base setup first, then hides the base change button so the base card cannot be
        // switched from this screen.
        NGUITools.SetActive(base_change_btn.gameObject, false);
    }
}
