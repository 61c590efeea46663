/*
 * Empty JsonData subtype, the first type argument of LoadJsons_PublishQuestContinueId.
 */
using UnityEngine;
using LitJson;




public class JsonData_PublishQuestContinueId : JsonData{
}
