using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list screen part: its view parts arrive by SendMessage from the prefab (Attach_ListView: the
/// list, Attach_ItemPrefab: the item templates by name), getListStart asks for the data, and once
/// IsReady the list container is found (initListView), the layout set (initLayout) and the items
/// made (createListItem) under it.
/// </summary>
public abstract class ScrollViewBase : MonoBehaviour
{
	/// <summary>The list part of the prefab (holds the grid or table).</summary>
	protected GameObject listOrigin;
	/// <summary>Item templates by name.</summary>
	protected Dictionary<string, GameObject> objectDic = new Dictionary<string, GameObject>();
	/// <summary>Atlases the items take their images from, by name.</summary>
	protected Dictionary<string, UIAtlas> atlasDic = new Dictionary<string, UIAtlas>();
	/// <summary>The items made so far, in list order.</summary>
	protected List<MonoBehaviour> items = new List<MonoBehaviour>();
	protected bool gridRepositionFinish = false;

	Transform listParent;
	bool listBuilt = false;

	protected virtual bool IsReady { get { return listOrigin != null; } }

	protected abstract Transform initListView(Transform listView);
	protected abstract void uiReposition();
	protected virtual void initLayout(Transform root) {}
	protected virtual void settingList() {}
	protected virtual void resettingList() {}
	protected virtual void createListItem() {}
	protected virtual void getListStart() {}

	protected virtual void Start()
	{
		getListStart();
	}

	protected virtual void Update()
	{
		if (listBuilt || !IsReady) return;
		listBuilt = true;
		listParent = initListView(listOrigin.transform);
		initLayout(transform);
		settingList();
		createListItem();
	}

	void Attach_ListView(VALVORIASendMessageTelegram arg)
	{
		if (arg == null || arg.gameObject == null) return;
		listOrigin = arg.gameObject;
	}

	/// <summary>An item template: kept by its name and hidden, copies of it make the items.</summary>
	void Attach_ItemPrefab(VALVORIASendMessageTelegram arg)
	{
		if (arg == null || arg.gameObject == null) return;
		objectDic[arg.gameObject.name] = arg.gameObject;
		arg.gameObject.SetActive(false);
	}

	/// <summary>A copy of the template under the list container, named, shown and holding a T.</summary>
	protected T createChildObject<T>(GameObject prefab, string name) where T : MonoBehaviour
	{
		GameObject gobj = Instantiate(prefab) as GameObject;
		SetParent(gobj, listParent != null ? listParent : transform);
		gobj.name = name;
		gobj.SetActive(true);
		T item = gobj.GetComponent<T>() ?? gobj.AddComponent<T>();
		items.Add(item);
		return item;
	}

	protected static void SetParent(GameObject gobj, Transform parent)
	{
		UIControllBase.SetParent(gobj, parent);
	}

	protected T findChildComponent<T>(Transform root, string path) where T : Component
	{
		Transform t = root.Find(path);
		return t != null ? t.GetComponent<T>() : null;
	}

	/// <summary>Whether now is within the period; a missing start or end leaves that side open.</summary>
	protected bool checkDateTime(MyDateTime start, MyDateTime end)
	{
		if (start != null && start.elapsedTime < TimeSpan.Zero) return false;
		if (end != null && end.remainTime < TimeSpan.Zero) return false;
		return true;
	}

	/// <summary>The dialog with the texts (title, message) and one button.</summary>
	protected void showDialog(string[] texts, DialogController.Customize submit)
	{
		DialogController.setActive(texts, new Dictionary<DialogController.selector, DialogController.Customize>() {
			{ DialogController.selector.submit, submit },
		});
	}

	protected void OnRepositionGrid()
	{
		gridRepositionFinish = true;
	}

	/// <summary>Lays the items out again and refreshes the panel once the container has done so.</summary>
	protected void refreshUIPanelStatic()
	{
		if (listParent == null) return;
		uiReposition();
		StartCoroutine(waitReposition());
	}

	IEnumerator waitReposition()
	{
		while (!gridRepositionFinish) yield return null;
		LPDNGUI.refreshUIPanelStatic(LoadUri.getRootTransform(transform).gameObject, () => {});
	}
}
