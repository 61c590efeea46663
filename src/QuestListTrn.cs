/// <summary>
/// The player's state of one quest (API QuestListTrn): whether it is open and which badge it
/// announces on the quest mode title (QuestQuestType.EAnnounceType).
/// </summary>
public class QuestListTrn : ISetting
{
	public int announceType { get; set; }
	public bool isEnabled { get; set; }
}
