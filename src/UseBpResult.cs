/// <summary>Answer of the PvP battle point spends: the battle points left.</summary>
[System.Serializable]
public class UseBpResult : ISetting
{
	public int pvpStamina { get; set; }
}
