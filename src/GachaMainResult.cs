/*
 * Turns the gacha draw response JSON into typed results: one GachaResult per drawn entry, one
 * ExtraResult per overflow entry, plus the campaign limit and remaining counts. The constructor
 * walks each array in order and hands every element to the nested class's constructor, which casts
 * its fields directly.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// GACHAのAPIをコールした際。
/// 抽選結果を保持するクラス
/// </summary>
[System.Serializable]
public class GachaMainResult
{
    /// <summary>
    /// GACHA結果
    /// </summary>
    public List<GachaResult> gachaResult;

    /// <summary>
    /// オーバーフロー分
    /// </summary>
    public List<ExtraResult> extraResult;

    /// <summary>
    /// キャンペーン実行回数
    /// </summary>
    public int campaignLimitCount { get; set; }

    /// <summary>
    /// キャンペーン残回数
    /// </summary>
    public int campaignRestCount { get; set; }

    public GachaMainResult (JsonData v)
    {
        var masterCharacter = ISettingGetter<JsonData, MstMonster>.GetAll();

        // When gachaResult is not a JSON array, the list is left null rather than empty, so
        // readers must check for null. For example, three array elements yield three GachaResult
        // items in the same order.
        if (v["gachaResult"].IsArray)
        {
            var board = v["gachaResult"];
            gachaResult = new List<GachaResult>();
            if (board != null)
            {
                for (int i = 0 ; i < board.Count ; i ++)
                {
                    var boardValue = board[i];

                    var result = new GachaResult(boardValue);
                    

                    gachaResult.Add(result);
                }
            }
        }

        // Same rule for extraResult: a non-array value leaves extraResult null.
        if (v["extraResult"].IsArray)
        {
            var board = v["extraResult"];
            extraResult = new List<ExtraResult>();
            if (board != null)
            {
                for (int i = 0 ; i < board.Count ; i ++)
                {
                    var boardValue = board[i];

					var result = new ExtraResult(boardValue);
                    extraResult.Add(result);
                }
            }
        }

        // Both campaign counts are read unconditionally, so the response must carry them as
        // integers or the cast fails.
        campaignLimitCount = (int)v["campaignLimitCount"];
        campaignRestCount = (int)v["campaignRestCount"];
    }

    [System.Serializable]
    public class GachaResult
    {
        /// <summary>
        /// インベントリID
        /// </summary>
        public int inventoryId { get; set; }

        /// <summary>
        /// NEWフラグ(true：new、false：既所持）
        /// </summary>
        public bool newFlag { get; set; }

        /// <summary>
        /// レベル
        /// </summary>
        public int level { get; set; }

        /// <summary>
        /// 累計経験値
        /// </summary>
        public int exp { get; set; }

        /// <summary>
        /// 限界突破回数
        /// </summary>
        public int limitBreakCount { get; set; }

        /// <summary>
        /// 覚醒回数
        /// </summary>
        public int awakeCount { get; set; }

        /// <summary>
        /// オーバーフローフラグ
        /// </summary>
        public bool overflowFlag { get; set; }

        /// <summary>
        /// Every key must be present with a matching JSON type. A missing or differently typed
        /// field makes the cast fail and aborts the whole GachaMainResult construction.
        /// </summary>
        public GachaResult(JsonData v)
        {
            inventoryId = (int)v["inventoryId"];
            newFlag = (bool)v["newFlag"];
            overflowFlag = (bool)v["overflowFlag"];
            level = (int)v["level"];
            exp = (int)v["exp"];
            limitBreakCount = (int)v["limitBreakCount"];
            awakeCount = (int)v["awakeCount"];
        }
    }

    [System.Serializable]
    public class ExtraResult
    {
        /// <summary>
        /// CATEGORY
        ///  1：PLAYER EXP(NOの部分はEXP増加値)
        ///	2：リソース(NOの部分はリソースID)
        ///	3：キャラ欠片(NOの部分はキャラID)
        /// 4：N獲得_No
        /// </summary>
        public int category { get; set; }

        /// <summary>
        /// ITEM-ID
        /// </summary>
        public int itemId { get; set; }

        /// <summary>
        /// COUNT
        /// </summary>
        public int count { get; set; }

        /// <summary>
        /// Reads the three integers as given; how itemId is interpreted depends on category.
        /// </summary>
        public ExtraResult(JsonData v)
        {
            category = (int)v["category"];
            itemId = (int)v["itemId"];
            count = (int)v["count"];
        }
    }
}
