/*
 * Shapes of the district list data: an empty JsonData subclass names the raw type, and
 * PvpDistrictList is the typed ISetting record that PvpDistrictListGetter pairs with it. The
 * record holds the current and next district timers, the consumable cost, survival and ranking
 * state, and three optional dialogs, each with its own flag. It ends with an array of
 * PvpDistrictData, and each district nests a PvpRaidInfo and an array of PvpBossData. The
 * suppression dialog type carries nested DifficultyType constants for its difficultyType value.
 * The types hold data only and contain no logic.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Declares no members of its own; it lets the getter name a distinct raw type as the first type
/// argument of ISettingGetter, next to PvpDistrictList.
/// </summary>
public class JsonData_GetPvpDistrictList : JsonData { };

/// <summary>
/// PVP地区リストデータ
/// </summary>

[System.Serializable]
public class PvpDistrictList : ISetting
{
    /// <summary>
    /// These eight fields, from currentSelectMode to costLastRecoveredDate, are declared again in
    /// PvpDistrictRivals, and the mode and cost fields again in both survival types; each class
    /// keeps its own copy, so a change here does not carry over to them.
    /// </summary>
    public int currentSelectMode { get; set; }
    public int currentDistrictTimerId { get; set; }
    public int nextDistrictTimerId { get; set; }
    public MyDateTime currentDistrictTimerStartDate { get; set; }
    public MyDateTime nextDistrictTimerStartDate { get; set; }
    /// <summary>
    /// A plain int count of seconds, unlike the timer start dates around it, which are MyDateTime
    /// values.
    /// </summary>
    public int secondsToNextDistrictTimer { get; set; }
    public int consumableCost { get; set; }
    public MyDateTime costLastRecoveredDate { get; set; }

    /// <summary>
    /// A plain int status code; no constants for its values are declared beside it, unlike
    /// difficultyType in PvpSuppressionDialogInfo.
    /// </summary>
    public int survivalModeStatus { get; set; }
    public MyDateTime rankingDeadlineDate { get; set; }
    /// <summary>
    /// rankingOpenFlag and currentRankingId are also declared as separate properties in
    /// PvpRankingListHighest, PvpRankingListNeighbor and PvpSurvivalTop.
    /// </summary>
    public bool rankingOpenFlag { get; set; }
    public int currentRankingId { get; set; }
    public int userClearDistrictCount { get; set; }

    /// <summary>
    /// Each of the three dialogs is a bool flag plus a payload object, and the two are independent
    /// properties, so a true flag does not by itself guarantee a non-null payload.
    /// </summary>
    public bool dialogFlag { get; set; }
    public PvpSuppressionDialogInfo dialog { get; set; }
    public bool bossArrivalDialogFlag { get; set; }
    public PvpBossArrivalDialogInfo bossArrivalDialog { get; set; }
    public bool completionDialogFlag { get; set; }
    public PvpCompletionDialogInfo completionDialog { get; set; }

    /// <summary>
    /// No initializer, so the array stays null until it is assigned.
    /// </summary>
    public PvpDistrictData[] districtList { get; set; }
}

/// <summary>
/// 鎮圧ダイアログ情報
/// </summary>
[System.Serializable]
public class PvpSuppressionDialogInfo
{
    /// <summary>地方番号</summary>
    public int districtNumber { get; set; }
    /// <summary>PVP報酬タイプ</summary>
    public int type { get; set; }
    /// <summary>称号ID</summary>
    public int honorId { get; set; }
    /// <summary>有料ポイント</summary>
    public int paidPoint { get; set; }
    /// <summary>難易度タイプ</summary>
    public int difficultyType { get; set; }
    /// <summary>クリア回数</summary>
    public int clearCount { get; set; }

    /// <summary>難易度タイプの値 (difficultyType)</summary>
    public static class DifficultyType
    {
        /// <summary>
        /// NONE is 0, the default value of an int, so a PvpSuppressionDialogInfo whose
        /// difficultyType was never set reads as NONE.
        /// </summary>
        public const int NONE = 0;
        public const int NORMAL = 1;
        public const int HARD = 2;
        public const int NIGHTMARE = 3;
    }
}

/// <summary>
/// BOSS出現ダイアログ情報
/// </summary>
[System.Serializable]
public class PvpBossArrivalDialogInfo
{
    /// <summary>地方番号</summary>
    public int districtNumber { get; set; }
    /// <summary>PVP報酬タイプ</summary>
    public int type { get; set; }
}

/// <summary>
/// 鎮圧完了ダイアログ情報
/// </summary>
[System.Serializable]
public class PvpCompletionDialogInfo
{
    /// <summary>最終地方番号</summary>
    public int lastDistrictNumber { get; set; }
    /// <summary>鎮圧地方数</summary>
    public int districtCount { get; set; }
    /// <summary>報酬タイプ</summary>
    public int type { get; set; }
    /// <summary>称号ID</summary>
    public int honorId { get; set; }
    /// <summary>有料ポイント</summary>
    public int paidPoint { get; set; }
    /// <summary>報酬受取情報</summary>
    public PresentData[] reward { get; set; }
}

/// <summary>
/// 地区情報
/// </summary>
[System.Serializable]
public class PvpDistrictData
{
    /// <summary>地方ID</summary>
    public string districtId { get; set; }
    /// <summary>公開フラグ</summary>
    public bool openFlag { get; set; }
    /// <summary>地方名</summary>
    public string name { get; set; }
    /// <summary>地方番号</summary>
    public int number { get; set; }
    /// <summary>地方達成人数</summary>
    public int totalProgress { get; set; }
    /// <summary>称号ID</summary>
    public int honorId { get; set; }
    /// <summary>自分達成タイプ</summary>
    public int userProgressType { get; set; }
    /// <summary>自分挑戦フラグ</summary>
    public bool userTriedFlag { get; set; }
    /// <summary>自分鎮圧率（％）</summary>
    public int userProgress { get; set; }
    /// <summary>BOSS出現フラグ</summary>
    public bool bossArrivalFlag { get; set; }
    /// <summary>クリア回数</summary>
    public int clearCount { get; set; }
    /// <summary>クエストID</summary>
    public int[] questIdList { get; set; }
    /// <summary>キャンペーンフラグ</summary>
    public bool campaignFlag { get; set; }
    /// <summary>キャンペーン種別</summary>
    public int campaignType { get; set; }
    /// <summary>キャンペーン値</summary>
    public float campaignValue { get; set; }
    /// <summary>キャンペーン終了日時</summary>
    public MyDateTime campaignEndDate { get; set; }
    /// <summary>RAID開催フラグ</summary>
    public bool raidFlag { get; set; }
    /// <summary>RAID情報</summary>
    public PvpRaidInfo raidInfo { get; set; }

    //以下バトルで使用
    /// <summary>BOSS敵リスト</summary>
    public PvpBossData[] bossEnemyList { get; set; }
}

/// <summary>
/// RAID情報
/// </summary>
[System.Serializable]
public class PvpRaidInfo
{
    /// <summary>RAIDタイマーID</summary>
    public int timerId { get; set; }
    /// <summary>RAID終了日時</summary>
    public MyDateTime endDate { get; set; }
}

/// <summary>
/// BOSSデータ
/// </summary>
[System.Serializable]
public class PvpBossData
{
    /// <summary>クエストID</summary>
    public int questId { get; set; }
    /// <summary>クリア回数</summary>
    public int clearCount { get; set; }
    /// <summary>エネミーID</summary>
    public string enemyId { get; set; }
    /// <summary>在庫ID</summary>
    public string inventoryId { get; set; }
    /// <summary>推奨レベル</summary>
    public int recommendLevel { get; set; }
    /// <summary>限界突破数</summary>
    public int enemyLimitbreakCount { get; set; }
    /// <summary>Weapon.csvのmstId</summary>
    public string weaponMstId { get; set; }
    /// <summary>報酬ドロップマスタID1</summary>
    public int rewardMstId1 { get; set; }
    /// <summary>報酬ドロップマスタID2</summary>
    public int rewardMstId2 { get; set; }
    /// <summary>報酬ドロップマスタID3</summary>
    public int rewardMstId3 { get; set; }
    /// <summary>報酬ドロップ確率1（％）</summary>
    public int rewardPercent1 { get; set; }
    /// <summary>報酬ドロップ確率2（％）</summary>
    public int rewardPercent2 { get; set; }
    /// <summary>報酬ドロップ確率3（％）</summary>
    public int rewardPercent3 { get; set; }
}
