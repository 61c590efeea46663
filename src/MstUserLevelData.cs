using UnityEngine;
using LitJson;
using System;

/// <summary>
/// プレイヤーレベル情報用Json取得クラス
/// </summary>
public class LoadJsons_MstUserLevel : ILoadJsonUserDefault<MstUserLevel>
{
}

/// <summary>
/// One level row: experience for the next level, deck cost cap, friend cap and stamina cap.
/// </summary>
[Serializable]
public class MstUserLevel : ISetting
{
	/// <summary>	レベルアップに必要な経験値	</summary>
	public int user_exp {get; set;}
	/// <summary>	編成できる最大コスト	</summary>
	public int max_deck_cost {get; set;}
	/// <summary>	フレンド最大数	</summary>
	public int friend_count {get; set;}
	/// <summary>	行動力最大値	</summary>
	public int user_active {get; set;}
};

public class MstUserLevelGetter : ISettingGetter<MstUserLevel>
{
}
