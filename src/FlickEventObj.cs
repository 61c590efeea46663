using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A flick on its object: a drag that ends further than FlickDistance to the left or right calls the
/// actions added for that direction.
/// </summary>
public class FlickEventObj : MonoBehaviour
{
	public enum EventType
	{
		LEFT,
		RIGHT,
	}

	public float FlickDistance = 50f;

	private Dictionary<EventType, Action> events = new Dictionary<EventType, Action>();
	private float dragX;

	public void AddEvent(EventType type, Action action)
	{
		Action now;
		events.TryGetValue(type, out now);
		events[type] = now + action;
	}

	void OnPress(bool isDown)
	{
		if (isDown)
		{
			dragX = 0f;
			return;
		}
		Action action = null;
		if (dragX <= -FlickDistance) events.TryGetValue(EventType.LEFT, out action);
		else if (FlickDistance <= dragX) events.TryGetValue(EventType.RIGHT, out action);
		dragX = 0f;
		if (action != null) action();
	}

	void OnDrag(Vector2 delta)
	{
		dragX += delta.x;
	}
}
