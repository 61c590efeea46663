/// <summary>A living enemy with its turn counter and the turns it waits between attacks.</summary>
public class ALIVE_EM_LIST
{
	public AppCharacter Chr;
	public int AtkCount;
	public int AtkCountMax;
}
