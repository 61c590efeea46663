using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// The elements of one content node, in file order; each item's attributes fill the UriElement
/// properties of the same name.
/// </summary>
public class UriElements : List<UriElement>
{
	public void Add(XmlElement item)
	{
		UriElement element = new UriElement();
		foreach (XmlAttribute attr in item.Attributes) {
			PropertyInfo p = typeof(UriElement).GetProperty(attr.Name);
			if (p == null || !p.CanWrite) continue;
			p.SetValue(element, MyRefretion.convertValue(attr.Value, p.PropertyType), null);
		}
		base.Add(element);
	}
}
