using System.Collections.Generic;

/// <summary>Colour a wall gimmick model flashes to (row by model name), 0-255 per channel.</summary>
[System.Serializable]
public class GimmickColorSetting : ISetting
{
	public float colorR { get; set; }

	public float colorG { get; set; }

	public float colorB { get; set; }

	public static Dictionary<string, GimmickColorSetting> GetAll()
	{
		return ISettingGetter<GimmickColorSetting>.GetAll();
	}
}
