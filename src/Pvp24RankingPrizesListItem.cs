/*
 * Draws one reward row: a title from either a ranking tier or a point threshold, the rewards split
 * across two columns of name and count labels, and a highlight sprite for the player's own tier.
 * SetRewadRankData and SetRewadPointData both set the title and then pass the reward array to
 * SetRewardList. SetRewardList builds each column as multi-line text through GetRewardName and
 * GetRewardNumText. The widgets are looked up once in awakeControll.
 */
using UnityEngine;
using System;
using LitJson;

public class Pvp24RankingPrizesListItem : UIControllBase
{
    private UILabel rank_title;

    private UILabel item_name01;
    private UILabel item01_text;

    private UILabel item_name02;
    private UILabel item02_text;

    /// <summary>
    /// Highlight for the player's own tier. Its anchors are refreshed after the reward text
    /// changes.
    /// </summary>
    private UISprite player_base;
    private UISprite line;

    private Pvp24Ranking pvp24Ranking;


    public void SetReceiver(Pvp24Ranking parent)
    {
        pvp24Ranking = parent;
    }


    public void SetView(bool flag)
    {
        NGUITools.SetActive(this.gameObject, flag);
    }

    /// <summary>
    /// Does nothing when the row has no player_base sprite.
    /// </summary>
    public void SetPlayerBaseView(bool flag)
    {
        if (player_base != null)
        {
            NGUITools.SetActive(player_base.gameObject, flag);
        }
    }

    public void SetRewadRankData(PvpRewadRankData data)
    {
        // A null entry returns before any widget changes, so the row keeps whatever it last
        // showed.
        if (data == null)
        {
            return;
        }

        if (rank_title != null)
        {
            // lowerRank 0 marks an open-ended tier, shown as upperRank followed by ～. A tier from
            // 4 to 10 shows both ends, and 4 to 4 shows a single rank.
            if (data.lowerRank == 0)
            {
                rank_title.text = string.Format("{0}位～", data.upperRank);
            }
            else if (data.upperRank == data.lowerRank)
            {
                rank_title.text = string.Format("{0}位", data.upperRank);
            }
            else
            {
                rank_title.text = string.Format("{0}位～{1}位", data.upperRank, data.lowerRank);
            }
        }
        SetRewardList(data.reward);
    }
    public void SetRewadPointData(PvpRewadPointData data)
    {
        if (data == null)
        {
            return;
        }

        if (rank_title != null)
        {
            // Only achievePoint is shown. The list has already sorted these rows from the highest
            // threshold down.
            rank_title.text = string.Format("{0}P以上取得で獲得", data.achievePoint);
        }
        SetRewardList(data.reward);
    }

    private void SetRewardList(PresentData[] rewardList)
    {
        // All four labels are cleared first, so a null or empty reward array leaves both columns
        // blank rather than showing the previous rewards.
        item_name01.text = string.Empty; item01_text.text = string.Empty; item_name02.text = string.Empty; item02_text.text = string.Empty;

        if (rewardList != null)
        {
            // The first column takes half the rewards rounded up, but at least five. 12 rewards
            // give 6 per column. 7 rewards give 4, raised to 5, so five go left and two go right.
            int halfCount = rewardList.Length / 2 + rewardList.Length % 2;
			if ( halfCount < 5 )
			{
				halfCount = 5;
			}
            for (int i = 0; i < rewardList.Length; i++)
            {
                if (i < halfCount)
                {
                    // The first reward in a column replaces the cleared text. Every later one adds
                    // a line break and then its text, so name lines and count lines stay paired.
                    if (i == 0)
                    {
                        item_name01.text = GetRewardName(rewardList[i]);
                        item01_text.text = GetRewardNumText(rewardList[i]);
                    }
                    else
                    {
                        item_name01.text += System.Environment.NewLine;
                        item01_text.text += System.Environment.NewLine;
                        item_name01.text += GetRewardName(rewardList[i]);
                        item01_text.text += GetRewardNumText(rewardList[i]);
                    }
                }
                else if (i == halfCount)
                {
                    // Index halfCount is the first entry of the second column; with 7 rewards that
                    // is index 5.
                    item_name02.text = GetRewardName(rewardList[i]);
                    item02_text.text = GetRewardNumText(rewardList[i]);
                }
                else
                {
                    item_name02.text += System.Environment.NewLine;
                    item02_text.text += System.Environment.NewLine;
                    item_name02.text += GetRewardName(rewardList[i]);
                    item02_text.text += GetRewardNumText(rewardList[i]);
                }
            }
        }

        // The highlight and divider sprites have their anchors recomputed against the labels after
        // the text changes.
        player_base.UpdateAnchors();
        line.UpdateAnchors();
    }

