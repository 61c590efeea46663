using System.Collections.Generic;

/// <summary>
/// A buff a stage gimmick gives (rows by gimmick name): effect id, value, timing, count type and
/// count, eft_rate 2 for a value in percent, and the chance (Rate) it triggers.
/// </summary>
[System.Serializable]
public class GimmickParam : ISetting
{
	public string gimmick_name { get; set; }

	public int category { get; set; }

	public int eft_id { get; set; }

	public int eft_value { get; set; }

	public int eft_timing { get; set; }

	public int eft_cnttype { get; set; }

	public int eft_cntvalue { get; set; }

	public int eft_rate { get; set; }

	public float Rate { get; set; }

	public static Dictionary<string, GimmickParam> GetAll()
	{
		return ISettingGetter<GimmickParam>.GetAll();
	}
}
