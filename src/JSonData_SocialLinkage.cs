/*
 * Declares an empty JSON container and a serializable record carrying an array of present prize
 * entries.
 */
using UnityEngine;
using LitJson;
using System;

public class JsonData_SocialLinkage : JsonData
{
}


/// <summary>
/// ソーシャル連携用Json取得クラス
/// </summary>
[Serializable]
public class SocialLinkage : ISetting
{
    /// <summary>SocialLinkageプレゼント</summary>
    public PrizeData[] present { get; set; }
};
