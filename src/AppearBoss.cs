/// <summary>Message shown when a boss appears (row by boss message index).</summary>
[System.Serializable]
public class AppearBoss : ISetting
{
	public string message { get; set; }
}
