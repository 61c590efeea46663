using UnityEngine;
using LitJson;

/// <summary>
/// アイテム所持数管理情報Json格納クラス
/// </summary>
public class JsonData_SetInventoryUserData : JsonData
{
}
