using System;

/// <summary>
/// The notice page of the event quests; back closes it, and a page link to another screen removes it.
/// </summary>
public class LLState_EventQuestInfo : LLState_Base<EventQuestInfo>
{
	public LLState_EventQuestInfo()
	{
	}

	public override void OnBackButton()
	{
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}
}
