/// <summary>Kinds of quest mode announcements on the quest title (QuestListTrn.announceType).</summary>
public class QuestQuestType
{
	public enum EAnnounceType
	{
		NONE,
		EVENT,
		INFO_STORY,
	}
}
