using System;
using UnityEngine;

/// <summary>
/// Default decorator of a prefab element: makes the object (from the element's asset bundle or
/// resource, or an empty one), places it under its parent, adds the components the element names,
/// binds its button and label, and hands the part upwards with the element's SendMessage.
/// A subclass VALVORIA&lt;decorat&gt; adds what its kind of part needs.
/// </summary>
public class VALVORIADefault : ILoadPrefabsDecorator
{
	public Transform parent_transform;

	public VALVORIADefault()
	{
	}

	/// <summary>The decorator the element names (VALVORIA + decorat), or the default one.</summary>
	public static VALVORIADefault Create(UriElement element)
	{
		Type t = string.IsNullOrEmpty(element.decorat) ? null : findType("VALVORIA" + element.decorat);
		return t != null && typeof(VALVORIADefault).IsAssignableFrom(t) ? (VALVORIADefault)Activator.CreateInstance(t) : new VALVORIADefault();
	}

	public ILoadPrefabsDecorator Ready(Transform parent, UriElement item)
	{
		parent_transform = parent;
		element = item;
		return this;
	}

	public override void Execute(GameObject gobj)
	{
		if (Make(gobj) != null) Decorate();
	}

	/// <summary>Makes (or takes) the object and places it; its own parts may then be built under it.</summary>
	public GameObject Make(GameObject gobj)
	{
		if (gobj != null) {
			newpref = gobj;
			preAction();
			return newpref;
		}
		// A part made here is made from what its decorator's preAction sets up (its bundle and resource).
		preAction();
		newpref = makeObject();
		if (newpref == null) return null;
		SetTransform();
		return newpref;
	}

	/// <summary>Adds the element's components and bindings, then the decorator's post action.</summary>
	public void Decorate()
	{
		AddComponentList();
		PostAction();
	}

	/// <summary>A type by name, from the game or the engine and plug-in assemblies.</summary>
	public static Type findType(string name)
	{
		Type t = Type.GetType(name);
		if (t != null) return t;
		foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
			t = a.GetType(name);
			if (t != null) return t;
		}
		return null;
	}

	GameObject makeObject()
	{
		if (!string.IsNullOrEmpty(element.find)) {
			Transform found = parent_transform != null ? parent_transform.Find(element.find) : null;
			return found != null ? found.gameObject : GameObject.Find(element.find);
		}
		GameObject prefab = null;
		if (!string.IsNullOrEmpty(element.assetbundle)) {
			prefab = new FactoryPrefabFromAssetBundle().load<GameObject>(element.assetbundle, element.resource ?? element.name);
		} else if (!string.IsNullOrEmpty(element.resource)) {
			prefab = FactoryPrefab.Load<GameObject>(element.resource);
		}
		return prefab != null ? UnityEngine.Object.Instantiate(prefab) as GameObject : new GameObject();
	}

	public virtual void preAction()
	{
	}

	protected virtual void SetTransform()
	{
		if (!string.IsNullOrEmpty(element.name)) newpref.name = element.name;
		if (parent_transform != null) newpref.transform.parent = parent_transform;
		newpref.transform.localPosition = element.position;
		newpref.transform.localEulerAngles = element.rotation;
		newpref.transform.localScale = element.scale;
		if (!string.IsNullOrEmpty(element.layer)) newpref.layer = LayerMask.NameToLayer(element.layer);
		if (!string.IsNullOrEmpty(element.tag)) newpref.tag = element.tag;
		newpref.SetActive(element.active);
	}

	protected virtual void AddComponentList()
	{
		AddComponentFixList();
	}

	/// <summary>The components, bindings and messages every element gets from its attributes.</summary>
	public void AddComponentFixList()
	{
		// Component may name several, comma separated (a prefab's object with more than one script).
		foreach (string name in (element.Component ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
			Type t = findType(name.Trim());
			if (t != null && newpref.GetComponent(t) == null) newpref.AddComponent(t);
		}
		if (!string.IsNullOrEmpty(element.UILabel) || !string.IsNullOrEmpty(element.UIButton_isEnabled) || !string.IsNullOrEmpty(element.APEvent)
			|| !string.IsNullOrEmpty(element.UIToggle_group) || !string.IsNullOrEmpty(element.UIToggle_startsActive) || !string.IsNullOrEmpty(element.UIToggledObjects_activate)) {
			new LPDNGUI().Ready(parent_transform, element).Execute(newpref);
		}
		if (!string.IsNullOrEmpty(element.UISprite_Color)) {
			UISprite sprite = newpref.GetComponentInChildren<UISprite>();
			if (sprite != null) sprite.color = MyRefretion.convertColor(element.UISprite_Color);
		}
		if (!string.IsNullOrEmpty(element.UIButtonMessage)) {
			Attach_UIButtonMessage(newpref, element.UIButtonMessage, element.UIButtonMessage_Parameter, "onClick");
		}
		if (!string.IsNullOrEmpty(element.SendMessage)) {
			VALVORIASendMessageTelegram telegram = newpref.AddComponent<VALVORIASendMessageTelegram>();
			telegram.Parameter = element.SendMessage_Parameter;
			newpref.SendMessageUpwards(element.SendMessage, telegram, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void PostAction()
	{
	}

	/// <summary>
	/// Makes the object's button call the named handler method of its location's APEvent handler,
	/// with a telegram carrying the parameter.
	/// </summary>
	public void Attach_UIButtonMessage(GameObject gobj, string functionName, string parameter, string trigger)
	{
		VALVORIASendMessageTelegram telegram = gobj.GetComponent<VALVORIASendMessageTelegram>() ?? gobj.AddComponent<VALVORIASendMessageTelegram>();
		telegram.Parameter = parameter;
		telegram.functionName = functionName;
		UIButton button = gobj.GetComponent<UIButton>() ?? gobj.AddComponent<UIButton>();
		EventDelegate.Add(button.onClick, telegram.Send);
	}
}
