/// <summary>
/// The decorator actions of this build: the VALVORIA classes of the game itself (none added).
/// </summary>
[System.Serializable]
public class ActioinsOfVALVORIA_es1445 : IActionsOfVALVORIA
{
	public ActioinsOfVALVORIA_es1445()
	{
	}
}
