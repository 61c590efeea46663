using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The paid stone purchase history of the history screen (its purchase tab): one row a copy of the
/// scroll view's template "item" (labels date, name, num), laid out by its grid. The usage tab
/// (ConsumptionHistoryList) lays out its rows the same way.
/// </summary>
public class PaymentHistoryList : MonoBehaviour
{
	List<GameObject> rows = new List<GameObject>();

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void ClearItemAll()
	{
		rows.ForEach(Destroy);
		rows.Clear();
	}

	public void SetPointGetHistoryList(List<PointGetHistoryList> data)
	{
		SetRows(data, d => d.date, d => d.productName, d => d.paidPoint);
	}

	/// <summary>Adds a row a datum, its labels date, name and num set from it.</summary>
	protected void SetRows<T>(List<T> data, Func<T, string> date, Func<T, string> name, Func<T, int> num)
	{
		UIGrid grid = GetComponentInChildren<UIGrid>(true);
		Transform template = grid.transform.Find("item");
		template.gameObject.SetActive(false);
		foreach (T d in data) {
			GameObject row = Instantiate(template.gameObject) as GameObject;
			UIControllBase.SetParent(row, grid.transform);
			row.name = "row_" + rows.Count.ToString("000");
			row.SetActive(true);
			row.transform.Find("date").GetComponent<UILabel>().text = date(d);
			row.transform.Find("name").GetComponent<UILabel>().text = name(d);
			row.transform.Find("num").GetComponent<UILabel>().text = num(d).ToString();
			rows.Add(row);
		}
		grid.repositionNow = true;
	}
}
