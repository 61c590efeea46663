using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// Loads one XML file (its file name is the config key it was attached under) into data, then
/// calls the loaded action, or the missing action when the file cannot be read.
/// </summary>
public abstract class ILoadXmlUser : MonoBehaviour
{
	public string filename { get; set; }
	public XmlDocument data { get; private set; }
	bool loaded;
	Action onLoaded;
	Action onMissing;

	/// <summary>The URL the file is read from.</summary>
	protected abstract string getUrl();

	public void setAction(Action loaded, Action missing)
	{
		onLoaded = loaded;
		onMissing = missing;
	}

	public bool isLoaded() { return loaded; }

	public void Load(string category)
	{
		StartCoroutine(load());
	}

	IEnumerator load()
	{
		WWW www = new WWW(getUrl());
		while (!www.isDone) yield return null;
		XmlDocument doc = new XmlDocument();
		bool ok = string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text);
		if (ok) {
			try { doc.LoadXml(www.text); } catch (XmlException) { ok = false; }
		}
		if (!ok) {
			Debug.LogWarning("xml missing ...{0}", getUrl());
			if (onMissing != null) onMissing();
			yield break;
		}
		data = doc;
		loaded = true;
		if (onLoaded != null) onLoaded();
	}
}
