/// <summary>
/// The quest result screen after a battle (location QuestResult; its loaders send the quest end
/// and bring the rewards).
/// </summary>
public class LLState_QuestResult : LLState_Base<QuestResult>
{
	public LLState_QuestResult()
	{
	}
}
