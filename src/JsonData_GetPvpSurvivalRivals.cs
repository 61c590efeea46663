/*
 * Shapes for the survival rivals data: PvpSurvivalRivals carries mode and cost fields, the user's
 * own attack, HP and speed totals, a rivalList and a separate rivalHelper. Each rival extends
 * UserProfileBase with a box number, a string difficulty id, two weapon slots, sub inventory ids,
 * its own three totals and a rank. PvpEvaluationParameter holds the same three totals as plain
 * fields that start at 0.
 */
using UnityEngine;
using LitJson;

public class JsonData_GetPvpSurvivalRivals : JsonData { };

/// <summary>
/// PVPサバイバルライバルデータ
/// </summary>

[System.Serializable]
public class PvpSurvivalRivals : ISetting
{
    /// <summary>
    /// The same three mode and cost members as in PvpSurvivalTop, declared separately in each
    /// class.
    /// </summary>
    public int currentSelectMode { get; set; }
    public int consumableCost { get; set; }
    public MyDateTime costLastRecoveredDate { get; set; }

    /// <summary>ユーザ：全ステータス合計：攻撃力</summary>
    public int userAttackTotal { get; set; }
    /// <summary>ユーザ：全ステータス合計：HP</summary>
    public int userHitPointTotal { get; set; }
    /// <summary>ユーザ：全ステータス合計：スピード</summary>
    public int userSpeedTotal { get; set; }

    public PvpSurvivalRivalData[] rivalList { get; set; }
    /// <summary>
    /// A single entry kept outside rivalList, as in PvpDistrictRivals.
    /// </summary>
    public PvpSurvivalRivalData rivalHelper { get; set; }
}

/// <summary>
/// PVPサバイバルライバル情報
/// </summary>
[System.Serializable]
public class PvpSurvivalRivalData : UserProfileBase
{
	/// <summary>ライバルの箱の番号</summary>
	public int boxNumber { get; set; }
    /// <summary>難易度取得</summary>
    public string difficultyId { get; set; }
	/// <summary>武器データ</summary>
	public PvpSurvivalRivalWeaponData weapon { get; set; }
    /// <summary>
    /// Second weapon slot, of the same type as weapon but with no summary of its own.
    /// </summary>
    public PvpSurvivalRivalWeaponData weapon2 { get; set; }
    /// <summary>
    /// A public field rather than an auto-property, unlike every other member of this class.
    /// </summary>
    public string[] subInventoryIdList;

	/// <summary>全ステータス合計：攻撃力</summary>
	public int attackTotal { get; set; }
	/// <summary>全ステータス合計：HP</summary>
	public int hitPointTotal { get; set; }
	/// <summary>全ステータス合計：スピード</summary>
	public int speedTotal { get; set; }

	/// <summary>ランキング順位</summary>
	public int rank { get; set; }
}

/// <summary>
/// 武器マスタ情報
/// </summary>
[System.Serializable]
public class PvpSurvivalRivalWeaponData
{
	/// <summary>エクイップID</summary>
	public int equipId { get; set; }
	/// <summary>武器レベル</summary>
	public int level { get; set; }
	/// <summary>武器経験値</summary>
	public int exp { get; set; }
    //天井の情報
    public int limitbreakCount { get; set; }

    /// <summary>ＨＰ</summary>
    public int hitPoint { get; set; }
    /// <summary>攻撃力</summary>
    public int attack { get; set; }
    /// <summary>速さ</summary>
    public int speed { get; set; }
}

/// <summary>
/// 評価パラメータ取得
/// </summary>
[System.Serializable]
public class PvpEvaluationParameter
{
	/// <summary>攻撃力</summary>
	public int attackTotal = 0;
	/// <summary>ＨＰ</summary>
	public int hitPointTotal = 0;
	/// <summary>ｽﾋﾟｰﾄﾞ</summary>
	public int speedTotal = 0;
}
