/// <summary>
/// Window over the lobby that shows the notice page of the event quests (LLState_EventQuestInfo).
/// </summary>
public class EventQuestInfo : LocationDefault<EventQuestInfo>
{
}
