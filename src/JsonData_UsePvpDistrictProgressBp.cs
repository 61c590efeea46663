using LitJson;

/// <summary>Marker type of the UsePvpDistrictProgressBp API answer.</summary>
public class JsonData_UsePvpDistrictProgressBp : JsonData
{
}
