/*
 * Empty JsonData subtype giving LoadJsons_Gachasetting its distinct raw response type.
 */
using UnityEngine;
using LitJson;
public class JsonData_Gachasetting : JsonData
{
}
