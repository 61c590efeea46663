/// <summary>
/// Sub-quest (stage) table (Json/LoadJsons_QuestListSub.txt), read for the quest chosen in
/// target_quest_data (its category, quest and sub-quest).
/// </summary>
public class LoadJsons_QuestListSub : ILoadJsonUserDefault<QuestListSub>
{
	public QuestDataCombine target_quest_data = new QuestDataCombine();
}
