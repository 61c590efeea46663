using LitJson;

/// <summary>Marker type of the UsePvpDistrictBossBp API answer.</summary>
public class JsonData_UsePvpDistrictBossBp : JsonData
{
}
