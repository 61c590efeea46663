using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// Builds a location's parts from its UriOfPrefab_&lt;name&gt; file: the content whose id is the
/// path of an object lists the parts made under it (id "/*/..." matches under any root), each
/// part made through its VALVORIA&lt;decorat&gt; decorator: made and placed, its own content built
/// under it, then dressed (components, bindings, post action), as a prefab comes with its parts.
/// </summary>
public class LoadPrefabs : LoadUri
{
	Transform root;
	string name;
	XmlDocument data;
	bool characters;

	/// <summary>characters: only the battle's characters (the parts an AppCharacter decorator makes), a wave made again.</summary>
	public LoadPrefabs(Transform root, string name, bool characters = false)
	{
		this.root = root;
		this.name = name;
		this.characters = characters;
	}

	public IEnumerator Load()
	{
		string url = LoaderSetting_Method.getUrl_OfFile(LoaderSetting_Method.getApiPath(name, LoaderSetting.pathType.Prefab));
		WWW www = new WWW(url);
		while (!www.isDone) yield return null;
		if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text)) {
			Debug.LogWarning("no prefab content for {0} ...{1}", name, url);
			yield break;
		}
		data = new XmlDocument();
		data.LoadXml(www.text);
		Build(root);
	}

	void Build(Transform parent)
	{
		string path = getUriName(parent);
		foreach (string id in new string[] { path, path.Replace("/" + getUriParent(parent), LoaderSetting.locationroot) }) {
			XmlNodeList contents = data.SelectNodes(getSelectNodeString(id));
			foreach (XmlElement content in contents) {
				foreach (UriElement element in convertElements(content)) {
					VALVORIADefault decorator = VALVORIADefault.Create(element);
					if (characters && !(decorator is VALVORIAAppCharacter)) continue;
					decorator.Ready(parent, element);
					if (decorator.Make(null) == null) continue;
					Build(decorator.newpref.transform);
					decorator.Decorate();
				}
			}
		}
	}
}
