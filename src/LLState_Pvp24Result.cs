/// <summary>The result screen of a PvP24 survival battle (location Pvp24Result).</summary>
public class LLState_Pvp24Result : LLState_Base<Pvp24Result>
{
}
