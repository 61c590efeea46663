/*
 * Drives the PvP ranking panel for the current or previous month. It shows either the top of the
 * ranking or the entries around the player, and fills a header with the player's name, title,
 * card, rank and points. SetParam resets the panel to Init. updateControll then moves through a
 * step machine: it loads the neighbor list first, then the highest list, and finally reaches
 * Running. Each load is throttled per list by a timestamp, so a repeat request within
 * Define._span_reload_pvpmenu seconds reuses the cached getter data instead. UpdateList rebuilds
 * the visible rows from a pool of list items cloned from the first row. It also picks the entry
 * that OnReposition scrolls to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Star;

public class Pvp24Ranking : UIControllBase
{
	/// <summary>
	/// Chooses which month's getters are read (the current-month or the previous-month neighbor and
	/// highest data).
	/// </summary>
	public enum eRankingMode
	{
		ThisMonth,
		PreMonth,
	}

	/// <summary>
	/// Chooses the tab: the top of the ranking or the slice around the player.
	/// </summary>
	public enum eViewMode
	{
		Highest,
		Neighbor,
	}

	//========================================================

	//========================================================

	public enum ePvp24RankingStep
	{
		/// <summary>
		/// Init starts the neighbor load; each Wait step polls its loader; Running does nothing
		/// further until SetParam resets to Init.
		/// </summary>
		Init,
		WaitGetPvpRankingListNeighbor,
		WaitGetPvpRankingListHighest,
		WaitGetPvpRankingListNeighborPreMonth,
		WaitGetPvpRankingListHighestPreMonth,
		Running,
	}

	//----------

	private int userRankingPoint;
	/// <summary>
	/// userRankingPoint and userRank are copied from the neighbor data by UpdateUserParam; 0 means
	/// no data or no points, and OnReposition skips scrolling on 0 points.
	/// </summary>
	private int userRank;
	/// <summary>
	/// Game user id of the row next to the player, set only in Neighbor mode; empty means there is
	/// no scroll target.
	/// </summary>
	private string centerGameuserId;

	//========================================================

	private static readonly int _HighestViewNum = 100;
	/// <summary>
	/// Highest mode shows at most 100 rows; Neighbor mode keeps up to 50 rows above and 50 below
	/// the player before the player's own row is removed.
	/// </summary>
	private static readonly int _NeighborUpperViewNum = 50;
	private static readonly int _NeighborsubordinateViewNum = 50;

	//========================================================
	//----------

	private eRankingMode mRankingMode;
	private eViewMode mViewmode;
	private ePvp24RankingStep mStep;

	private UILabel title_Label;

	// Player.
	private UISprite player_card;
	private UILabel player_name;
	private UILabel player_rank;
	private UILabel designation_player;
	private UILabel point;
	private Transform rank01_deco_base;
	private Transform rank02_deco_base;
	private Transform rank03_deco_base;

	private UIScrollView scroll_view;
	private UIGrid grid;

	private Pvp24RankingListItem rank01;

	private UIToggle tub_01;
	private UIToggle tub_02;

	private List<Pvp24RankingListItem> rankitems = new List<Pvp24RankingListItem>();
	private List<Pvp24RankingListItem> viewItems = new List<Pvp24RankingListItem>();

	/// <summary>
	/// The timestamps start at DateTime.MinValue, so the time elapsed since then is huge and the
	/// first request for each list goes to the loader.
	/// </summary>
	private DateTime pre_time_LoadJsons_GetPvpRankingListNeighbor = DateTime.MinValue;
	private DateTime pre_time_LoadJsons_GetPvpRankingListHighest = DateTime.MinValue;
	private DateTime pre_time_LoadJsons_GetPvpRankingListNeighborPreMonth = DateTime.MinValue;
	private DateTime pre_time_LoadJsons_GetPvpRankingListHighestPreMonth = DateTime.MinValue;

	//========================================================

	private Pvp24Root pvp24Root;
	#region REFERENCY
	/// <summary>
	/// pvp24Root is used only by the no-data dialog to send OnBackButton.
	/// </summary>
	public void SetReceiver( Pvp24Root root )
	{
		pvp24Root = root;
	}
	#endregion // REFERENCY

	//========================================================

	#region CALLBACK
	public void SetView( bool flag )
	{
		NGUITools.SetActive(gameObject, flag);
	}

	/// <summary>
	/// Must be called before the panel runs: it resets the tab and the step, so the next
	/// updateControll starts loading from Init.
	/// </summary>
	public void SetParam( eRankingMode mode )
	{
		mRankingMode = mode;
		mViewmode = eViewMode.Highest;
		// Keeps the first tab toggle in step with the Highest view mode set just above.
		tub_01.value = true;

		mStep = ePvp24RankingStep.Init;

		PvpSurvivalTop pvpTop = PvpSurvivalTopGetter.GetData();
		if (pvpTop != null)
		{
			if (pvpTop.rankingOpenFlag)
			{
				// 現在のランキング.

				if (title_Label != null)
				{
					title_Label.text = string.Format("現在のランキング");
				}
			}
			else
			{
				// 前回のランキング.

				if (title_Label != null)
				{
					title_Label.text = string.Format("前回のランキング");
				}
			}
		}
		else
		{
			// ERROR.
			if (title_Label != null)
			{
				title_Label.text = string.Empty;
			}
		}

		//========================================================

		UserProfile profile = ParameterUserProfile.OwnerProfile;
		// The card uses the first inventory id in the deck whose id matches profile.mainDeckId,
		// looked up among the owned monsters that have a trn record.
		List<DeckData> mainDeckDataList = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll().Values.ToList();
		if (profile != null)
		{
			if (player_name != null)
			{
				player_name.text = profile.nickname;
			}

			if (designation_player != null)
			{
				designation_player.text = TitleDataGetter.CreateTitle(profile.honorIdList);
			}

			if (0 < mainDeckDataList.Count &&
				player_card != null)
			{
				// カード.
				{
					DeckData mainDeck = mainDeckDataList.Find(obj => { return obj.deckId == profile.mainDeckId; });
					IEnumerable<MonsterJoin> mjs = MonsterManager.JoinOfHaving(null, null, true).Where(c => c.trn != null);
					var list = mjs.ToList();
					MonsterJoin mj = list.Find(obj => { return obj.trn.userInventoryId == mainDeck.deckDataList[0]; });
					// The card atlas is picked from the integer value of mst.index, and the sprite
					// name is built from the same index.
					player_card.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mj.mst.index));
					player_card.spriteName = UtilityGame.GetCardId(mj.mst.index);
				}
			}
		}

		// Fills the header from whatever neighbor data the getter already holds, before any new
		// load finishes.
		UpdateUserParam();
	}

	/// <summary>
	/// Tab handlers only switch the mode and rebuild from cached data; they start no load.
	/// </summary>
	private void OnTub01()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		mViewmode = eViewMode.Highest;
		UpdateList();
	}

	private void OnTub02()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		mViewmode = eViewMode.Neighbor;
		UpdateList();
	}

	/// <summary>
	/// Runs after the grid has laid out the rows, because item positions are only valid after the
	/// reposition.
	/// </summary>
	void OnReposition()
	{
		scroll_view.ResetPosition();

		// Only Neighbor mode scrolls to the player, and only when the player has points and a
		// neighbor row id was found.
		if (mViewmode != eViewMode.Neighbor) return;
		if (userRankingPoint == 0) return;
		if (string.IsNullOrEmpty(centerGameuserId)) return;

		// 自身の位置に移動.
		if (0 < userRank && viewItems != null && 0 < viewItems.Count)
		{
			Pvp24RankingListItem userlist = null;
			userlist = viewItems.Find(c =>
				{
					if (c.gameuserId == centerGameuserId) return true;
					return false;
				});

			if (userlist != null && userlist.transform != null)
			{
				// Moves the scroll view so the target row's local position ends up at the view
				// origin; x is zeroed so only the vertical scroll changes.
				Vector3 vResult =
					-userlist.transform.localPosition -
					scroll_view.transform.localPosition;
				vResult.x = 0.0f;

				scroll_view.MoveRelative(vResult);
			}
		}
	}
	#endregion

	//========================================================

	private void ReqGetPvpRankingListNeighbor()
	{
		// とれてなかった.
		bool load_service = true;

		// If the last load is newer than the reload span, the cached data is used and the chain
		// continues synchronously with the same calls the Wait step would make.
		TimeSpan pass = DateTime.Now - pre_time_LoadJsons_GetPvpRankingListNeighbor;
		if (pass.TotalSeconds < Define._span_reload_pvpmenu)
		{
			load_service = false;
		}

		if (load_service)
		{
			// Any leftover loader component on the Lobby object is destroyed before a new one is
			// added; the step then waits in updateControll for the matching loader instance to
			// report isLoaded.
			LoadJsons_GetPvpRankingListNeighbor comp_load = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPvpRankingListNeighbor>();
			if (comp_load != null)
			{
				// 残っていたら消しておく.
				UnityEngine.Object.Destroy(comp_load);
			}
			// コンポーネント追加.
			comp_load = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPvpRankingListNeighbor>();

			mStep = ePvp24RankingStep.WaitGetPvpRankingListNeighbor;
			pre_time_LoadJsons_GetPvpRankingListNeighbor = DateTime.Now;
		}
		else
		{
			// Shows the header and list from the cached neighbor data, then continues to the
			// highest list, mirroring the WaitGetPvpRankingListNeighbor step.
			UpdateUserParam();
			UpdateList();
			ReqGetPvpRankingListHighest();
		}
	}

	private void ReqGetPvpRankingListHighest()
	{
		// とれてなかった.
		bool load_service = true;

		TimeSpan pass = DateTime.Now - pre_time_LoadJsons_GetPvpRankingListHighest;
		if (pass.TotalSeconds < Define._span_reload_pvpmenu)
		{
			load_service = false;
		}

		if (load_service)
		{
			LoadJsons_GetPvpRankingListHighest comp_load = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPvpRankingListHighest>();
			if (comp_load != null)
			{
				// 残っていたら消しておく.
				UnityEngine.Object.Destroy(comp_load);
			}
			// コンポーネント追加.
			comp_load = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPvpRankingListHighest>();

			mStep = ePvp24RankingStep.WaitGetPvpRankingListHighest;
			pre_time_LoadJsons_GetPvpRankingListHighest = DateTime.Now;
		}
		else
		{
			// UpdateList returns false when the current view's data had no rows; the panel then
			// shows the no-data dialog and still becomes Running.
			if (UpdateList())
			{
				mStep = ePvp24RankingStep.Running;
			}
			else
			{
				NoRankingData();
				mStep = ePvp24RankingStep.Running;
			}
		}
	}

	private void ReqGetPvpRankingListNeighborPreMonth()
	{
		// とれてなかった.
		bool load_service = true;

		TimeSpan pass = DateTime.Now - pre_time_LoadJsons_GetPvpRankingListNeighborPreMonth;
		if (pass.TotalSeconds < Define._span_reload_pvpmenu)
		{
			load_service = false;
		}

		if (load_service)
		{
			LoadJsons_GetPvpRankingListNeighborPreMonth comp_load = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPvpRankingListNeighborPreMonth>();
			if (comp_load != null)
			{
				// 残っていたら消しておく.
				UnityEngine.Object.Destroy(comp_load);
			}
			// コンポーネント追加.
			comp_load = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPvpRankingListNeighborPreMonth>();

			mStep = ePvp24RankingStep.WaitGetPvpRankingListNeighborPreMonth;
			pre_time_LoadJsons_GetPvpRankingListNeighborPreMonth = DateTime.Now;
		}
		else
		{
			UpdateUserParam();
			UpdateList();
			ReqGetPvpRankingListHighestPreMonth();
		}
	}

	private void ReqGetPvpRankingListHighestPreMonth()
	{
		// とれてなかった.
		bool load_service = true;

		TimeSpan pass = DateTime.Now - pre_time_LoadJsons_GetPvpRankingListHighestPreMonth;
		if (pass.TotalSeconds < Define._span_reload_pvpmenu)
		{
			load_service = false;
		}

		if (load_service)
		{
			LoadJsons_GetPvpRankingListHighestPreMonth comp_load = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPvpRankingListHighestPreMonth>();
			if (comp_load != null)
			{
				// 残っていたら消しておく.
				UnityEngine.Object.Destroy(comp_load);
			}
			// コンポーネント追加.
			comp_load = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPvpRankingListHighestPreMonth>();

			mStep = ePvp24RankingStep.WaitGetPvpRankingListHighestPreMonth;
			pre_time_LoadJsons_GetPvpRankingListHighestPreMonth = DateTime.Now;
		}
		else
		{
			if (UpdateList())
			{
				mStep = ePvp24RankingStep.Running;
			}
			else
			{
				NoRankingData();
				mStep = ePvp24RankingStep.Running;
			}

			mStep = ePvp24RankingStep.Running;
		}
	}

	/// <summary>
	/// Rebuilds the visible rows for the current view and month, and returns true only if the
	/// source list had at least one entry before any trimming.
	/// </summary>
	private bool UpdateList()
	{
		int num = 0;
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		// All pooled rows are hidden and viewItems is emptied, so only the rows filled below stay
		// visible and searchable by OnReposition.
		viewItems.Clear();
		rankitems.ForEach(c => c.SetView(false));

		//========================================================
		List<PvpRankingData> wkList = new List<PvpRankingData>();

		switch (mViewmode)
		{
			case eViewMode.Highest:
				switch (mRankingMode)
				{
					case eRankingMode.ThisMonth:	// 今月のランキング.
						{
							PvpRankingListHighest data = PvpRankingListHighestGetter.GetData();

							if (data != null)
							{
								wkList.AddRange(data.rankingList);
								// Rows are sorted by ascending rank; num keeps the full count, so
								// the return value ignores the 100-row cap.
								wkList.Sort((x, y) => x.rank - y.rank);
								num = wkList.Count;
								if (_HighestViewNum < wkList.Count)
								{
									wkList = wkList.GetRange(0, _HighestViewNum);
								}
							}
						}
						break;

					case eRankingMode.PreMonth:		// 先月のランキング.
						{
							PvpRankingListHighestPreMonth data = PvpRankingListHighestPreMonthGetter.GetData();

							if (data != null)
							{
								wkList.AddRange(data.rankingList);
								wkList.Sort((x, y) => x.rank - y.rank);
								num = wkList.Count;
								if (_HighestViewNum < wkList.Count)
								{
									wkList = wkList.GetRange(0, _HighestViewNum);
								}
							}
						}
						break;
				}
				break;

			case eViewMode.Neighbor:
				// Cleared on every Neighbor rebuild, so a stale target from an earlier list is
				// never scrolled to.
				centerGameuserId = string.Empty;
				switch (mRankingMode)
				{
					case eRankingMode.ThisMonth:	// 今月のランキング.
						{
							PvpRankingListNeighbor data = PvpRankingListNeighborGetter.GetData();

							if (data != null)
							{
								wkList.AddRange(data.rankingList);
								wkList.Sort((x, y) => x.rank - y.rank);
								num = wkList.Count;
								// Without points the player is treated as unranked, and the list
								// falls back to its first 100 rows.
								if (0 < data.userRankingPoint)
								{
									int userIdx = wkList.FindIndex(obj => { return obj.gameuserId == profile.gameuserId; });
									if (0 <= userIdx)
									{
										// The scroll target is the row just above the player, or
										// the row just below when the player is first; when the
										// player is the only row, no target is set.
										if (0 < userIdx)
										{
											centerGameuserId = wkList[userIdx - 1].gameuserId;
										}
										else
										{
											if (userIdx + 1 < wkList.Count)
											{
												centerGameuserId = wkList[userIdx + 1].gameuserId;
											}
										}

										// Worked example: with the player at index 70 of 110 rows,
										// getIndex is 20, getCount is 70+50-20=100, listNum is 90,
										// so the 90 rows at indexes 20 to 109 are kept. At index
										// 10, getIndex clamps to 0 and getCount is 60.
										int getIndex = userIdx - _NeighborUpperViewNum;
										if (getIndex < 0) getIndex = 0;
										int getCount = userIdx + _NeighborsubordinateViewNum - getIndex;
										int listNum = wkList.Count - getIndex;
										if (listNum < getCount) getCount = listNum;
										wkList = wkList.GetRange(getIndex, getCount);

										// The player's own row is removed from the slice, since
										// the header already shows the player.
										userIdx = wkList.FindIndex(obj => { return obj.gameuserId == profile.gameuserId; });
										if (0 <= userIdx)
										{
											wkList.RemoveAt(userIdx);
										}
									}
									else
									{
										// The player has points but is not in the returned list,
										// so the first 100 rows are shown instead.
										if (_HighestViewNum < wkList.Count)
										{
											wkList = wkList.GetRange(0, _HighestViewNum);
										}
									}
								}
								else
								{
									if (_HighestViewNum < wkList.Count)
									{
										wkList = wkList.GetRange(0, _HighestViewNum);
									}
								}
							}
						}
						break;

					case eRankingMode.PreMonth:		// 前月のランキング.
						{
							PvpRankingListNeighborPreMonth data = PvpRankingListNeighborPreMonthGetter.GetData();

							// Same windowing as the current-month branch, but over the
							// previous-month neighbor data.
							if( data != null)
							{
								wkList.AddRange( data.rankingList );
								wkList.Sort( ( x, y ) => x.rank - y.rank );
								num = wkList.Count;
								if (0 < data.userRankingPoint)
								{
									int userIdx = wkList.FindIndex( obj => { return obj.gameuserId == profile.gameuserId; } );
									if (0 <= userIdx)
									{
										if (0 < userIdx)
										{
											centerGameuserId = wkList[userIdx - 1].gameuserId;
										}
										else
										{
											if (userIdx + 1 < wkList.Count)
											{
												centerGameuserId = wkList[userIdx + 1].gameuserId;
											}
										}

										int getIndex = userIdx - _NeighborUpperViewNum;
										if (getIndex < 0) getIndex = 0;
										int getCount = userIdx + _NeighborsubordinateViewNum - getIndex;
										int listNum = wkList.Count - getIndex;
										if (listNum < getCount) getCount = listNum;
										wkList = wkList.GetRange( getIndex, getCount );

										userIdx = wkList.FindIndex( obj => { return obj.gameuserId == profile.gameuserId; } );
										if (0 <= userIdx)
										{
											wkList.RemoveAt( userIdx );
										}
									}
									else
									{
										if (_HighestViewNum < wkList.Count)
										{
											wkList = wkList.GetRange( 0, _HighestViewNum );
										}
									}
								}
								else
								{
									if( _HighestViewNum <  wkList.Count )
									{
										wkList = wkList.GetRange(0, _HighestViewNum);
									}
								}
							}
						}
						break;
				}
				break;

			default:
				break;
		}

		// Row i of the pool receives entry i of wkList; the pool grows as needed.
		int i = 0;
		foreach( var i_data in wkList)
		{
			SetItemData( rankitems, i, i_data );
			i++;
		}

		// Setting repositionNow makes the grid lay out the rows again and then call OnReposition.
		grid.onReposition = OnReposition;
		grid.repositionNow = true;

		return 0 < num;
		//========================================================
	}

	/// <summary>
	/// Reuses the pooled row at index, or clones items[0] as a new row when the pool is too small;
	/// with an empty pool the entry is dropped.
	/// </summary>
	private void SetItemData( List<Pvp24RankingListItem> items, int index, PvpRankingData data)
	{
		if (index < items.Count)
		{
			items[index].SetView( true );
			items[index].SetParam( data );
			viewItems.Add( items[index] );
		}
		else
		{
			if( 0 < items.Count )
			{
				// なかったので生成.
				var item = UnityEngine.Object.Instantiate( items[ 0 ] ) as Pvp24RankingListItem;
				if (item != null)
				{
					SetParent( item.gameObject, grid.transform );
					// Clones are named after the template plus a four-digit index, for example
					// index 5 gives "rank01_0005" when the template is named rank01.
					item.gameObject.name = string.Format( "{0}_{1:0000}", items[ 0 ].name, index );
					item.SetView( true );
					item.SetParam( data );
					items.Add( item );
					viewItems.Add( item );
				}
			}
		}
	}

	/// <summary>
	/// Reads the player's rank and points from the neighbor data of the current month mode, then
	/// updates the header.
	/// </summary>
	private void UpdateUserParam()
	{
		// 初期化.
		{
			userRankingPoint = 0;
			userRank = 0;

			switch (mRankingMode)
			{
				case eRankingMode.ThisMonth:
					{
						PvpRankingListNeighbor data = PvpRankingListNeighborGetter.GetData();
						if (data != null)
						{
							userRankingPoint = data.userRankingPoint;
							userRank = data.userRank;
						}
					}
					break;

				case eRankingMode.PreMonth:
					{
						PvpRankingListNeighborPreMonth data = PvpRankingListNeighborPreMonthGetter.GetData();
						if (data != null)
						{
							userRankingPoint = data.userRankingPoint;
							userRank = data.userRank;
						}
					}
					break;
			}
		}

		if (player_rank != null)
		{
			// Ranks 1 to 3 show a decoration object instead of the rank label; any other rank
			// shows the label.
			switch (userRank)
			{
				case 1:
					if (rank01_deco_base != null)
					{
						NGUITools.SetActive(rank01_deco_base.gameObject, true);
						NGUITools.SetActive(rank02_deco_base.gameObject, false);
						NGUITools.SetActive(rank03_deco_base.gameObject, false);
						NGUITools.SetActive(player_rank.gameObject, false);
					}
					break;

				case 2:
					if (rank02_deco_base != null)
					{
						NGUITools.SetActive(rank01_deco_base.gameObject, false);
						NGUITools.SetActive(rank02_deco_base.gameObject, true);
						NGUITools.SetActive(rank03_deco_base.gameObject, false);
						NGUITools.SetActive(player_rank.gameObject, false);
					}
					break;

				case 3:
					if (rank03_deco_base != null)
					{
						NGUITools.SetActive(rank01_deco_base.gameObject, false);
						NGUITools.SetActive(rank02_deco_base.gameObject, false);
						NGUITools.SetActive(rank03_deco_base.gameObject, true);
						NGUITools.SetActive(player_rank.gameObject, false);
					}
					break;

				default:
					NGUITools.SetActive(rank01_deco_base.gameObject, false);
					NGUITools.SetActive(rank02_deco_base.gameObject, false);
					NGUITools.SetActive(rank03_deco_base.gameObject, false);
					NGUITools.SetActive(player_rank.gameObject, true);
					// A rank is shown only when the player has points and a positive rank;
					// otherwise the label reads 圏外. For example, rank 57 with 1200 points shows
					// "57位".
					if (userRankingPoint != 0 && 0 < userRank)
					{
						player_rank.text = string.Format("{0}位", userRank);
					}
					else
					{
						//圏外
						player_rank.text = string.Format("圏外");
					}
					break;
			}
		}

		if (point != null)
		{
			// Points are shown with a P suffix, for example 1200 becomes "1200P"; without data
			// this shows "0P".
			point.text = string.Format("{0}P", userRankingPoint);
		}
	}

	//========================================================
	private void NoRankingData()
	{
		// A missing message skips the dialog entirely, and the panel still becomes Running.
		string message = Messages.get(LocationEntityBase<Lobby_Pvp24>.getInstance().transform, "Pvp24Ranking.NoRankingData");
		if (message == null)
		{
			return;
		}
		// The message is split on commas: parts 0 and 1 are the dialog texts, and part 2 is the
		// submit button label.
		string[] data_text = message.Split(',');

		DialogController.setActive(
			new string[] { data_text[0], data_text[1] },
			new System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize>
			{
				{
					DialogController.selector.submit,
					new DialogController.Customize
					{
						text = data_text[2],
						action = () =>
						{
							// 戻る.
							if (pvp24Root != null)
							{
								// The submit button sends the panel back through the root and then
								// closes the dialog.
								pvp24Root.SendMessage( "OnBackButton" );
							}
							DialogController.setActive(false, false);
						}
					}
				},
			}
		);
	}

	//========================================================
	#region ABSTRACT_METHOD
	protected override void awakeControll()
	{
		// The name, rank, title and point labels are looked up from the panel as a whole, while
		// the card and rank decorations are looked up under the player object.
		title_Label = getWidget<UILabel>("title_Label");

		Transform trans = findTransform("player");
		if (trans != null)
		{
			player_card = findMonoBehaviour<UISprite>(trans.gameObject, "card");
			player_name = findMonoBehaviour<UILabel>("player_name");
			player_rank = findMonoBehaviour<UILabel>("player_rank");
			designation_player = findMonoBehaviour<UILabel>("designation_player");
			point = findMonoBehaviour<UILabel>("point");
			rank01_deco_base = findTransform(trans.gameObject, "rank01_deco_base");
			rank02_deco_base = findTransform(trans.gameObject, "rank02_deco_base");
			rank03_deco_base = findTransform(trans.gameObject, "rank03_deco_base");
		}

		scroll_view = findMonoBehaviour<UIScrollView>("scroll_view");

		grid = getWidgetContainer<UIGrid>("grid");
		if (grid != null)
		{
			// The existing rank01 row is given a Pvp24RankingListItem component and becomes both
			// pool entry 0 and the template that SetItemData clones.
			trans = findTransform(grid.gameObject, "rank01");
			if (trans != null)
			{
				rank01 = trans.gameObject.AddComponent<Pvp24RankingListItem>();
				rankitems.Add( rank01 );
			}
		}

		trans = findTransform("tub_01");
		if (trans != null)
		{
			tub_01 = trans.GetComponent<UIToggle>();
			// Tab clicks reach OnTub01 and OnTub02 by method name through the onClick trigger, so
			// renaming those methods breaks the tabs.
			AddEventTrigger(tub_01.gameObject, this, "OnTub01", "onClick");
		}

		trans = findTransform("tub_02");
		if (trans != null)
		{
			tub_02 = trans.GetComponent<UIToggle>();
			AddEventTrigger(tub_02.gameObject, this, "OnTub02", "onClick");
		}
	}

	protected override void startControll()
	{
	}

	/// <summary>
	/// Step machine polled every frame; the neighbor data is loaded before the highest data.
	/// </summary>
	protected override void updateControll()
	{
		switch (mStep)
		{
			// The month mode set by SetParam chooses which pair of loaders the chain uses.
			case ePvp24RankingStep.Init:
				switch (mRankingMode)
				{
					case eRankingMode.ThisMonth:
						ReqGetPvpRankingListNeighbor();
						break;

					case eRankingMode.PreMonth:
						ReqGetPvpRankingListNeighborPreMonth();
						break;
				}

				break;

			// Once the neighbor data is loaded, the header and list are refreshed, and then the
			// highest list is requested, which may finish at once from cache.
			case ePvp24RankingStep.WaitGetPvpRankingListNeighbor:
				if (ILoadJsonUserNlib<JsonData_GetPvpRankingListNeighbor, PvpRankingListNeighbor>.GetInstance().isLoaded())
				{
					UpdateUserParam();
					UpdateList();
					ReqGetPvpRankingListHighest();
				}
				break;

			// Final step: the list is rebuilt for the current tab, and empty data raises the
			// dialog before the panel becomes Running.
			case ePvp24RankingStep.WaitGetPvpRankingListHighest:
				if (ILoadJsonUserNlib<JsonData_GetPvpRankingListHighest, PvpRankingListHighest>.GetInstance().isLoaded())
				{
					if (UpdateList())
					{
						mStep = ePvp24RankingStep.Running;
					}
					else
					{
						NoRankingData();
						mStep = ePvp24RankingStep.Running;
					}
				}
				break;



			case ePvp24RankingStep.WaitGetPvpRankingListNeighborPreMonth:
				if (ILoadJsonUserNlib<JsonData_GetPvpRankingListNeighborPreMonth, PvpRankingListNeighborPreMonth>.GetInstance().isLoaded())
				{
					UpdateUserParam();
					UpdateList();
					ReqGetPvpRankingListHighestPreMonth();
				}
				break;

			case ePvp24RankingStep.WaitGetPvpRankingListHighestPreMonth:
				if (ILoadJsonUserNlib<JsonData_GetPvpRankingListHighestPreMonth, PvpRankingListHighestPreMonth>.GetInstance().isLoaded())
				{
					if (UpdateList())
					{
						mStep = ePvp24RankingStep.Running;
					}
					else
					{
						NoRankingData();
						mStep = ePvp24RankingStep.Running;
					}
				}
				break;
		}
	}

	protected override void destroyControll()
	{
	}
	#endregion // ABSTRACT_METHOD
}
