using LitJson;

/// <summary>Marker type of the UseQuestAp API answer.</summary>
public class JsonData_UseQuestAp : JsonData
{
}
