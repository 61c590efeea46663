/*
 * Getter mapping JsonData_OwnerProfile JSON to UserProfile values, adding nothing to its base.
 */
using LitJson;

public class OwnerProfileGetter : ISettingGetter<JsonData_OwnerProfile, UserProfile>
{
}
