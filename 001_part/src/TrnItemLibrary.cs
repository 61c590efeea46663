using LitJson;


public class JsonData_TrnItemLibrary : JsonData {
}

/// <summary>
/// Marked serializable so Unity can store it; getState starts at zero.
/// </summary>
[System.Serializable]
public class TrnItemLibrary : ISetting
{
	public int getState = 0;
}

/// <summary>
/// Loads TrnItemLibrary records through the shared settings reader.
/// </summary>
public class TrnItemLibraryGetter : ISettingGetter<JsonData_TrnItemLibrary,TrnItemLibrary>
{
}
