using UnityEngine;

/// <summary>
/// Information window of the lobby: one line telling what the current screen is for
/// (messages APEvent_Lobby.Event_Select_* of Message_Lobby).
/// </summary>
public class LobbyInformationController : UIControllBase
{
	static LobbyInformationController instance;
	UILabel label;

	protected override void awakeControll()
	{
		instance = this;
	}

	protected override void destroyControll()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Shows the message; an empty one hides the window.
	/// </summary>
	public static void setActive(string message)
	{
		if (instance == null)
		{
			return;
		}
		if (instance.label == null)
		{
			instance.label = instance.GetComponentInChildren<UILabel>(true);
		}
		if (instance.label != null)
		{
			instance.label.text = message;
		}
		NGUITools.SetActive(instance.gameObject, !string.IsNullOrEmpty(message));
	}
}
