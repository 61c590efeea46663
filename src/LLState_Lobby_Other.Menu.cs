/// <summary>
/// Other menu of the lobby footer; the profile (and its titles), settings, serial code (campaign list and input),
/// social, Twitter, inquiry, name change and ID issue screens, and the story list with a chapter's episodes, open inside it.
/// </summary>
public class LLState_Lobby_Other : LLState_Lobby_Base<Lobby_Other>
{
	ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_OtherProfile(),
		new LLState_Lobby_OtherDesignation(),
		new LLState_Lobby_OtherSettings(),
		new LLState_Lobby_OtherSerial(),
		new LLState_Lobby_OtherSerialInput(),
		new LLState_Lobby_OtherSocial(),
		new LLState_Lobby_OtherTwitter(),
		new LLState_Lobby_OtherInquiry(),
		new LLState_Lobby_OtherNameModify(),
		new LLState_Lobby_OtherIdIssued(),
		new LLState_Lobby_OtherAdvList(),
		new LLState_Lobby_OtherAdvSubList(),
	};

	public LLState_Lobby_Other(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override ILocationLoaderOnState[] subStateArray() { return states; }


	/// <summary>
	/// Nothing on this screen watches onBackKey: back returns home as the footer's back does.
	/// </summary>
	public override void OnBackButton()
	{
		APEvent_Lobby.requestBackButton();
	}
}
