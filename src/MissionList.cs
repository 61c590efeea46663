using UnityEngine;

/// <summary>
/// The mission list of the home screen: one row per mission of the last MissionDetail answer
/// (LSUser_LobbyMission), with its title, what to do, progress of goal and a cleared mark.
/// </summary>
public class MissionList : UIControllBase
{
	UIGrid grid;
	GameObject itemOrigin;

	protected override void awakeControll()
	{
		grid = GetComponentInChildren<UIGrid>(true);
		Transform origin = findTransform("mission_item");
		if (origin != null) {
			itemOrigin = origin.gameObject;
			itemOrigin.SetActive(false);
		}
	}

	/// <summary>Makes the rows again from the loaded missions; nothing without them.</summary>
	public void Refresh()
	{
		ILoadJsonUserNlib<JsonData_MissionDetail, MissionDetail> loader = ILoadJsonUserNlib<JsonData_MissionDetail, MissionDetail>.GetInstance();
		if (loader == null || grid == null || itemOrigin == null) {
			return;
		}
		foreach (Transform old in grid.GetComponentsInChildren<Transform>(true)) {
			if (old.parent == grid.transform && old.gameObject != itemOrigin) {
				old.parent = null;
				Destroy(old.gameObject);
			}
		}
		foreach (MissionDetail m in loader.GetAll().Values) {
			GameObject row = FactoryPrefab.Create(itemOrigin, grid.transform, "mission_" + m.index);
			findObject<UILabel>(row, "Label_title").text = m.title;
			findObject<UILabel>(row, "Label_description").text = m.description;
			findObject<UILabel>(row, "Label_progress").text = string.Format("{0}/{1}", m.progress, m.goal);
			row.transform.Find("clear").gameObject.SetActive(m.cleared);
		}
		grid.Reposition();
	}
}
