using UnityEngine;

/// <summary>
/// Navigator character of the home screen: shows the navigator the owner has set (label
/// "navi_name"). Screens clear CharaLoadCancel when the player moves in the lobby; the battle sets
/// it so that the character is not loaded again on the way back.
/// </summary>
public class NaviCharacterController : UIControllBase
{
	/// <summary>
	/// Children of the footer and the home button grid that the tutorial cursor can point at.
	/// </summary>
	public enum eCursorTarget
	{
		footer_button_01,
		footer_button_02,
		footer_button_03,
		footer_button_04,
		footer_button_05,
		footer_button_06,
		footer_button_07,
		footer_button_08,
		footer_button_09,
		home_button_01,
		home_button_02,
		home_button_03,
		home_button_04,
		home_button_05,
		home_button_06,
	}

	public static bool CharaLoadCancel = false;

	static NaviCharacterController mInstance = null;
	public static NaviCharacterController getInstance()
	{
		return mInstance;
	}

	protected override void awakeControll()
	{
		mInstance = this;
	}

	protected override void destroyControll()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	bool isInitialize = false;

	/// <summary>Once the lobby has shown the navigator, home shows the one set now each time it shows again.</summary>
	void OnEnable()
	{
		if (isInitialize)
		{
			InitViewReflesh(false);
		}
	}

	/// <summary>
	/// Shows the owner's navigator; skipped while CharaLoadCancel is set. plain_entry tells that the
	/// lobby was entered without a caller action (LLState_Lobby then plays the home voice itself).
	/// </summary>
	public void InitViewReflesh(bool plain_entry)
	{
		if (CharaLoadCancel)
		{
			return;
		}
		isInitialize = true;
		InitializeObject();
		UILabel navi_name = getWidget<UILabel>("navi_name");
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		Navichara_Info navi = (profile.navicharaInfo != null) ? NavicharaInfoGetter.GetData(profile.navicharaInfo.navicharaId) : null;
		if (navi_name != null && navi != null)
		{
			navi_name.text = navi.chara_name;
		}
	}
}
