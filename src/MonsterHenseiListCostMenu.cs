using UnityEngine;

/// <summary>Team edit's cost display: the team's cost against the player's maximum ("cost_Label", e.g. "18/65").</summary>
public class MonsterHenseiListCostMenu : UIControllBase
{
	private UILabel cost_Label;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void SetCostNum(int cost, int max)
	{
		if (cost_Label) {
			cost_Label.text = string.Format("{0}/{1}", cost, max);
		}
	}

	protected override void awakeControll()
	{
		cost_Label = getWidget<UILabel>("cost_Label");
	}
}
