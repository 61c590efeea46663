using UnityEngine;

/// <summary>The result dialog of a PvP battle: the exp and money the end call gave; IsEnd once the player has closed it.</summary>
public class PvpResultDialogController : MonoBehaviour
{
	private static PvpResultDialogController mInstance;
	private bool mIsEnd;

	public static PvpResultDialogController getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
		QuestEndResult result = SystemBase<QuestManager>.Instance.getQuestResult();
		foreach (UILabel label in GetComponentsInChildren<UILabel>(true))
		{
			if (label.name == "exp_num") label.text = (result.status.exp - (int)SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile.exp).ToString();
			if (label.name == "money_num") label.text = result.status.money.ToString();
		}
		// Its OK button closes it.
		Transform ok = transform.Find("ok_btn");
		if (ok != null)
		{
			EventDelegate.Add((ok.GetComponent<UIButton>() ?? ok.gameObject.AddComponent<UIButton>()).onClick, OnClose);
		}
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public bool IsEnd()
	{
		return mIsEnd;
	}

	/// <summary>The player closes the result: the quest is finalized (back to the lobby), as the quest result does.</summary>
	public void OnClose()
	{
		mIsEnd = true;
		gameObject.SetActive(false);
		SystemBase<QuestManager>.Instance.QuestFinalize();
	}
}
