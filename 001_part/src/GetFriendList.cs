/// <summary>
/// The owner's friend list as the friend screen keeps it (LLState_Lobby_Friend.friendList).
/// </summary>
public class GetFriendList : ISetting
{
	public int friendNum { get; set; }
}
