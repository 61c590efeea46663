using LitJson;

public class JsonData_TrnMonster : JsonData {
}

/// <summary>
/// Loads TrnMonster records through the shared settings reader.
/// </summary>
public class TrnMonsterGetter : ISettingGetter<JsonData_TrnMonster,TrnMonster>
{
}
