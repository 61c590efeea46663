using System;

/// <summary>
/// The notice page of the daily quests; back closes it, and a page link to another screen removes it.
/// </summary>
public class LLState_DailyQuestInfo : LLState_Base<DailyQuestInfo>
{
	public LLState_DailyQuestInfo()
	{
	}

	public override void OnBackButton()
	{
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}
}
