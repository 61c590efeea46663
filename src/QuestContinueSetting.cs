/*
 * Serializable result record holding category, item ID, count, cost, and paid and free point
 * values.
 */
using UnityEngine;
using System;

#pragma warning disable
///<summary>
///クエストの購入
///</summary>
[System.SerializableAttribute]
public class QuestContinueSetting : ISetting
{
	#pragma warning restore

	public int category{set;get;}
	public int itemId{set;get;}	
	public int count{set;get;}	
	public int cost{set;get;}	
	public int paidPoint{set;get;}	
	public int freePoint{set;get;}		
}
