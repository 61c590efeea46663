/*
 * Declares the item library record, which holds one integer getState, plus its getter and its
 * loader for the TrnItemLibrary API.
 */
using LitJson;


public class JsonData_TrnItemLibrary : JsonData {
}

[System.Serializable]
public class TrnItemLibrary : ISetting
{
	public int getState = 0;
}

public class TrnItemLibraryGetter : ISettingGetter<JsonData_TrnItemLibrary,TrnItemLibrary>
{
}

/// <summary>
/// アイテム図鑑 (API TrnItemLibrary)
/// </summary>
public class LoadJsons_TrnItemLibrary : ILoadJsonUserNlib<JsonData_TrnItemLibrary, TrnItemLibrary>
{
	/// <summary>
	/// The API name is the enum member's name as text.
	/// </summary>
	public override string getMyApiName(){ return ApiTarget.Name.TrnItemLibrary.ToString(); }
	/// <summary>
	/// The request sends an empty dictionary, so it adds no post fields.
	/// </summary>
	protected override System.Collections.Generic.Dictionary<string, object> getNlibPostParameter(){ return new System.Collections.Generic.Dictionary<string, object>(); }
}
