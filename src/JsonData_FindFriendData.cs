/*
 * Empty JsonData subtype typing the find-friend response data.
 */
using UnityEngine;
using LitJson;

public class JsonData_FindFriendData : JsonData {}
