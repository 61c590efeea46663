using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The common message dialog of the background frame: a title, a message and up to three buttons
/// (submit, yes, no), each with its own text and action. Also the base of the game's other dialogs
/// (their show/hide tweens come from GetSetting).
/// </summary>
public partial class DialogController : MonoBehaviour
{
	public enum selector
	{
		submit,
		yes,
		no,
	}

	/// <summary>Show/hide tween of a dialog: its target, time, scale, alpha, place and easing.</summary>
	public class DialogSetting
	{
		public GameObject target;
		public GameObject alpha_target;
		public float tween_movetime;
		public Vector3 tween_scale = Vector3.one;
		public float tween_alpha = 1.0f;
		public Vector3 pos;
		public iTween.EaseType tween_type = iTween.EaseType.linear;
	}

	public class Customize
	{
		public string text;
		public Action action;
	}

	static DialogController instance;
	public static bool IsActiveDialog { get; private set; }
	/// <summary>True while the shown dialog asks to restart (the back key answers it with no).</summary>
	public static bool isRestart { get; set; }

	public GameObject dialoginstance { get; set; }
	/// <summary>The action of each shown button.</summary>
	public Dictionary<selector, Action> callbacks = new Dictionary<selector, Action>();

	public static DialogController getInstance()
	{
		if (instance == null && LocationEntityBase<BackGroundFrame>.getInstance() != null) {
			GameObject prefab = FactoryPrefab.Load<GameObject>("UI/Dialog/CommonDialog");
			GameObject gobj = prefab != null ? UnityEngine.Object.Instantiate(prefab) as GameObject : new GameObject();
			gobj.name = "CommonDialog";
			gobj.transform.parent = LocationEntityBase<BackGroundFrame>.getInstance().transform;
			if (gobj.GetComponent<DialogController>() == null) gobj.AddComponent<DialogController>();
		}
		return instance;
	}

	void Awake()
	{
		if (GetType() != typeof(DialogController)) return;
		instance = this;
		if (dialoginstance == null) dialoginstance = gameObject;
		// Hidden until a message is shown.
		dialoginstance.SetActive(false);
	}

	public virtual void OnDestroy()
	{
		if (instance == this) {
			instance = null;
			IsActiveDialog = false;
		}
	}

	//------------------------ parts
	Transform part(string name)
	{
		Transform t = transform.Find(name);
		if (t == null) {
			t = new GameObject(name).transform;
			t.parent = transform;
		}
		return t;
	}

	UILabel label(Transform t)
	{
		UILabel l = t.GetComponentInChildren<UILabel>();
		return l != null ? l : t.gameObject.AddComponent<UILabel>();
	}

	/// <summary>The button object of a selector (a child named after it).</summary>
	public GameObject button(selector s)
	{
		return part(s.ToString()).gameObject;
	}

	void press(selector s)
	{
		Action a;
		if (callbacks.TryGetValue(s, out a) && a != null) a();
	}

	//------------------------ show / hide
	/// <summary>Shows the texts (title, message) with the given buttons.</summary>
	public static void setActive(string[] texts, Dictionary<selector, Customize> customize)
	{
		DialogController d = getInstance();
		if (customize == null) customize = new Dictionary<selector, Customize>();
		d.callbacks = new Dictionary<selector, Action>();
		foreach (KeyValuePair<selector, Customize> kv in customize) d.callbacks.Add(kv.Key, kv.Value.action);
		d.dialoginstance.SetActive(true);
		IsActiveDialog = true;
		d.label(d.part("title")).text = texts.Length > 0 ? texts[0] : string.Empty;
		d.label(d.part("message")).text = texts.Length > 1 ? texts[1] : string.Empty;
		foreach (selector s in Enum.GetValues(typeof(selector))) {
			GameObject b = d.button(s);
			Customize c;
			bool used = customize.TryGetValue(s, out c);
			b.SetActive(used);
			if (!used) continue;
			d.label(b.transform).text = c.text;
			UIButton ub = b.GetComponent<UIButton>() ?? b.AddComponent<UIButton>();
			selector pressed = s;
			// Wired once: a press runs the action shown then, and a dialog opened by it waits for its own press.
			if (ub.onClick.Count == 0) EventDelegate.Add(ub.onClick, () => d.press(pressed));
		}
		Debug.Log("Dialog: {0} / {1} [{2}]", d.label(d.part("title")).text, d.label(d.part("message")).text, string.Join(",", d.callbacks.Keys));
	}

	/// <summary>Shows the title and message with the given buttons.</summary>
	public static void setActive(string title, string message, Dictionary<selector, Customize> customize)
	{
		setActive(new string[] { title, message }, customize);
	}

