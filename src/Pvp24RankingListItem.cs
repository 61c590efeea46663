/*
 * Fills one row of the PvP ranking list from a PvpRankingData: the leader card icon, the rank, the
 * nickname, a title built from honor ids, and the points. The rank appears either as a top-three
 * decoration or as a numbered label. awakeControll looks up the widgets by child name once, and
 * SetParam writes them each time the row gets data. gameuserId and CompareRank read back whatever
 * data SetParam last stored.
 */
using UnityEngine;
using LitJson;

public class Pvp24RankingListItem : UIControllBase 
{
    private UISprite card;
    private UILabel rank;
    private Transform rank01_deco_base;
    private Transform rank02_deco_base;
    private Transform rank03_deco_base;


    private UILabel rank_name;
    private UILabel rank_designation;
    private UILabel point;

    private Pvp24Ranking pvp24Ranking;
    /// <summary>
    /// Last data given to SetParam. It is null until then, and becomes null again if SetParam is
    /// called with null.
    /// </summary>
    private PvpRankingData mPvpRankingData;

    public string gameuserId
    {
        get
        {
            // With no data stored, the id reads as an empty string rather than null.
            if (mPvpRankingData != null) { return mPvpRankingData.gameuserId; }
            return string.Empty;
        }
    }

    public void SetReceiver(Pvp24Ranking parent) 
    { 
        pvp24Ranking = parent;
    }

    public void SetView( bool flag)
    {
         NGUITools.SetActive(this.gameObject, flag);
    }
  
    public void SetParam(PvpRankingData data)
    {
        // The data is stored before the null check. A null call therefore changes what gameuserId
        // and CompareRank see, but the widgets keep showing the previous row.
        mPvpRankingData = data;
        if (data != null)
        {
            if (card != null)
            {
                if (!string.IsNullOrEmpty(data.leaderInventoryId))
                {
                    // The atlas lookup needs leaderInventoryId parsed as an int, so the id must be
                    // numeric. An empty id skips this and only blanks the sprite name, keeping the
                    // previous atlas.
                    card.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(data.leaderInventoryId));
                    card.spriteName = UtilityGame.GetCardId(data.leaderInventoryId);
                }
                else
                {
                    card.spriteName = string.Empty;
                }
            }
            if (rank != null)
            {
                // Ranks 1 to 3 show their own decoration object and hide the numeric label. Any
                // other rank hides all three decorations and shows the label.
                switch (data.rank)
                {
                    case 1:
                        if (rank01_deco_base != null) 
                        {
                            NGUITools.SetActive(rank01_deco_base.gameObject, true);
                            NGUITools.SetActive(rank02_deco_base.gameObject, false);
                            NGUITools.SetActive(rank03_deco_base.gameObject, false);
                            NGUITools.SetActive(rank.gameObject, false);
                        }
                        break;
                    case 2:
                        if ( rank02_deco_base != null )
                        {
                            NGUITools.SetActive(rank01_deco_base.gameObject, false);
                            NGUITools.SetActive(rank02_deco_base.gameObject, true);
                            NGUITools.SetActive(rank03_deco_base.gameObject, false);
                            NGUITools.SetActive(rank.gameObject, false);
                        }
                        break;
                    case 3:
                        if ( rank03_deco_base != null)
                        {
                            NGUITools.SetActive(rank01_deco_base.gameObject, false);
                            NGUITools.SetActive(rank02_deco_base.gameObject, false);
                            NGUITools.SetActive(rank03_deco_base.gameObject, true);
                            NGUITools.SetActive(rank.gameObject, false);
                        }
                        break;
                    default:
                        NGUITools.SetActive(rank01_deco_base.gameObject, false);
                        NGUITools.SetActive(rank02_deco_base.gameObject, false);
                        NGUITools.SetActive(rank03_deco_base.gameObject, false);
                        NGUITools.SetActive(rank.gameObject, true);
                        // A number is shown only for a positive rank with nonzero points. For
                        // example, rank 0, or rank 57 with 0 points, gets the fixed out-of-ranking
                        // text instead.
                        if (data.rankingPoint != 0 && 0 < data.rank )
                        {
                            rank.text = string.Format("{0}位", data.rank);
                        }
                        else
                        {
                            rank.text = string.Format("圏外");
                        }
                        break;
                }


            }

            if (rank_name != null)
            {
                rank_name.text = string.Format("{0}", data.nickname);
            }

            if (rank_designation != null)
            {
                // バッジの称号処理
                rank_designation.text = TitleDataGetter.CreateTitle(data.honorIdList);
            }

            if (point != null)
            {
                point.text = string.Format("{0}P", data.rankingPoint);
            }
        }
    }


    public int CompareRank(int userrank)
    {
        // Only a row with a nonzero rank and nonzero points is compared. For user rank 5 and row
        // rank 3 the result is 2; for user rank 3 and row rank 5 it is -2.
        if( mPvpRankingData != null &&  mPvpRankingData.rank != 0 && mPvpRankingData.rankingPoint != 0)
        {
            return userrank - mPvpRankingData.rank;
        }
        // int.MinValue is returned when there is no data, or when the row has rank 0 or 0 points.
        return int.MinValue;
    }


    protected override void awakeControll()
    {
        // Widgets not found under these names stay null, which is why SetParam checks each one
        // before writing.
        card = this.getWidget<UISprite>("card");
        rank = this.getWidget<UILabel >("rank");
        rank01_deco_base = findTransform("rank01_deco_base");
        rank02_deco_base = findTransform("rank02_deco_base");
        rank03_deco_base = findTransform("rank03_deco_base");
    



        rank_name = this.getWidget<UILabel >("rank_name");
        rank_designation = this.getWidget<UILabel >("rank_designation");
        point = this.getWidget<UILabel>("point"); 
    }

    protected override void startControll() { }
    protected override void updateControll() { }
    protected override void destroyControll() { }

}
