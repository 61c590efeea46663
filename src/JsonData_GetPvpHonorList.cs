/*
 * Shapes for the honor list data: PvpHonorList wraps an array of HonorInfo, and PvpHonorListGetter
 * reads each entry's honorId and has flag.
 */
using UnityEngine;
using LitJson;

public class JsonData_GetPvpHonorList : JsonData { };

/// <summary>
/// PVP称号リストデータ
/// </summary>

[System.Serializable]
public class PvpHonorList : ISetting
{
    public HonorInfo[] list { get; set; }
}

/// <summary>
/// 称号情報
/// </summary>
[System.Serializable]
public class HonorInfo
{
    /// <summary>称号ID</summary>
    public int honorId { get; set; }
    /// <summary>所持フラグ</summary>
    public bool has { get; set; }
    /// <summary>登録フラグ</summary>
    public bool isSet { get; set; }
}
