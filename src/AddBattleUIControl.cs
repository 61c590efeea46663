/*
 * Drives the battle HUD's lock, auto and tactics buttons and the four party slots, keeping them in
 * step with the shared BattleSystem. Awake registers the static instance, adds the enemy HP, score
 * and gauge components, and finds child widgets by path. It then sets their first state from
 * BattleSystem. Update polls the toggles each frame, pushes any user change back to BattleSystem,
 * and retries the lookup of any widget that is still missing. SetDraw, setActionBegin and
 * setActionEnd are called from outside to show or hide the HUD and to play the per-slot slide
 * animations.
 */
using System;
using UnityEngine;

public class AddBattleUIControl : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so getInstance returns null before Awake or after the
    /// HUD is destroyed.
    /// </summary>
    private static AddBattleUIControl mInstance;
    public static AddBattleUIControl getInstance() {
        return mInstance;
    }

    private Animator mAnimator;
    private UIToggle mLockButton;
    /// <summary>
    /// Last toggle value seen for the lock button. It starts false and is set true in Awake when
    /// the button is found; each frame it is compared with the toggle to detect a tap.
    /// </summary>
    private bool mbLockState = false;
    private UIToggle mAutoButton;
    private UIButton mTacticsButton;
    private UILabel mTacticsLabel;
    /// <summary>
    /// Slots for party members one to four, found in Awake as chara_offset/PlButton01 to
    /// PlButton04.
    /// </summary>
    private GameObject[] mPlayerUI = new GameObject[4];
    /// <summary>
    /// Tactics type last written to the label; updateTacticsoButton rewrites the label only when
    /// BattleSystem's value differs from this.
    /// </summary>
    private BattleSystem.eTactics mOldTactics;

    private void OnDestroy() {
        mInstance = null;
    }

    //セットアップ時点で呼ばれる
    private void Awake() {
        mInstance = this;
        mInstance.gameObject.AddComponent<EnemyHPControl>();
        mInstance.gameObject.AddComponent<ScoreControl>();
        mInstance.gameObject.AddComponent<QuinquesGaugeControl>();

        if(LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) {
            mInstance.gameObject.transform.Find("manu_button").gameObject.SetActive(false);
        }

        // チュートリアルスキップなら非表示
        if(LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() &&
                SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 6 &&
                SystemBase<TutorialWindowController>.Instance.TutorialPartStep < 3) {
            mInstance.gameObject.transform.Find("view_button").gameObject.SetActive(false);
            mInstance.gameObject.transform.Find("lock_button").gameObject.SetActive(false);
        }

        Transform lockButton = mInstance.gameObject.transform.Find("lock_button");
        if(lockButton == null) {
            Debug.LogError("lock_button not found.");
        } else {
            mLockButton = lockButton.GetComponent<UIToggle>();
            // The toggle is taken to start on, so the first frame where its value is false counts
            // as a change.
            mbLockState = true;
        }

        Transform autoButton = mInstance.gameObject.transform.Find("auto_button");
        if (autoButton == null) {
            Debug.LogError("auto_button not found.");
        } else {
            mAutoButton = autoButton.GetComponent<UIToggle>();
            // The toggle holds the inverse of auto mode: on means manual and off means auto, and
            // updateAutoButton relies on this mapping.
            mAutoButton.value = !SystemBase<BattleSystem>.Instance.mbAutoMode;
        }

        Transform tacticsButton = mInstance.gameObject.transform.Find("tactics_button");
        if (tacticsButton == null) {
            Debug.LogError("tactics_button not found.");
        } else {
            mTacticsButton = tacticsButton.GetComponent<UIButton>();
            Transform tacticsLabel = mTacticsButton.transform.Find("base/tactics_text");
            if(tacticsLabel != null) {
                mTacticsLabel = tacticsLabel.GetComponent<UILabel>();
                // The tactics enum value is the key into the master tactics_name table; if the
                // table or key is missing, the label keeps its existing text.
                int typeIndex = (int) SystemBase<BattleSystem>.Instance.mTacticsType;
                MstDefines mstDefines = MstDefinesGetter.GetCommon();
                if(mstDefines != null && mstDefines.tactics_name != null && mstDefines.tactics_name.ContainsKey(typeIndex)) {
                    mTacticsLabel.text = mstDefines.tactics_name[typeIndex];
                }
            }
        }

		// The auto and tactics buttons share visibility and are shown only when BattleSystem
		// reports auto mode as released.
		if (SystemBase<BattleSystem>.Instance.mbAutoModeRelease) {
			mAutoButton.gameObject.SetActive(true);
			mTacticsButton.gameObject.SetActive(true);
		} else {
			mAutoButton.gameObject.SetActive(false);
			mTacticsButton.gameObject.SetActive(false);
		}

        mAnimator = mInstance.gameObject.GetComponent<Animator>();

        for(int i = 0; i < 4; i++) {
            // {0:00} pads to two digits, so i = 0 finds PlButton01 and i = 3 finds PlButton04.
            mPlayerUI[i] = transform.Find(string.Format("chara_offset/PlButton{0:00}", i + 1)).gameObject;
        }
    }

    //フレーム再生されるたびに表示するか否かを決める
    void Update() {
        // Input is polled every frame in this order, and each helper retries its child lookup
        // while its reference is null.
        updateLockButton();
        updateAutoButton();
        updateTacticsoButton();
    }

    //セットアップ
    public void SetDraw(bool isDraw) {
        // Only the renderers are switched, so the GameObjects and their scripts stay active while
        // the HUD is hidden.
        UILabel[] labelList = mInstance.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labelList) {
            label.enabled = isDraw;
        }

        UISprite[] iconList = mInstance.gameObject.GetComponentsInChildren<UISprite>();
        foreach (UISprite icon in iconList) {
            icon.enabled = isDraw;
        }

        // Party slots follow the size of PlList1 whatever isDraw is: with three players,
        // PlButton01 to 03 are activated and PlButton04 is deactivated.
        for (int i = 0; i < 4; i++) {
            if(i < SystemBase<BattleSystem>.Instance.PlList1.Count) {
                mPlayerUI[i].SetActive(true);
            } else {
                mPlayerUI[i].SetActive(false);
            }
        }
    }

    //アニメ　開始
    public void setActionBegin(int num) {
        // num is a one-based party slot from 1 to 4, and other values are ignored. Clearing normal
        // lets the slide play, so num 2 fires slide02.
        if (mAnimator != null && num > 0 && num < 5) {
            //Animレイアウト
            mAnimator.SetBool("normal", false);
            mAnimator.SetTrigger(string.Format("slide{0:00}", num));
        }
    }

    //アニメ　終了
    public void setActionEnd() {
        if (mAnimator != null) {
            // Clears the slide bool for each current party member, then resets every slot icon's
            // skill turn before returning the animator to the normal layout.
            for(int i = 0; i < SystemBase<BattleSystem>.Instance.PlList1.Count; i++) {
                mAnimator.SetBool(string.Format("slide{0:00}", i + 1), false);
            }

            for (int i = 0; i < 4; i++) {
                ChrIconControlBase icon = mPlayerUI[i].GetComponentInChildren<ChrIconControlBase>();
                if(icon) {
                    icon.skillTurnReset();
                }
            }
            mAnimator.SetBool("normal", true);
        }
    }

    private void updateLockButton() {
        if(mLockButton != null) {
            // Each change in toggle value flips CameraLockMode once and plays a click. The flip is
            // relative, so the camera mode and the toggle must start in step.
            if (mLockButton.gameObject.activeSelf && mLockButton.value != mbLockState) {
                SystemBase<BattleSystem>.Instance.CameraLockMode = !SystemBase<BattleSystem>.Instance.CameraLockMode;
                SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
                mbLockState = mLockButton.value;
            }
        } else {
            Transform lockButton = mInstance.gameObject.transform.Find("lock_button");
            if(lockButton != null) {
                mLockButton = lockButton.GetComponent<UIToggle>();
            }
        }
    }

    private void updateAutoButton() {
        if (mAutoButton != null) {
            // The buttons are visible unless BattleSystem disables auto mode. The auto and tactics
            // buttons are switched together, and only when this differs from their current state.
            bool active = true;
            if(SystemBase<BattleSystem>.Instance.isDisableAutoMode == true) {
                active = false;
            } else if (!mAutoButton.gameObject.activeSelf) {
                active = true;
            }

            if (active != mAutoButton.gameObject.activeSelf) {
                NGUITools.SetActive(mAutoButton.gameObject, active);
                NGUITools.SetActive(mTacticsButton.gameObject, active);
            }

            // Because the toggle stores the inverse of auto mode, equality means the user just
            // tapped it. Example: with mbAutoMode false the toggle is true; a tap sets it false,
            // the values now match, and mbAutoMode becomes true.
            if (active && mAutoButton.value == SystemBase<BattleSystem>.Instance.mbAutoMode) {
                SystemBase<BattleSystem>.Instance.mbAutoMode = !mAutoButton.value;
                SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
                // Switching mode drops the last damaged enemy and the selection navigation. An
                // open skill dialog is closed once the camera has moved up to PlChr1.
                SystemBase<BattleSystem>.Instance.LastDamageEnemy = null;
                SystemBase<BattleSystem>.Instance.ClearSelectNavi();

                if(SkillDialogController.getInstance().IsActive) {
                    Action Action = () => {
                        SkillDialogController.NoAction(); //スキル入力終了
                    };

                    SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP, SystemBase<BattleSystem>.Instance.PlChr1, Action);
                }
            }
        } else {
            Transform autoButton = mInstance.gameObject.transform.Find("auto_button");
            if (autoButton != null) {
                mAutoButton = autoButton.GetComponent<UIToggle>();
            }
        }
    }

    private void updateTacticsoButton() {
        if(mAutoButton != null) {
            // The label is refreshed only when the tactics type changes, so the master lookup runs
            // once per change rather than every frame.
            if(mOldTactics != SystemBase<BattleSystem>.Instance.mTacticsType) {
                mOldTactics = SystemBase<BattleSystem>.Instance.mTacticsType;
                int typeIndex = (int)SystemBase<BattleSystem>.Instance.mTacticsType;
                MstDefines mstDefines = MstDefinesGetter.GetCommon();
                if(mstDefines != null && mstDefines.tactics_name != null && mstDefines.tactics_name.ContainsKey(typeIndex)) {
                    mTacticsLabel.text = mstDefines.tactics_name[typeIndex];
                }
            }
        } else {
            Transform tacticsButton = mInstance.gameObject.transform.Find("tactics_button");
            if (tacticsButton == null) {
                Debug.LogError("tactics_button not found.");
            } else {
                mTacticsButton = tacticsButton.GetComponent<UIButton>();
                Transform tacticsLabel = mTacticsButton.transform.Find("base/tactics_text");
                if(tacticsLabel != null) {
                    mTacticsLabel = tacticsLabel.GetComponent<UILabel>();
                }
            }
        }
    }
}
