using UnityEngine;
using LitJson;

/// <summary>
/// フレンド拡張情報Json格納クラス
/// </summary>
public class JsonData_ExtendFriendBox : JsonData
{
}

/// <summary>
/// フレンド拡張情報取得クラス
/// </summary>
[System.Serializable]
public class ExtendFriendBox : ISetting
{
}
