using UnityEngine;
using LitJson;

/// <summary>
/// BOX拡張情報Json格納クラス
/// </summary>
public class JsonData_ExtendInventory : JsonData
{
}

/// <summary>
/// BOX拡張情報取得クラス
/// </summary>
[System.Serializable]
public class ExtendInventory : ISetting
{
	/// <summary>InventoryPoint.Freeは無料確定ポイント、paidは変動してUnium課金したもの</summary>
	public int freePoint{ get; set; }
	/// <summary>InventoryPoint.Freeは無料確定ポイント、paidは変動してUnium課金したもの</summary>
	public int paidPoint{ get; set; }
	/// <summary>一般アイテムの最大数</summary>
	public int maxInventory{ get; set; }
	/// <summary>装備アイテムの最大数</summary>
    public int maxEquip { get; set; }
}
