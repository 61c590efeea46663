using System.Collections.Generic;

/// <summary>
/// Properties of a stage gimmick (row keyed by a part of its object name): durability, effects and
/// sounds of a hit and a break, breakable/getover as 1 or 0, and its alpha when it hides the view.
/// </summary>
[System.Serializable]
public class GimmickProperty : ISetting
{
	public int durability { get; set; }

	public string break_eft { get; set; }

	public string hit_eft { get; set; }

	public string break_se { get; set; }

	public string hit_se { get; set; }

	public int breakable { get; set; }

	public int getover { get; set; }

	public float alpha { get; set; }

	public static Dictionary<string, GimmickProperty> GetAll()
	{
		return ISettingGetter<GimmickProperty>.GetAll();
	}
}
