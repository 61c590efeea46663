/// <summary>A living player and its place in the attack order.</summary>
public class ALIVE_PL_LIST
{
	public AppCharacter Chr;
	public int AtkIndex;
}
