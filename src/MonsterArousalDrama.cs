using UnityEngine;

/// <summary>
/// The arousal's staging: told which card was awoken (SetMonster/SetEquip), Play shows it for its
/// duration and then hands on to the screen's result (GoToResult or GoToEquipResult).
/// </summary>
public class MonsterArousalDrama : UIControllBase
{
	private const float DramaTime = 1.0f;

	private MonsterArousal arousalRoot;
	private bool isEquip;
	private float playTime = -1f;

	public void SetReceiver(MonsterArousal root)
	{
		arousalRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void SetMonster(int base_id, int item_id, int use_count)
	{
		isEquip = false;
	}

	public void SetEquip(int base_id, int item_id, int use_count)
	{
		isEquip = true;
	}

	public void Play()
	{
		SetView(true);
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		playTime = 0f;
	}

	protected override void updateControll()
	{
		if (playTime < 0f) return;
		playTime += Time.deltaTime;
		if (DramaTime <= playTime)
		{
			playTime = -1f;
			SetView(false);
			arousalRoot.SendMessage(isEquip ? "GoToEquipResult" : "GoToResult");
		}
	}
}
