using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// NGUI decorator of a part: sets its label text, button state and tab toggle from the element, and gives
/// the part the element's APEvent handler (a click on the part reaches its OnClick as NGUI sends
/// it). Also the NGUI event and panel helpers the screens use.
/// </summary>
public class LPDNGUI : ILoadPrefabsDecorator
{
	Transform parent_transform;

	public LPDNGUI()
	{
	}

	public ILoadPrefabsDecorator Ready(Transform parent, UriElement item)
	{
		parent_transform = parent;
		element = item;
		return this;
	}

	public override void Execute(GameObject gobj)
	{
		newpref = gobj;
		if (!string.IsNullOrEmpty(element.UILabel)) {
			UILabel label = gobj.GetComponentInChildren<UILabel>(true);
			if (label != null) label.text = element.UILabel;
		}
		if (!string.IsNullOrEmpty(element.UIButton_isEnabled)) {
			UIButton button = gobj.GetComponentInChildren<UIButton>(true);
			if (button != null) button.isEnabled = bool.Parse(element.UIButton_isEnabled);
		}
		UIToggle toggle = gobj.GetComponent<UIToggle>();
		if (toggle != null && !string.IsNullOrEmpty(element.UIToggle_group)) toggle.group = int.Parse(element.UIToggle_group);
		if (toggle != null && !string.IsNullOrEmpty(element.UIToggle_startsActive)) toggle.startsActive = bool.Parse(element.UIToggle_startsActive);
		if (!string.IsNullOrEmpty(element.UIToggledObjects_activate)) {
			UIToggledObjects toggled = gobj.GetComponent<UIToggledObjects>() ?? gobj.AddComponent<UIToggledObjects>();
			foreach (string name in element.UIToggledObjects_activate.Split(',')) {
				Transform page = gobj.transform.parent != null ? gobj.transform.parent.Find(name) : null;
				if (page != null) toggled.activate.Add(page.gameObject);
			}
		}
		if (!string.IsNullOrEmpty(element.APEvent)) {
			Type t = Type.GetType(element.APEvent);
			if (t != null && gobj.GetComponent(t) == null) gobj.AddComponent(t);
		}
	}

	/// <summary>
	/// Makes the event (field name of UIEventTrigger, such as "onClick") call the method of the
	/// target; "onLongPress" goes through the object's UILongPressEvent, and so does "onClick" on an
	/// object that has one (a click is then told from a long press, and UILongPressEvent.current
	/// names the object to the handler, as the sort dialogs read it).
	/// </summary>
	public static UIEventTrigger AddEventTrigger(GameObject gobj, MonoBehaviour target, string method, string eventname = "onClick")
	{
		UIEventTrigger trigger = gobj.GetComponent<UIEventTrigger>() ?? gobj.AddComponent<UIEventTrigger>();
		UILongPressEvent[] pressed = gobj.GetComponents<UILongPressEvent>();
		if (eventname == "onClick" && pressed.Length > 0) {
			EventDelegate.Add(pressed[0].onClick, new EventDelegate(target, method));
			return trigger;
		}
		if (eventname == "onLongPress") {
			UILongPressEvent press = gobj.GetComponent<UILongPressEvent>() ?? gobj.AddComponent<UILongPressEvent>();
			EventDelegate.Add(press.onLongPress, new EventDelegate(target, method));
			return trigger;
		}
		UILongPressEvent longpress = gobj.GetComponent<UILongPressEvent>();
		if (eventname == "onClick" && longpress != null) {
			EventDelegate.Add(longpress.onClick, new EventDelegate(target, method));
			return trigger;
		}
		FieldInfo field = typeof(UIEventTrigger).GetField(eventname);
		List<EventDelegate> list = field != null ? field.GetValue(trigger) as List<EventDelegate> : trigger.onClick;
		EventDelegate.Add(list, new EventDelegate(target, method));
		return trigger;
	}

	/// <summary>Sets the panels under the object static (no widget updates) or not.</summary>
	public static void UIPanelStatic(GameObject gobj, bool isStatic)
	{
		if (gobj == null) return;
		foreach (UIPanel panel in gobj.GetComponentsInChildren<UIPanel>(true)) panel.widgetsAreStatic = isStatic;
	}

	/// <summary>Lets the panels update while the action changes them, then makes them static again.</summary>
	public static void refreshUIPanelStatic(GameObject gobj, Action action)
	{
		UIPanelStatic(gobj, false);
		if (action != null) action();
		UIPanelStatic(gobj, LoaderSetting.instance.NGUI_Default_WidgetAreStatic);
	}
}
