/*
 * Declares the tutorial message record and empty loader and getter classes that bind it to the
 * generic ILoadJsonUserDefault and ISettingGetter bases.
 */
using UnityEngine;
using LitJson;
using System;

/// <summary>
/// チュートリアルメッセージ用Json取得クラス
/// </summary>
public class LoadJsons_TutorialMessage : ILoadJsonUserDefault<TutorialMessage>
{
}

/// <summary>
/// Each record holds one message with integer IDs for window position, type, mask, tap and picture.
/// </summary>
[Serializable]
public class TutorialMessage : ISetting
{
	/// <summary>メッセージ</summary>
    public string message { get; set; }
	/// <summary>窓の位置</summary>
    public int winpos { get; set; }
	/// <summary>種類</summary>
    public int type { get; set; }
	/// <summary>マスクID</summary>
    public int mask_id { get; set; }
	/// <summary>タップID</summary>
    public int tap_id { get; set; }
	/// <summary>使用絵ID</summary>
    public int pic_id { get; set; }
}

/// <summary>
/// Adds no members; every lookup comes from the ISettingGetter base.
/// </summary>
public class TutorialMessageGetter : ISettingGetter<TutorialMessage>
{
}
