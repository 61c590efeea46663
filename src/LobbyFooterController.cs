/*
 * Shows how many gacha draws the owner's friend points allow, refreshing a count label and a
 * balloon every update.
 */
using UnityEngine;
using LLNetwork;

/// <summary>
/// 友情ポイントで引けるガチャの回数を取得して表示する
/// </summary>
public class LobbyFooterController : UIControllBase
{
	private UISprite prefabBalloon;
	private UILabel prefabCount;
	private int lotCount = 0;

	/// <summary>ガチャを引く際の必要コスト</summary>
	private static readonly int GACHA_COST = 200;
	/// <summary>ガチャを引ける最大数</summary>
	private static readonly int GACHA_COUNT_MAX = 999;

	protected override void updateControll()
	{
		SetGachaCount(GACHA_COST);
	}

	/// <summary>
	/// The Attach_ methods store the count label and the balloon sprite. Until both are set,
	/// SetGachaCount only computes lotCount.
	/// </summary>
	private void Attach_BalloonPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabBalloon = arg.gameObject.GetComponent<UISprite>();
	}

	private void Attach_CountPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabCount = arg.gameObject.GetComponent<UILabel>();
	}

	/// <summary>
	/// 所持者のプロフィールから友情ポイントを取得してガチャの回数を算出する
	/// </summary>
	/// <param name="cost">ガチャを引くのに必要な数</param>
	private void SetGachaCount(int cost)
	{
		UserProfile userProfile = ParameterUserProfile.OwnerProfile;
        // Integer division with a cap: 4350 points gives 21 draws, and 250000 gives 1250, which is
        // capped to 999.
        lotCount = userProfile.friendPoint / cost;
        if (lotCount > GACHA_COUNT_MAX)
        {
            lotCount = GACHA_COUNT_MAX;
        }
		if (prefabCount && prefabBalloon)
		{
			// At zero draws, both the count and the balloon are hidden.
			if (0 < lotCount)
			{
				prefabCount.text = lotCount.ToString();
		        NGUITools.SetActive(prefabCount.gameObject, true);
		        NGUITools.SetActive(prefabBalloon.gameObject, true);
			}
			else
			{
		        NGUITools.SetActive(prefabCount.gameObject, false);
		        NGUITools.SetActive(prefabBalloon.gameObject, false);
			}
		}
	}
}
