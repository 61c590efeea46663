using System;
using System.Xml;

/// <summary>
/// Small XML walks: the first child element of a name, and each child element of a name.
/// </summary>
public class MyXmls
{
	public static XmlElement XmlElement(XmlElement node, string name)
	{
		return node != null ? node[name] : null;
	}

	public static void fillXmlElements(XmlElement node, string name, Action<XmlElement> action)
	{
		if (node == null) return;
		foreach (XmlNode child in node.ChildNodes) {
			XmlElement e = child as XmlElement;
			if (e != null && e.Name == name) action(e);
		}
	}
}
