/*
 * Declares an empty JsonData subclass with no members of its own.
 */
using UnityEngine;
using LitJson;

public class JsonData_CancelPvpSurvivalBossBattle : JsonData
{
}
