/*
 * Declares an empty LitJson JsonData subtype for quest start data.
 */
using UnityEngine;
using LitJson;

public class JsonData_QuestStart : JsonData { }
