/*
 * One key and value text pair that Unity can serialize.
 */
using System;

using UnityEngine;

[Serializable]
public class WwwPostParam
{
	[SerializeField]
	public String Key;
	[SerializeField]
	public String Value;
}
