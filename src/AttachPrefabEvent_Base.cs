using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the APEvent_&lt;location&gt; handlers attached to a location root: the location's buttons
/// call its methods by name, each call gated by IsActive and wrapped in PreAction/PostAction.
/// </summary>
public class AttachPrefabEvent_Base : MonoBehaviour
{
	protected virtual bool IsActive() { return true; }
	protected virtual void PreAction() { }
	protected virtual void PostAction() { }

	public virtual void OnDestroy() { }

	/// <summary>
	/// Calls the named handler method (with the telegram when it takes one). False when this
	/// handler has no such method; a call while not active is dropped.
	/// </summary>
	public bool Call(string method, VALVORIASendMessageTelegram telegram)
	{
		MethodInfo mi = null;
		for (Type t = GetType(); t != null && mi == null; t = t.BaseType)
			mi = t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		if (mi == null) return false;
		if (!IsActive()) return true;
		PreAction();
		mi.Invoke(this, mi.GetParameters().Length == 1 ? new object[] { telegram } : null);
		PostAction();
		return true;
	}

	/// <summary>Runs the API loader T on this object and calls back once it has loaded.</summary>
	protected void callAPI<T>(Action onLoaded) where T : ILoadStreamUser
	{
		T loader = gameObject.GetComponent<T>();
		if (loader != null) Destroy(loader);
		loader = gameObject.AddComponent<T>();
		QueboxCollection.createQueboxAndAddQue(GetType() + ".callAPI." + typeof(T), () => loader.isLoaded(), onLoaded);
	}
}