	/// <summary>Texts are title, message, then the button texts: one button (submit) or two (yes runs the action, no closes).</summary>
	public static void setActive(string[] texts, Action action)
	{
		Dictionary<selector, Customize> c = new Dictionary<selector, Customize>();
		if (texts.Length > 3) {
			c.Add(selector.yes, new Customize() { text = texts[2], action = action });
			c.Add(selector.no, new Customize() { text = texts[3], action = () => setActive(false) });
		} else {
			c.Add(selector.submit, new Customize() { text = texts.Length > 2 ? texts[2] : "OK", action = action });
		}
		setActive(texts, c);
	}

	/// <summary>The text is one comma separated message (title, message, buttons).</summary>
	public static void setActive(string text, Action action)
	{
		setActive(text.Split(','), action);
	}

	/// <summary>The text is one comma separated message (title, message, yes text, no text); yes and no run their own actions.</summary>
	public static void setActive(string text, Action yes, Action no)
	{
		string[] texts = text.Split(',');
		Dictionary<selector, Customize> c = new Dictionary<selector, Customize>();
		c.Add(selector.yes, new Customize() { text = texts.Length > 2 ? texts[2] : "OK", action = yes });
		c.Add(selector.no, new Customize() { text = texts.Length > 3 ? texts[3] : "Cancel", action = no });
		setActive(texts, c);
	}

	/// <summary>Closes the dialog; the closed action runs once it is hidden.</summary>
	public static void setActive(bool flag, Action closed)
	{
		if (flag) return;
		if (instance != null) {
			instance.callbacks = new Dictionary<selector, Action>();
			instance.dialoginstance.SetActive(false);
		}
		IsActiveDialog = false;
		isRestart = false;
		if (closed != null) closed();
	}

	public static void setActive(bool flag, bool withSE = true)
	{
		setActive(flag, (Action)null);
	}

	/// <summary>Opens the common message of the index: with no, yes/no buttons; without, one button. Each closes the dialog and runs its action.</summary>
	public static void openCommonDialog(string index, Action yes, Action no = null)
	{
		string[] texts = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, index).Split(',');
		Dictionary<selector, Customize> c = new Dictionary<selector, Customize>();
		Action close = () => setActive(false);
		if (no != null) {
			c.Add(selector.yes, new Customize() { text = texts.Length > 2 ? texts[2] : "OK", action = close + yes });
			c.Add(selector.no, new Customize() { text = texts.Length > 3 ? texts[3] : "Cancel", action = close + no });
		} else {
			c.Add(selector.submit, new Customize() { text = texts.Length > 2 ? texts[2] : "OK", action = close + yes });
		}
		setActive(texts, c);
	}

	/// <summary>Answers the shown dialog as its submit button would.</summary>
	public static void ActionOfSubmit()
	{
		if (instance != null && IsActiveDialog) instance.press(selector.submit);
	}

	/// <summary>Answers the shown dialog as its no button would.</summary>
	public static void ActionOfNo()
	{
		if (instance != null && IsActiveDialog) instance.press(selector.no);
	}

	//------------------------ tweens of the dialogs built on this class
	protected virtual DialogSetting GetSetting(int index)
	{
		return new DialogSetting()
		{
			target = gameObject,
			alpha_target = gameObject,
			tween_movetime = 0.2f,
			tween_scale = Vector3.one,
			tween_alpha = index == 0 ? 1.0f : 0.0f,
			pos = Vector3.zero,
			tween_type = iTween.EaseType.easeOutCubic,
		};
	}

	NGUIUtil_TweenController.Setting toTween(DialogSetting s)
	{
		return new NGUIUtil_TweenController.Setting()
		{
			target = s.target,
			alpha_target = s.alpha_target,
			time = s.tween_movetime,
			pos = s.pos,
			scale = s.tween_scale,
			alpha = s.tween_alpha,
			easetypes = new iTween.EaseType[] { s.tween_type, s.tween_type, s.tween_type },
		};
	}

	protected NGUIUtil_TweenController.Setting Enable()	{ return toTween(GetSetting(0)); }
	protected NGUIUtil_TweenController.Setting Disable()	{ return toTween(GetSetting(1)); }
	/// <summary>Hidden at once: the hide tween in no time.</summary>
	protected NGUIUtil_TweenController.Setting Hidden()
	{
		NGUIUtil_TweenController.Setting s = toTween(GetSetting(1));
		s.time = 0;
		return s;
	}

	/// <summary>Plays a show or hide tween; tomasking holds the screen mask while shown.</summary>
	protected virtual IEnumerator Play(NGUIUtil_TweenController.Setting setting, bool tomasking)
	{
		ScreenMaskController.setActive(tomasking, GetType().ToString());
		NGUIUtil_TweenController.Begin(setting);
		yield break;
	}
}
