/*
 * Empty JsonData subtype used as LoadJsons_RequestFriend's raw and result type.
 */
using UnityEngine;
using LitJson;

public class JsonData_RequestFriend : JsonData {}
