using System;
using UnityEngine;

/// <summary>A callback bound to the object that registered it.</summary>
public class CallBack
{
	public GameObject mObj;
	public Action mFunc;
}
