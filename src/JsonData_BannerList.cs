/*
 * Marker subtype of LitJson JsonData typing the banner list response.
 */
using UnityEngine;
using LitJson;

public class JsonData_BannerList : JsonData {}
