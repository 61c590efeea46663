/*
 * Empty JsonData subtype, the first type argument of LoadJsons_PublishStartQuest.
 */
using UnityEngine;
using LitJson;



public class JsonData_PublishStartQuest : JsonData{
}
