/*
 * Pairs a registered state type with the panel GameObject that the BackGroundFrame entity holds
 * for it, looking the panel up on each read. Keeps these pairs in a static history with the newest
 * at index 0, so currentPanel is the latest added and prevPanel is the one before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SGFGame;
using UnityEngine;

public class PanelChangeContainer
{
	
	public GameObject panel
	{
		get{ return LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(type).location_instance;}
	}
	public System.Type type;
}
//ペイン戻し用コレクション
public class PanelChangeControllerCollection
{
	static List<PanelChangeContainer> prevPanelCollection = new List<PanelChangeContainer>();
	public static PanelChangeContainer prevPanel
	{
		get{return (prevPanelCollection.Count > 1)? prevPanelCollection.ElementAt(1):null;}
	}
	public static PanelChangeContainer currentPanel
	{
		get{ return (prevPanelCollection.Count > 0)? prevPanelCollection.ElementAt(0):null;}
	}
	
	public static void Reset()
	{
		prevPanelCollection.Clear();
	}
	public static void addPanel(PanelChangeContainer t)
	{
		// Reversing, appending and reversing back puts the new item at the front. For example, [B,
		// A] becomes [A, B], then [A, B, C], then [C, B, A].
		prevPanelCollection.Reverse();
		prevPanelCollection.Add(t);
		prevPanelCollection.Reverse();
	}
	
	public static void RemovePrev()
	{
		// Drops the newest entry. On an empty history nothing happens.
		if(currentPanel != null)
		prevPanelCollection.RemoveAt(0);
	}

}
