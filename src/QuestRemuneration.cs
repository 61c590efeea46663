/*
 * Declares empty JsonData and ISetting subtypes for quest remuneration data.
 */
using UnityEngine;
using LitJson;

public class JsonData_QuestRemuneration : JsonData { }

[System.Serializable]
public class QuestRemuneration : ISetting {}
