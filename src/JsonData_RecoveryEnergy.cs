using UnityEngine;
using LitJson;

/// <summary>
/// スタミナ回復Json格納クラス
/// </summary>
public class JsonData_RecoveryEnergy : JsonData
{
}

/// <summary>
/// スタミナ回復取得クラス
/// </summary>
[System.Serializable]
public class RecoveryEnergy : ISetting
{
	/// <summary>InventoryPoint.Freeは無料確定ポイント、paidは変動してUnium課金したもの</summary>
    public int freePoint { get; set; }
    /// <summary>有償石</summary>
    public int paidPoint { get; set; }
    /// <summary>スタミナ</summary>
    public int stamina { get; set; }
}
