/// <summary>
/// Base of the handlers of the quest rewards popup (location Lobby_DungeonRemuneration).
/// objectType names the parts (and their stacks) the popup registers.
/// </summary>
public class IAPEvent_Remuneration : APEvent_Lobby_ChildBase
{
	public enum objectType
	{
	}
}
