/*
 * Declares the equipment library record, which holds one integer getState, plus its getter and its
 * loader for the TrnEquipLibrary API.
 */
using LitJson;

public class JsonData_TrnEquipLibrary : JsonData {
}

[System.Serializable]
public class TrnEquipLibrary : ISetting
{
	public int getState = 0;
}

public class TrnEquipLibraryGetter : ISettingGetter<JsonData_TrnEquipLibrary,TrnEquipLibrary>
{
}

/// <summary>
/// 装備図鑑 (API TrnEquipLibrary)
/// </summary>
public class LoadJsons_TrnEquipLibrary : ILoadJsonUserNlib<JsonData_TrnEquipLibrary, TrnEquipLibrary>
{
	/// <summary>
	/// The API name is the enum member's name as text.
	/// </summary>
	public override string getMyApiName(){ return ApiTarget.Name.TrnEquipLibrary.ToString(); }
	/// <summary>
	/// The request sends an empty dictionary, so it adds no post fields.
	/// </summary>
	protected override System.Collections.Generic.Dictionary<string, object> getNlibPostParameter(){ return new System.Collections.Generic.Dictionary<string, object>(); }
}