    private string GetRareString(int rare)
    {
        // A rarity with no entry in the common defines gives an empty prefix, leaving the name
        // with a leading space.
        if (MstDefinesGetter.GetCommon().rare.ContainsKey(rare))
        {
            return MstDefinesGetter.GetCommon().rare[rare];
        }
        return string.Empty;
    }

    private string GetRewardName(PresentData reward)
    {
        string name = string.Empty;
        // Categories not listed here return an empty name, and GetRewardNumText likewise returns
        // an empty count for them.
        switch (reward.category)
        {
            case PresentData.DataCategory.Card:
                int ObjMstID = reward.itemId;
                string mstid = ObjMstID.ToString();
                // Card rewards may be characters, equipment or items. The MonsterManager checks
                // pick which master table supplies the name and rarity.
                if (MonsterManager.IsCharaId(ObjMstID))
                {
                    MstMonster data = MstMonsterGetter.GetMstMonster(mstid);
                    if (data != null)
                    {
                        name = string.Format("{0} {1}", GetRareString(data.chara_rare), data.name);
                    }
                    else
                    {
                        // A missing master entry is only logged, and the name stays empty.
                        Debug.Log("not found chara mstid {0}", mstid);
                    }
                }
                else if (MonsterManager.IsEquipId(ObjMstID))
                {
                    WeaponData data = WeaponDataGetter.GetWeaponData(mstid);
                    if (data != null)
                    {
                        name = string.Format("{0} {1}", GetRareString(data.equip_rare), data.name);
                    }
                    else
                    {
                        Debug.Log("not found equip mstid {0}", mstid);
                    }
                }
                else if (MonsterManager.IsItemId(ObjMstID))
                {
                    ItemData data = ItemDataGetter.GetItemData(mstid);
                    if (data != null)
                    {
                        name = string.Format("{0} {1}", GetRareString(data.item_rare), data.name);
                    }
                    else
                    {
                        Debug.Log("not found item mstid {0}", mstid);
                    }
                }
                break;
            case PresentData.DataCategory.Item:
                int _mstid = reward.itemId;
                string _strMstid = _mstid.ToString();
                // This id text stays as the name unless the id passes IsItemId. In that case the
                // master item name replaces it, with no rarity prefix.
                name = string.Format("アイテム(id={0})", _mstid);
                if (MonsterManager.IsItemId(_mstid))
                {
                    ItemData data = ISettingGetter<JsonData, ItemData>.table(_strMstid);
                    name = string.Format("{0}", data.name);
                }
                break;
            case PresentData.DataCategory.ChargePoint:
            case PresentData.DataCategory.NoChargePoint:
                // Both point categories share one fixed label.
                name = string.Format("緋水晶");
                break;
            case PresentData.DataCategory.Money:
                name = string.Format("クレジット");
                break;
            case PresentData.DataCategory.FriendPoint:
                name = string.Format("フレンドP");
                break;
        }
        return name;
    }
    private string GetRewardNumText(PresentData reward)
    {
        string num = string.Empty;
        switch (reward.category)
        {
            case PresentData.DataCategory.Card:
                // {0,2} pads the count on the left to two characters, so 3 becomes × 3 and 12
                // becomes ×12. Money and friend points show the bare number without ×.
                num = string.Format("×{0,2}", reward.count);
                break;
            case PresentData.DataCategory.Item:
                num = string.Format("×{0,2}", reward.count);
                break;
            case PresentData.DataCategory.ChargePoint:
            case PresentData.DataCategory.NoChargePoint:
                num = string.Format("×{0,2}", reward.count);
                break;
            case PresentData.DataCategory.Money:
                num = string.Format("{0}", reward.count);
                break;
            case PresentData.DataCategory.FriendPoint:
                num = string.Format("{0}", reward.count);
                break;
        }
        return num;
    }
    protected override void awakeControll()
    {
        // Each label is found by its child name. SetRewardList writes the four item labels and
        // both sprites directly, so the row needs all of them.
        rank_title = this.getWidget<UILabel>("rank_title");


        item_name01 = this.getWidget<UILabel>("item_name01");
        item01_text = this.getWidget<UILabel>("item01_text");

        item_name02 = this.getWidget<UILabel>("item_name02");
        item02_text = this.getWidget<UILabel>("item02_text");

        player_base = this.getWidget<UISprite>("player_base");
        line = this.getWidget<UISprite>("line");

    }

    protected override void startControll() { }
    protected override void updateControll() { }
    protected override void destroyControll() { }

}
