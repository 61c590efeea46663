/// <summary>
/// Friend screen of the lobby footer. It keeps the friend list that FriendTop fetched; clearing
/// isReload makes FriendTop fetch it again. The list, notice, search and invite screens open inside it.
/// </summary>
public class LLState_Lobby_Friend : LLState_Lobby_Base<Lobby_Friend>
{
	ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_FriendList(),
		new LLState_Lobby_FriendNotice(),
		new LLState_Lobby_FriendSearch(),
		new LLState_Lobby_FriendInvite(),
	};

	public GetFriendList friendList;
	public int friendNum;
	public bool isReload = false;

	public LLState_Lobby_Friend(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override ILocationLoaderOnState[] subStateArray() { return states; }


	/// <summary>
	/// Every visit fetches the list again.
	/// </summary>
	public override void callActive()
	{
		isReload = false;
		base.callActive();
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
