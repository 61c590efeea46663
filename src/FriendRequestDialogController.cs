using UnityEngine;

/// <summary>
/// After a quest with a helper who is not yet a friend: asks whether to send the helper a friend
/// request. Yes sends it (RequestFriend to the helper's gameuser id) and closes when the answer
/// has come; No closes at once.
/// </summary>
public class FriendRequestDialogController : MonoBehaviour
{
	private static FriendRequestDialogController mInstance;
	private bool mIsOpen;

	void Awake()
	{
		mInstance = this;
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public static void setActive()
	{
		if (mInstance == null)
		{
			return;
		}
		mInstance.mIsOpen = true;
		mInstance.gameObject.SetActive(true);
	}

	/// <summary>True once the dialog has been closed (or when there is none).</summary>
	public static bool IsClose()
	{
		return mInstance == null || !mInstance.mIsOpen;
	}

	public static void FriendRequestActionYes()
	{
		if (mInstance == null)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
		Quest quest = LocationEntityBase<Quest>.getInstance();
		QuestCooper helper = quest != null && quest.questtelegram != null ? quest.questtelegram.friend : null;
		if (helper == null)
		{
			mInstance.close();
			return;
		}
		LoadJsons_RequestFriend request = mInstance.gameObject.AddComponent<LoadJsons_RequestFriend>();
		request.gameuser_id = helper.gameuserId;
		request.onFinish = mInstance.close;
		request.onError = mInstance.close;
	}

	public static void FriendRequestActionNo()
	{
		if (mInstance == null)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		mInstance.close();
	}

	void close()
	{
		mIsOpen = false;
		gameObject.SetActive(false);
	}
}
