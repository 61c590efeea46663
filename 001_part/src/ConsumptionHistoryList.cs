using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stone use history of the history screen (its usage tab): one row a copy of the
/// scroll view's template "item" (labels date, name, num: the stones used), laid out by its grid.
/// </summary>
public class ConsumptionHistoryList : MonoBehaviour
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

	public void SetPointUsedHistoryList(List<PointUsedHistoryList> data)
	{
		UIGrid grid = GetComponentInChildren<UIGrid>(true);
		Transform template = grid.transform.Find("item");
		template.gameObject.SetActive(false);
		foreach (PointUsedHistoryList d in data) {
			GameObject row = Instantiate(template.gameObject) as GameObject;
			UIControllBase.SetParent(row, grid.transform);
			row.name = "row_" + rows.Count.ToString("000");
			row.SetActive(true);
			row.transform.Find("date").GetComponent<UILabel>().text = d.date;
			row.transform.Find("name").GetComponent<UILabel>().text = d.itemName;
			row.transform.Find("num").GetComponent<UILabel>().text = (d.paidPoint + d.freePoint).ToString();
			rows.Add(row);
		}
		grid.repositionNow = true;
	}
}
