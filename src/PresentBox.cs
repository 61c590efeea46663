using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The present box list: gets the player's presents from the server (LoadJsons_GetPresentList),
/// makes one PresentListItem row per present that the kind filter lets through, opens the filter
/// dialog and receives a present (LoadJsons_ReceivePresent), then lists the box again.
/// </summary>
public class PresentBox : UIControllBase
{
	/// <summary>The filter's kinds: cards (cards and items) and points (stones, money, friend points, helpers).</summary>
	public enum FilterFlag
	{
		Card,
		Point,
	}

	/// <summary>One flag per FilterFlag; a kind whose flag is off is not listed.</summary>
	public bool[] FilterFlags = Enumerable.Repeat(true, Enum.GetNames(typeof(FilterFlag)).Length).ToArray();

	UIGrid grid;
	GameObject itemOrigin;
	PresentFilterDialog filterDialog;
	GameObject filterDialogPrefab;
	GameObject filterScrollPrefab;
	LoadJsons_GetPresentList listLoader;

	protected override void awakeControll()
	{
		grid = GetComponentInChildren<UIGrid>(true);
		Transform origin = findTransform("present_item");
		if (origin != null) {
			itemOrigin = origin.gameObject;
			itemOrigin.SetActive(false);
		}
		Transform prefab = findTransform("filter_dialog");
		filterDialogPrefab = prefab != null ? prefab.gameObject : null;
		prefab = findTransform("filter_scroll");
		filterScrollPrefab = prefab != null ? prefab.gameObject : null;
		UIButton filter = getWidgetContainer<UIButton>("btn_filter");
		if (filter != null) {
			AddEventTrigger(filter.gameObject, this, "OnFilter");
		}
	}

	protected override void startControll()
	{
		LoadList();
	}

	protected override void destroyControll()
	{
		if (filterDialog != null) {
			Destroy(filterDialog.gameObject);
		}
	}

	/// <summary>Asks the server for the box and lists it when the answer is in.</summary>
	public void LoadList()
	{
		if (listLoader != null) {
			Destroy(listLoader);
		}
		listLoader = gameObject.AddComponent<LoadJsons_GetPresentList>();
		listLoader.onFinish = Refresh;
	}

	/// <summary>The kind a present counts as for the filter.</summary>
	public static FilterFlag KindOf(PresentData data)
	{
		switch (data.category) {
		case PresentData.DataCategory.Card:
		case PresentData.DataCategory.Item:
			return FilterFlag.Card;
		default:
			return FilterFlag.Point;
		}
	}

	/// <summary>The rows of the box that the filter lets through, in the server's order.</summary>
	public List<PresentBoxData> FilteredList()
	{
		if (listLoader == null) {
			return new List<PresentBoxData>();
		}
		return listLoader.GetAll().Values
			.Where(d => d.present != null && d.present.Length > 0 && FilterFlags[(int)KindOf(d.present[0])])
			.ToList();
	}

	/// <summary>Makes the rows again from the last list.</summary>
	public void Refresh()
	{
		if (grid == null || itemOrigin == null) {
			return;
		}
		foreach (PresentListItem old in grid.GetComponentsInChildren<PresentListItem>(true)) {
			if (old.gameObject != itemOrigin) {
				old.transform.parent = null;
				Destroy(old.gameObject);
			}
		}
		string[] message = Messages.get(transform, "PresentBox.ItemName").Split(',');
		foreach (PresentBoxData data in FilteredList()) {
			GameObject row = FactoryPrefab.Create(itemOrigin, grid.transform, "present_" + data.index);
			row.AddComponent<PresentListItem>().SetPresentBoxData(data, message);
		}
		grid.Reposition();
	}

	/// <summary>Opens the kind filter.</summary>
	void OnFilter()
	{
		if (filterDialog == null) {
			filterDialog = PresentFilterDialog.CreateFilterDialog(filterDialogPrefab, filterScrollPrefab);
		}
		if (filterDialog != null) {
			filterDialog.OpenDialog(this);
		}
	}

	/// <summary>The filter dialog's OK: its toggles in FilterFlag order.</summary>
	void ListFilter(List<UIToggle> toggles)
	{
		for (int i = 0; i < toggles.Count && i < FilterFlags.Length; i++) {
			FilterFlags[i] = toggles[i].value;
		}
		Refresh();
	}

	/// <summary>Receives the present: the server moves it into the player's box or balance, then the box is listed again.</summary>
	public void ReceiptPresent(PresentBoxData data)
	{
		LoadJsons_ReceivePresent loader = gameObject.AddComponent<LoadJsons_ReceivePresent>();
		loader.present_id = data.index;
		loader.onFinish = () => {
			Destroy(loader);
			OwnerProfileManager.Reload();
			MonsterManager.Reload();
			LoadList();
		};
	}
}
