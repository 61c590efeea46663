using LitJson;

/// <summary>Marker type of the UsePvpSurvivalProgressBp API answer.</summary>
public class JsonData_UsePvpSurvivalProgressBp : JsonData
{
}
