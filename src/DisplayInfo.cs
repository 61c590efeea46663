using UnityEngine;

#pragma warning disable

/// <summary>
/// Names and honor ID arrays for both sides, shown before the battle starts.
/// </summary>
public class DisplayInfo{
#pragma warning restore
	/// <summary>
	/// ユーザのプレイヤー名
	/// </summary>
	public string playerNickName{set;get;}

	/// <summary>
	/// ユーザのニックネーム称号の配列
	/// </summary>
	public int[] playerHonorIdList{set;get;}	

	/// <summary>
	/// ライバルのプレイヤー名
	/// </summary>
	public string rivalNickName{set;get;}

	/// <summary>
	/// ライバルのニックネーム称号の配列
	/// </summary>
	public int[] rivalHonorIdList{set;get;}	
}
