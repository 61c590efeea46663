using LitJson;

/// <summary>Marker type of the CoopQuestStart API answer.</summary>
public class JsonData_CoopQuestStart : JsonData
{
}
