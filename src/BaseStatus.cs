/// <summary>A status that keeps the attack power a wave began with.</summary>
public class BaseStatus : StatusController
{
	public int OrgAP;
}
