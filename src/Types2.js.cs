/*
 * Declares the JSON-mapped result shapes for PvP quest start and end responses, plus getters that
 * pair a JsonData dummy type with a result type through ISettingGetter. Each end dummy's static
 * GetAll forwards to its getter's GetAll and returns a string-keyed dictionary of results.
 * Boss-quest end and plain PvP end both produce PvpQuestEndResult, and Pvp24QuestEndResult extends
 * that type with ranking-point and boss-gauge fields. PvP24BossQuestStartResult adds nothing to
 * PvPBossQuestStartResult, and the start dummies declare no members.
 */
using LitJson;

/// <summary>
/// [2歳から] PVP24ボスクエスト開始基本型
/// </summary>
[System.Serializable]
public class PvP24BossQuestStartResult : PvPBossQuestStartResult
{

}

/// <summary>
/// [2歳から] PVP24クエスト勝利終了時のResultで使用しているDummyデータ
/// </summary>
public class JsonData_Pvp24QuestEndDummy : JsonData
{
	/// <summary>
	/// Pvp24QuestEndGetter declares no members of its own, so this GetAll comes from ISettingGetter
	/// closed over this dummy and Pvp24QuestEndResult. The values are therefore typed as
	/// Pvp24QuestEndResult, which exposes the ranking and boss-gauge fields without any cast.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, Pvp24QuestEndResult> GetAll() { return Pvp24QuestEndGetter.GetAll(); }
}

/// <summary>
/// [2歳から] PVP24クエスト勝利終了Result
/// </summary>
[System.Serializable]
public class Pvp24QuestEndResult : PvpQuestEndResult
{
    /// <summary>旅Rのランキングポイント加算量</summary>
    public int addRankingPoint { get; set; }
    /// <summary>旅Rのランキングポイント加算後</summary>
    public int monthlyRankingPointAfter { get; set; }
    /// <summary>累計ランキングポイント加算後</summary>
    public int totalRankingPointAfter { get; set; }
    /// <summary>旅Rのランキング締切日時</summary>
    public MyDateTime rankingDeadlineDate { get; set; }

    /// <summary>ボス到達フラグ</summary>
    public bool isBossArrival { get; set; }
    /// <summary>ボス討伐ゲージの到達率</summary>
    public float bossArrivalPercent { get; set; }
    /// <summary>ボス討伐ゲージが到達率に到達した日時</summary>
    public MyDateTime bossArrivalPercentDownedDate { get; set; }
    /// <summary>ボス討伐ゲージが到達率から1秒間に減算される量</summary>
    public float bossArrivalPercentDownPerSec { get; set; }
    /// <summary>ボス討伐ゲージが最も上昇した最大値</summary>
    public int bossArrivalMaxPercent { get; set; }
    /// <summary>ボス討伐ゲージを倒せる制限時間</summary>
    public MyDateTime arrivalBossEndDate { get; set; }
    /// <summary>ボスのパーツID</summary>
    public int arrivalBossPartId { get; set; }
    /// <summary>ボス討伐報酬として付与されるランキングポイント</summary>
    public int arrivalBossRankingPoint { get; set; }
    /// <summary>到達したボスの编成情報</summary>
    public Pvp24BossEnemySetting arrivalBossEnemySetting { get; set; }
}

/// <summary>
/// [2歳から] PVP24クエスト勝利終了Getter
/// </summary>
public class Pvp24QuestEndGetter : ISettingGetter<JsonData_Pvp24QuestEndDummy, Pvp24QuestEndResult>
{

}

/// <summary>
/// [2歳から] PVP24クエスト開始時のResultで使用しているDummyデータ
/// </summary>
public class JsonData_Pvp24QuestStart : JsonData
{

}

/// <summary>
/// [2歳から] PVP24クエスト開始基本型
/// </summary>
[System.Serializable]
public class PvP24QuestStartResult : PvPQuestStartResult
{

}

/// <summary>
/// [2歳から] PVPボスクエスト勝利時のResultで使用しているDummyデータ
/// </summary>
public class JsonData_PvpBossQuestEndDummy : JsonData
{
	/// <summary>
	/// PvpBossQuestEndGetter is closed over PvpQuestEndResult rather than a boss-specific type.
	/// Boss-quest end entries therefore share the plain PvP end shape, and code that needs
	/// Pvp24QuestEndResult fields must use JsonData_Pvp24QuestEndDummy instead.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, PvpQuestEndResult> GetAll() { return PvpBossQuestEndGetter.GetAll(); }
}

/// <summary>
/// [2歳から] PVPボスクエスト勝利終了Getter
/// </summary>
public class PvpBossQuestEndGetter : ISettingGetter<JsonData_PvpBossQuestEndDummy, PvpQuestEndResult>
{

}

/// <summary>
/// [2歳から] PVPボスクエスト開始時のResultで使用しているDummyデータ
/// </summary>
public class JsonData_PvpBossQuestStart : JsonData
{

}

