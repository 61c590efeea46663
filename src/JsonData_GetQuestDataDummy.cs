/*
 * Empty JsonData subtype, used as GetQuestDataGetter's first type argument.
 */
using UnityEngine;

using LitJson;




public class JsonData_GetQuestDataDummy : JsonData{

}
