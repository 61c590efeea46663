/*
 * Handles the Escape key each frame and routes it by priority: a loading screen comes first, then
 * any open dialog or tutorial frame, and only otherwise the current background state's back
 * handler.
 */
using UnityEngine;

public class MasterInputManager : MonoBehaviour {
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// ローディング最優先
			if(!LoadBase.isLoading()) {
				if(!DialogController.IsActiveDialog && !CardDetailSkillDialog.IsActiveDialog
				   && !CardDetailAbilityDialog.IsActiveDialog && !TutorialFrameController.IsActiveFrame) {
					// The press is dropped while the screen mask is active or no state is set.
					if(!ScreenMaskController.isActive && LocationEntityBase<BackGroundFrame>.getInstance().state != null) {
						LocationEntityBase<BackGroundFrame>.getInstance().state.OnBackButton();
					}
				} else {
					// カスタムボタン初期化時コールバックがDestroyしない事がある為対策
					DialogController.ActionOfSubmit();
					DialogController.ActionOfNo();
				}
			} else if(DialogController.isRestart) {
				DialogController.ActionOfNo();
			}
		}
	}
}
