namespace LLNetwork
{
	/// <summary>Quest types of the quest lists (QuestCategList.type, QuestListSubTrn type): as QuestCategList.eQUEST_TYPE, and the side stories.</summary>
	public enum CommonQuestType
	{
		Normal = 1,
		Extra,
		Coop,
		SideStory,
	}
}
