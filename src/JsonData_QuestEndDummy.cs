using System.Collections.Generic;
using LitJson;

/// <summary>Marker type of the QuestEnd API answer; GetAll gives its rows.</summary>
public class JsonData_QuestEndDummy : JsonData
{
	public static Dictionary<string, QuestEndResult> GetAll()
	{
		return ISettingGetter<JsonData_QuestEndDummy, QuestEndResult>.GetAll();
	}
}
