/*
 * Drives the in-progress screen of the PvP survival event. awakeControll looks up every widget by
 * name and wires the buttons and reward tabs. UpdateTop fetches the top data and caches it in
 * _pvpSurvivalTop. It then draws the main-deck leader card, switches between the ranking-open and
 * closed layouts, and renders the selected tab through OnChangeTub, SetViewMode, SetRankInfo,
 * SetRewardInfo and setItemData. Each frame, updateControll refreshes the countdowns and the
 * encounter-rate gauge from that same cached object. Button handlers act only after SetReceiver
 * has supplied a Pvp24Root.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

//====================================================================================
// Pvp24Menu
// pvpサバイブの開催中画面を制御するクラス
//====================================================================================
public class Pvp24Menu : UIControllBase
{
	// ===========================================================================================================================
	// Field...
	private PvpSurvivalTop _pvpSurvivalTop = null;

	/// <summary>
	/// Shows the monster in the first slot of the player's main deck; UpdateTop sets its atlas and
	/// sprite name.
	/// </summary>
	private UISprite card;

	private UILabel user_now;		//「現在」テキスト
	private UILabel all_point_title;	//「獲得報酬」テキスト

	private UILabel rank;			//「{0}位」テキスト
	private UILabel point;			//「{0}P」テキスト

	private Transform rank01_deco_base;	//1位オブジェクト
	private Transform rank02_deco_base;	//2位オブジェクト
	private Transform rank03_deco_base;	//3位オブジェクト

	private UILabel next_prize_Label;

	private UICardControll next_prize_cardicon_1;		// カードアイコン表示１
	private UICardControll next_prize_cardicon_2;		// カードアイコン表示２
	private UICardControll next_prize_cardicon_3;		// カードアイコン表示３
	private UICardControll next_prize_cardicon_4;		// カードアイコン表示４

	private UISprite next_prize_item_1;			// アイテムアイコン表示１
	private UISprite next_prize_item_2;			// アイテムアイコン表示２
	private UISprite next_prize_item_3;			// アイテムアイコン表示３
	private UISprite next_prize_item_4;			// アイテムアイコン表示４

	private UILabel item_Label_1;				// アイテム数表示１
	private UILabel item_Label_2;				// アイテム数表示２
	private UILabel item_Label_3;				// アイテム数表示３
	private UILabel item_Label_4;				// アイテム数表示４


	/// <summary>
	/// Member names are passed through ToString() and used directly as sprite names in setItemData,
	/// so renaming a member changes which sprite is looked up.
	/// </summary>
	private enum eItemSprite
	{
		icon_crystal,
		icon_friend,
		icon_coin,
		icon_designation,
		icon_navi,
	}

	private UIButton btn_ranking;
	private UIButton btn_prize;
	private UIToggle tub_01;
	private UIToggle tub_02;
	private UIToggle tub_03;

	private UILabel Label_off;
	private Transform btn_off;
	private UIButton btn_start;
	private UILabel btn_start_Label_time;

	private Transform enemy_now;
	private UILabel enemy_now_time;

	private Transform encounter_rate;
	private Transform encounter_rate_max;
	private UILabel encounter_rate_percent;
	private UILabel encounter_rate_percent_small;

	/// <summary>
	/// Set through SetReceiver; while it is null, the start, prize and ranking buttons only play
	/// their sound and the other-window guard always reports false.
	/// </summary>
	private Pvp24Root pvp24Root = null;
	//--------------------------------------------
	// Method...

	public void SetReceiver(Pvp24Root root)
	{
		pvp24Root = root;
	}

	public void SetView(bool flag)
	{
		// NGUITools.SetActive toggles this screen's whole GameObject, children included.
		NGUITools.SetActive(gameObject, flag);
	}

	//トップデータの更新
	public void UpdateTop()
	{
		// Every call replaces the cached top data, so the tab views and the per-frame countdowns
		// work from this snapshot until the next call.
		PvpSurvivalTop top_data = PvpSurvivalTopGetter.GetData();
		UserProfile profile = ParameterUserProfile.OwnerProfile;

		_pvpSurvivalTop = top_data;

		// Every stored deck is collected into a list, and the main deck is found by matching the
		// profile's mainDeckId.
		var decks = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll().Values.ToList();
		if (0 < decks.Count)
		{			
			// メインデッキの取得
			var mainDeck = decks.Find(obj => obj.deckId == profile.mainDeckId);

			// Only owned entries with a non-null trn are kept, because the Find below reads
			// obj.trn.userInventoryId.
			var joins = MonsterManager.JoinOfHaving(null, null, true).Where(c => c.trn != null);
			var list = joins.ToList();

			// モンスター情報の取得
			MonsterJoin mon = list.Find(obj => obj.trn.userInventoryId == mainDeck.deckDataList[0]);
			// When no owned monster matches that id, the card keeps whatever sprite it showed
			// before.
			if (card != null && mon != null)
			{
				// The master index is a string; it is parsed as an int to choose the character
				// atlas, and GetCardId turns the same index into the sprite name.
				card.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mon.mst.index));
				card.spriteName = UtilityGame.GetCardId(mon.mst.index);
			}
		}
		else
		{
			if (card != null)
			{
				// With no decks at all, the card sprite is blanked.
				card.spriteName = String.Empty;
			}
		}

		// ランキングオープンに有ればお知らせを表示
		if (_pvpSurvivalTop.rankingOpenFlag)
		{
			// The boss notice appears only while a boss has arrived, and its label counts down to
			// arrivalBossEndDate.
			NGUITools.SetActive(enemy_now.gameObject, top_data.isBossArrival);
			if (top_data.isBossArrival)
			{
				MyDateTime date = top_data.arrivalBossEndDate;
				enemy_now_time.text = UtilityGame.RemainingTimeText(date);
			}

			// 確立ゲージを表示
			if (encounter_rate != null)
			{
				NGUITools.SetActive(encounter_rate.gameObject, true);
			}

			// ランキングオープン前の状態を消す
			if (Label_off != null)
			{
				NGUITools.SetActive(Label_off.gameObject, false);
			}

			if (btn_off != null)
			{
				NGUITools.SetActive(btn_off.gameObject, false);
			}

			if (btn_start != null)
			{
				NGUITools.SetActive(btn_start.gameObject, true);
			}
		}
		else
		{
			// In the closed layout the boss notice and gauge are hidden and the "off" label and
			// button replace the start button.
			NGUITools.SetActive(enemy_now.gameObject, false);

			// 確立ゲージを非表示
			if (encounter_rate != null)
			{
				NGUITools.SetActive(encounter_rate.gameObject, false);
			}

			// ランキングオープン前の状態を表示
			if (Label_off != null)
			{
				NGUITools.SetActive(Label_off.gameObject, true);
			}

			if (btn_off != null)
			{
				NGUITools.SetActive(btn_off.gameObject, true);
			}

			if (btn_start != null)
			{
				NGUITools.SetActive(btn_start.gameObject, false);
			}
		}

		// Runs after _pvpSurvivalTop is assigned because SetViewMode returns early while it is
		// null; the two updates that follow fill the gauge and countdowns now instead of waiting
		// for the next frame.
		OnChangeTub();

		UpdateEncounterRatePercent();
		UpdateDeadlineTime();
	}

	//他のウィンドウがオープン中かの判定
	private bool IsOtherWindowActive()
	{
		// Without a root there is nothing to ask, so taps are allowed through.
		if (pvp24Root != null)
		{
			return pvp24Root.IsOtherWindowActive();
		}
		return false;
	}

	private void OnBtnStart()
	{
		// Returning before the sound plays means a tap made while another window is open produces
		// no feedback at all.
		if (IsOtherWindowActive()) return;

		//SE再生
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		if (pvp24Root != null)
		{
			pvp24Root.ReqStartQuest();
		}
	}

	private void OnBtnPrize()
	{
		if (IsOtherWindowActive()) return;

		//SE再生
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		if (pvp24Root != null)
		{
			// Tabs are checked in order 1, 2, 3 and the first one on picks the page; with none on,
			// the id stays empty and no web view is requested.
			string pageId = String.Empty;

			if (tub_01.value)
			{
				pageId = "24reward_ranking";
			}
			else if (tub_02.value)
			{
				pageId = "24reward_point";
			}
			else if (tub_03.value)
			{
				pageId = "24reward_stackpoint";
			}

			if (!String.IsNullOrEmpty(pageId))
			{
				pvp24Root.ReqPrizeWebView(pageId);
			}
		}
	}

	private void OnBtnRanking()
	{
		if (IsOtherWindowActive()) return;

		//SE再生
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		if (pvp24Root != null)
		{
			// Called by name through Unity's SendMessage, so renaming GoToNowRanking on the root
			// breaks this without a compile error.
			pvp24Root.SendMessage("GoToNowRanking");
		}
	}

	//タブクリック時のSE再生
	void OnClickTub()
	{
		//SE再生
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
	}

	//報酬時のタブ切り替え
	void OnChangeTub()
	{
		// Defaults to the ranking view when no tab is on.
		eViewMode mode = eViewMode.RankingReward;

		if (tub_01.value)
		{
			mode = eViewMode.RankingReward;
		}
		else if (tub_02.value)
		{
			mode = eViewMode.PeriodPointReward;
		}
		else if (tub_03.value)
		{
			mode = eViewMode.TotalPointReward;
		}

		SetViewMode(mode);
	}

	// 順位のステータス情報のセット
	private void SetRankInfo(int playerRank, bool view)
	{
		// Ranks 1 to 3 show their decoration object and hide the text; any other rank hides all
		// three decorations and shows text, e.g. 5 gives "5位" and 0 or a negative value gives
		// "圏外". With view false, everything is hidden.
		if (view)
		{
			switch (playerRank)
			{
				case 1:
					// For ranks 1 to 3, nothing changes at all if that rank's decoration object
					// was not found.
					if (rank01_deco_base != null)
					{
						if (rank01_deco_base != null)
						{
							NGUITools.SetActive(rank01_deco_base.gameObject, true);
						}
						if (rank02_deco_base != null)
						{
							NGUITools.SetActive(rank02_deco_base.gameObject, false);
						}
						if (rank03_deco_base != null)
						{
							NGUITools.SetActive(rank03_deco_base.gameObject, false);
						}

						if (rank != null)
						{
							NGUITools.SetActive(rank.gameObject, false);
						}
					}
					break;

				case 2:
					if (rank02_deco_base != null)
					{
						if (rank01_deco_base != null)
						{
							NGUITools.SetActive(rank01_deco_base.gameObject, false);
						}
						if (rank02_deco_base != null)
						{
							NGUITools.SetActive(rank02_deco_base.gameObject, true);
						}
						if (rank03_deco_base != null)
						{
							NGUITools.SetActive(rank03_deco_base.gameObject, false);
						}

						if (rank != null)
						{
							NGUITools.SetActive(rank.gameObject, false);
						}
					}
					break;

				case 3:
					if (rank03_deco_base != null)
					{
						if (rank01_deco_base != null)
						{
							NGUITools.SetActive(rank01_deco_base.gameObject, false);
						}
						if (rank02_deco_base != null)
						{
							NGUITools.SetActive(rank02_deco_base.gameObject, false);
						}
						if (rank03_deco_base != null)
						{
							NGUITools.SetActive(rank03_deco_base.gameObject, true);
						}

						if (rank != null)
						{
							NGUITools.SetActive(rank.gameObject, false);
						}
					}
					break;

				default:
					if (rank01_deco_base != null)
					{
						NGUITools.SetActive(rank01_deco_base.gameObject, false);
					}
					if (rank02_deco_base != null)
					{
						NGUITools.SetActive(rank02_deco_base.gameObject, false);
					}
					if (rank03_deco_base != null)
					{
						NGUITools.SetActive(rank03_deco_base.gameObject, false);
					}

					if (rank != null)
					{
						NGUITools.SetActive(rank.gameObject, true);

						// SetViewMode passes 0 whenever the player has no valid rank or no points,
						// which lands here as "圏外".
						if (0 < playerRank)
						{
							rank.text = string.Format("{0}位", playerRank);
						}
						else
						{
							rank.text = string.Format("圏外");
						}
					}
					break;
			}
		}
		else
		{
			if (rank01_deco_base != null)
			{
				NGUITools.SetActive(rank01_deco_base.gameObject, false);
			}
			if (rank02_deco_base != null)
			{
				NGUITools.SetActive(rank02_deco_base.gameObject, false);
			}
			if (rank03_deco_base != null)
			{
				NGUITools.SetActive(rank03_deco_base.gameObject, false);
			}

			if (rank != null)
			{
				NGUITools.SetActive(rank.gameObject, false);
			}
		}
	}


	/// <summary>
	/// One mode per reward tab, in the order tub_01, tub_02, tub_03.
	/// </summary>
	private enum eViewMode
	{
		RankingReward,
		PeriodPointReward,
		TotalPointReward,
	}

	//ビューモードのセット
	private void SetViewMode(eViewMode mode)
	{
		// Guards calls that come from tab onChange events before UpdateTop has cached any data.
		if( _pvpSurvivalTop == null )
		{
			return;
		}

		PvpSurvivalTop top_data = _pvpSurvivalTop;

		switch (mode)
		{
			//順位報酬
			case eViewMode.RankingReward:
				if(user_now != null)
				{
					NGUITools.SetActive(user_now.gameObject, true);
					// "現在" while the ranking is open and "前回" otherwise; this is the same rule
					// used by the period tab.
					user_now.text = _pvpSurvivalTop.rankingOpenFlag ? "現在" : "前回";
                }

                if (top_data.rankingInfo != null)
				{
					if(point != null)
					{
						point.text = string.Format("{0}P", top_data.rankingInfo.currentUserPoint);
					}

					//圏外にいて　ポイントが０の場合に　そのユーザーは　ランキング算定表の　圏外の位置に居る事が確定しているので
					//現状の順位だけ圏外にもどされてしまう対応　０ならあらかじめ　圏外の文字列を入れる対応も可能にはなっている いったんライトの方に履行時の処理のみ対応

					//pvp.def 変更 ポイントを持っている時に０の場合0 ポイントを持っていなければ　0が戻ってくる
					int rank = 0;

					// The rank is shown only when both rank and points are positive, e.g. rank 12
					// with 30 points shows "12位", while rank 12 with 0 points stays 0 and shows
					// "圏外".
					if (0 < top_data.rankingInfo.currentUserRank && 0 < top_data.rankingInfo.currentUserPoint)
					{
						rank = top_data.rankingInfo.currentUserRank;
					}


					SetRankInfo(rank, true);
					if (all_point_title != null)
					{
						NGUITools.SetActive(all_point_title.gameObject, false);
					}

					// A reward rank of 0 marks the out-of-ranking tier, so the label drops the
					// "{0}位以内" wording.
					if (top_data.rankingInfo.nextRankRewardInfo != null)
					{
						Pvp24RankingRewardInfo rankInfo = top_data.rankingInfo.nextRankRewardInfo;

						if (_pvpSurvivalTop.rankingOpenFlag)
						{
							if (next_prize_Label != null)
							{
								//圏外枠を追加 本来かえって来るランクは０なので　０の場合は文化を変える
								#region 変更はこっち
								
									if (rankInfo.rank == 0)
									{
											next_prize_Label.text = string.Format("圏外の主な報酬");
									}
                                    else
                                    {
                                            next_prize_Label.text = string.Format("{0}位以内の主な報酬", rankInfo.rank);
                                    }
                                    
								#endregion

							}
						}
						else
						{
							if (next_prize_Label != null)
							{
								//圏外枠を追加 本来かえって来るランクは０なので　０の場合は文化を変える
								#region 変更はこっち
								
									if (rankInfo.rank == 0)
									{
										next_prize_Label.text = string.Format("前回の圏外の主な報酬");
									}
									else
                                    {
                                        next_prize_Label.text = string.Format("前回{0}位以内の主な報酬", rankInfo.rank);
									}
								#endregion
							}
						}
						// Fills up to four reward slots from this tier's reward array.
						SetRewardInfo(rankInfo.reward);
					}
					else
					{
						// Without next-tier info, the label is cleared and all four slots are
						// hidden.
						if (next_prize_Label != null)
						{
							next_prize_Label.text = string.Empty;
						}
						SetRewardInfo(null);
					}
				}
				break;

			//時期ポイント報酬
			case eViewMode.PeriodPointReward:
				if(user_now != null)
				{
					NGUITools.SetActive(user_now.gameObject, true);
					user_now.text = _pvpSurvivalTop.rankingOpenFlag ? "現在" : "前回";
				}	

				if (top_data.rankingInfo != null)
				{
					if(point != null)
					{
						point.text = string.Format("{0}P", top_data.rankingInfo.currentUserPoint);
					}

					//圏外にいて　ポイントが０の場合に　そのユーザーは　ランキング算定表の　圏外の位置に居る事が確定しているので
					//現状の順位だけ圏外にもどされてしまう対応　０ならあらかじめ　圏外の文字列を入れる対応も可能にはなっている いったんライトの方に履行時の処理のみ対応
					int rank = 0;

					// The same positivity rule as the ranking tab, so the ranking and period tabs
					// always show the same rank.
					if (0 < top_data.rankingInfo.currentUserRank && 0 < top_data.rankingInfo.currentUserPoint)
					{
						rank = top_data.rankingInfo.currentUserRank;
					}

					SetRankInfo(rank, true);
					if (all_point_title != null)
					{
						NGUITools.SetActive(all_point_title.gameObject, false);
					}

					if (top_data.rankingInfo.nextPeriodPointRewardInfo != null)
					{
						// The label names the point threshold of the next period reward, prefixed
						// with "前回" when the ranking is closed.
						Pvp24PointRewardInfo pointInfo = top_data.rankingInfo.nextPeriodPointRewardInfo;

						if (_pvpSurvivalTop.rankingOpenFlag)
						{
							if (next_prize_Label != null)
							{
								next_prize_Label.text = string.Format("{0}Pの主な報酬", pointInfo.point);
							}
						}
						else
						{
							if (next_prize_Label != null)
							{
								next_prize_Label.text = string.Format("前回{0}Pの主な報酬", pointInfo.point);
							}
						}
						SetRewardInfo(pointInfo.reward);
					}
					else
					{
						if (next_prize_Label != null)
						{
							next_prize_Label.text = string.Empty;
						}
						SetRewardInfo(null);
					}
				}
				break;

			//総ポイント報酬
			case eViewMode.TotalPointReward:
				if(user_now != null)
				{
					// The total tab has no "now/previous" wording and no rank, and it shows the
					// accumulated totalUserPoint under the reward title instead.
					NGUITools.SetActive(user_now.gameObject, false);
				}	

				if (top_data.rankingInfo != null)
				{
					if(point != null)
					{
						point.text = string.Format("{0}P", top_data.rankingInfo.totalUserPoint);
					}

					// The rank argument is ignored when view is false; this call just hides the
					// rank decorations and text.
					SetRankInfo(0, false);
					if (all_point_title != null)
					{
						NGUITools.SetActive(all_point_title.gameObject, true);
					}

					if (top_data.rankingInfo.nextTotalPointRewardInfo != null)
					{
						Pvp24PointRewardInfo pointInfo = top_data.rankingInfo.nextTotalPointRewardInfo;

						if (next_prize_Label != null)
						{
							// Unlike the other tabs, this text does not vary with rankingOpenFlag.
							next_prize_Label.text = string.Format("{0}Pの主な報酬", pointInfo.point);
						}
						SetRewardInfo(pointInfo.reward);
					}
					else
					{
						if (next_prize_Label != null)
						{
							next_prize_Label.text = string.Empty;
						}
						SetRewardInfo(null);
					}
				}
				break;
		}
	}

	private void SetRewardInfo(PresentData[] rewardList)
	{
		// There are exactly four slots: extra rewards are ignored and missing ones are hidden,
		// e.g. a two-item array shows slots 0 and 1 and hides 2 and 3.
		const int ViewItemMax = 4;
		for (int i = 0; i < ViewItemMax; ++i)
		{
			if (rewardList != null)
			{
				if (i < rewardList.Length)
				{
					setItemData(i, rewardList[i]);
				}
				else
				{
					setItemData(i, null);
				}
			}
			else
			{
				setItemData(i, null);
			}
		}
	}

	//アイテムの表示に必要な情報を引数のIndex情報に従って格納する
	private void setItemData(int index, PresentData data)
	{
		// An index outside 0 to 3 leaves all three references null, so nothing on screen changes.
		UICardControll card = null;
		UISprite sprite = null;
		UILabel item_num_label = null;

		switch (index)
		{
			case 0:
				card = next_prize_cardicon_1;
				sprite = next_prize_item_1;
				item_num_label = item_Label_1;
				break;
			case 1:
				card = next_prize_cardicon_2;
				sprite = next_prize_item_2;
				item_num_label = item_Label_2;
				break;
			case 2:
				card = next_prize_cardicon_3;
				sprite = next_prize_item_3;
				item_num_label = item_Label_3;
				break;
			case 3:
				card = next_prize_cardicon_4;
				sprite = next_prize_item_4;
				item_num_label = item_Label_4;
				break;
		}

		// An empty slot hides its card and sprite; the count label was looked up under the item
		// sprite in awakeControll.
		if (data == null)
		{
			if (card != null)
			{
				NGUITools.SetActive(card.gameObject, false);
			}
			if (sprite != null)
			{
				NGUITools.SetActive(sprite.gameObject, false);
			}

			return;
		}

		// Card and Item rewards render on the card control, point, coin, friend, navi and title
		// rewards render on the sprite, and any other category leaves the slot as it was.
		switch (data.category)
		{
			//カード
			case PresentData.DataCategory.Card:
				var itemId = data.itemId;
				// The numeric id in string form is the key into each master table.
				var prefix = itemId.ToString();

				if (sprite != null)
				{
					NGUITools.SetActive(sprite.gameObject, false);
				}
				if (card != null)
				{
					NGUITools.SetActive(card.gameObject, true);
				}

				//モンスター型
				if (MonsterManager.IsCharaId(itemId))
				{
					var data_mon = ISettingGetter<LitJson.JsonData, MstMonster>.table(prefix);
					// A placeholder owned record at level 1 with no awakening or limit break lets
					// the card control draw the reward from master data, with the level as its
					// label.
					var _monsterJoin = new MonsterJoin()
					{
						mst = data_mon,
						trn = new TrnMonster()
						{
							mstId = data_mon.index,
							level = 1,
							awkCount = 0,
							limitbreakCount = 0,
						},
					};


					if (card != null)
					{
						card.LabelParam = UICardControll.LabelParamEnum.Level;
						card.monsterJoin = _monsterJoin;
					}
				}
				//武器つまり装備型は
				else if (MonsterManager.IsEquipId(itemId))
				{
					var data_wep = ISettingGetter<LitJson.JsonData, WeaponData>.table(prefix);
					var _equipJoin = new EquipJoin()
					{
						mst = data_wep,
						trn = new TrnEquip()
						{
							mstId = data_wep.index,
							level = 1,
							awkCount = 0,	
							limitbreakCount = 0,
						},
					};

					if (card != null)
					{
						card.LabelParam = UICardControll.LabelParamEnum.Level;
						card.equipJoin = _equipJoin;
					}
				}
				//アイテム型
				else if (MonsterManager.IsItemId(itemId))
				{
					var data_item = ISettingGetter<LitJson.JsonData, ItemData>.table(prefix);

					if (card != null)
					{
						// The reward count goes into trn.num and the label mode shows that count.
						card.itemJoin = new ItemJoin()
						{
							mst = data_item,
							trn = new TrnItem()
							{
								num = data.count,
							},
						};

						card.LabelParam = UICardControll.LabelParamEnum.PossetNum;
					}
				}
				break;
				
					
				//アイテム型
				case PresentData.DataCategory.Item:

				if (sprite != null)
				{
					NGUITools.SetActive(sprite.gameObject, false);
				}
				if (card != null)
				{
					NGUITools.SetActive(card.gameObject, true);
				}

				var item2Id = data.itemId;
				var prefix2 = item2Id.ToString();
				var item2Name = string.Format("アイテム(id={0})", item2Id);

                // Only ids in the item range are drawn; for other ids, the card is shown but keeps
                // its previous content.
                if (MonsterManager.IsItemId(item2Id))
				{
					var data_item = ISettingGetter<LitJson.JsonData, ItemData>.table(prefix2);

					if (card != null)
					{
						card.itemJoin = new ItemJoin()
						{
							mst = data_item,
							trn = new TrnItem()
							{
								num = data.count,
							},
						};
						card.LabelParam = UICardControll.LabelParamEnum.PossetNum;
					}
				}
                break;
			//リミテッドチャージ型　スタミナなどのゲーム内で使われるポイント型
			//フリーチャージ型(あまりなくなったリミテッドチャージがそっちに移ったらしい)
			case PresentData.DataCategory.ChargePoint:
			case PresentData.DataCategory.NoChargePoint:
				if (sprite != null)
				{
					NGUITools.SetActive(sprite.gameObject, true);
					sprite.spriteName = eItemSprite.icon_crystal.ToString();
				}
				if (card != null)
				{
					NGUITools.SetActive(card.gameObject, false);
				}
                if (item_num_label != null)
				{
					item_num_label.text = String.Format("{0}", data.count);
					}
				break;
			//コイン型
			case PresentData.DataCategory.Money:
				if (sprite != null)
				{
					NGUITools.SetActive(sprite.gameObject, true);
					sprite.spriteName = eItemSprite.icon_coin.ToString();
				}
				if (card != null)
				{
					NGUITools.SetActive(card.gameObject, false);
				}
				if (item_num_label != null)
				{
					item_num_label.text = String.Format("{0}", data.count);
				}
				break;
			//フレンド型
			case PresentData.DataCategory.FriendPoint:
				if (sprite != null)
				{
					NGUITools.SetActive(sprite.gameObject, true);
					sprite.spriteName = eItemSprite.icon_friend.ToString();
				}
				if (card != null)
				{
					NGUITools.SetActive(card.gameObject, false);
				}
				if (item_num_label != null)
				{
					item_num_label.text = String.Format("{0}", data.count);
				}
				break;
			//ナビ型
			case PresentData.DataCategory.NaviChara:
				if (sprite != null)
				{
					NGUITools.SetActive(sprite.gameObject, true);
					sprite.spriteName = eItemSprite.icon_navi.ToString();
				}
				if (card != null)
				{
					NGUITools.SetActive(card.gameObject, false);
				}
				if (item_num_label != null)
				{
					// Navi and title rewards have no meaningful count, so a dash is shown.
					item_num_label.text = String.Format("-");
				}
				break;
			//称号型
			case PresentData.DataCategory.Honer:
				if (sprite != null)
				{
					NGUITools.SetActive(sprite.gameObject, true);
					sprite.spriteName = eItemSprite.icon_designation.ToString();
				}
				if (card != null)
				{
					NGUITools.SetActive(card.gameObject, false);
				}
				if (item_num_label != null)
				{
					item_num_label.text = String.Format("-");
				}
				break;
		}
	}


	private void UpdateDeadlineTime()
	{
		// Runs every frame but does work only while the ranking is open; the countdown text is
		// rewritten each time.
		if (_pvpSurvivalTop != null && _pvpSurvivalTop.rankingOpenFlag)
		{
			PvpSurvivalTop top_data = _pvpSurvivalTop;

			if (top_data.rankingInfo != null && top_data.rankingInfo.currentPeriodInfo != null)
			{
				MyDateTime deadlineDate = top_data.rankingInfo.currentPeriodInfo.deadlineDate;
				btn_start_Label_time.text = UtilityGame.RemainingTimeText(deadlineDate);

				TimeSpan time = deadlineDate.elapsedTime;
				// Once deadlineDate.elapsedTime is positive, the start button is disabled, and the
				// isEnabled check keeps this from repeating on later frames.
				if (0 < time.TotalMilliseconds)
				{
					if (btn_start.isEnabled)
					{
						SetButtonEnagle(btn_start.gameObject, false);
					}
				}
			}
			if (top_data.isBossArrival)
			{
				// Checked only while the notice is visible, so a notice hidden by UpdateTop is
				// never reopened here.
				if (enemy_now.gameObject.activeSelf)
				{
					MyDateTime deadlineDate = top_data.arrivalBossEndDate;
					enemy_now_time.text = UtilityGame.RemainingTimeText(deadlineDate);

					TimeSpan time = deadlineDate.elapsedTime;
					if (0 < time.TotalMilliseconds)
					{
						// Clears the flag on the cached object, so later frames skip this block
						// until UpdateTop fetches fresh data.
						top_data.isBossArrival = false;
						NGUITools.SetActive(enemy_now.gameObject, false);
					}
				}
			}
		}
	}

	//確率ゲージの更新
	private void UpdateEncounterRatePercent()
	{
		// The gauge is computed from the cached rate fields each frame, and the max marker follows
		// the isMax result.
		if (_pvpSurvivalTop != null && _pvpSurvivalTop.rankingOpenFlag)
		{
			PvpSurvivalTop top_data = _pvpSurvivalTop;

			// デクリメントさせていく確立を計算
			bool isMax = false;
			float probability = UtilityGame.CalcEncounterRatePercent(
				top_data.bossArrivalPercent
				, top_data.bossArrivalPercentDownedDate
				, top_data.bossArrivalPercentDownPerSec
				, top_data.bossArrivalMaxPercent
				, out isMax);
			// Split into a large integer part and a small decimal part: 37.456 rounds to "37.46",
			// giving "37" for the large label and ".46" for the small one; if the string has three
			// characters or fewer, the large label is empty and the small label gets the whole
			// string.
			string data = String.Format("{0:0.00}", Math.Round(probability, 2));

			string num = "";
			if (3 < data.Length)
			{
				num = data.Remove(data.Length - 3, 3);
			}

			// Keeps the characters after the integer part, including the decimal point.
			data = data.Substring(num.Length);

			if (encounter_rate_percent != null)
			{
				encounter_rate_percent.text = num;
			}
			if (encounter_rate_percent_small != null)
			{
				encounter_rate_percent_small.text = data;
			}
			if (encounter_rate_max != null)
			{
				NGUITools.SetActive(encounter_rate_max.gameObject, isMax);
			}
		}
	}

	protected override void awakeControll()
	{
		// Widgets are resolved by name in the prefab; a name that is not found leaves its field
		// null, and most later uses check for that.
		Label_off = this.getWidget<UILabel>("Label_off");

		card = this.getWidget<UISprite>("card");

		user_now = this.getWidget<UILabel>("user_now");			//「現在」テキスト
		all_point_title = this.getWidget<UILabel>("all_point_title");	//「獲得報酬」テキスト

		rank = this.getWidget<UILabel>("rank");			//「{0}位」テキスト
		point = this.getWidget<UILabel>("point");		//「{0}P」テキスト

		rank01_deco_base = findTransform("rank01_deco_base");	//1位オブジェクト
		rank02_deco_base = findTransform("rank02_deco_base");	//2位オブジェクト
		rank03_deco_base = findTransform("rank03_deco_base");	//3位オブジェクト

		//報酬アイテム
		Transform next_prize_tran = findTransform("next_prize");
		if (next_prize_tran != null)
		{
			//「ここから」テキスト
			next_prize_Label = this.findMonoBehaviour<UILabel>(next_prize_tran.gameObject, "Label");

			//アイテムのUIGET
			next_prize_item_1 = this.findObject<UISprite>(next_prize_tran.gameObject, "item_1");
			if (next_prize_item_1 != null)
			{
				item_Label_1 = this.findObject<UILabel>(next_prize_item_1.gameObject, "item_Label");
			}
			next_prize_item_2 = this.findObject<UISprite>(next_prize_tran.gameObject, "item_2");
			if (next_prize_item_2 != null)
			{
				item_Label_2 = this.findObject<UILabel>(next_prize_item_2.gameObject, "item_Label");
			}
			next_prize_item_3 = this.findObject<UISprite>(next_prize_tran.gameObject, "item_3");
			if (next_prize_item_3 != null)
			{
				item_Label_3 = this.findObject<UILabel>(next_prize_item_3.gameObject, "item_Label");
			}
			next_prize_item_4 = this.findObject<UISprite>(next_prize_tran.gameObject, "item_4");
			if (next_prize_item_4 != null)
			{
				item_Label_4 = this.findObject<UILabel>(next_prize_item_4.gameObject, "item_Label");
			}

			// All four item sprites start hidden until setItemData fills them.
			NGUITools.SetActive(next_prize_item_1.gameObject, false);
			NGUITools.SetActive(next_prize_item_2.gameObject, false);
			NGUITools.SetActive(next_prize_item_3.gameObject, false);
			NGUITools.SetActive(next_prize_item_4.gameObject, false);

			// カードアイコン表示１
			{
				Transform conv_tran = findTransform("cardicon_1");
				if (conv_tran != null)
				{
					Transform icon_card_tran = findTransform(conv_tran.gameObject, "UI_parts_card");
					if (icon_card_tran != null)
					{
						// The card control is added at runtime with its button action off, so
						// reward icons are display-only, and it stays hidden until setItemData
						// shows it.
						next_prize_cardicon_1 = icon_card_tran.gameObject.AddComponent<UICardControll>();
						next_prize_cardicon_1.SetButtonActionEnable(false);
						NGUITools.SetActive(next_prize_cardicon_1.gameObject, false);
					}
				}
			}
			// カードアイコン表示２
			{
				Transform conv_tran = findTransform("cardicon_2");
				if (conv_tran != null)
				{
					Transform icon_card_tran = findTransform(conv_tran.gameObject, "UI_parts_card");
					if (icon_card_tran != null)
					{
						next_prize_cardicon_2 = icon_card_tran.gameObject.AddComponent<UICardControll>();
						next_prize_cardicon_2.SetButtonActionEnable(false);
						NGUITools.SetActive(next_prize_cardicon_2.gameObject, false);
					}
				}
			}
			// カードアイコン表示3
			{
				Transform conv_tran = findTransform("cardicon_3");
				if (conv_tran != null)
				{
					Transform icon_card_tran = findTransform(conv_tran.gameObject, "UI_parts_card");
					if (icon_card_tran != null)
					{
						next_prize_cardicon_3 = icon_card_tran.gameObject.AddComponent<UICardControll>();
						next_prize_cardicon_3.SetButtonActionEnable(false);
						NGUITools.SetActive(next_prize_cardicon_3.gameObject, false);
					}
				}
			}
			// カードアイコン表示4
			{
				Transform conv_tran = findTransform("cardicon_4");
				if (conv_tran != null)
				{
					Transform icon_card_tran = findTransform(conv_tran.gameObject, "UI_parts_card");
					if (icon_card_tran != null)
					{
						next_prize_cardicon_4 = icon_card_tran.gameObject.AddComponent<UICardControll>();
						next_prize_cardicon_4.SetButtonActionEnable(false);
						NGUITools.SetActive(next_prize_cardicon_4.gameObject, false);
					}
				}
			}
		}

		btn_ranking = this.getWidgetContainer<UIButton>("btn_ranking");
		if (btn_ranking != null)
		{
			AddEventTrigger(btn_ranking.gameObject, this, "OnBtnRanking", "onClick");
		}
		btn_prize = this.getWidgetContainer<UIButton>("btn_prize");
		if (btn_prize != null)
		{
			AddEventTrigger(btn_prize.gameObject, this, "OnBtnPrize", "onClick");
		}

		//報酬切り替え
		Transform tub_01_tran = findTransform("tub_01");
		if (tub_01_tran != null)
		{
			tub_01 = tub_01_tran.GetComponent<UIToggle>();
			if (tub_01 != null)
			{
				// onClick only plays the tab sound; the onChange delegate re-renders the reward
				// view whenever the toggle state changes.
				AddEventTrigger(tub_01.gameObject, this, "OnClickTub", "onClick");
				EventDelegate.Add(tub_01.onChange, OnChangeTub);
			}
		}
		Transform tub_02_tran = findTransform("tub_02");
		if (tub_02_tran != null)
		{
			tub_02 = tub_02_tran.GetComponent<UIToggle>();
			if (tub_02 != null)
			{
				AddEventTrigger(tub_02.gameObject, this, "OnClickTub", "onClick");
				EventDelegate.Add(tub_02.onChange, OnChangeTub);
			}
		}
		Transform tub_03_tran = findTransform("tub_03");
		if (tub_03_tran != null)
		{
			tub_03 = tub_03_tran.GetComponent<UIToggle>();
			if (tub_03 != null)
			{
				AddEventTrigger(tub_03.gameObject, this, "OnClickTub", "onClick");
				EventDelegate.Add(tub_03.onChange, OnChangeTub);

				// スタックポイントにデータがおかしい場合は非活性化
				NGUITools.SetActive(tub_03.gameObject, MstDefinesGetter.GetCommon().pvp24_stackpoint_flag);
			}
		}
		Transform chakujou_obj = findTransform("window_03");
		if (chakujou_obj != null)
		{
			NGUITools.SetActive(chakujou_obj.gameObject, MstDefinesGetter.GetCommon().pvp24_stackpoint_flag);
		}

		btn_start = this.getWidgetContainer<UIButton>("btn_start");
		if (btn_start != null)
		{
			AddEventTrigger(btn_start.gameObject, this, "OnBtnStart", "onClick");
			// This label under the start button receives the deadline countdown from
			// UpdateDeadlineTime.
			btn_start_Label_time = this.findMonoBehaviour<UILabel>(btn_start.gameObject, "Label_time");
		}

		btn_off = findTransform("btn_off");

		enemy_now = findTransform("enemy_now");
		if (enemy_now != null)
		{
			// The boss notice's time label is set by both UpdateTop and UpdateDeadlineTime.
			enemy_now_time = this.findMonoBehaviour<UILabel>(enemy_now.gameObject, "time");
		}

		encounter_rate = findTransform("encounter_rate");
		encounter_rate_max = findTransform("encounter_rate_max");
		encounter_rate_percent = this.getWidget<UILabel>("encounter_rate_percent");
		encounter_rate_percent_small = this.getWidget<UILabel>("encounter_rate_percent_small");
	}

	protected override void startControll()
	{

	}


	/// <summary>
	/// Both refreshes run every frame and return at once unless top data is cached and the ranking
	/// is open.
	/// </summary>
	protected override void updateControll()
	{
		// 残り時間の更新
		UpdateDeadlineTime();

		// 確率ゲージの更新
		UpdateEncounterRatePercent();
	}

	protected override void destroyControll()
	{

	}
}
