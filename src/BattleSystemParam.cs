/// <summary>A tuning value of the battle (row by parameter name), read as int or float.</summary>
[System.Serializable]
public class BattleSystemParam : ISetting
{
	public int valueint { get; set; }

	public float valuefloat { get; set; }
}
