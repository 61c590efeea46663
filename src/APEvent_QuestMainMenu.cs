/*
 * Handles the quest battle screen's button and dialog events, passing each to a singleton reached
 * through SystemBase, LocationEntityBase or a static controller class. Character icon handlers
 * first check BattleSystem.IsPushButtonOK, then call UseSkillCheck or ChangeQsMode with a
 * zero-based party slot. Static helpers build the resumable battle save and the play log, and
 * Game_Start runs the battle start as a chain of local lambdas moved along by queued delays and
 * polled conditions. Shared static fields hold the pause toggle and a replaceable activity check
 * that IsActive reads. The telop and cut-in methods return getters that BattleSystem builds.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from AttachPrefabEvent_Base and overrides IsActive, PreAction and PostAction. All the
/// state fields below are static, so the pause toggle and the installed activity check apply to
/// every instance of this component at once, not just the one whose button was pressed.
/// </summary>
public class APEvent_QuestMainMenu : AttachPrefabEvent_Base
{
    #region member variables
    public static bool off_menu;
    /// <summary>
    /// By default events are active unless the pause button has toggled _Event_Button_Pause on.
    /// </summary>
    private static readonly System.Func<bool> _isactive_default = () => !_Event_Button_Pause;
    /// <summary>
    /// Holds the check that setMethod_IsActive last installed. It stays null until the first read
    /// or write. The isactive getter swaps null for _isactive_default, so passing null to
    /// setMethod_IsActive(Func) also returns to the default on the next read.
    /// </summary>
    private static System.Func<bool> _isactive;
    /// <summary>
    /// Written only by Event_Button_Pause. The default lambda reads this field each time it runs,
    /// so the default activity check follows every pause change without being installed again.
    /// </summary>
    private static bool _Event_Button_Pause = false;
    /// <summary>
    /// Exposed read-only through Is_Character_Pause. No method in this class assigns it after its
    /// initializer.
    /// </summary>
    private static bool m_character_pause = false;
    /// <summary>
    /// Flipped by Event_Cutin_Pause. No other member of this class reads or writes it.
    /// </summary>
    private static bool m_cutin_pause = false;
    
    /// <summary>
    /// Created once in the static initializer and never replaced. StartLoad and EndLoad pass this
    /// same object identity to LoadBase.isLoading.
    /// </summary>
    private static object hundle = new object();
    
    #endregion
    
    public static int parameterCount = 1;

#region ダイアログイベント

    /// <summary>
    /// The Yes and No handlers call the SkillDialogController static actions directly. Unlike the
    /// character icon handlers, none of the dialog handlers in this region checks IsPushButtonOK
    /// before acting.
    /// </summary>
    public void Event_SkillDialog_Yes()
    {
        SkillDialogController.SkillActionYes();
    }
    
    public void Event_SkillDialog_No()
    {
        SkillDialogController.SkillActionNo();
    }
	
	/// <summary>
	/// Opens the attack type window on top of the battle menu. Unlike Retire, this handler does not
	/// close the menu first.
	/// </summary>
	public void Event_BattleMenuDialog_AttackType()
	{
		AttackTypeDialogController.OpenWindow();
	}
	
	public void Event_BattleMenuDialog_Option()
	{
		BattleOptionDialogController.OpenWindow();
	}
	
	public void Event_BattleMenuDialog_Condition()
	{
		ClearConditionDialogController.OpenWindow();
	}
	
	/// <summary>
	/// Builds a two-button confirmation from one comma-separated message. Both actions are captured
	/// as lambdas, so nothing is retired until the player picks Yes.
	/// </summary>
	public void Event_BattleMenuDialog_Retire()
	{
		// The menu is closed before the confirmation opens. The No action reopens it, so
		// cancelling returns the screen to the menu as it was before Retire was pressed.
		BattleMenuDialogController.CloseWindow();
		// The message is split on commas and indexes 0 to 3 are used: 0 and 1 for the dialog text,
		// 2 for the yes label, 3 for the no label. Fewer than four parts throws.
		string[] messages_retire = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "ContinueDialogController.CheckRetire").Split (',');

		// FriendBattle only swaps in a different message key. That text must still split into at
		// least four comma-separated parts, because indexes 2 and 3 are read for the button
		// labels.
		if (SystemBase<QuestManager>.Instance.mGameMode == Define.eGameMode.FriendBattle) 
		{
			messages_retire = Messages.get (LocationEntityBase<BackGroundFrame>.getInstance ().transform, "ContinueDialogController.CheckRetireFriendBattle").Split (',');
		}

		Dictionary<DialogController.selector, DialogController.Customize> actions = new Dictionary<DialogController.selector, DialogController.Customize>() {
			{
				DialogController.selector.yes, new DialogController.Customize()
				{
					text = messages_retire[2],
					action = () =>
					{
						// Yes retires the battle. No reopens the battle menu that was closed
						// before this dialog appeared.
						SystemBase<BattleSystem>.Instance.RetireFOr(1);
						// The retire call comes before the dialog is hidden. Both branches end
						// with setActive(false, false), so the dialog closes whichever button is
						// chosen.
						DialogController.setActive(false, false);
					}
				}
			},
			{
				DialogController.selector.no, new DialogController.Customize()
				{
					text = messages_retire[3],
					action = () =>
					{
						// The menu reopens before the confirmation dialog is hidden.
						BattleMenuDialogController.OpenWindow();
						DialogController.setActive(false, false);
					}
				}
			},
		};
		// Parts 0 and 1 become the dialog body lines. The dictionary gives each selector its label
		// (part 2 or part 3) and its action.
		DialogController.setActive(new string[] {messages_retire[0], messages_retire[1]}, actions);
	}
	
	/// <summary>
	/// Only closes the battle menu. Auto mode stays off, because Event_Select_MenuButton turned it
	/// off when the menu opened.
	/// </summary>
	public void Event_BattleMenuDialog_Continue()
	{
		BattleMenuDialogController.CloseWindow();
	}
	
	/// <summary>
	/// Paging plays the click sound before turning the page. The Close handlers below play no
	/// sound.
	/// </summary>
	public void Event_AttackTypeDialog_Next()
	{
		SystemBase<AudioManager2>.Instance.ReqSE ("se_Click");
		AttackTypeDialogController.NextPage();
	}
	
	public void Event_AttackTypeDialog_Prev()
	{
		SystemBase<AudioManager2>.Instance.ReqSE ("se_Click");
		AttackTypeDialogController.PrevPage();
	}

	/// <summary>
	/// These Close handlers only hide their own window. The battle menu under them is left in
	/// whatever state it was in.
	/// </summary>
	public void Event_AttackTypeDialog_Close()
	{
		AttackTypeDialogController.CloseWindow();
	}
	
	public void Event_ClearConditionDialog_Close()
	{
		ClearConditionDialogController.CloseWindow();
	}
	
	public void Event_BattleOptionDialog_Close()
	{
		BattleOptionDialogController.CloseWindow();
	}
	
	/// <summary>
	/// The continue dialog's Yes and No go straight to ContinueDialogController with no gate or
	/// sound added here.
	/// </summary>
	public void Event_ContinueDialog_Yes()
	{
		ContinueDialogController.ContinueActionYes();
	}
	
	public void Event_ContinueDialog_No()
	{
		ContinueDialogController.ContinueActionNo();
	}

    /// <summary>
    /// Stops the roulette through the RouletteController singleton, with no button gate or sound.
    /// </summary>
    public void Event_Roulette_Stop()
    {
        SystemBase<RouletteController>.Instance.stopRoulette();
    }

	/// <summary>
	/// PreAction and PostAction add nothing and call the base hooks, so the base behavior is kept
	/// unchanged.
	/// </summary>
	protected override void PreAction()
	{
		base.PreAction();
	}

	protected override void PostAction()
	{
		base.PostAction();
	}

	/// <summary>
	/// The result comes from the swappable isactive function, so whatever setMethod_IsActive
	/// installed last decides it. With the default check, one pause press sets _Event_Button_Pause
	/// to true and IsActive returns false; a second press makes it return true again.
	/// </summary>
	protected override bool IsActive()
	{
		return isactive();
	}

	/// <summary>
	/// The field is static, so this replaces the check for every instance. The function runs on
	/// each IsActive call, so a check that reads live state gives a fresh answer every time.
	/// </summary>
	public static void setMethod_IsActive(System.Func<bool> func)
	{
		isactive = func;
	}

	/// <summary>
	/// True restores the pause-based default and false disables every event. The Func overload can
	/// install any other check.
	/// </summary>
	public static void setMethod_IsActive(bool bl)
	{
		// True reuses the same default lambda instead of building a new one. A sequence of true,
		// false, true therefore ends on the original pause-aware check.
		if (bl) isactive = _isactive_default;
		else isactive = () => false;
	}

	/// <summary>
	/// The getter falls back to the default the first time it is read, so IsActive works before any
	/// setMethod_IsActive call.
	/// </summary>
	private static System.Func<bool> isactive
	{
		get
		{
			if (_isactive == null) _isactive = _isactive_default;
			return _isactive;
		}
		set
		{
			_isactive = value;
		}
	}

	public static void Event_Character_Pause()
	{
	}

	public static void Reset()
	{
	}
	
	public void Event_Scene_Exit()
	{
		// The first callback clears NaviCharacterController.CharaLoadCancel, sets
		// BackGroundFrame.next_state to a new LLState_Lobby, and hides the dialog. The second
		// callback only hides the dialog, so cancelling leaves the scene and state unchanged.
		DialogController.setActive(Messages.get(this.transform, "APEvent_QuestMainMenu.Event_Scene_Exit"), () =>
		{
			NaviCharacterController.CharaLoadCancel = false;
			BackGroundFrame.next_state = new LLState_Lobby();
			DialogController.setActive(false, false);
		}, () =>
		{
			DialogController.setActive(false, false);
		});
	}
	
	/// <summary>
	/// Flipping the flag also flips the default IsActive result, because _isactive_default reads it
	/// on every call. If a custom check is installed, a press changes only the flag and the panel.
	/// </summary>
	private void Event_Button_Pause()
	{
		// ON is fixed at true, so the comparison below passes the new flag value to the panel:
		// true shows it and false hides it.
		bool ON = true;
		// Each press flips the pause state, and the panel follows the new value.
		_Event_Button_Pause = !_Event_Button_Pause;
		// The panel is set after the flip, so it shows the state that was just entered.
		PausePanelController.getInstance().setActive(_Event_Button_Pause == ON);
	}

	#endregion
	
    #region other

    /// <summary>
    /// Assigned from outside this class. Event_Select_CharIcon reads AttachCharacter.resource, so
    /// this must be set before that event fires, or the log call throws a NullReferenceException.
    /// </summary>
    public DeckCharacter AttachCharacter { get; set; }

	private void Event_Select_CharIcon()
	{
		Debug.Log("Event_Select_CharIcon as {0}", AttachCharacter.resource);
	}
	
	private void Event_Select_CatchCharaAll()
	{
		Debug.Log("Event_Select_CatchCharaAll");
	}

	private void Event_Select_Skill()
	{
		Debug.Log("Event_Select_Skill");
	}
	
	// デバッグ用：再ロードを行う
	private void Event_Button_CurrentWave()
	{
		// Acts on the StepLoaderController singleton directly. Unlike Event_Load_Next_Wave and
		// BranchGame, these handlers do not poll isLoadFinished afterwards or move the battle
		// step.
		StepLoaderController.instance.Reload();
	}
	
	// デバッグ用：ロードを行う
	public void Event_Button_NextWave()
	{
		StepLoaderController.instance.Next();
	}
	
	// デバッグ用：ロードを行う
	private void Event_Button_PrevWave()
	{
		StepLoaderController.instance.Prev();
	}

	/// <summary>
	/// A read-only view of m_character_pause for other classes.
	/// </summary>
	public static bool Is_Character_Pause
	{
		get { return m_character_pause; }
	}

	/// <summary>
	/// Each call flips the flag, so two calls put it back to where it started.
	/// </summary>
	public static void Event_Cutin_Pause()
	{
		m_cutin_pause = !m_cutin_pause;
	}

	#endregion

	#region Buttonイベント
	public static void StaticEvent_Button_Pause()
	{
	}

	/// <summary>
	/// The four Press handlers (icons 01 to 04) only pass the gate and log. All skill and
	/// status-window work happens in the matching Release handler.
	/// </summary>
	private void Event_Press_CharIcon01()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Press_CharIcon01");
	}

	/// <summary>
	/// Handles PlList1 slot 0. The steps run in this order: check the gate, turn off auto mode,
	/// then either close the status windows or act on the skill. If either status dialog is open,
	/// the tap only closes both windows and no skill is checked, so a tap made while viewing status
	/// never fires a skill.
	/// </summary>
	private void Event_Release_CharIcon01()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Release_CharIcon01");
		
		//AUTO解除
		SystemBase<BattleSystem>.Instance.DisableAutoMode();
		
		//ステータスウィンドウが閉じていたらスキルを、ステータスウィンドウが開いていたら閉じる
		if((SystemBase<StatusCheckDialogController>.Instance.IsActive == false) && (SystemBase<StatusCheckDialogController_Quinke>.Instance.IsActive == false))
		{
			//スキル選択UI状態なら対象選択に移行
			if(SystemBase<BattleSystem>.Instance.isSelectUIMode && SkillDialogController.getInstance().IsActive)
			{
				// In skill-select mode with the skill dialog open, the tap picks slot 0 as the
				// skill's target. It does not start slot 0's own skill.
				SystemBase<BattleSystem>.Instance.setSkillSelectUIselectChr(0);
			}
			else
			{
				//スキル使用判定
				UseSkillCheck(0);
			}
		}
		else
		{				
			// Both status controllers are closed even when only one of them was open.
			SystemBase<StatusCheckDialogController>.Instance.closeWindow();
			SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();
		}
	}
	
	/// <summary>
	/// Unlike the Release handler, this one does not check the status windows first and does not
	/// call DisableAutoMode itself. ChangeQsMode closes the windows and turns off auto mode on its
	/// own.
	/// </summary>
	private void Event_Select_CharQsModeIcon01()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Release_CharQsModeIcon01");
		
		//クインクスモードタイプを変更
		ChangeQsMode(0);
	}
	
	private void Event_Press_CharIcon02()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Press_CharIcon02");
	}

	/// <summary>
	/// Same flow as Event_Release_CharIcon01 for slot 1. The index passed to
	/// setSkillSelectUIselectChr and to UseSkillCheck must both be 1, or the wrong character acts.
	/// </summary>
	private void Event_Release_CharIcon02()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Release_CharIcon02");
		
		//AUTO解除
		SystemBase<BattleSystem>.Instance.DisableAutoMode();
		
		//ステータスウィンドウが閉じていたらスキルを、ステータスウィンドウが開いていたら閉じる
		if((SystemBase<StatusCheckDialogController>.Instance.IsActive == false) && (SystemBase<StatusCheckDialogController_Quinke>.Instance.IsActive == false))
		{
			//スキル選択UI状態なら対象選択に移行
			if(SystemBase<BattleSystem>.Instance.isSelectUIMode && SkillDialogController.getInstance().IsActive)
			{
				SystemBase<BattleSystem>.Instance.setSkillSelectUIselectChr(1);
			}
			else
			{
				//スキル使用判定
				UseSkillCheck(1);
			}
		}
		else
		{				
			SystemBase<StatusCheckDialogController>.Instance.closeWindow();
			SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();
		}
	}

	/// <summary>
	/// Slot 1 version of the mode toggle. It follows the same gate-then-ChangeQsMode order as icon
	/// 01.
	/// </summary>
	private void Event_Select_CharQsModeIcon02()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Release_CharQsModeIcon02");
		
		//クインクスモードタイプを変更
		ChangeQsMode(1);
	}
	
	private void Event_Press_CharIcon03()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Press_CharIcon03");
	}

	/// <summary>
	/// Same flow as Event_Release_CharIcon01 for slot 2. Both branch calls must use the same index.
	/// </summary>
	private void Event_Release_CharIcon03()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Release_CharIcon03");
		
		//AUTO解除
		SystemBase<BattleSystem>.Instance.DisableAutoMode();
		
		//ステータスウィンドウが閉じていたらスキルを、ステータスウィンドウが開いていたら閉じる
		if((SystemBase<StatusCheckDialogController>.Instance.IsActive == false) && (SystemBase<StatusCheckDialogController_Quinke>.Instance.IsActive == false))
		{
			//スキル選択UI状態なら対象選択に移行
			if(SystemBase<BattleSystem>.Instance.isSelectUIMode && SkillDialogController.getInstance().IsActive)
			{
				SystemBase<BattleSystem>.Instance.setSkillSelectUIselectChr(2);
			}
			else
			{
				//スキル使用判定
				UseSkillCheck(2);
			}
		}
		else
		{				
			SystemBase<StatusCheckDialogController>.Instance.closeWindow();
			SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();
		}
	}

	/// <summary>
	/// Slot 2 version of the mode toggle.
	/// </summary>
	private void Event_Select_CharQsModeIcon03()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Release_CharQsModeIcon03");
		
		//クインクスモードタイプを変更
		ChangeQsMode(2);
	}

	private void Event_Press_CharIcon04()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Press_CharIcon04");
	}

	/// <summary>
	/// Same flow as Event_Release_CharIcon01 for slot 3, the last icon handled here. PlList1 needs
	/// at least four entries, or the index throws inside UseSkillCheck.
	/// </summary>
	private void Event_Release_CharIcon04()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}
		
		Debug.Log("Event_Release_CharIcon04");
		
		//AUTO解除
		SystemBase<BattleSystem>.Instance.DisableAutoMode();
		
		//ステータスウィンドウが閉じていたらスキルを、ステータスウィンドウが開いていたら閉じる
		if((SystemBase<StatusCheckDialogController>.Instance.IsActive == false) && (SystemBase<StatusCheckDialogController_Quinke>.Instance.IsActive == false))
		{
			//スキル選択UI状態なら対象選択に移行
			if(SystemBase<BattleSystem>.Instance.isSelectUIMode && SkillDialogController.getInstance().IsActive)
			{
				SystemBase<BattleSystem>.Instance.setSkillSelectUIselectChr(3);
			}
			else
			{
				//スキル使用判定
				UseSkillCheck(3);
			}
		}
		else
		{				
			SystemBase<StatusCheckDialogController>.Instance.closeWindow();
			SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();
		}
	}

	/// <summary>
	/// Slot 3 version of the mode toggle. It also needs PlList1 to have at least four entries.
	/// </summary>
	private void Event_Select_CharQsModeIcon04()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false)
		{
			return;
		}

		Debug.Log("Event_Release_CharQsModeIcon04");
		
		//クインクスモードタイプを変更
		ChangeQsMode(3);
	}

	/// <summary>
	/// Auto mode is turned off before the menu opens. Closing the menu with Continue therefore
	/// leaves the battle in manual control.
	/// </summary>
	private void Event_Select_MenuButton()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false) return;
		
		//キャラチップ所作が一つでも入った場合はスルー
		if (SystemBase<BattleSystem>.Instance.IsPushChrIconButton() == true) return;
		
		Debug.Log("Event_Select_MenuButton");
		
		//AUTO解除
		SystemBase<BattleSystem>.Instance.DisableAutoMode();
		
		// The window opens before the accept sound is requested. Both happen only after the two
		// gates above have passed.
		BattleMenuDialogController.OpenWindow();
		SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
	}
	
	// カメラロック
	private void Event_Select_LockButton()
	{
		// チュートリアル用
		if(LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() 
			&& SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 6
			&& SystemBase<TutorialWindowController>.Instance.TutorialPartStep >= 4)
		{
			// Hides the tutorial window only in the first tutorial stage at category step 6 with
			// part step 4 or later. In every other case this handler changes nothing.
			SystemBase<TutorialWindowController>.Instance.SetActive(false);
		}
	}
	
	// 視点変更
	private void Event_Select_ViewButton()
	{
		// チュートリアル用
		if(LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() 
			&& SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 6
			&& SystemBase<TutorialWindowController>.Instance.TutorialPartStep >= 4)
		{
			// The same tutorial condition as the lock button. Here the camera mode still changes
			// and the click sound plays afterwards.
			SystemBase<TutorialWindowController>.Instance.SetActive(false);
		}
		
		// Three-way camera cycle: the default mode goes to NearView, QuarterView goes to GodView,
		// and every other mode (NearView, GodView) goes to QuarterView.
		if(SystemBase<BattleSystem>.Instance.GodsEyeViewMode == default(UpCamera.eCameraMode))
		{
			SystemBase<BattleSystem>.Instance.GodsEyeViewMode = UpCamera.eCameraMode.NearView;
		}
		else if(SystemBase<BattleSystem>.Instance.GodsEyeViewMode == UpCamera.eCameraMode.QuarterView)
		{
			// Traced from the default mode, presses give NearView, QuarterView, GodView, then
			// QuarterView and GodView in turn. Once left, the default mode is never reached again
			// by this button.
			SystemBase<BattleSystem>.Instance.GodsEyeViewMode = UpCamera.eCameraMode.GodView;
		}
		else
		{
			SystemBase<BattleSystem>.Instance.GodsEyeViewMode = UpCamera.eCameraMode.QuarterView;
		}

		SystemBase<AudioManager2>.Instance.ReqSE ("se_Click");
	}
	
	private void Event_Select_TacticsButton()
	{
		// Tactics only move forward, from JustSkill to SafeSkill to FullAuto. FullAuto and any
		// other value stay unchanged, but the click sound still plays.
		if(SystemBase<BattleSystem>.Instance.mTacticsType == BattleSystem.eTactics.JustSkill)
		{
			SystemBase<BattleSystem>.Instance.mTacticsType = BattleSystem.eTactics.SafeSkill;
		}
		else if(SystemBase<BattleSystem>.Instance.mTacticsType == BattleSystem.eTactics.SafeSkill)
		{
			SystemBase<BattleSystem>.Instance.mTacticsType = BattleSystem.eTactics.FullAuto;
		}

		SystemBase<AudioManager2>.Instance.ReqSE ("se_Click");
	}
	
	/// <summary>
	/// The Standby handlers index AttackOrderList, not PlList1. Slot N here is the Nth entry of
	/// that list, which can be a different character from PlList1 slot N. Each handler has the same
	/// two gates as the menu button.
	/// </summary>
	private void Event_Select_Standby01()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false) return;

		//キャラチップ所作が一つでも入った場合はスルー
		if (SystemBase<BattleSystem>.Instance.IsPushChrIconButton() == true) return;

		Debug.Log("Event_Select_Standby01");
		MiniStatusArrowActive(0);
	}
	
	private void Event_Select_Standby02()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false) return;

		//キャラチップ所作が一つでも入った場合はスルー
		if (SystemBase<BattleSystem>.Instance.IsPushChrIconButton() == true) return;

		Debug.Log("Event_Select_Standby02");
		MiniStatusArrowActive(1);
	}
	
	private void Event_Select_Standby03()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false) return;

		//キャラチップ所作が一つでも入った場合はスルー
		if (SystemBase<BattleSystem>.Instance.IsPushChrIconButton() == true) return;

		Debug.Log("Event_Select_Standby03");
		// Each StandbyNN handler passes its zero-based slot, so Standby01 maps to AttackOrderList
		// index 0 and Standby06 to index 5.
		MiniStatusArrowActive(2);
	}
	
	private void Event_Select_Standby04()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false) return;

		//キャラチップ所作が一つでも入った場合はスルー
		if (SystemBase<BattleSystem>.Instance.IsPushChrIconButton() == true) return;

		Debug.Log("Event_Select_Standby04");
		MiniStatusArrowActive(3);
	}
		
	private void Event_Select_Standby05()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false) return;

		//キャラチップ所作が一つでも入った場合はスルー
		if (SystemBase<BattleSystem>.Instance.IsPushChrIconButton() == true) return;

		Debug.Log("Event_Select_Standby05");
		MiniStatusArrowActive(4);
	}
	
	private void Event_Select_Standby06()
	{
		//ボタンが押せない状況であればスルー
		if (SystemBase<BattleSystem>.Instance.IsPushButtonOK() == false) return;

		//キャラチップ所作が一つでも入った場合はスルー
		if (SystemBase<BattleSystem>.Instance.IsPushChrIconButton() == true) return;

		Debug.Log("Event_Select_Standby06");
		MiniStatusArrowActive(5);
	}

	//OnlyVisual用のチャット処理========================================================================
	//チャットを開くボタンを押した時の処理
	private void EventChatOpenButton()
	{
		// Both locals are always overwritten in one branch or the other before they are used.
		string name = string.Empty;
		int my_char = 0;
		SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
		// Button names end in a slot number. The host uses it as is, and the guest adds 2, so A
		// slots and B slots give different chara_id values. A name without a numeric suffix makes
		// int.Parse throw.
		if(WSMatchingBattleUI.host == true)
		{
			name = this.gameObject.name.Replace ("chat_button_playerA_", string.Empty);
			my_char = int.Parse (name);
		}
		else
		{
			name = this.gameObject.name.Replace ("chat_button_playerB_", string.Empty);
			// For example, chat_button_playerA_1 on the host gives chara_id 1, and
			// chat_button_playerB_1 on the guest gives 1 + 2 = 3.
			my_char = int.Parse (name) + 2;
		}
		
		WSMatchingBattleUI.chara_id = my_char;
		WSMatchingBattleUI.chat_state = WSMatchingBattleUI.ChatState.CHAT_OPEN;
	}
	
	//閉じるボタンを押した時の処理
	private void EventChatCloseButton()
	{
		// Going back to NORMAL with the cancel sound is the only effect. chara_id and select_id
		// keep their last values.
		SystemBase<AudioManager2>.Instance.ReqSE ("se_Cancel");
		WSMatchingBattleUI.chat_state = WSMatchingBattleUI.ChatState.NORMAL;
	}
	
	//チャット文章タップ時の処理
	private void EventChatSelectButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
		// List items are named "item_" plus an index, which becomes select_id.
		string name = this.gameObject.name.Replace ("item_", string.Empty);
		// For example, item_4 gives select_id 4. A name that still has non-digit text after the
		// prefix is removed makes int.Parse throw a FormatException. chat_state is set after
		// select_id, so the SELECT_MSG state is seen with the id already in place.
		WSMatchingBattleUI.select_id = int.Parse (name);
		WSMatchingBattleUI.chat_state = WSMatchingBattleUI.ChatState.SELECT_MSG;
	}

	#endregion

	#region バトル制御

	//スペシャルスキル使用判定(PlNum はプレイヤー配列位置の配列番号)
	public static void UseSkillCheck(int PlNum)
	{
		// PlNum indexes PlList1 directly; a value outside the list throws before the null check
		// runs.
		AppCharacter PlChr = SystemBase<BattleSystem>.Instance.PlList1[PlNum];
		// Every failed check below returns silently, with no sound or message. Only when all
		// checks pass does the accept sound play and the skill dialog open.
		if(PlChr == null) return;
		
		// The status windows are closed before the online, skill and state checks. A tap that is
		// then rejected still closes them.
		SystemBase<StatusCheckDialogController>.Instance.closeWindow();
		SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();

		//オンラインクエストの場合
		if(LocationEntityBase<Quest>.getInstance().matchingflg == true)
		{
			//自分のターンのみ
			if(SystemBase<WSCoopBattle>.Instance.mIsMyTurn == false) return;
			
			//自分が所持しているキャラのみ
			if(SystemBase<WSCoopBattle>.Instance.isMyChara(PlNum) == false) return;
		}

		//NULLなら中止
		if(PlChr.mActiveSkill == null) return;
		
		//スペシャルスキルが使用可能でない場合は何も発動しない
		if(PlChr.mActiveSkill.IsUsableOk == false) return;
		
		//自走を確認
		if(Utility.tstFLAG(PlChr.mStateF, 8u)) return;

		//スキル封印
		if(Utility.tstFLAG(PlChr.mStateF, 524288u)) return;
		
		//クインケを失っている
		if(PlChr.Weapon.mbBrokenQuinke) return;
		
		// 気絶(＝　窒息)
		if(Utility.tstFLAG(PlChr.mStateF, 1048576u)) return;

		//スキル使用ユニットの状態を確認
		if(PlChr.IsSPSkillOK() == false) return;
		
		//死んでいた場合は中止
		if(PlChr.isDead() == true) return;

		//現在スキル確認ダイアログ処理があれば終了
		if(SystemBase<BattleSystem>.Instance.IsSkillDialogActive) return;
		
		//キャラチップ所作が一つでも入った場合はスルー
		if(SystemBase<BattleSystem>.Instance.IsPushChrIconButton(PlChr) == true) return;
		
		//ポーズ中はスルー
		if(SystemBase<BattleSystem>.Instance.IsPause) return;
	
		///////////////////////////////////////////////////////
		SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
		
		//指定スキルの効果対象チェック
		List<AppCharacter> EffChr = SystemBase<BattleSystem>.Instance.CheckSPSkillEffectiveChr(PlChr);
		// The list of characters the skill affects is handed to the dialog before setActive, so it
		// is in place when the dialog opens.
		SkillDialogController.SetEffectiveChrList(EffChr);
		
		//指定スキルの表示情報チェック
		List<AppCharacter> allChrList = new List<AppCharacter>();
		// Players are added first and then enemies, skipping null slots, so the indexes here do
		// not match PlList1 or EmList. For example, PlList1 [a, null, b] and EmList [x] give [a,
		// b, x].
		foreach(AppCharacter chr in SystemBase<BattleSystem>.Instance.PlList1) if(chr != null) allChrList.Add(chr);
		foreach(AppCharacter chr in SystemBase<BattleSystem>.Instance.EmList) if(chr != null) allChrList.Add(chr);
		SkillDialogController.SetAllChrList(allChrList);
		
		//スキルダイアログの呼び出し
		SkillDialogController.setActive(PlChr);
		// Set right after the dialog opens, so the IsSkillDialogActive check above rejects another
		// tap until something clears the flag.
		SystemBase<BattleSystem>.Instance.IsSkillDialogActive = true;
		
		//スキルを発動したらタッチマークを消す
		if(LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() 
			&& SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 6)
		{
			// In the first tutorial stage, the touch-mark effect is removed from this character at
			// every tutorial category step except 6.
			SystemBase<EffectControlSystem>.Instance.RemoveEft(PlChr.gameObject, "eff_cm_6502_00");
		}
	}
	
	//===================================================
	//クインクスモード切り替え判定(PlNum はプレイヤー配列位置の配列番号)
	public static void ChangeQsMode(int PlNum)
	{
		// Unlike UseSkillCheck, this checks no turn, ownership, death, pause or dialog state. Only
		// a null slot stops it, and an index outside PlList1 throws.
		AppCharacter PlChr = SystemBase<BattleSystem>.Instance.PlList1[PlNum];
		if(PlChr == null) return;
		
		// The status windows are closed and auto mode is turned off before the mode changes, so
		// this toggle also ends auto play.
		SystemBase<StatusCheckDialogController>.Instance.closeWindow();
		SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();

		///////////////////////////////////////////////////////
		SystemBase<BattleSystem>.Instance.DisableAutoMode();
		SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
		
		//クインクスモードを変更
		PlChr.changeQuinqusMode();
	}
	
	//ミニミニステータスウィンドウ展開処理
	private void MiniStatusArrowActive(int ListNum)
	{
		// ListNum indexes AttackOrderList directly, so an index past its end throws. Null slots
		// and characters whose GameObject is inactive are skipped, so the arrow is shown only for
		// active characters.
		AppCharacter chr = SystemBase<BattleSystem>.Instance.AttackOrderList[ListNum];
		if(chr == null) return;
			
		//非アクティブだったら処理しない
		if(!chr.gameObject.activeSelf) return;
		chr.SetMiniStatusArrowActive(true);
	}
	
	#endregion

	#region ブレイクゲーム関連
	
	/// <summary>SaveDataから復帰する為のデータ情報を作成</summary>
	private static BreakParamSaveData GetBreakParamSaveData()
	{
		// Each player and enemy field is a separate array sized to its list's count, and index i
		// holds list entry i. Null entries are skipped and keep the array defaults (zero, false,
		// null, zero vector), so a null slot reads back as those defaults.
		BreakParamSaveData BreakParamSave = new BreakParamSaveData();
		BreakParamSave.version = QuestSaveUtil.current_version;
		
		//各chr情報の取得
		if( SystemBase<BattleSystem>.Instance != null )
		{
			// All of the arrays and the wave fields are filled only when BattleSystem exists.
			// Without it, only the version and the quest-level fields further down are set.
			BreakParamSave.PlayerPos = new Vector3 [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerDir = new Quaternion [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerLife = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerUseSPSkillCount = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerSPSkillKeepTurn = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerIsUseSPSkill = new bool [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerBuffList = new List<Buff> [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerExtendLevel = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerExtendKeepTurn = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerBleedTurn = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerCombination = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerBreakBoxCount = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerBreakQuinqueCount = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerRCPower = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerQsMode = new int [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerWeaponBroken = new bool [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerOneMore = new bool [SystemBase<BattleSystem>.Instance.PlList1.Count];
			BreakParamSave.PlayerStateFlag = new uint [SystemBase<BattleSystem>.Instance.PlList1.Count];
			// Index i of every Player array describes the same character. A restore that matches
			// characters by index needs PlList1 in the same order as when it was saved.
			for(int i = 0; i < SystemBase<BattleSystem>.Instance.PlList1.Count; i++)
			{
				//nullだったら処理しない
				AppCharacter chr = SystemBase<BattleSystem>.Instance.PlList1[i];
				if( chr == null ) continue;
				
				BreakParamSave.PlayerPos[i] = chr.transform.position;
				BreakParamSave.PlayerDir[i] = chr.transform.rotation;
				BreakParamSave.PlayerLife[i] = chr.Status.HitPoint;
				BreakParamSave.PlayerUseSPSkillCount[i] = chr.Status.SkillCount;
				BreakParamSave.PlayerSPSkillKeepTurn[i] = chr.SPSkillKeepTurn;
				BreakParamSave.PlayerIsUseSPSkill[i] = chr.mIsUseSPSkill;
				BreakParamSave.PlayerBuffList[i] = chr.BuffList;
				BreakParamSave.PlayerExtendLevel[i] = chr.mExtendLevel;
				BreakParamSave.PlayerExtendKeepTurn[i] = chr.mExtendKeepTurn;
				BreakParamSave.PlayerBleedTurn[i] = chr.mBleedTurn;
				BreakParamSave.PlayerCombination[i] = chr.mCombination;
				BreakParamSave.PlayerBreakBoxCount[i] = chr.mBreakBoxCount;
				BreakParamSave.PlayerBreakQuinqueCount[i] = chr.mBreakQuinqueCount;
				BreakParamSave.PlayerRCPower[i] = chr.RCPower;
				BreakParamSave.PlayerQsMode[i] = (int)chr.mQsBase;
				BreakParamSave.PlayerWeaponBroken[i] = chr.Weapon.mbBrokenQuinke;
				// Bit 4 of mStateF is also stored alone as PlayerOneMore, even though the whole
				// flag word is saved below.
				BreakParamSave.PlayerOneMore[i] = Utility.tstFLAG( chr.mStateF, 4u );
				BreakParamSave.PlayerStateFlag[i] = chr.mStateF;
			}
			// The controlled character's name and the turn number are taken from BattleSystem, not
			// from any one character.
			BreakParamSave.PlCtrlName = SystemBase<BattleSystem>.Instance.mPlChr1Name;
			BreakParamSave.PlTurnNum = SystemBase<BattleSystem>.Instance.PlTurnNum;
			
			// The enemy arrays mirror the player arrays, with EnemyAtkCount added. Enemies have no
			// SP-skill use flag and no separate OneMore entry.
			BreakParamSave.EnemyPos = new Vector3 [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyDir = new Quaternion [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyLife = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyAtkCount = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyUseSPSkillCount = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemySPSkillKeepTurn = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyBuffList = new List<Buff> [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyExtendLevel = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyExtendKeepTurn = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyBleedTurn = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyCombination = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyBreakBoxCount = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyBreakQuinqueCount = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyRCPower = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyQsMode = new int [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyWeaponBroken = new bool [SystemBase<BattleSystem>.Instance.EmList.Count];
			BreakParamSave.EnemyStateFlag = new uint [SystemBase<BattleSystem>.Instance.EmList.Count];
			for(int i = 0; i < SystemBase<BattleSystem>.Instance.EmList.Count; i++)
			{
				//nullだったら処理しない
				AppCharacter chr = SystemBase<BattleSystem>.Instance.EmList[i];
				if( chr == null ) continue;
				
				BreakParamSave.EnemyPos[i] = chr.transform.position;
				BreakParamSave.EnemyDir[i] = chr.transform.rotation;
				BreakParamSave.EnemyLife[i] = chr.Status.HitPoint;
				BreakParamSave.EnemyAtkCount[i] = chr.Status.AtkCount;
				BreakParamSave.EnemyUseSPSkillCount[i] = chr.Status.SkillCount;
				BreakParamSave.EnemySPSkillKeepTurn[i] = chr.SPSkillKeepTurn;
				BreakParamSave.EnemyBuffList[i] = chr.BuffList;
				BreakParamSave.EnemyExtendLevel[i] = chr.mExtendLevel;
				BreakParamSave.EnemyExtendKeepTurn[i] = chr.mExtendKeepTurn;
				BreakParamSave.EnemyBleedTurn[i] = chr.mBleedTurn;
				BreakParamSave.EnemyCombination[i] = chr.mCombination;
				BreakParamSave.EnemyBreakBoxCount[i] = chr.mBreakBoxCount;
				BreakParamSave.EnemyBreakQuinqueCount[i] = chr.mBreakQuinqueCount;
				BreakParamSave.EnemyRCPower[i] = chr.RCPower;
				BreakParamSave.EnemyQsMode[i] = (int)chr.mQsBase;
				BreakParamSave.EnemyWeaponBroken[i] = chr.Weapon.mbBrokenQuinke;
				BreakParamSave.EnemyStateFlag[i] = chr.mStateF;
			}
			
			//ギミック情報
			BreakParamSave.GimmickDurability = new int [SystemBase<BattleSystem>.Instance.GimmickList.Count];
			// Gimmick durability is stored by list index. A null gimmick leaves 0 in its slot.
			for(int i = 0; i < SystemBase<BattleSystem>.Instance.GimmickList.Count; i++)
			{
				//nullだったら処理しない
				StageGimmick gim = SystemBase<BattleSystem>.Instance.GimmickList[i];
				if( gim == null ) continue;
				
				BreakParamSave.GimmickDurability[i] = gim.Durability;
			}
			
			//倒した敵リストの情報
			BreakParamSave.KillEmDataNameList = new string [SystemBase<BattleSystem>.Instance.KillEmDataList.Count];
			BreakParamSave.KillEmDataMoneyList = new int [SystemBase<BattleSystem>.Instance.KillEmDataList.Count];
			BreakParamSave.KillEmDataTreasureKindList = new int [SystemBase<BattleSystem>.Instance.KillEmDataList.Count];
			BreakParamSave.KillEmDataDeadWaveList = new int [SystemBase<BattleSystem>.Instance.KillEmDataList.Count];
			// Each entry is split across four parallel arrays by index, with TreasureKind stored
			// as its int value. Entries are read with no null check.
			for(int i = 0; i < SystemBase<BattleSystem>.Instance.KillEmDataList.Count; i++)
			{
				BreakParamSave.KillEmDataNameList[i] = SystemBase<BattleSystem>.Instance.KillEmDataList[i].Name;
				BreakParamSave.KillEmDataMoneyList[i] = SystemBase<BattleSystem>.Instance.KillEmDataList[i].Money;
				BreakParamSave.KillEmDataTreasureKindList[i] = (int)SystemBase<BattleSystem>.Instance.KillEmDataList[i].TreasureKind;
				BreakParamSave.KillEmDataDeadWaveList[i] = SystemBase<BattleSystem>.Instance.KillEmDataList[i].DeadWave;
			}
			
			//WAVEの現在進行情報
			BreakParamSave.WaveNum = StepLoaderController.instance.dataclass.current;
			BreakParamSave.WaveBattleElapsedTurn = SystemBase<BattleSystem>.Instance.WaveBattleElapsedTurn;
			BreakParamSave.WaveBattleCondTurn = SystemBase<BattleSystem>.Instance.WaveBattleCondTurn;
			BreakParamSave.WaveContinueNum = SystemBase<BattleSystem>.Instance.WaveContinueNum;
		}
		
		// These QuestManager values are read even when BattleSystem is missing. QuestManager
		// itself is not checked for null here, but Event_SaveGame_Store returns before calling
		// this when it is null.
		BreakParamSave.IsPlayBattle = SystemBase<QuestManager>.Instance.IsPlayBattle;
		
		//戦闘進行情報
		BreakParamSave.BattleProgress = (int)SystemBase<QuestManager>.Instance.battleProgress;
		
		BreakParamSave.ContinueID = SystemBase<QuestManager>.Instance.ContinueID;
		
		//クエストID情報
		if( LocationEntityBase<Quest>.getInstance() != null )
		{
			// The map, part and quest IDs come from the Quest's category, stage and sub-stage
			// numbers. With no Quest instance they keep their defaults.
			BreakParamSave.mapId = LocationEntityBase<Quest>.getInstance().categ_number;
			BreakParamSave.partId = LocationEntityBase<Quest>.getInstance().stage_number;
			BreakParamSave.questId = LocationEntityBase<Quest>.getInstance().stage_sub_number;
		}
			
		return BreakParamSave;
	}
	
	/// <summary>プレイログの保存データ情報を作成</summary>
	private static PlayLogSaveData GetPlayLogSaveData()
	{
		// Each counter is copied from the Quest's playlog one field at a time, so a counter that
		// is not listed here is not saved. The Quest instance is read without a null check, which
		// is why the caller checks for it.
		PlayLogSaveData PlayLogSave = new PlayLogSaveData();
		
		PlayLogSave.version = QuestSaveUtil.current_version;
		
		PlayLogSave.GhoulKillCount = LocationEntityBase<Quest>.getInstance().playlog.GhoulKillCount;
		PlayLogSave.InvestigatorKillCount = LocationEntityBase<Quest>.getInstance().playlog.InvestigatorKillCount;
		PlayLogSave.SkillUseCount = LocationEntityBase<Quest>.getInstance().playlog.SkillUseCount;
		
		PlayLogSave.KnockUnitSallyCount = LocationEntityBase<Quest>.getInstance().playlog.KnockUnitSallyCount;
		PlayLogSave.ReflectUnitSallyCount = LocationEntityBase<Quest>.getInstance().playlog.ReflectUnitSallyCount;
		PlayLogSave.RangeUnitSallyCount = LocationEntityBase<Quest>.getInstance().playlog.RangeUnitSallyCount;
		PlayLogSave.PierceUnitSallyCount = LocationEntityBase<Quest>.getInstance().playlog.PierceUnitSallyCount;
		PlayLogSave.ShootUnitSallyCount = LocationEntityBase<Quest>.getInstance().playlog.ShootUnitSallyCount;
		
		PlayLogSave.GhoulUnitSallyCount = LocationEntityBase<Quest>.getInstance().playlog.GhoulUnitSallyCount;
		PlayLogSave.InvestigatorSallyCount = LocationEntityBase<Quest>.getInstance().playlog.InvestigatorSallyCount;
		PlayLogSave.QuinqueSallyCount = LocationEntityBase<Quest>.getInstance().playlog.QuinqueSallyCount;

		PlayLogSave.TotalMoney = LocationEntityBase<Quest>.getInstance().playlog.TotalMoney;

		PlayLogSave.GimmickBreak = LocationEntityBase<Quest>.getInstance().playlog.GimmickBreak;
		PlayLogSave.WallAttack = LocationEntityBase<Quest>.getInstance().playlog.WallAttack;
		PlayLogSave.QuinqueBreak = LocationEntityBase<Quest>.getInstance().playlog.QuinqueBreak;
		PlayLogSave.GhoulExtend = LocationEntityBase<Quest>.getInstance().playlog.GhoulExtend;
		PlayLogSave.AssistAction = LocationEntityBase<Quest>.getInstance().playlog.AssistAction;
		PlayLogSave.GhostKillCount = LocationEntityBase<Quest>.getInstance().playlog.GhostKillCount;
		PlayLogSave.Combine = LocationEntityBase<Quest>.getInstance().playlog.Combine;

		PlayLogSave.BackAttackCount = LocationEntityBase<Quest>.getInstance().playlog.BackAttackCount;
		PlayLogSave.SurvivalBossKillCount = LocationEntityBase<Quest>.getInstance().playlog.SurvivalBossKillCount;
		PlayLogSave.MaxCombo = LocationEntityBase<Quest>.getInstance().playlog.MaxCombo;
		PlayLogSave.MaxDamage = LocationEntityBase<Quest>.getInstance().playlog.MaxDamage;
		PlayLogSave.DistrictConquest = LocationEntityBase<Quest>.getInstance().playlog.DistrictConquest;
		PlayLogSave.MaxAwake = LocationEntityBase<Quest>.getInstance().playlog.MaxAwake;

		return PlayLogSave;
	}
	
	/// <summary>
	/// Saves the resumable battle state and play log. Skipped with no QuestManager or in the first
	/// tutorial stage.
	/// </summary>
	public static void Event_SaveGame_Store()
	{
		// QuestManager が存在しない場合は保存しない
		if(SystemBase<QuestManager>.Instance == null)
		{
			return;
		}

		// チュートリアルステージの場合はブレイクゲーム保存を行わない
		if(SystemBase<QuestManager>.Instance.IsFirstTutorialStage())
		{
			Debug.Log("TutorialStage : No Save ---------------------");
			return;
		}

		// SaveGameインスタンスを取得し保存データを渡す
		var Save =	LocationDefault<BackGroundFrame>.getSaveInstance();
		// The break data is stored first. The read-back and the tactics save then run before the
		// play log is stored on the same Save instance.
		Save.Store(GetBreakParamSaveData());
		
		//保存したブレイクゲームのデータを同期する
		if(SystemBase<BattleSystem>.Instance != null)
		{
			// The save is read back and passed to BattleSystem, so the runtime sync data matches
			// what was stored and not the object built above.
			BreakParamSaveData parameterSave = Save.Read<BreakParamSaveData>();
			
			SystemBase<BattleSystem>.Instance.SetSyncParamData(parameterSave);
			
			//戦術情報を保存
			SystemBase<BattleSystem>.Instance.saveTactics();
		}
		
		// The play log is saved only when a Quest instance exists, because GetPlayLogSaveData
		// reads from it with no null check.
		if(LocationEntityBase<Quest>.getInstance() != null)
		{
			// The play log is stored even when BattleSystem is missing, as long as a Quest exists.
			Save.Store(GetPlayLogSaveData());
		}
	}

	//=====================================================================
	public static void FadeStart(bool b)
	{
		// Searches for a SimpleFader anywhere under the BackGroundFrame object. If none is found
		// the call returns without doing anything; otherwise b is passed to the fader unchanged.
		SimpleFader fader = LocationEntityBase<BackGroundFrame>.getInstance().GetComponentInChildren<SimpleFader>();
		if (fader == null) return;

		fader.FadeStart(b);
	}

	/// <summary>
	/// Reads a camera stack setting entry by its order key, such as "awake_order" or "win_order".
	/// </summary>
	private static CameraStacksetting getCameraSettings(string order = "awake_order")
	{
		// The order key is the lookup key in the settings table. Called with no argument, this
		// reads awake_order.
		return ISettingGetter<LitJson.JsonData, CameraStacksetting>.table(order);
	}
	public static CameraStacksetting getAwakeCameraSettings()
	{
		return getCameraSettings("awake_order");
	}

	public static CameraStacksetting getWinCameraSettings()
	{
		return getCameraSettings("win_order");
	}
	
	//======================================================================
	//以下はシステム未導入なので　一時的な物です
	public static void StartLoad()
	{
		// hundle is a shared static object passed to both calls, so EndLoad pairs with StartLoad.
		LoadBase.isLoading(true, hundle);
	}
	
	/// <summary>
	/// Called from both SetupGauge and VSInfo; each start path reaches one of them.
	/// </summary>
	public static void EndLoad()
	{
		// EndLoad runs three steps in order: hide the screen mask under the LLState_QuestCheck
		// key, clear the loading state with hundle, and turn off the BackGroundManager.
		ScreenMaskController.setActive(false,"LLState_QuestCheck");
		LoadBase.isLoading(false, hundle);
				
		SystemBase<BackGroundManager>.Instance.setActive(false);
	}
	
	//メイン開始制御
	public static void Game_Start()
	{
		// The steps are local lambdas, each defined after the ones it schedules, and then
		// load_first runs. An online break game goes BranchGame → wave reload → WaveLoadWait →
		// SetupGauge → GoToMainGame. Every other case, including an offline break game, goes
		// BranchGame → NormalStart → VSInfo → GoToMainGame. Delays use QueboxCollection.Que and
		// waits use Utility.ProgressQue polling.
		Debug.Log("call Game_Start");
		// Loading is marked as started here. It is ended by EndLoad inside SetupGauge or VSInfo,
		// whichever path this start takes.
		StartLoad();

		System.Action GoToMainGame = () =>
		{
			Debug.Log("call Game_Start.GoToMainGame");
			
			// Resume routing by saved progress. A save taken during a continue goes to the continue
			// flow, or to the continue wait when the ContinueID is empty. A save taken after a failed
			// continue goes to the continue wait, and any other progress (in play) goes to INIT.
			if(SystemBase<BattleSystem>.Instance.IsBreakGame())
			{
				// BattleProgress was saved as an int, so it is compared against the enum cast to
				// int.
				if(SystemBase<BattleSystem>.Instance.BreakSaveData.BattleProgress == (int)eBattleProgress.Battle)
				{
					// ContinueID is copied back to QuestManager before the empty check, so even
					// the lost-ID case restores the (empty) saved value.
					SystemBase<QuestManager>.Instance.ContinueID = SystemBase<BattleSystem>.Instance.BreakSaveData.ContinueID;

					//リトライの引き継ぎがあった場合は引き継いだリトライ情報を流す。
					if(SystemBase<BattleSystem>.Instance.BreakSaveData.ContinueID != "")
					{
						SystemBase<BattleSystem>.Instance.BreakGameContinueFlow();
					}
					else
					{
						Debug.LogError("GotoMainGame : ContinueID lost.");
						SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.CONTINUE_WAIT;
					}
					// Both continue paths select the UP camera here. The INIT path below selects
					// no camera in this method.
					SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);//カメラの初期化
				}
				else if(SystemBase<BattleSystem>.Instance.BreakSaveData.BattleProgress == (int)eBattleProgress.PauseContinueCheck)
				{
					SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.CONTINUE_WAIT;
					SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);//カメラの初期化
				}
				else
				{
					// Any other saved progress restarts the game step at INIT.
					SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.INIT;
				}
			}
			else
			{
				//ブレイクゲーム以外だったら普通に始める
				if(SystemBase<BattleSystem>.Instance.SetUpBossChr())
				{
					// Here the bool returned by SetUpBossChr picks APPEAR_BOSS or READY.
					// SetupGauge and NormalStart also call it in non-ghost mode but ignore the
					// result.
					SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.APPEAR_BOSS;
				}
				else
				{
					SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.READY;
				}
			}

			// The loader symbol is set back to NORMAL only if that controller exists.
			if(SystemBase<LoaderSymbolController>.Instance != null)
			{
				SystemBase<LoaderSymbolController>.Instance.UIType = LoaderSymbolController.eType.NORMAL;
			}

			//初回マテリアルを作成
			SystemBase<BattleSystem>.Instance.UpdateMaterial();
		};
		
		System.Action SetupGauge = () =>
		{
			// This is the break-game version of NormalStart. It sets up gauges, leader and boss
			// the same way but does not fade in, heal, reset turn counters, or play the start
			// jingle.
			Debug.Log("call Game_Start.SetupGauge");
			//キャラクターゲージを設定
			SystemBase<BattleSystem>.Instance.SetupGaugeSet();
			SystemBase<BattleSystem>.Instance.SetLeaderAndFriend();
			// Ghost mode sets a rival leader instead of setting up the boss.
			if(SystemBase<QuestManager>.Instance.isGhostMode)
			{
				SystemBase<BattleSystem>.Instance.SetRivalLeader();
			}
			else
			{
				SystemBase<BattleSystem>.Instance.SetUpBossChr();
			}

			// The saved per-character values are applied after gauges, leader and boss are set up,
			// so they replace the defaults those steps assign.
			if(SystemBase<BattleSystem>.Instance.IsBreakGame())
			{
				SystemBase<BattleSystem>.Instance.ReflectionBreakGameParam();
			}
			// A resumed game passes false here, while NormalStart passes true, so passive effects
			// applied at the original start are not applied again.
			SystemBase<BattleSystem>.Instance.ReflectionPassiveSkill(false);
			// ステージ壁エフェクト生成
			//必ず1フレーム以上後の生成を開始すること
			SystemBase<BattleSystem>.Instance.CreateStageWallEft();
			// The wall color animation is set right after the wall effect is created, in both
			// start paths.
			SystemBase<BattleSystem>.Instance.setWallColorAnim();

			// VSInfoControl is optional, so its setup runs only when an instance exists.
			if(SystemBase<VSInfoControl>.Instance != null) SystemBase<VSInfoControl>.Instance.SetUp();

			//敵生成後、クリアフラグ判定
			SystemBase<QuestManager>.Instance.ReloadWinCondition();
			
			//バトルを開始。
			SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.eBossDrecting,true);
			
			//チュートリアルのクエストだったら専用UIを表示しておく
			if(LocationEntityBase<Quest>.getInstance().IsSecondTutorialStage())
			{
				System.Action act = () =>
				{
				};
				// The tutorial UI location is loaded with an empty callback, so nothing waits for
				// it and the start continues right away.
				LocationEntityBase<TutorialBattleUI>.LoadLocation(act);
			}
			
			//クエストのBGMを再生。
			SystemBase<QuestManager>.Instance.playQuestBgm();

			//終了。
			EndLoad();
			
			//メインに移行
			QueboxCollection.Que.Add(new QueEntity_Default(GoToMainGame), 0.01f);
		};
		
		// Waits for both the Quest and QuestMainMenu locations to progress, then runs SetupGauge.
		// This path is used only when resuming a break game.
		System.Action WaveLoadWait = () =>
		{
			Debug.Log("call Game_Start.WaveLoadWait");
			// The two locations are passed together with SetupGauge as the step that runs after
			// them.
			Utility.LocationProgressQue(new ILocationEntity[] {LocationEntityBase<Quest>.getInstance(), LocationEntityBase<QuestMainMenu>.getInstance()}, SetupGauge);
		};

		// VSInfo
		System.Action VSInfo = () =>
		{
			Debug.Log("call Game_Start.VSInfo");
			// Short delay between hiding the gauges and entering the main game.
			float VSInfoTime = 0.1f;
			
			// All character gauges are hidden before loading ends and the main game is queued.
			SystemBase<BattleSystem>.Instance.SetAllChrGaugeVisible(false);
			
			//終了。
			EndLoad();
			
			//メインに移行
			QueboxCollection.Que.Add(new QueEntity_Default(GoToMainGame), VSInfoTime);
		};
		
		// 新規ブレイクどちらでもない通常時の開始時挙動
		System.Action NormalStart = () =>
		{
			// Unlike SetupGauge, this path fades in, selects the UP camera, applies first-wave
			// heal passives, resets the turn counters of a new wave, and plays the start jingle.
			// It never calls ReflectionBreakGameParam.
			Debug.Log("call Game_Start.NormalStart");
			
			//FadeInStart
			FadeStart(true);

			SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);//カメラの初期化

			//キャラクターゲージを設定
			SystemBase<BattleSystem>.Instance.SetupGaugeSet();
			SystemBase<BattleSystem>.Instance.SetLeaderAndFriend();
			if(SystemBase<QuestManager>.Instance.isGhostMode)
			{
				SystemBase<BattleSystem>.Instance.SetRivalLeader();
			}
			else
			{
				SystemBase<BattleSystem>.Instance.SetUpBossChr();
			}
			
			// パッシブスキルを反映
			SystemBase<BattleSystem>.Instance.ReflectionPassiveSkill(true);
			
			// クエスト時初回Wave時の自動回復系パッシブのhp回復処理
			SystemBase<BattleSystem>.Instance.QuestFirstHealPassiveAddLife();

			SystemBase<BattleSystem>.Instance.CreateStageWallEft();
			SystemBase<BattleSystem>.Instance.setWallColorAnim();

			if(SystemBase<VSInfoControl>.Instance != null) SystemBase<VSInfoControl>.Instance.SetUp();
			
			//初ターンだった場合はカウントの初期化をしておく
			if(SystemBase<BattleSystem>.Instance.WaveBattleElapsedTurn == 0)
			{
				// For example, a wave with elapsed turn 0 starts at turn 1 with condition turn 1
				// and no continues. A non-zero elapsed turn leaves all three values as they are.
				SystemBase<BattleSystem>.Instance.WaveBattleElapsedTurn = 1;
				SystemBase<BattleSystem>.Instance.WaveBattleCondTurn = 1;
				SystemBase<BattleSystem>.Instance.WaveContinueNum = 0;
			}
			
			//クリア条件を再設定
			SystemBase<QuestManager>.Instance.ReloadWinCondition();

			//バトルを開始。
			SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.eBossDrecting,true);
			
			//チュートリアルのクエストだったら専用UIを表示しておく
			if(LocationEntityBase<Quest>.getInstance().IsSecondTutorialStage())
			{
				System.Action act = () =>
				{
				};
				LocationEntityBase<TutorialBattleUI>.LoadLocation(act);
			}
			
			SystemBase<AudioManager2>.Instance.ReqSE ("jingle_Start");
			
			//SE時間が終わり次第、BGMを再生。
			System.Action PlayBgmAction = () =>
			{
				//クエストのBGMを再生。
				SystemBase<QuestManager>.Instance.playQuestBgm();
			};
			
			// BGM starts 4 s after the start jingle so the two do not overlap. VSInfo follows 0.2
			// s after this step.
			QueboxCollection.Que.Add(new QueEntity_Default(PlayBgmAction), 4);

			// Both are queued from here, so VSInfo runs about 0.2 s later and GoToMainGame about
			// 0.1 s after that, long before the 4 s BGM entry.
			QueboxCollection.Que.Add(new QueEntity_Default(VSInfo), 0.2f);
		};

		// ロード終了ステップからの開始
		System.Action BranchGame = () =>
		{
			Debug.Log("call Game_Start.BranchGame");

			// The QuestMainMenu location unloads its assets before any save data is read.
			LocationEntityBase<QuestMainMenu>.getInstance().UnloadAssets();
			
			// SaveGameインスタンスを取得
			var Save =	LocationDefault<BackGroundFrame>.getSaveInstance();
			
			//ロードされたブレイクゲームのデータを保存する
			BreakParamSaveData parameterSave = Save.Read<BreakParamSaveData>();
			// The break data and the play log are both read and handed to BattleSystem before
			// IsBreakGame is checked, on every start.
			SystemBase<BattleSystem>.Instance.SetBreakSaveData(parameterSave);
			
			//プレイログのデータを保存する
			PlayLogSaveData playSave = Save.Read<PlayLogSaveData>();
			SystemBase<BattleSystem>.Instance.SetPlayLogSaveData(playSave);
			
			// ブレイクゲーム かつ オフラインでない時
			if(LoaderSetting.instance.Use_Offline_Quest == false && SystemBase<BattleSystem>.Instance.IsBreakGame())
			{
				// クエストデータ取得完了後にWaveをロードする
				string ghood_questdata = LocationEntityBase<Quest>.getInstance().ToString() + LocationEntityBase<Quest>.getInstance().GetHashCode();
				// The poll is true only when the GetQuestData loader instance exists and reports
				// isLoaded. ghood_questdata, built from the Quest's string form and hash code,
				// names the Quebox.
				Func<bool> ghood_checkfunc1 = () =>
				{
					return ILoadJsonUserNlib<JsonData_GetQuestDataDummy,GetQuestDataResult >.GetInstance() != null && ILoadJsonUserNlib<JsonData_GetQuestDataDummy,GetQuestDataResult >.GetInstance().isLoaded() == true;
				};
				Action ghood_serialize = () =>
				{
					//データベースからきた情報をJsonとして反映する
					Debug.Log("GetQuestData : Action ------------------------------------------");
					var qdatadummy = ISettingGetter<JsonData_GetQuestDataDummy, GetQuestDataResult>.GetAll();
					var qdata = qdatadummy["0"];
					LocationEntityBase<Quest>.getInstance().QuestInstanceID = qdata.instanceId;
					LocationEntityBase<Quest>.getInstance().questtelegram.friend = qdata.helperList;
					
					var profileone = ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance().GetAll<UserProfile>();
					// The instance ID and helper list come from the fetched entry "0". The profile
					// is the first owner profile, or null when the collection is null or empty.
					LocationEntityBase<Quest>.getInstance().questtelegram.profile = profileone != null && profileone.Count() > 0 ? profileone.First().Value : null;
					
					//記録してあるWaveをすべて除去しておく
					SystemBase<BattleSystem>.Instance.PlList1.Clear();
					// All character and gimmick lists and counters are cleared before the reload,
					// so nothing from the earlier wave remains when the saved wave is loaded.
					SystemBase<BattleSystem>.Instance.EmList.Clear();
					SystemBase<BattleSystem>.Instance.GimmickList.Clear();
					SystemBase<BattleSystem>.Instance.mAlivePlayerNum = 0;
					SystemBase<BattleSystem>.Instance.mCutinIndexNum = 0;
					
					//記録してあるWaveを呼び出す
					StepLoaderController.instance.dataclass.current = SystemBase<BattleSystem>.Instance.BreakSaveData.WaveNum;
		
					//Loader開始
					StepLoaderController.instance.Reload();
		
					// 少しの間ロードの処理をしないとロードできないので、QueBoxでロード命令を積み込んで一定間隔を開けて命令をだす。
					Action act1 = () =>
					{
						Action actWaveLoadWait = () =>
						{
							//敵生成終了待ち。
							SystemBase<BattleResManager>.Instance.AddFixWaveLoad();//敵生成の前にロード予約する。そうすることでBG以外を倒した時BGが消えなくなる。
							// The fix-wave reservation comes before reqLoading(false), the same
							// order load_first uses.
							SystemBase<BattleResManager>.Instance.reqLoading(false);
							
							//ロード待ち。
							Utility.ProgressQue(typeof(APEvent_QuestMainMenu).GetHashCode().ToString(), q => SystemBase<BattleResManager>.Instance.IsFinishLoading, WaveLoadWait);
						};
						// Inside act1 the steps are: wait for the StepLoader to finish, reserve
						// and request resource loading, wait for BattleResManager, then run
						// WaveLoadWait. Each ProgressQue is keyed by a hash string; the
						// BattleResManager wait uses the same key as load_first's wait.
						Utility.ProgressQue(StepLoaderController.instance.GetHashCode().ToString(), q => StepLoaderController.instance.isLoadFinished(), actWaveLoadWait);
					};
					// The 0.5 s delay gives the loader time before the enemy-load reservation is
					// made, as the comment above says. The wait goes through Quebox and does not
					// block.
					QueboxCollection.Que.Add(new QueEntity_Default(act1), 0.5f);
				};
				// Any leftover LoadJsons_GetQuestData is destroyed before a new one is added, so
				// only one fetch component is attached when the poll above starts checking
				// isLoaded.
				if (LocationEntityBase<BackGroundFrame>.getInstance().gameObject.GetComponent<LoadJsons_GetQuestData>())UnityEngine.Object.Destroy(LocationEntityBase<BackGroundFrame>.getInstance().gameObject.GetComponent<LoadJsons_GetQuestData>());
				LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<LoadJsons_GetQuestData>();
				// Once the component is added, the Quebox named ghood_questdata runs
				// ghood_serialize after ghood_checkfunc1 returns true.
				QueboxCollection.createQueboxAndAddQue(ghood_questdata, ghood_checkfunc1, ghood_serialize);
			}
			else
			{
				// In the first tutorial stage the instance ID is set only once tutorial step is 3
				// or more. Otherwise QuestInstanceID keeps its current value.
				if(!LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() || Account.getTutorial.Step >= 3)
				{
					// The instance ID source depends on the mode: a break quest uses entry "0" of
					// the fetched data, Normal mode the quest start result, ghost FriendBattle and
					// other ghost modes their own start results, and every other case the PvP boss
					// start result. isBreakQuest is a different check from IsBreakGame.
					if(SystemBase<QuestManager>.Instance.isBreakQuest)
					{
						//データベースからきた情報をJsonとして反映する
						var qdatadummy = ISettingGetter<JsonData_GetQuestDataDummy, GetQuestDataResult>.GetAll();
						// The key "0" is assumed to exist in the quest data; a missing key throws
						// here.
						var qdata = qdatadummy["0"];
						LocationEntityBase<Quest>.getInstance().QuestInstanceID = qdata.instanceId;
					}
					else if(LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.Normal)
					{
						LocationEntityBase<Quest>.getInstance().QuestInstanceID = LocationEntityBase<Quest>.getInstance().questtelegram.QuestStartResultData.instanceId;
					}
					else if(LocationEntityBase<Quest>.getInstance().isGhostMode == true)
					{
						if(LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.FriendBattle)
						{
							LocationEntityBase<Quest>.getInstance().QuestInstanceID = LocationEntityBase<Quest>.getInstance().questtelegram.FrinedBattleStartResultData.instanceId;
						}
						else
						{
							LocationEntityBase<Quest>.getInstance().QuestInstanceID = LocationEntityBase<Quest>.getInstance().questtelegram.PvpQuestStartResultData.instanceId;
						}
					}
					else
					{
						LocationEntityBase<Quest>.getInstance().QuestInstanceID = LocationEntityBase<Quest>.getInstance().questtelegram.PvpBossQuestStartResultData.instanceId;
					}
				}
				
				// NormalStart is queued 0.01 s later whether or not any instance ID was set.
				QueboxCollection.Que.Add(new QueEntity_Default(NormalStart), 0.01f);
			}
		};

		// Entry step of the start chain. Every later step is queued or polled, so Game_Start
		// returns after this runs and the battle begins frames later.
		System.Action load_first = () =>
		{
			// Reserves and requests the fixed wave load, loads common materials and navi line
			// resources, and passes 1f to StopBGM. It then polls IsFinishLoading and runs
			// BranchGame once that is true.
			Debug.Log("call Game_Start.load_first");

			//戦闘データを作っておく
			SystemBase<BattleResManager>.Instance.AddFixWaveLoad();//敵生成の前にロード予約する。そうすることでBG以外を倒した時BGが消えなくなる。
			SystemBase<BattleResManager>.Instance.reqLoading(false);
			
			SystemBase<BattleSystem>.Instance.loadCommonMaterial();

			SystemBase<BattleSystem>.Instance.setupNaviLineResource();

			//=======================
			// wave開始時はどこからもBGMを再生していないため意味を成さない
			SystemBase<AudioManager2>.Instance.StopBGM( 1f );
			
			//=======================
			//ロード待ち。
			Utility.ProgressQue(typeof(APEvent_QuestMainMenu).GetHashCode().ToString(), q => SystemBase<BattleResManager>.Instance.IsFinishLoading, BranchGame);
		};
		
		// 最初に処理をする
		load_first();
	}
	
	//クエストの各種戦闘を行わない/行えない時のTelopを一括で生成を行います。
	public static AttackMenusetting_Getter Event_Game_Player()
	{
		// Each telop event passes an empty callback and returns the getter built by BattleSystem.
		Action act = () =>
		{
		};
		// Returns the getter that BattleSystem builds. The empty callback gives the telop nothing
		// to run when it ends, and the same pattern repeats in every telop and cut-in method
		// below.
		return SystemBase<BattleSystem>.Instance.TelopPlayer(act);
	}
	
	//クエストの各種戦闘を行わない/行えない時のTelopを一括で生成を行います。
	//ゲームオーバー
	public static AttackMenusetting_Getter Event_Game_Over()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopGameOver(act);
	}
	
	//クエストの各種戦闘を行わない/行えない時のTelopを一括で生成を行います。
	//リタイア時
	public static AttackMenusetting_Getter Event_Retire()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopRetire(act);
	}
	
	//クエストの各種戦闘を行わない/行えない時のTelopを一括で生成を行います。
	//クエストクリア
	public static AttackMenusetting_Getter Event_Game_Clear()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopGameClear(act);
	}

	//各wave敵出現時の情報Telop
	public static AttackMenusetting_Getter Event_Game_Enemy()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopGameEnemy(act);
	}

	//BOSS戦予告
	public static AttackMenusetting_Getter Event_BossWarning()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopBossWarning(act);
	}
	
	//BOSS出現時の情報Telop
	public static AttackMenusetting_Getter Event_AppearBoss()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopAppearBoss(act);
	}
	
	//Waveクリア条件表示
	public static AttackMenusetting_Getter Event_QuestClearCondition()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopQuestClearCondition(act);
	}
	
	//miniBoss戦専用 各wave敵出現時の情報Telop
	public static AttackMenusetting_Getter Event_AppearEnemy()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopAppearEnemy(act);
	}
	
	//miniBoss戦専用 BOSS出現時の情報Telop
	public static AttackMenusetting_Getter Event_AppearBossEnemy()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopAppearBossEnemy(act);
	}
	
	//PvPでの開始時のVsInfoのみのTelop
	public static AttackMenusetting_Getter Event_PvpVsInfo()
	{
		Action act = () =>
		{
		};
		
		return SystemBase<BattleSystem>.Instance.TelopPvpVsInfo(act);
	}
	
	//VSInfo表示
	public static AttackMenusetting_Getter Event_VSInfo()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopVSInfo(act);
	}
	
	#region カットイン

	//戦闘用キャラクターのカットイン時
	public static AttackMenusetting_Getter Event_CutIn(AppCharacter Chr)
	{
		Action act = () =>
		{
		};
		// The cut-in methods pass the character as a second argument along with the empty
		// callback.
		return SystemBase<BattleSystem>.Instance.TelopCutIn(act, Chr);
	}
	
	//壁アクション時のカットイン
	public static AttackMenusetting_Getter Event_CutIn_Wall(AppCharacter Chr)
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopWallActionCutIn(act, Chr);
	}
	
	//Deadも触り方はCutInと同じです
	public static AttackMenusetting_Getter Event_CutIn_Dead(AppCharacter Chr)
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopDeadCutIn(act, Chr);
	}
	
	//全員死んだ時のカットイン
	public static AttackMenusetting_Getter Event_CutIn_DeadFinal(AppCharacter Chr)
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopDeadCutInFinal(act, Chr);
	}
	
	//ボスが死んだ
	public static AttackMenusetting_Getter Event_CutIn_DeadBoss(AppCharacter Chr)
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopDeadCutInBoss(act, Chr);
	}
	
	//Wave開始時のカットイン
	public static AttackMenusetting_Getter Event_WaveCutIn()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopWaveCutIn(act);
	}

	//パッシブスキル発動時のCutIn
	public static AttackMenusetting_Getter Event_OnemoreCutIn()
	{
		Action act = () =>
		{
		};
		return SystemBase<BattleSystem>.Instance.TelopOnemoreCutIn(act);
	}
	#endregion

	//次のWaveを読み込ませます。
	public static void Event_Load_Next_Wave()
	{
		// After the new wave is requested, the next block step moves to LOAD only once the
		// StepLoader reports it has finished.
		System.Action afterload_action = () =>
		{
			// ロード終了後、次のフローチャートへ進むフラグを立てる
			Action act = () =>
			{
				SystemBase<BattleSystem>.Instance.OrderNextBlockStep = BattleSystem.eNBSTEP.LOAD;
			};
			// This wait is keyed by the StepLoader's hash, the same key as BranchGame's loader
			// wait. Polling starts only once afterload_action runs.
			Utility.ProgressQue(StepLoaderController.instance.GetHashCode().ToString(), q => StepLoaderController.instance.isLoadFinished(), act);
		};
		// 1f is passed as LoadNewWave's second argument.
		LocationEntityBase<QuestMainMenu>.getInstance().LoadNewWave(afterload_action, 1f);
	}

	#endregion
}
