using UnityEngine;

/// <summary>
/// A card slot of the team select before a battle (leader, members, helper): a UICardControll on
/// its card part (child UI_parts_card) whose taps come back to OnCardClick and OnCardLongPress.
/// </summary>
public class QuestTeamSelectMenuCardBase : UIControllBase
{
	protected UICardControll cardCtrl;

	public MonsterJoin monsterJoin { get { return cardCtrl != null ? cardCtrl.monsterJoin : null; } }

	/// <summary>Shows the unit (null: an empty slot).</summary>
	public void SetCardInfo(MonsterJoin mj)
	{
		if (cardCtrl != null) { cardCtrl.monsterJoin = mj; }
	}

	protected override void awakeControll()
	{
		cardCtrl = findTransform("UI_parts_card").gameObject.AddComponent<UICardControll>();
		cardCtrl.SetViewMode(UICardControll.ViewMode.Normal);
		cardCtrl.SetButtonMethod(gameObject, "OnCardClick", "OnCardLongPress");
	}

	protected virtual void OnCardClick(UICardControll ucc) {}
	protected virtual void OnCardLongPress(UICardControll ucc) {}
}
