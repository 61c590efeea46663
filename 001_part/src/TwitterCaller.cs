using UnityEngine;

/// <summary>
/// Stand-in for the Twitter sign-in and tweet service (outside service, not rebuilt): it keeps the
/// token it is handed and records what it is told; no sign-in is made, so no token comes back
/// and nothing is posted.
/// </summary>
public class TwitterCaller : MonoBehaviour
{
	public AccessTokenResponse response { get; private set; }
	/// <summary>The text of the last tweet asked for.</summary>
	public string lastTweet { get; private set; }

	public void SetResponse(AccessTokenResponse res)
	{
		response = res;
	}

	/// <summary>Would open the sign-in page in a browser.</summary>
	public void Auth()
	{
		Debug.Log("TwitterCaller.Auth: no sign-in service");
	}

	/// <summary>Would exchange the PIN for a token.</summary>
	public void Approval(UILabel pin)
	{
		Debug.Log("TwitterCaller.Approval: no sign-in service");
	}

	public void Tweet(UILabel text)
	{
		lastTweet = text.text;
		Debug.Log("TwitterCaller.Tweet: {0}", lastTweet);
	}
}
