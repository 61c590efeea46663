/*
 * Empty JsonData subtype that adds no members of its own.
 */
using UnityEngine;
using LitJson;



public class JsonData_QuestCategTrn : JsonData{
}
