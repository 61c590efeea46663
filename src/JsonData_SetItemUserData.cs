using UnityEngine;
using LitJson;

/// <summary>
/// アイテム所持情報Json格納クラス
/// </summary>
public class JsonData_SetItemUserData : JsonData
{
}
