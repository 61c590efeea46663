/*
 * Declares only an empty JsonData subclass, with no typed record beside it.
 */
using UnityEngine;
using LitJson;

public class JsonData_Pvp24BossQuestStart : JsonData { };
