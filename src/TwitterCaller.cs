using UnityEngine;

/// <summary>
/// The Twitter sign-in service's stand-in: not the service, a plain stand-in that lets the game's
/// code run. Auth and Approval link the account without a network (the PIN typed is taken as
/// given), and Tweet records the text it was handed instead of posting it.
/// </summary>
public class TwitterCaller : MonoBehaviour
{
	/// <summary>The texts tweeted so far, oldest first.</summary>
	public static readonly System.Collections.Generic.List<string> Tweets = new System.Collections.Generic.List<string>();

	AccessTokenResponse response;

	/// <summary>The token saved by an earlier approval (null when the account is not linked).</summary>
	public void SetResponse(AccessTokenResponse saved)
	{
		response = saved;
	}

	/// <summary>Would open the browser at the sign-in page; the PIN field is shown by the caller.</summary>
	public void Auth()
	{
		Debug.Log("TwitterCaller.Auth");
	}

	/// <summary>Takes the PIN, saves the token and enables the tweet button.</summary>
	public void Approval(UILabel pin)
	{
		response = new AccessTokenResponse();
		APEvent_Lobby_OtherTwitter.SaveTwitter_Save(response);
		APEvent_Lobby_OtherTwitter.ChangeAuthEnable(false);
		APEvent_Lobby_OtherTwitter.SetTwitterButtonActive(true);
	}

	/// <summary>Records the label's text as a tweet (only with a linked account) and counts it.</summary>
	public void Tweet(UILabel twit)
	{
		if (response == null || string.IsNullOrEmpty(twit.text)) return;
		Tweets.Add(twit.text);
		Debug.Log("TwitterCaller.Tweet: {0}", twit.text);
		APEvent_Lobby_OtherTwitter.TweetCountup();
	}
}
