/// <summary>
/// Base of the handlers on the parts of the coop quest screen (coop quests and their sub-quests): currentdata is the row the
/// part stands for (QuestList, QuestListSub, QuestCooper, DeckCharacter…), handed on with the
/// part when it sends its APEvent_Lobby_Coop.methodname_Load_* message.
/// </summary>
public class IAPEvent_Lobby_Coop : APEvent_Lobby_ChildBase
{
	public object currentdata;
}
