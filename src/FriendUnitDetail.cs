using UnityEngine;

/// <summary>
/// The detail of a friend's leader card, opened from the friend list in its place: the card's
/// level, hit points and attack. Back closes it and shows the list again; the mock battle button
/// starts a battle against the friend's deck with the player's main team.
/// </summary>
public class FriendUnitDetail : UIControllBase
{
	private TrnMonster trnMonster;
	private GameObject backObject;
	private GameObject prefabSkillWin;

	/// <summary>The friend whose card is shown (the mock battle's rival).</summary>
	public QuestCooper friend { get; set; }

	protected override void awakeControll()
	{
		UIButton back = getWidgetContainer<UIButton>("btn_back");
		if (back != null)
		{
			AddEventTrigger(back.gameObject, this, "OnBack", "onClick");
		}
		UIButton battle = getWidgetContainer<UIButton>("btn_battle");
		if (battle != null)
		{
			AddEventTrigger(battle.gameObject, this, "OnFriendBattle", "onClick");
		}
	}

	public void SetTrnMonster(TrnMonster trn)
	{
		trnMonster = trn;
		if (trn == null)
		{
			return;
		}
		setText("level", trn.level.ToString());
		setText("hp", trn.hitPoint.ToString());
		setText("attack", trn.attack.ToString());
	}

	public void SetBackObject(GameObject obj)
	{
		backObject = obj;
	}

	public void SetPrefabSkillWin(GameObject prefab)
	{
		prefabSkillWin = prefab;
	}

	void setText(string name, string text)
	{
		UILabel label = getWidget<UILabel>(name);
		if (label != null)
		{
			label.text = text;
		}
	}

	/// <summary>Closes the detail and shows the list it was opened from.</summary>
	void OnBack()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		Close();
	}

	/// <summary>Closes the detail and shows the list again (also when the player leaves the friend list).</summary>
	public void Close()
	{
		if (backObject != null)
		{
			NGUITools.SetActive(backObject, true);
		}
		Destroy(gameObject);
	}

	/// <summary>The mock battle against the friend's deck with the main team; an error comes back to the lobby.</summary>
	void OnFriendBattle()
	{
		if (friend == null)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		BackGroundFrame.additive_state = new LLState_QuestCheck(friend.gameuserId, friend.nickname, ParameterUserProfile.OwnerProfile.mainDeckId, null);
	}
}
