/// <summary>
/// The Twitter link as the device saves it: whether the account is linked, its access token, and
/// how many tweets were sent.
/// </summary>
public class Savedata_OtherTwitter : ISavedata
{
	public bool twitter_relay { get; set; }
	public AccessTokenResponse response { get; set; }
	public int tweet_count { get; set; }
}

/// <summary>
/// The access token the Twitter sign-in hands back; kept as it came, nothing reads its parts.
/// </summary>
public class AccessTokenResponse
{
}
