/*
 * Shapes for the district rivals data: PvpDistrictRivals repeats the timer and cost fields of
 * PvpDistrictList, then adds an array of rivals plus one separate rivalHelper entry of the same
 * type. Each rival extends UserProfileBase with an average deck level and two
 * PvpDistrictRivalWeaponData slots, which hold level, experience, limit breaks and three stats.
 */
using UnityEngine;
using LitJson;

public class JsonData_GetPvpDistrictRivals : JsonData { };

/// <summary>
/// PVP地区ライバルデータ
/// </summary>

[System.Serializable]
public class PvpDistrictRivals : ISetting
{
	public int currentSelectMode { get; set; }
	public int currentDistrictTimerId { get; set; }
	public int nextDistrictTimerId { get; set; }
	public MyDateTime currentDistrictTimerStartDate { get; set; }
	public MyDateTime nextDistrictTimerStartDate { get; set; }
	public int secondsToNextDistrictTimer { get; set; }
	public int consumableCost { get; set; }
	public MyDateTime costLastRecoveredDate { get; set; }

	public PvpDistrictRivalData[] rivalList { get; set; }
	/// <summary>
	/// A single entry kept outside rivalList, so code that walks rivalList alone never sees it.
	/// </summary>
	public PvpDistrictRivalData rivalHelper { get; set; }
}

/// <summary>
/// ライバル情報
/// </summary>
[System.Serializable]
public class PvpDistrictRivalData : UserProfileBase
{
	/// <summary>平均デッキ</summary>
	public int deckAvarageLevel { get; set; }

	/// <summary>武器データ</summary>
	public PvpDistrictRivalWeaponData weapon { get; set; }
    /// <summary>
    /// Second weapon slot, of the same type as weapon but with no summary of its own.
    /// </summary>
    public PvpDistrictRivalWeaponData weapon2 { get; set; }

}

/// <summary>
/// ライバル武器情報
/// </summary>
[System.Serializable]
public class PvpDistrictRivalWeaponData
{
	/// <summary>エクイップID</summary>
	public int equipId { get; set; }
	/// <summary>武器レベル</summary>
	public int level { get; set; }
	/// <summary>武器経験値</summary>
	public int exp { get; set; }
	/// <summary>限界突破回数</summary>
	public int limitbreakCount { get; set; }
	/// <summary>ＨＰ</summary>
	public int hitPoint { get; set; }
	/// <summary>攻撃力</summary>
	public int attack { get; set; }
	/// <summary>速さ</summary>
	public int speed { get; set; }
}
