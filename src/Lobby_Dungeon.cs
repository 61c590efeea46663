/*
 * Runs a small step machine that advances once per frame and restarts at WaitCheck each time the
 * object is enabled. It first waits until the "LLState_Lobby_Dungeon" screen mask key is gone and
 * no lobby tutorial is playing. It then checks whether the unit box is full and after that whether
 * the equip box is full. For each full box it opens a common dialog that either sends the player
 * to the monster screen or lets the checks continue. Start may queue the story tutorial or
 * tutorial category 12 instead. IsStepRunning becomes true only after the checks finish or the
 * redirect has been issued.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby/Dungeon")]
public class Lobby_Dungeon : Lobby_Basic<Lobby_Dungeon>
{
	/// <summary>
	/// Starts at WaitCheck, the enum's first value, and OnEnable resets it to WaitCheck again.
	/// </summary>
	private eDungeonStep mStep;
	public LobbyDungeonCurrent currentData;
	public bool IsStepRunning
	{
		get
		{
			return this.mStep == Lobby_Dungeon.eDungeonStep.Runnning;
		}
	}
	/// <summary>
	/// Sets currentData to a fresh LobbyDungeonCurrent before the base post action runs.
	/// </summary>
	public override void AutoComponentPostAction()
	{
		this.currentData = new LobbyDungeonCurrent();
		base.AutoComponentPostAction();
	}
	/// <summary>
	/// The story tutorial takes precedence, and its return skips the category 12 check. Example:
	/// Step 3, story unread and category 0 gives category 91, part 1 and the story state set to
	/// INIT.
	/// </summary>
	private void Start()
	{
		if (Account.getTutorial.Step >= 3 && !Account.isReaded(Define.eTutorialID.story) && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 91)
		{
			SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 91;
			SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
			Account.setState(Define.eTutorialID.story, Define.eTutorialState.INIT, null);
			return;
		}
		// This is reached only when Step is below 3, the story has been read, or category 91 is
		// already active; Step below 3 fails here as well.
		if (Account.getTutorial.Step >= 3 && Account.isAllStoryEndInit() && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 12)
		{
			SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 12;
			SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
		}
	}
	/// <summary>
	/// Each enable resets the panels, shows the map anchor and change-part objects, hides the map
	/// mask, and restarts the checks.
	/// </summary>
	private void OnEnable()
	{
		APEvent_Lobby_Dungeon.panelReset();
		// Each object is looked up and null-checked on its own, so a missing key or a destroyed
		// object is simply skipped.
		if (APEvent_Lobby_Dungeon.listMainObject != null)
		{
			if (APEvent_Lobby_Dungeon.listMainObject.ContainsKey(APEvent_Lobby_Dungeon.objectMainType.MapAnchor))
			{
				GameObject mapAnchor = APEvent_Lobby_Dungeon.listMainObject[APEvent_Lobby_Dungeon.objectMainType.MapAnchor];
				if (mapAnchor != null)
				{
					mapAnchor.SetActive(true);
				}
			}
			if (APEvent_Lobby_Dungeon.listMainObject.ContainsKey(APEvent_Lobby_Dungeon.objectMainType.ChangePart))
			{
				GameObject changePart = APEvent_Lobby_Dungeon.listMainObject[APEvent_Lobby_Dungeon.objectMainType.ChangePart];
				if (changePart != null)
				{
					changePart.SetActive(true);
				}
			}
			if (APEvent_Lobby_Dungeon.listMainObject.ContainsKey(APEvent_Lobby_Dungeon.objectMainType.MapMask))
			{
				GameObject mapMask = APEvent_Lobby_Dungeon.listMainObject[APEvent_Lobby_Dungeon.objectMainType.MapMask];
				if (mapMask != null)
				{
					mapMask.SetActive(false);
				}
			}
		}
		this.mStep = Lobby_Dungeon.eDungeonStep.WaitCheck;
	}
	/// <summary>
	/// WaitDialog and Runnning have no case, so Update does nothing in those steps until a dialog
	/// callback or OnEnable changes mStep.
	/// </summary>
	private void Update()
	{
		switch (this.mStep)
		{
		case Lobby_Dungeon.eDungeonStep.WaitCheck:
			// This check is polled every frame, and the step stays in WaitCheck while the mask key
			// exists or a lobby tutorial is playing.
			if (!ScreenMaskController.checkKey("LLState_Lobby_Dungeon") && !SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial)
			{
				this.mStep = Lobby_Dungeon.eDungeonStep.InventoryCheck;
			}
			break;
		case Lobby_Dungeon.eDungeonStep.InventoryCheck:
			if (UtilityGame.IsFullUnitBox())
			{
				this.mStep = Lobby_Dungeon.eDungeonStep.WaitDialog;
				// The first callback leads to the monster screen and the second continues to the
				// equip check.
				DialogController.openCommonDialog("CommonDialog.FullUnitBox", delegate
				{
					this.mStep = Lobby_Dungeon.eDungeonStep.GoToHensei;
				}, delegate
				{
					this.mStep = Lobby_Dungeon.eDungeonStep.EquipCheck;
				});
			}
			else
			{
				this.mStep = Lobby_Dungeon.eDungeonStep.EquipCheck;
			}
			break;
		case Lobby_Dungeon.eDungeonStep.EquipCheck:
			if (UtilityGame.IsFullEquipBox())
			{
				this.mStep = Lobby_Dungeon.eDungeonStep.WaitDialog;
				// The first callback leads to the monster screen and the second ends the checks at
				// Runnning.
				DialogController.openCommonDialog("CommonDialog.FullEquipBox", delegate
				{
					this.mStep = Lobby_Dungeon.eDungeonStep.GoToHensei;
				}, delegate
				{
					this.mStep = Lobby_Dungeon.eDungeonStep.Runnning;
				});
			}
			else
			{
				this.mStep = Lobby_Dungeon.eDungeonStep.Runnning;
			}
			break;
		// Setting Runnning right after GoToHensei makes the redirect fire only once.
		case Lobby_Dungeon.eDungeonStep.GoToHensei:
			this.GoToHensei();
			this.mStep = Lobby_Dungeon.eDungeonStep.Runnning;
			break;
		}
	}
	/// <summary>
	/// Changes the lobby state to LLState_Lobby_Monster and opens that state's information window.
	/// </summary>
	private void GoToHensei()
	{
		APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Monster));
		APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Monster));
	}
	private enum eDungeonStep
	{
		WaitCheck,
		InventoryCheck,
		EquipCheck,
		Runnning,
		GoToHensei,
		WaitDialog
	}
}
