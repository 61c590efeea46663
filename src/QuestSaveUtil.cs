/// <summary>
/// Version written into the quest resume saves (BreakParamSaveData, PlayLogSaveData,
/// ReturnQuestSaveData); a save of another version is not resumed.
/// </summary>
public class QuestSaveUtil
{
	public static string current_version = "1";
}
