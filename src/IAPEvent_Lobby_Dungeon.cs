/// <summary>
/// Base of the handlers on the parts of the quest screen (quest maps, sub-quests, coop helpers, teams): currentdata is the row the
/// part stands for (QuestList, QuestListSub, QuestCooper, DeckCharacter…), handed on with the
/// part when it sends its APEvent_Lobby_Dungeon.methodname_Load_* message.
/// </summary>
public class IAPEvent_Lobby_Dungeon : APEvent_Lobby_ChildBase
{
	public object currentdata;
}
