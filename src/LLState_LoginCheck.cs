using System;
using UnityEngine;

/// <summary>
/// Logs the saved account in (LoadJsons_LoginCheck). Then runs execute_action when one is set (a
/// relogin in the middle of play), else loads the player's data locations (OwnerProfileManager,
/// MonsterManager: they stay for the whole session, the screens reload them), opens the game's
/// bundles (the tutorial's during the tutorial) and enters the tutorial's name entry when the name
/// is not decided yet (tutorial step 0), its battle when it is (step 1), a battle cut off again (its saved record), else the lobby, which shows the login bonus. The play log
/// comes first (which tutorial parts are read); a new install takes its tutorial progress over from it.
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
		// The player's play log (the tutorial parts read); a new install (no step made on this device) takes its tutorial
		// progress over from it when the account has begun the tutorial elsewhere (a new player's blank log has nothing
		// to take over: the take-over would mark the lobby screens' tutorials read).
		LoadJsons_GetPlaylog playlog = LocationEntityBase<LoginCheck>.getInstance().gameObject.AddComponent<LoadJsons_GetPlaylog>();
		playlog.onFinish = () => {
			if (playlog.Get("0") != null) {
				Account.instance.updatePlayLogData(playlog.Get("0"));
			}
			if (Account.isRecoverTutorial() && Account.getTutorial.Step == 0 && playlog.Get("0") != null && playlog.Get("0").TUTORIAL_01 > 0) {
				Account.TakeOverTutorial(playlog.Get("0"));
			}
			enter();
		};
	}

	void enter()
	{
		// The play log (the tutorials read) that Account.isReaded answers from.
		Account.instance.initPlayLogData();
		LocationEntityBase<OwnerProfileManager>.LoadLocation(null);
		LocationEntityBase<MonsterManager>.LoadLocation(null);
		UtilityAssetBundleLoading.UpdateAndReadyAtDefaultOrTutorial(() => {
			if (Account.IsTutorial && Account.getTutorial.Step == 0) {
				BackGroundFrame.next_state = new LLState_Tutorial();
				return;
			}
			// The character decided (step 1): the tutorial battle again, as the character's confirm starts it.
			if (Account.IsTutorial && Account.getTutorial.Step == 1) {
				BackGroundFrame.next_state = new LLState_Quest(new QuestCheckTelegram() { mapid = 1, partid = 99, questid = 1 }, false);
				return;
			}
			// A battle cut off (its record's progress in play, lost or waiting for a continue, as BattleSystem.IsBreakGame
			// reads it) is entered again from its record while the server still runs its quest; one the server has
			// ended (GetQuestData's status, no rows) is cleared and the lobby follows.
			BreakParamSaveData record = LocationDefault<BackGroundFrame>.getSaveInstance().Read<BreakParamSaveData>();
			if (record != null && (record.BattleProgress == 1 || record.BattleProgress == 2 || record.BattleProgress == 4)) {
				LoadJsons_GetQuestData running = LocationEntityBase<LoginCheck>.getInstance().gameObject.AddComponent<LoadJsons_GetQuestData>();
				QueboxCollection.createQueboxAndAddQue("LLState_LoginCheck.GetQuestData", () => running.isLoaded(), () => {
					if (running.Get("0") != null) {
						BackGroundFrame.next_state = new LLState_Quest(new QuestCheckTelegram() { mapid = record.mapId, partid = record.partId, questid = record.questId }, true);
						return;
					}
					QuestStart.ClearSaveBreakParam();
					lobby();
				});
				return;
			}
			lobby();
		});
	}

	void lobby()
	{
		BackGroundFrame.next_state = new LLState_Lobby(() => { BackGroundFrame.additive_state = new LLState_LoginBonus(); });
	}
}