/// <summary>
/// [2歳から] PVPボスクエスト開始基本型
/// </summary>
[System.Serializable]
public class PvPBossQuestStartResult : ISetting
{
    /// <summary>暗号化した文字列</summary>
    public string encrypted { get; set; }
    /// <summary>ランダムな文字列</summary>
    public string random { get; set; }
    /// <summary>クエストインスタンスID</summary>
    public int instanceId { get; set; }
	/// <summary>クリア率</summary>
    public int clear { get; set; }
    /// <summary>ステータス(ResApi.QuestStatus型)</summary>
    public ApiRes_QuestStatus status { get; set; }
    /// <summary>問題データ(JsonData)</summary>
    public JsonData QuestData { get; set; }
    /// <summary>敵情報</summary>
    public JsonData battleTableSetting { get; set; }
    /// <summary>相方</summary>
    public QuestCooper helperList { get; set; }
    /// <summary>現在選択されているモード番号</summary>
    public int currentSelectMode { get; set; }
    /// <summary>現在のタイマーID</summary>
    public int currentDistrictTimerId { get; set; }
    /// <summary>次回のタイマーID</summary>
    public int nextDistrictTimerId { get; set; }
    /// <summary>現在のタイマーの開始日時</summary>
    public MyDateTime currentDistrictTimerStartDate { get; set; }
    /// <summary>次回のタイマーの開始日時</summary>
    public MyDateTime nextDistrictTimerStartDate { get; set; }
    /// <summary>次回タイマーまでの秒数</summary>
    public int secondsToNextDistrictTimer { get; set; }
    /// <summary>PVPボスクエストで消費するAPの実数値</summary>
    public int consumableCost { get; set; }
    /// <summary>PVPボスクエストで消費するAPのリカバリータイマーを最後に進めた日時</summary>
    public MyDateTime costLastRecoveredDate { get; set; }
    /// <summary>クエスト開始時のサイン情報</summary>
    public string startSignature { get; set; }
}

/// <summary>
/// [2歳から] PVP勝利終了時のResultで使用しているDummyデータ
/// </summary>
public class JsonData_PvpQuestEndDummy : JsonData
{
	/// <summary>
	/// Forwards to PvpQuestEndGetter, which binds this dummy to PvpQuestEndResult in the same way
	/// as the boss-quest pairing above. Both lookups yield dictionaries with the same value type
	/// but come from separate getter classes.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, PvpQuestEndResult> GetAll() { return PvpQuestEndGetter.GetAll(); }
}

/// <summary>
/// [2歳から] PVP終了時のResultで返却しているステータス群
/// </summary>
public class EndPvpQuestResultStatus
{
    /// <summary>プレイヤーのレベル</summary>
    public int level { get; set; }
    /// <summary>プレイヤーの現在の経験値</summary>
    public int exp { get; set; }
    /// <summary>プレイヤーの次のレベルまでに必要な経験値</summary>
    public int nextExp { get; set; }
    /// <summary>プレイヤーの疲労度</summary>
    public int stamina { get; set; }
    /// <summary>プレイヤーのPVP用の疲労度</summary>
    public int pvpstamina { get; set; }
    /// <summary>プレイヤーの疲労度の最大値</summary>
    public int maxStamina { get; set; }
    /// <summary>プレイヤーの疲労度を最後に更新した時刻</summary>
    public JsonData lastUpdateStaminaDate { get; set; }
    /// <summary>プレイヤーのPVP用の疲労度を最後に更新した時刻</summary>
    public JsonData lastUpdatePvpStaminaDate { get; set; }
    /// <summary>プレイヤーの所持金</summary>
    public int money { get; set; }
    /// <summary>プレイヤーのフレンドポイント</summary>
    public int friendPoint { get; set; }
    /// <summary>
    /// This property is separate from maxStamina above because C# names are case-sensitive, so each
    /// of the two binds to a differently cased member name when the JSON is mapped.
    /// </summary>
    public int MaxStamina { get; set; }
    /// <summary>プレイヤーのフレンドポイントの最大値</summary>
    public int MaxFriend { get; set; }
}

/// <summary>
/// [2歳から] PVP勝利終了基本型
/// </summary>
[System.Serializable]
public class PvpQuestEndResult : QuestEndResult
{
    /// <summary>初回クリア報酬が含まれる可能性のある箱</summary>
    public JsonData[] firstClearData { get; set; }

    /// <summary>
    /// Holds an integer error value returned with the end result, next to the inherited
    /// QuestEndResult fields; this file attaches no meaning to any particular value.
    /// </summary>
    public int error { get; set; }

    /// <summary>報酬</summary>
    public EndQuestResultCommonDropList[] dropItem { get; set; }
    /// <summary>デバック用敵格納リスト（stringフォーマットでjsonDataを格納）</summary>
    public string[] enemyList { get; set; }
    /// <summary>報酬箱ID格納リスト（素材等の報酬がある場合のみ）</summary>
    public string[] resultTreasureBox { get; set; }
    /// <summary>KPIデータ</summary>
    public JsonData kpi { get; set; }
}

/// <summary>
/// [2歳から] PVP勝利終了Getter
/// </summary>
public class PvpQuestEndGetter : ISettingGetter<JsonData_PvpQuestEndDummy, PvpQuestEndResult>
{

}

/// <summary>
/// [2歳から] PVP開始時のResultで使用しているDummyデータ
/// </summary>
public class JsonData_PvpQuestStart : JsonData
{

}
