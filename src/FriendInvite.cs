using UnityEngine;

/// <summary>
/// The friend invite screen (Lobby_FriendInvite): shows the player's invite code, the ID the others
/// type in their friend search, and tweets it (APEvent_Lobby_FriendInvite.Event_Tweet_process).
/// </summary>
public class FriendInvite : UIControllBase
{
	private UILabel Label_code;

	protected override void awakeControll()
	{
		Label_code = getWidget<UILabel>("invite_code");
		UIButton tweet = getWidgetContainer<UIButton>("btn_tweet");
		if (tweet != null) AddEventTrigger(tweet.gameObject, this, "OnTweet", "onClick");
	}

	protected override void updateControll()
	{
		UserProfile owner = ParameterUserProfile.OwnerProfile;
		if (Label_code != null && owner != null) Label_code.text = owner.gameuserId;
	}

	private void OnTweet()
	{
		APEvent_Lobby_FriendInvite handler = LoadUri.getRootTransform(transform).GetComponent<APEvent_Lobby_FriendInvite>();
		if (handler != null && !string.IsNullOrEmpty(Label_code.text)) handler.Event_Tweet_process(Label_code.text);
	}
}
