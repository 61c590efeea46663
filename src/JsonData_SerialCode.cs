/*
 * Declares an empty JSON container and a serializable record whose item ID, category and count all
 * arrive as strings.
 */
using UnityEngine;
using LitJson;
using System;

public class JsonData_SerialCode : JsonData
{
}

/// <summary>
/// シェリアルコード用Json取得クラス
/// </summary>
[Serializable]
public class SerialCode : ISetting
{
    /// <summary>アイテムID取得</summary>
    public string itemId{ get; set; }
    /// <summary>カテゴリ取得</summary>
    public string category{ get; set; }
    /// <summary>個数取得</summary>
    public string count{ get; set; }
}
