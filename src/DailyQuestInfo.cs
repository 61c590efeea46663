/// <summary>
/// Window over the lobby that shows the notice page of the daily quests (LLState_DailyQuestInfo).
/// </summary>
public class DailyQuestInfo : LocationDefault<DailyQuestInfo>
{
}
