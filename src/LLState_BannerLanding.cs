using System;

/// <summary>
/// Window over the lobby that shows the page a "landing" banner points to (a page of the URL
/// list); closing it removes it, so home takes presses again.
/// </summary>
public class LLState_BannerLanding : LLState_Base<BannerLanding>
{
	public string URL;

	public LLState_BannerLanding(string url)
	{
		URL = url;
		callback = () => LocationEntityBase<BannerLanding>.getInstance().OnLoaded += ShowPage;
	}

	/// <summary>The page's web view opens the banner's page.</summary>
	void ShowPage()
	{
		UIUtil_WebView webView = location_instance != null ? location_instance.GetComponentInChildren<UIUtil_WebView>() : null;
		if (webView != null) webView.SendMessage("ViewSelectScreenUseString", URL);
	}

	public override void callNonActive()
	{
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}

	/// <summary>Back closes the page.</summary>
	public override void OnBackButton()
	{
		callNonActive();
	}
}
