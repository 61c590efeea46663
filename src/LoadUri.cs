/*
 * Builds slash-separated paths from Unity transform hierarchies and turns them into XPath queries
 * on a /data/content document. It also expands XML list templates from a reflected data source and
 * records game objects by path. convertElements reads the elements and optional databind nodes,
 * expands the template when databind is present, then collects the items. SetPath stores each
 * object's path in a shared static map at Start.
 */
using UnityEngine;
using System.Xml;
using System;
using System.Collections.Generic;
using Extensions;

public abstract class DataAccess{
	public abstract void setData (Dictionary<int,string> data);
	public abstract Dictionary<int, string> getData();
}

public class LoadUri  {

	/**<summary>タグから名前を取ってくる</summary>*/
	public static string getUriName(Transform tr){
		string uri = string.Empty;
		getParentName (tr, ref uri);
		return uri;
	}
	/// <summary>
	/// Recursion reaches the root before appending, so a root "A" with child "B" yields "/A/B". The
	/// result always starts with a slash.
	/// </summary>
	static void getParentName (Transform tr, ref string uri){
		if (tr.parent != null) {
			getParentName (tr.parent, ref uri);
		}
		uri = uri + "/" + tr.name;
	}
	/** <summary>再帰的に親をたどる</summary>*/
	public static Transform getParent (int num,Transform tr){
		Transform parent = tr;
		if (parent.parent != null && num > 0) {
			parent = parent.parent;
			parent = getParent (num-=1, parent);
		}
		return parent;
	}
	
	public static string getUriParent (Transform tr){
		if (tr.parent != null) {
			return getUriParent (tr.parent);
		} 
		return tr.name;
	}
	
	public static Transform getRootTransform(Transform tr){
		if (tr.parent != null) {
			return getRootTransform (tr.parent);
		} 	
		return tr;
	}

	public static Type getTypeAPEvent (Transform tr){
		return Type.GetType(string.Format(LoaderSetting.VALVORIAAttachEventName,getUriParent(tr)));
	}

	/// <summary>
	/// The first child of xmllist is the template. It is removed, then one deep clone per data
	/// entry is appended, with its "name" attribute set to the entry's value. Empty data leaves the
	/// list with no children.
	/// </summary>
	public static void DataCombineXml(DataAccess datainstance,string childname, ref XmlElement xmllist){
		var elem = xmllist.FirstChild;			//コピーのひな形
		xmllist.RemoveChild (elem);
		foreach(var i in datainstance.getData()){
			var childItem = elem.CloneNode (true) as XmlElement;
			childItem.SetAttribute ("name", i.Value);
			xmllist.AppendChild (childItem);
		}
		
	}
	/** xmlのelemのitemをUriElementsに変換する*/
	protected static UriElements convertElements(XmlElement nodelist){
		var res = new UriElements();
		var elements = MyXmls.XmlElement(nodelist, LoaderSetting.XmlKeys.elements.ToString());
		var item = LoaderSetting.XmlKeys.item.ToString();
		var method =  MyXmls.XmlElement(nodelist, LoaderSetting.XmlKeys.databind.ToString());
		if (method != null) {
			// The databind node's first attribute gives the type name and its second the only
			// constructor argument, so attribute order matters.
			var t = MyRefretion.createInstance<DataAccess>(method.Attributes [0].Value, new object[]{ method.Attributes[1].Value,});
			DataCombineXml(t, item, ref elements);
		}
		MyXmls.fillXmlElements(elements, item, (p) => {
			res.Add(p);
		});
		return res;
	}

	/*xmlから抽出する際の定型*/
	protected static string getSelectNodeString (Transform t){
		Transform parent = t.parent;
		// The query uses the parent's path, not the path of t.
		return "/data/content[@id='" + getUriName (parent) + "']";
	}
	/*xmlから抽出する際の定型(selectParent差し替え付き)*/
	protected static string getSelectNodeStringWildcard (Transform t){
		Transform parent = t.parent;
		// For example, "/Root/Menu" becomes locationroot followed by "/Menu".
		return "/data/content[@id='" + getUriName (parent).Replace("/"+getUriParent(parent),LoaderSetting.locationroot) + "']";
	}

	public static string getSelectNodeString (String index){
		return "/data/content[@id='" + index + "']";
	}
}

public class SetPath : MonoBehaviour{
	public static Dictionary<string,GameObject> objects =  new Dictionary<string, GameObject>();
	public string path;
	void Start () {
		this.path = LoadUri.getUriName (this.transform);
		// Only the first live object seen at a path is kept; later duplicates at the same path are
		// ignored while it still exists.
		if (!objects.ContainsKey(path) || objects[path] == null) {
			objects[path] = this.gameObject;
		}
	}

}
