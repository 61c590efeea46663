/// <summary>
/// The owner's friend list as the friend screen keeps it (LLState_Lobby_Friend.friendList): the
/// friend count and the players of the status asked for.
/// </summary>
public class GetFriendList : ISetting
{
	public int friendNum { get; set; }
	/// <summary>The players asked for (friends, or pending requests), last play first.</summary>
	public QuestCooper[] list { get; set; }
}
