using UnityEngine;
using LitJson;

/// <summary>
/// 装備アイテム装備管理情報Json格納クラス
/// </summary>
public class JsonData_SetEquipUserData : JsonData
{
}
