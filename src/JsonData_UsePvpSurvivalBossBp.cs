using LitJson;

/// <summary>Marker type of the UsePvpSurvivalBossBp API answer.</summary>
public class JsonData_UsePvpSurvivalBossBp : JsonData
{
}
