using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Carried with a message to a handler: the object the message is about (this component's
/// gameObject) and a parameter text. On a button it also sends the handler method by name to the
/// APEvent handler of its location root.
/// </summary>
public class VALVORIASendMessageTelegram : MonoBehaviour
{
	public string Parameter;
	public string functionName;

	/// <summary>
	/// Calls the handler method on the object's own APEvent handler when it has one (a handler that
	/// reads its own toggle or name), else on the location root's (through the handler's gate).
	/// </summary>
	public void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		foreach (AttachPrefabEvent_Base own in GetComponents<AttachPrefabEvent_Base>()) {
			if (own.Call(functionName, this)) return;
		}
		Transform root = LoadUri.getRootTransform(transform);
		foreach (MonoBehaviour mb in root.GetComponents<MonoBehaviour>()) {
			AttachPrefabEvent_Base handler = mb as AttachPrefabEvent_Base;
			if (handler != null) {
				if (handler.Call(functionName, this)) return;
			}
		}
		root.gameObject.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
	}
}
