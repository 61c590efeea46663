/*
 * Reads the cached PvpSurvivalTop data and writes the player's current-period results and all-time
 * results into two sets of labels. awakeControll finds the sets under text_01 and text_02, which
 * use the same child names, so only the parent tells them apart. UpdateTop must run after
 * awakeControll. Each block is skipped when its part of the data is missing, leaving those labels
 * unchanged.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Season record panel: the current period's labels and, on the second tab, the totals, from PvpSurvivalTop.
/// </summary>
public class Pvp24RecordPlayer : UIControllBase
{
    private UILabel ranking_points_text;
    private UILabel ranking_text;
    private UILabel kos_text;
    private UILabel medal_count_text;

    private UILabel total_ranking_points_text;
    private UILabel total_ranking_text;
    private UILabel total_kos_text;
    private UILabel total_medal_count_text;
    private UILabel all_ranking_points_text;

    private UIToggle tub_01;
    private UIToggle tub_02;

    private Pvp24Root pvp24Root;

    /// <summary>
    /// Holds the top data from the last UpdateTop call; only that call reads it.
    /// </summary>
    private PvpSurvivalTop _pvpSurvivalTop;

    public void SetReceiver(Pvp24Root root)
    {
        pvp24Root = root;
    }

    public void SetView(bool flag)
    {
        NGUITools.SetActive(this.gameObject, flag);
    }

    public void UpdateTop()
    {
        PvpSurvivalTop topData = PvpSurvivalTopGetter.GetData();
        UserProfile mOwnerProfile = ParameterUserProfile.OwnerProfile;
        _pvpSurvivalTop = topData;

        // Every step down to currentPeriodInfo is null-checked, and each label is written only if
        // it was found.
        if (_pvpSurvivalTop != null && _pvpSurvivalTop.rankingInfo != null && _pvpSurvivalTop.rankingInfo.currentPeriodInfo != null)
        {
            Pvp24PeriodInfo info = _pvpSurvivalTop.rankingInfo.currentPeriodInfo;
            if (ranking_points_text != null) { ranking_points_text.text = string.Format("{0}P", info.point); }
            if (ranking_text != null) { ranking_text.text = string.Format("{0}位", info.rank); }
            // Battles are the sum of wins and losses: 7 wins and 3 losses give 10戦 7勝 3敗.
            if (kos_text != null) { kos_text.text = string.Format("{0}戦　{1}勝 {2}敗", info.wonCount + info.lostCount, info.wonCount, info.lostCount); }
            if (medal_count_text != null) { medal_count_text.text = string.Format("{0}種類", info.distinctHonorCount); }
        }
        // The second tab's record: the bests and sums of all months.
        if (_pvpSurvivalTop != null && _pvpSurvivalTop.rankingInfo != null && _pvpSurvivalTop.rankingInfo.totalInfo != null)
        {
            // totalInfo is converted to JSON text and mapped back into a Pvp24TotalInfo, so its
            // values are picked up by matching field names.
            Pvp24TotalInfo total = JsonMapper.ToObject<Pvp24TotalInfo>(_pvpSurvivalTop.rankingInfo.totalInfo.ToJson());
            if (total_ranking_points_text != null) { total_ranking_points_text.text = string.Format("{0}P", total.mostMonthlyPoint); }
            if (total_ranking_text != null) { total_ranking_text.text = string.Format("{0}位", total.mostRank); }
            if (total_kos_text != null) { total_kos_text.text = string.Format("{0}戦　{1}勝 {2}敗", total.totalWonCount + total.totalLostCount, total.totalWonCount, total.totalLostCount); }
            if (total_medal_count_text != null) { total_medal_count_text.text = string.Format("{0}種類", total.totalDistinctHonorCount); }
            // all_ranking_points_text exists only on the second page and shows totalPoint, next to
            // the mostMonthlyPoint shown above it.
            if (all_ranking_points_text != null) { all_ranking_points_text.text = string.Format("{0}P", total.totalPoint); }
        }
    }


    /// <summary>
    /// The two tabs only play a sound; their toggles switch the pages (text_01, text_02) in the view.
    /// </summary>
    private void OnTub()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
    }


    protected override void awakeControll()
    {
        // The same child names appear under both pages, so each lookup is scoped to its parent
        // object. A missing page leaves its labels null, and UpdateTop skips them.
        var play_record = findTransform("text_01");
        if (play_record != null)
        {
            ranking_points_text = findMonoBehaviour<UILabel>(play_record.gameObject, "ranking_points_text", false);
            ranking_text = findMonoBehaviour<UILabel>(play_record.gameObject, "ranking_text", false);
            kos_text = findMonoBehaviour<UILabel>(play_record.gameObject, "kos_text", false);
            medal_count_text = findMonoBehaviour<UILabel>(play_record.gameObject, "medal_count_text", false);
        }

        var totalrecord = findTransform("text_02");
        if (totalrecord != null)
        {
            total_ranking_points_text = findMonoBehaviour<UILabel>(totalrecord.gameObject, "ranking_points_text", false);
            total_ranking_text = findMonoBehaviour<UILabel>(totalrecord.gameObject, "ranking_text", false);
            total_kos_text = findMonoBehaviour<UILabel>(totalrecord.gameObject, "kos_text", false);
            total_medal_count_text = findMonoBehaviour<UILabel>(totalrecord.gameObject, "medal_count_text", false);
            all_ranking_points_text = findMonoBehaviour<UILabel>(totalrecord.gameObject, "all_ranking_points_text", false);
        }

        var tub_01_tr = findTransform("tub_01");
        if (tub_01_tr != null)
        {
            tub_01 = tub_01_tr.gameObject.GetComponent<UIToggle>();
            // Both tabs route to the single OnTub handler by name.
            AddEventTrigger(tub_01.gameObject, this, "OnTub", "onClick");
        }

        var tub_02_tr = findTransform("tub_02");
        if (tub_02_tr != null)
        {
            tub_02 = tub_02_tr.gameObject.GetComponent<UIToggle>();
            AddEventTrigger(tub_02.gameObject, this, "OnTub", "onClick");
        }
    }


    protected override void startControll() { }
    protected override void updateControll() { }
    protected override void destroyControll() { }
}
