using System;
using UnityEngine;

/// <summary>
/// Logs the saved account in (LoadJsons_LoginCheck). Then runs execute_action when one is set (a
/// relogin in the middle of play), else loads the player's data locations (OwnerProfileManager,
/// MonsterManager: they stay for the whole session, the screens reload them), opens the game's
/// bundles (the tutorial's during the tutorial) and enters the lobby.
/// </summary>
public class LLState_LoginCheck : LLState_Base<LoginCheck>
{
	/// <summary>Runs after the login instead of entering the lobby.</summary>
	public Action execute_action { get; set; }
	bool relogin;

	public LLState_LoginCheck(bool relogin = false)
	{
		this.relogin = relogin;
	}

	public override void Execute()
	{
		this.callback += () => {
			GameObject gobj = LocationEntityBase<LoginCheck>.getInstance().gameObject;
			LoadJsons_LoginCheck loader = gobj.AddComponent<LoadJsons_LoginCheck>();
			loader.onFinish = finish;
		};
		base.Execute();
	}

	void finish()
	{
		Debug.Log("LLState_LoginCheck.finish  relogin? {0}", relogin);
		if (execute_action != null) {
			execute_action();
			return;
		}
		LocationEntityBase<OwnerProfileManager>.LoadLocation(null);
		LocationEntityBase<MonsterManager>.LoadLocation(null);
		UtilityAssetBundleLoading.UpdateAndReadyAtDefaultOrTutorial(() => {
			BackGroundFrame.next_state = new LLState_Lobby();
		});
	}
}
