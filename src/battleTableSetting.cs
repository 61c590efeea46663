/// <summary>
/// Battle table of the quest started, as the quest start result carries it. battleAreaRnd is
/// the battle area the server drew for quests whose area is random (ghost mode).
/// </summary>
[System.Serializable]
public class battleTableSetting : ISetting
{
	public int battleAreaRnd { get; set; }
}
