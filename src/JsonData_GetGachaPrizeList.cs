/*
 * Empty JsonData subtype used as LoadJsons_GetGachaPrizeList's raw and result type.
 */
using UnityEngine;
using LitJson;
public class JsonData_GetGachaPrizeList : JsonData
{
}
