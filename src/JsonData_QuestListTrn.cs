using LitJson;

/// <summary>
/// Typed wrapper for the quest transaction list response.
/// </summary>
public class JsonData_QuestListTrn : JsonData {}
