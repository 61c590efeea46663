/*
 * Shapes for the survival top data: PvpSurvivalTop gathers ranking state, mode and cost fields,
 * and a boss arrival gauge. The gauge is given as a current percent, a maximum, a per-second fall
 * rate and the date it last fell, next to the arriving boss's end date, part id, points and enemy
 * setting. It also carries a flag with an array of prize dialogs and a Pvp24RankingInfo. That
 * ranking info nests the next rank and point rewards, the current period's counts, and two raw
 * JsonData members. No member here computes any of these values.
 */
using UnityEngine;
using LitJson;

public class JsonData_GetPvpSurvivalTop : JsonData { };

/// <summary>
/// PVPサバイバルトップデータ
/// </summary>

[System.Serializable]
public class PvpSurvivalTop : ISetting
{
	public bool rankingOpenFlag { get; set; }
	public int currentSelectMode { get; set; }
	public int consumableCost { get; set; }
	public MyDateTime costLastRecoveredDate { get; set; }
	public int currentRankingId { get; set; }
	public MyDateTime rankingCalculatedDate { get; set; }
	public bool isBossArrival { get; set; }
	/// <summary>
	/// bossArrivalPercent and bossArrivalPercentDownPerSec are floats while bossArrivalMaxPercent
	/// is an int, so C# converts the int to float when they are compared or combined.
	/// </summary>
	public float bossArrivalPercent { get; set; }
	public MyDateTime bossArrivalPercentDownedDate { get; set; }
	public float bossArrivalPercentDownPerSec { get; set; }
	public int bossArrivalMaxPercent { get; set; }
	public MyDateTime arrivalBossEndDate { get; set; }
	public int arrivalBossPartId { get; set; }
	public int arrivalBossRankingPoint { get; set; }

	/// <summary>
	/// Holds only ids and a limit break count, a subset of PvpBossData's fields, but as a separate
	/// type that cannot be used in its place.
	/// </summary>
	public Pvp24BossEnemySetting arrivalBossEnemySetting { get; set; }

	/// <summary>
	/// dialogFlag and dialogList are independent properties, so a true flag does not by itself
	/// guarantee a non-null or non-empty list.
	/// </summary>
	public bool dialogFlag { get; set; }
	public Pvp24PrizeDialogInfo[] dialogList { get; set; }

	/// <summary>
	/// Pvp24RankingInfo mixes typed members with currentMonthInfo and totalInfo, which stay raw
	/// LitJson JsonData and are read through JsonData's own accessors; its totalUserPoint is a long
	/// while the other point values are int.
	/// </summary>
	public Pvp24RankingInfo rankingInfo { get; set; }

}

/// <summary>
/// 賞金ダイアログ情報
/// </summary>
[System.Serializable]
public class Pvp24PrizeDialogInfo
{
	/// <summary>報酬受取ダイアログ種別</summary>
	public int type { get; set; }
	/// <summary>ランキングポイント</summary>
	public int rankingPoint { get; set; }
	/// <summary>報酬受取情報</summary>
	public PresentData[] reward { get; set; }
	/// <summary>称号ID</summary>
	public int honorId { get; set; }
}

/// <summary>
/// BOSSデータ
/// </summary>
[System.Serializable]
public class Pvp24BossEnemySetting
{
	/// <summary>クエストId</summary>
	public int questId { get; set; }
	/// <summary>エネミーID</summary>
	public string enemyId { get; set; }
	/// <summary>在庫ID</summary>
	public string inventoryId { get; set; }
	/// <summary>限界突破数</summary>
	public int enemyLimitbreakCount { get; set; }
	/// <summary>Weapon.csvのmstId</summary>
	public string weaponMstId { get; set; }
}

/// <summary>
/// ランキング情報
/// </summary>
[System.Serializable]
public class Pvp24RankingInfo
{
	/// <summary>現在のユーザーランク</summary>
	public int currentUserRank { get; set; }
	/// <summary>現在のユーザーランクポイント</summary>
	public int currentUserPoint { get; set; }
	/// <summary>ユーザー累計ポイント</summary>
	public long totalUserPoint { get; set; }
	/// <summary>次の報酬ランク(下限順位)</summary>
	public int nextRangeLastRank { get; set; }
	/// <summary>次の報酬ランクポイント(下限ポイント)</summary>
	public int nextRangeLastPoint { get; set; }
	/// <summary>次の報酬ランク(下限順位)報酬受取IDリスト</summary>
	public string nextRangeRewardInventory { get; set; }
	/// <summary>次の報酬ランク情報</summary>
	public Pvp24RankingRewardInfo nextRankRewardInfo { get; set; }
	/// <summary>次の獲得ポイント報酬情報(月)</summary>
	public Pvp24PointRewardInfo nextPeriodPointRewardInfo { get; set; }
	/// <summary>次の獲得ポイント報酬情報(累計)</summary>
	public Pvp24PointRewardInfo nextTotalPointRewardInfo { get; set; }
	/// <summary>現在の情報(月)</summary>
	public Pvp24PeriodInfo currentPeriodInfo { get; set; }
	/// <summary>今月の情報</summary>
	public JsonData currentMonthInfo { get; set; }
	/// <summary>累計情報</summary>
	public JsonData totalInfo { get; set; }
}

/// <summary>
/// ランク報酬情報
/// </summary>
[System.Serializable]
public class Pvp24RankingRewardInfo
{
	/// <summary>順位(下限)</summary>
	public int rank { get; set; }
	/// <summary>報酬受取情報</summary>
	public PresentData[] reward { get; set; }
}

/// <summary>
/// ポイント報酬情報
/// </summary>
[System.Serializable]
public class Pvp24PointRewardInfo
{
	/// <summary>ポイント(下限)</summary>
	public int point { get; set; }
	/// <summary>報酬受取情報</summary>
	public PresentData[] reward { get; set; }
}

/// <summary>
/// PVP情報
/// </summary>
[System.Serializable]
public class Pvp24PeriodInfo
{
	/// <summary>獲得ポイント</summary>
	public int point { get; set; }
	/// <summary>順位</summary>
	public int rank { get; set; }
	/// <summary>勝利数</summary>
	public int wonCount { get; set; }
	/// <summary>敗北数</summary>
	public int lostCount { get; set; }
	/// <summary>最大連続勝利数</summary>
	public int consecutiveWon { get; set; }
	/// <summary>取得称号数</summary>
	public int distinctHonorCount { get; set; }
	/// <summary>締切日時</summary>
	public MyDateTime deadlineDate { get; set; }
}
