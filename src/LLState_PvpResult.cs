/// <summary>The result screen of a PvP district battle (location PvpResult).</summary>
public class LLState_PvpResult : LLState_Base<PvpResult>
{
}
