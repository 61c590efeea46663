/*
 * LitJson JsonData subtype that OwnerProfileGetter uses as its raw JSON type.
 */
using LitJson;

public class JsonData_OwnerProfile : JsonData
{
}
