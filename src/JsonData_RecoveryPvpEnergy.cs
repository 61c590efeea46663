using UnityEngine;
using LitJson;

/// <summary>
/// PVPスタミナ回復Json格納クラス
/// </summary>
public class JsonData_RecoveryPvpEnergy : JsonData
{
}

/// <summary>
/// PVPスタミナ回復取得クラス
/// </summary>
[System.Serializable]
public class RecoveryPvpEnergy : ISetting
{
	/// <summary>InventoryPoint.Freeは無料確定ポイント、paidは変動してUnium課金したもの</summary>
    public int freePoint { get; set; }
    /// <summary>有償石</summary>
    public int paidPoint { get; set; }
    /// <summary>スタミナ</summary>
    public int pvpStamina { get; set; }
}
