/// <summary>
/// The account takeover screen.
/// </summary>
public class LLState_Takeover : LLState_Base<Takeover>
{
	public LLState_Takeover()
	{
	}
}
