using UnityEngine;

/// <summary>
/// Decorator of the serial code campaign list: one copy of the element per campaign of the
/// LobbyOtherSerial table, named after its index, showing its title and close date; its button
/// calls the row's own APEvent_Lobby_OtherSerial, which finds the campaign by the row's name.
/// </summary>
public class VALVORIAOtherSerial : VALVORIADefault
{
	public VALVORIAOtherSerial() { }

	/// <summary>A close date "yyyyMMddHHmm" as "yyyy/MM/dd HH:mm"; another text is shown as it is.</summary>
	public static string ChangeFormat(string date)
	{
		if (date == null || date.Length != 12) return date;
		return string.Format("{0}/{1}/{2} {3}:{4}", date.Substring(0, 4), date.Substring(4, 2), date.Substring(6, 2), date.Substring(8, 2), date.Substring(10, 2));
	}

	public override void PostAction()
	{
		base.PostAction();

		foreach (LobbyOtherSerial serial in ILoadJsonUserDefault<LobbyOtherSerial>.GetInstance().GetAll().Values)
		{
			GameObject row = FactoryPrefab.Create(newpref, serial.index);
			UILabel[] labels = row.GetComponentsInChildren<UILabel>(true);
			if (labels.Length > 0) labels[0].text = serial.name;
			if (labels.Length > 1) labels[1].text = ChangeFormat(serial.closedate);
			if (row.GetComponent<APEvent_Lobby_OtherSerial>() == null) row.AddComponent<APEvent_Lobby_OtherSerial>();
			Attach_UIButtonMessage(row, "Event_Select_SerialInput", null, "onClick");
		}
		// The template is hidden once the rows are made from it.
		newpref.SetActive(false);
		UIGrid grid = parent_transform.GetComponent<UIGrid>();
		if (grid != null) grid.Reposition();
	}
}
