using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// The Japanese message table of a location: StreamingAssets Message/Message_&lt;name&gt;.xml,
/// texts as /data/content[@id='index'].
/// </summary>
public class Message_ja : ILanguage
{
	WWW www;
	XmlDocument data;

	public Message_ja(string name)
	{
		category = name;
		filename = LoaderSetting_Method.getUrl_OfFile(LoaderSetting_Method.getApiPath(name, LoaderSetting.pathType.Messages));
		www = new WWW(filename);
	}

	/// <summary>Loaded once the file has been read, found or not.</summary>
	public override bool isLoaded()
	{
		if (data != null) return true;
		if (www == null || !www.isDone) return false;
		data = new XmlDocument();
		if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text)) {
			try {
				data.LoadXml(www.text);
			} catch (XmlException e) {
				Debug.LogWarning("Message_ja: {0} ...{1}", filename, e.Message);
			}
		}
		www = null;
		return true;
	}

	public override string get(string index)
	{
		if (!isLoaded()) {
			Debug.LogWarning("is not Loaded!   ...{0}, {1}", category, index);
			return string.Empty;
		}
		XmlNode node = data.SelectSingleNode(LoadUri.getSelectNodeString(index));
		return node != null ? node.InnerText : string.Empty;
	}
}
