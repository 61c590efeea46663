/*
 * Shows the reward tiers of the PvP ranking under three tabs: by ranking position, by monthly
 * badge points, and by total ranking points. updateControll runs a small step machine. Init asks
 * for the reward list or reuses it when it was fetched recently; the wait step polls the loader
 * until it reports loaded; then UpdateList fills the rows and the step becomes Running.
 * UpdateParam puts the step back to Init so the cycle starts over. Rows come from a pool that
 * starts with the template child rank00 and grows by cloning it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using LitJson;

public class Pvp24RankingPrizes : UIControllBase 
{
    /// <summary>
    /// Starts as RewardRank, the first enum value, so the list first opens on rewards by rank.
    /// </summary>
    private eViewMode mViewmode;

    /// <summary>
    /// Starts as Init, so the first updateControll call requests the reward list.
    /// </summary>
    private Pvp24RankingPrizes.ePvp24RankingPrizesStep mStep;

    public enum ePvp24RankingPrizesStep
    {
        Init,
        WaitGetPvpRankingRewardList,
        Running,
    }

    private UITable table;

    /// <summary>
    /// Pool of rows. Index 0 is the template from the scene and is the source every clone is copied
    /// from.
    /// </summary>
    private List<Pvp24RankingPrizesListItem> prizesListItems = new List<Pvp24RankingPrizesListItem>();

    private UIToggle tub_01;
    private UIToggle tub_02;
    private UIToggle tub_03;



    private GameObject _org_item;

    private Pvp24Root pvp24Root;

    public enum eViewMode
    {
        RewardRank,         //ランキング順位ごと報酬
        RewardMonthlyRp,    //バッジポイントごと報酬  
        RewardTotalRp,       //累計ランキングポイントごと報酬
    }

    public void SetReceiver(Pvp24Root root)
    {
        pvp24Root = root;
    }

    public void SetView(bool flag)
    {
        NGUITools.SetActive(this.gameObject, flag);
    }

    public void UpdateParam()
    {
        mStep = ePvp24RankingPrizesStep.Init;
    }

    private void OnTub01()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        // A tab click switches the mode and rebuilds the list at once from the reward data already
        // held, without a new request.
        mViewmode = eViewMode.RewardRank;
        UpdateList();
    }
    private void OnTub02()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        mViewmode = eViewMode.RewardMonthlyRp;
        UpdateList();    
    }
    private void OnTub03()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        mViewmode = eViewMode.RewardTotalRp;
        UpdateList();  
    }


    /// <summary>
    /// 報酬情報取得
    /// </summary>
    private void ReqGetPvpRankingListNeighbor()
    {
        bool isValueDataReq = true;
        // With the initial DateTime.MinValue the elapsed time is huge, so a request is made. The
        // request is skipped only while fewer than Define._span_reload_pvpmenu seconds have passed
        // since that stored time.
        TimeSpan ts = DateTime.Now - pre_time_LoadJsons_GetPvpRankingRewardList;
        if (ts.TotalSeconds < Define._span_reload_pvpmenu)
        {
            isValueDataReq = false;
        }

        if (isValueDataReq)
        {
            // Any earlier loader component on the Lobby object is destroyed and a new one is
            // added. The wait step then polls ILoadJsonUserNlib for this data, not this component.
            LoadJsons_GetPvpRankingRewardList j = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPvpRankingRewardList>();
            if (j != null)
            {
                GameObject.Destroy(j);
            }
            j = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPvpRankingRewardList>();

            mStep = ePvp24RankingPrizesStep.WaitGetPvpRankingRewardList;
        }
        else
        {
			// Without a new request, the list is rebuilt at once from the data
			// PvpRankingRewardListGetter already holds.
			UpdateList();
            mStep = ePvp24RankingPrizesStep.Running;
        }
    }
    private DateTime pre_time_LoadJsons_GetPvpRankingRewardList = System.DateTime.MinValue;


	private void UpdateList(){
		// Each mode first hides every pooled row and its player highlight, then shows one row per
		// entry in order. Rows past the end of the data stay hidden, so a shorter list after a
		// longer one leaves no stale rows.
		switch (mViewmode)
		{
			case eViewMode.RewardRank:
				PvpSurvivalTop pvpSurvivalTop = PvpSurvivalTopGetter.GetData();
				this.prizesListItems.ForEach((Pvp24RankingPrizesListItem c) =>
				{
					c.SetView(false);
					c.SetPlayerBaseView(false);
				});

				PvpRankingRewardList rewardListRank = PvpRankingRewardListGetter.GetData();
				if (rewardListRank != null && rewardListRank.rewardRankList != null)
				{
					int index = 0;

					foreach (PvpRewadRankData d in rewardListRank.rewardRankList)
					{
						Pvp24RankingPrizesListItem item = SetRewardRankItemData(this.prizesListItems, index, d);
						// The player's tier is highlighted only when the row exists and the top
						// data with its ranking info is present.
						if (item != null && pvpSurvivalTop != null && pvpSurvivalTop.rankingInfo != null)
						{
							// With zero points, the highlight goes to the open-ended tier, the one
							// whose lowerRank is 0.
							if (pvpSurvivalTop.rankingInfo.currentUserPoint == 0)
							{
								if (d.lowerRank == 0)
								{
									item.SetPlayerBaseView(true);
								}
							}
							else if (pvpSurvivalTop.rankingInfo.currentUserRank <= d.lowerRank && 
								d.upperRank <= pvpSurvivalTop.rankingInfo.currentUserRank)
							{
								// upperRank is the better bound, so the tier matches when
								// upperRank <= rank <= lowerRank. For example, rank 15 falls in
								// the tier from 11 to 20.
								item.SetPlayerBaseView(true);
							}
						}
						index++;
					}
				}
				// Asks the UITable to lay out the rows again after rows were shown, hidden or
				// added.
				table.repositionNow = true;
				break;
			case eViewMode.RewardMonthlyRp:
				this.prizesListItems.ForEach((Pvp24RankingPrizesListItem c) =>
				{
					c.SetView(false);
					c.SetPlayerBaseView(false);
				});

				PvpRankingRewardList _rewardListMonthly = PvpRankingRewardListGetter.GetData();
				if (_rewardListMonthly != null && _rewardListMonthly.rewardMonthlyRpList != null)
				{
					// ToList makes a separate list, so sorting here leaves the getter's array in
					// its own order.
					List<PvpRewadPointData> list = _rewardListMonthly.rewardMonthlyRpList.ToList();
					// Computing y minus x sorts by achievePoint from highest to lowest. For x =
					// 500 and y = 100 it returns -400, so 500 comes first.
					list.Sort((PvpRewadPointData x, PvpRewadPointData y) => { return y.achievePoint - x.achievePoint; });

					int index = 0;

					foreach (PvpRewadPointData d in list)
					{
						SetRewadPointItemData(this.prizesListItems, index, d);
						index++;
					}
				}
                table.repositionNow = true;
				break;
			case eViewMode.RewardTotalRp:
				this.prizesListItems.ForEach((Pvp24RankingPrizesListItem c) =>
				{
					c.SetView(false);
					c.SetPlayerBaseView(false);
				});

				PvpRankingRewardList _rewardListTotal = PvpRankingRewardListGetter.GetData();
				if (_rewardListTotal != null && _rewardListTotal.rewardTotalRpList != null)
				{
					List<PvpRewadPointData> list = _rewardListTotal.rewardTotalRpList.ToList();
					list.Sort((PvpRewadPointData x, PvpRewadPointData y) => { return y.achievePoint - x.achievePoint; });

					int index = 0;

					foreach (PvpRewadPointData d in list)
					{
						SetRewadPointItemData(this.prizesListItems, index, d);
						index++;
					}
				}
                table.repositionNow = true;
				break;

		}
	}

	private Pvp24RankingPrizesListItem SetRewardRankItemData(List<Pvp24RankingPrizesListItem> items, int index, PvpRewadRankData data)
	{
		// A pooled row is reused when one exists at this index; otherwise the template at index 0
		// is cloned.
		if (index < items.Count)
		{
			items[index].SetView(true);
			items[index].SetRewadRankData(data);
			return items[index];
		}
		else
		{
			if (0 < items.Count)
			{
				// Cloning needs the template, so with an empty pool no row is made and null is
				// returned. UpdateList treats null as no row to highlight.
				var add = GameObject.Instantiate(items[0]) as Pvp24RankingPrizesListItem;
				if (add != null)
				{
					SetParent(add.gameObject, table.transform);
					// Clones are named after the template plus a four-digit index, such as
					// rank00_0007 for index 7.
					add.gameObject.name = string.Format("{0}_{1:0000}", items[0].name, index);
					add.SetView(true);
					add.SetRewadRankData(data);
					// The clone joins the pool, so the next refresh reuses it instead of cloning
					// again.
					items.Add(add);
					return add;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Same reuse-or-clone steps as SetRewardRankItemData, but the row is filled with a point
	/// threshold instead of a rank tier. UpdateList ignores the return value.
	/// </summary>
	private Pvp24RankingPrizesListItem SetRewadPointItemData(List<Pvp24RankingPrizesListItem> items, int index, PvpRewadPointData data)
	{
		if (index < items.Count)
		{
			items[index].SetView(true);
			items[index].SetRewadPointData(data);
			return items[index];
		}
		else
		{
			if (0 < items.Count)
			{
				var add = GameObject.Instantiate(items[0]) as Pvp24RankingPrizesListItem;
				if (add != null)
				{
					SetParent(add.gameObject, table.transform);
					add.gameObject.name = string.Format("{0}_{1:0000}", items[0].name, index);
					add.SetView(true);
					add.SetRewadPointData(data);
					items.Add(add);
					return add;
				}
			}
		}
		return null;
	}


    protected override void awakeControll()
    {
        table = this.getWidgetContainer<UITable>("table"); 
        if (table != null)
        {
            // The row template is looked up under the table, and the row component is added to it
            // here. The template starts hidden until data arrives.
            var org_item = findTransform(table.gameObject, "rank00");
            if (org_item != null)
            {
                _org_item = org_item.gameObject;
                Pvp24RankingPrizesListItem pvpRankingListItem = _org_item.AddComponent<Pvp24RankingPrizesListItem>();
                prizesListItems.Add(pvpRankingListItem);
                pvpRankingListItem.SetView(false);
            }
        }

        var tub_01_tr = findTransform("tub_01");
        if (tub_01_tr != null)
        {
            tub_01 = tub_01_tr.GetComponent<UIToggle>();
            // The handler is passed by its method name, so renaming OnTub01, OnTub02 or OnTub03
            // also means changing these strings.
            AddEventTrigger(tub_01.gameObject, this, "OnTub01", "onClick");
        }
        var tub_02_tr = findTransform("tub_02");
        if (tub_02_tr != null)
        {
            tub_02 = tub_02_tr.GetComponent<UIToggle>();
            AddEventTrigger(tub_02.gameObject, this, "OnTub02", "onClick");
        }
        var tub_03_tr = findTransform("tub_03");
        if (tub_03_tr != null)
        {
            tub_03 = tub_03_tr.GetComponent<UIToggle>();
            AddEventTrigger(tub_03.gameObject, this, "OnTub03", "onClick");
        }
    }

    protected override void startControll() { }
    protected override void updateControll() 
    {
        // Running has no case, so once the list is shown nothing happens here until UpdateParam
        // sets Init again.
        switch (mStep)
        {
            case ePvp24RankingPrizesStep.Init:
                ReqGetPvpRankingListNeighbor();
                break;
            case ePvp24RankingPrizesStep.WaitGetPvpRankingRewardList:
                // Checked on each update until the shared reward-list loader reports the data
                // loaded. Only then are the rows filled.
                if (ILoadJsonUserNlib<JsonData_GetPvpRankingRewardList, PvpRankingRewardList>.GetInstance().isLoaded())
                {
					UpdateList();
					mStep = ePvp24RankingPrizesStep.Running;
                }
                break;
        }
    }
    protected override void destroyControll() { }
}
