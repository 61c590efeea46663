/*
 * Runs the confirmation window for a character's special skill during battle. setActive fills the
 * window with the skill's name, text and cost, marks affected characters with looping effects,
 * darkens the stage and points a script camera at a target. The yes and no handlers are stored in
 * the inherited callbacks table and reached through SkillActionYes and SkillActionNo. Escape also
 * leads to the no path. While the window is visible, Update lets a drag turn the target character
 * and eases the camera toward an offset computed from the skill's area shape. State sits on the
 * single instance registered in Awake, plus static camera fields shared across calls.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フレンドクエストで発生する必殺スキルの使用可/キャンセルノ
/// クエスト中でのみ有効
/// </summary>
public class SkillDialogController : DialogController
{
	/// <summary>
	/// Becomes true only when the callback built in setActive runs. YesAction, NoAction and
	/// closeWindow set it back to false.
	/// </summary>
	public bool IsActive { get { return mActive; } }
	public AppCharacter SkillChr { get { return mChr; } }

	private AppCharacter mChr = null;
	
	private Transform mSkillWindow = null;
	private Transform mUseBtn = null;
	
	private bool mActive = false;

	//範囲系の必殺スキルの場合のみ利用
	private List<AppCharacter> mAllChrList = new List<AppCharacter>();
	/// <summary>
	/// Both lists are replaced wholesale by SetAllChrList and SetEffectiveChrList. Effects are
	/// removed across the all-list and created only on the effective list, so the all-list must
	/// contain every character that may carry a marker.
	/// </summary>
	private List<AppCharacter> mEffectiveChrList = new List<AppCharacter>();

	public static SkillDialogController getInstance(){return mInstance;}
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. Most static entry points return early when it is
	/// null, but YesAction, NoAction, the list setters and the camera methods assume it is set.
	/// </summary>
	static SkillDialogController mInstance = null;

	public override void OnDestroy()
	{
		mInstance = null;
		base.OnDestroy();
	}

	/// <summary>
	/// Runs whatever CreateActionYes last stored for selector.yes. A null entry is ignored.
	/// </summary>
	public static void SkillActionYes()
	{
		if(mInstance == null) { return; }
		
		System.Action act = mInstance.callbacks[selector.yes];
		if(act != null) {act();}
	}

	public static void SkillActionNo()
	{
		if(mInstance == null) { return; }
		
		System.Action act = mInstance.callbacks[selector.no];
		if(act != null) {act();}
	}
	
	void Awake()
	{
		mInstance = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Until setActive has found mSkillWindow, isVisible returns false, so no drag or Escape
		// handling happens before the first activation.
		if(!isVisible()){return;}
		
		//戦闘盤面のための前に映したUIを消す
		if(TutorialWindowController.Instance) 
		{
			// While a tutorial window exists, this also clears isSelectUIMode on every visible
			// frame, including the value setActive sets for SELECT_UI_PLAYER skills.
			TutorialWindowController.Instance.SetActive(false);
			SystemBase<BattleSystem>.Instance.isSelectUIMode = false;
		}

		UpdateSkillCamera();
		
		//スキル使用確認時にESCで閉じれる
		if(Input.GetKeyDown(KeyCode.Escape) == true && LoadBase.isLoading() == false )
		{
			// Escape is ignored while loading. Otherwise it takes the same no callback as the
			// cancel button, camera move included.
			SkillActionNo();
		}
	}

	/// <summary>
	/// mCameraTargetChr is the character the skill camera follows and turns. skillCameraRotation is
	/// the yaw captured at drag start, and oldCameraRotation is the yaw applied so far during a
	/// drag.
	/// </summary>
	private static AppCharacter mCameraTargetChr = null;
	private static Vector3 skillCameraDist = new Vector3(0, 0, -25);
	private static float skillCameraHeight = 18.0f;
	private static float skillCameraHeight2 = 12.0f;
	private static float skillCameraRotation = 0.0f;
	private static float oldCameraRotation = 0.0f;
	
	void setVisible(bool flag)
	{
		// Acts on mInstance's window rather than this, so it has no effect before setActive has
		// resolved mSkillWindow.
		if(mInstance.mSkillWindow){mInstance.mSkillWindow.gameObject.SetActive(flag);}
	}
	
	bool isVisible()
	{
		if(mInstance.mSkillWindow){return mInstance.mSkillWindow.gameObject.activeSelf;}
		return false;
	}
	
	// スキル選択開始
	public static void setActive(AppCharacter chr)
	{
		if(mInstance == null) { return; }
		
		mInstance.gameObject.SetActive(true);
		
		// Handed to the camera request as its callback. When it runs, it disables the SkillSelect
		// UI and sets mActive.
		System.Action cb = new System.Action(()=> 
		{
			SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.SkillSelect, false);
			mInstance.mActive = true;
			return; 
		} );
		

		mInstance.mChr = chr;
		SystemBase<BattleSystem>.Instance.CurrentSkillChr = chr;
		UIButton[] btnList = mInstance.GetComponentsInChildren<UIButton>(true);
		if(btnList == null){return;}
		
		// The hierarchy is derived from the first UIButton found, inactive ones included. Its
		// parent becomes the group holding "use_btn", "not_use_btn" and "deadly_skills", and that
		// group's parent becomes the window that setVisible toggles.
		mInstance.mUseBtn = btnList[0].transform.parent;
		mInstance.mSkillWindow = mInstance.mUseBtn.parent;
		
		mInstance.setVisible(true);
		// Both builders read button labels through mUseBtn, so they must run after the assignment
		// above.
		CreateActionYes();
		CreateActionNo();
		
		//コンテンツをセット
		UILabel skillname = mInstance.mUseBtn.Find("deadly_skills/skill_name").GetComponent<UILabel>();
		skillname.text = string.Format( "{0}" , chr.mSPSkillName );
		
		UILabel skilltext = mInstance.mUseBtn.Find("deadly_skills/skill_breakdown").GetComponent<UILabel>();
		skilltext.text = string.Format("{0}", chr.mSPSkillText);
		
		UILabel skillcount = mInstance.mUseBtn.Find("deadly_skills/turn_num").GetComponent<UILabel>();
		UILabel skillcounttitle = mInstance.mUseBtn.Find("deadly_skills/turn").GetComponent<UILabel>();
		// HYBRID characters on GHOUL_BASE show getQsSkillUseCount truncated to int under the quinx
		// title key. Every other character shows Status.SkillCountMax under the default title.
		if(chr.RaceType == ChrDefine.eRace.HYBRID && chr.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)
		{
			//クインクスは特殊なので初期値使う
			skillcount.text = string.Format("{0}", (int)chr.getQsSkillUseCount);
			skillcounttitle.text = MstDefinesGetter.GetCommon().param_name["cost_title_quinx"];
		}
		else
		{
			skillcount.text = string.Format("{0}", chr.Status.SkillCountMax);
			skillcounttitle.text = MstDefinesGetter.GetCommon().param_name["cost_title_default"];
		}

		//ターゲットが分っているか、範囲スキルかで処理を判断する
		if(chr.mActiveSkill.mSkillTarget == ActiveSkill.eSkillTargetType.SELECT_UI_PLAYER)
		{
			//効果範囲が分っているエフェクトの出し方
			{
				//対象キャラにエフェクトを出す
				CreateEffectiveChrEft();
			}
			//盤面ターゲット選択UIキャラを拡大表示するシステム
			SystemBase<BattleSystem>.Instance.ChangeStageDark();
			// Only SELECT_UI_PLAYER skills enter select-UI mode. There the camera follows the
			// selected UI character if one was found, else CurrentSkillChr. Other target types
			// always follow the caster.
			SystemBase<BattleSystem>.Instance.isSelectUIMode = true;
			SystemBase<BattleSystem>.Instance.findSkillSelectUICharacter();
			if(SystemBase<BattleSystem>.Instance.mSelectUICharacter)
			{
				mCameraTargetChr = SystemBase<BattleSystem>.Instance.mSelectUICharacter;
			}
			else
			{
				mCameraTargetChr = SystemBase<BattleSystem>.Instance.CurrentSkillChr;
			}
			setSkillSelectCamera(cb);
			SystemBase<BattleSystem>.Instance.setSkillSelectUIModeEnable(true);
		}
		else
		{
			//効果範囲が分っているエフェクトの出し方
			{
				//対象キャラにエフェクトを出す
				CreateEffectiveChrEft();
			}
			SystemBase<BattleSystem>.Instance.ChangeStageDark();
			mCameraTargetChr = chr;
			setSkillSelectCamera(cb);
		}
	}
	
	public static void setSkillSelectCamera(System.Action callback = null)
	{
		// スキル選択中カメラ作成
		ScriptControlCamera sc = null;
		// A failed request only logs. The offset, field of view and look-at point are still
		// applied whenever sc comes back non-null.
		if(!BattleCameraSystem.Instance.ScriptCameraRequest( out sc, ScriptControlCamera.eScriptType.SkillControlCamera, mCameraTargetChr.gameObject, true, true, callback))
		{
			Debug.LogError("MstepWallActionDemoWait: cam not found");
		}
		if(sc)
		{
			sc.setOfset( calcSkillCameraOffset() );
			sc.setFieldOfView( 45.0f );
			sc.setCameraTarget( setSkillCameraTargetPoint() );
			
			// Rebases both yaw fields on the target's current facing so the next drag starts from
			// zero delta.
			skillCameraRotation = mCameraTargetChr.transform.eulerAngles.y;
			oldCameraRotation = skillCameraRotation;
		}
	}
	
	//ボスパネルからの呼び出し用
	public static void setSkillSelectCamera(AppCharacter chr)
	{
		// The cast selects the callback overload with no callback, so this path never sets
		// mActive.
		mCameraTargetChr = chr;
		setSkillSelectCamera((System.Action)null);
	}

	
	// 発動
	private static void CreateActionYes()
	{
		
		// The label text read for the Customize entry is not used further. Only the action is
		// copied into callbacks.
		System.Action YesActionLocal = ()=>{YesAction();};
		
		Dictionary<DialogController.selector, Customize> cmrs = new Dictionary<DialogController.selector, Customize>()
		{
			{ DialogController.selector.yes, new DialogController.Customize(){action=YesActionLocal, text = mInstance.mUseBtn.Find("use_btn/Label").GetComponent<UILabel>().text} }
		};
		
		mInstance.callbacks[selector.yes] = cmrs[ DialogController.selector.yes ].action;
	}
	
	// 発動なら
	public static void YesAction()
	{
		// Unlike NoAction, the SkillSelect UI stays disabled and CurrentSkillChr stays set after
		// acceptance.
		mInstance.mChr.mIsUseSPSkill = true;
		//ダイアログ非表示
		SystemBase<BattleSystem>.Instance.IsSkillDialogActive = false;
		mInstance.setVisible(false);
		SystemBase<BattleSystem>.Instance.setSkillSelectUIModeEnable(false);
		SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.SkillSelect, false);
		SystemBase<BattleSystem>.Instance.isSelectUIMode = false;
		mInstance.mActive = false;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		RemoveEffectiveChrEft();
		SystemBase<BattleSystem>.Instance.ChangeStageNormal();
	}
	
	// キャンセル
	private static void CreateActionNo()
	{

		// Cancel first turns off auto mode. It then moves the camera to the UP view on PlChr1, and
		// NoAction runs as that camera's callback.
		System.Action NoActionLocal = ()=>
		{
			System.Action cb = ()=>{NoAction();};
			SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP, SystemBase<BattleSystem>.Instance.PlChr1, cb);
			//次回からスキル使用確認を出さないモード解除（戻せるようにする）
			SystemBase<BattleSystem>.Instance.DisableAutoMode();
		};

		Dictionary<DialogController.selector, Customize> cmrs = new Dictionary<DialogController.selector, Customize>()
		{
			{ DialogController.selector.no, new DialogController.Customize(){action=NoActionLocal, text = mInstance.mUseBtn.Find("not_use_btn/Label").GetComponent<UILabel>().text} }
		};
		mInstance.callbacks[selector.no] = cmrs[ DialogController.selector.no ].action;
	}
	
	// キャンセル
	
	public static void NoAction()
	{
		// Differs from YesAction: it hides the navigation line objects, re-enables the SkillSelect
		// UI and clears CurrentSkillChr.
		SystemBase<BattleSystem>.Instance.NaviLineObjectsSetActive(false);
		SystemBase<BattleSystem>.Instance.IsSkillDialogActive = false;
		mInstance.setVisible(false);
		SystemBase<BattleSystem>.Instance.isSelectUIMode = false;
		SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.SkillSelect, true); //必殺スキルダイアログが変える
		SystemBase<BattleSystem>.Instance.setSkillSelectUIModeEnable(false);
		mInstance.mActive = false;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		
		RemoveEffectiveChrEft();
		SystemBase<BattleSystem>.Instance.ChangeStageNormal();
		SystemBase<BattleSystem>.Instance.CurrentSkillChr = null;
	}
	
	public static void closeWindow()
	{
		// Same teardown as NoAction, but with no sound, no navigation line change, and
		// CurrentSkillChr left set.
		if(mInstance == null) { return; }
		
		SystemBase<BattleSystem>.Instance.ChangeStageNormal();
		RemoveEffectiveChrEft();
		
		SystemBase<BattleSystem>.Instance.IsSkillDialogActive = false;
		mInstance.setVisible(false);
		SystemBase<BattleSystem>.Instance.isSelectUIMode = false;
		SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.SkillSelect, true);//プレイヤーごとに有効化
		SystemBase<BattleSystem>.Instance.setSkillSelectUIModeEnable(false);
		mInstance.mActive = false;
	}
	
	//範囲系スキル用の処理
	public static void SetAllChrList(List<AppCharacter> ChrList)
	{
		// Stores the caller's list object itself, so later changes the caller makes to it are seen
		// here.
		mInstance.mAllChrList = ChrList;
	}
	public static void SetEffectiveChrList(List<AppCharacter> ChrList)
	{
		mInstance.mEffectiveChrList = ChrList;
	}
	/// <summary>
	/// Example: all-list A, B, C and effective list B tagged as enemy. A and C end bare, and B gets
	/// the enemy effect. Characters with neither tag get nothing, and null entries are skipped in
	/// both passes.
	/// </summary>
	private static void CreateEffectiveChrEft()
	{
		//一回全体のエフェクトを消して
		foreach(AppCharacter chr in mInstance.mAllChrList)
		{
			if(chr == null ){continue;}
			SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.gameObject, "eff_cm_6500_00", 0f);
			SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.gameObject, "eff_cm_6501_00", 0f);
		}
		//ターゲット分のエフェクトを出す
		foreach(AppCharacter chr in mInstance.mEffectiveChrList)
		{
			if(chr == null ){continue;}
			if(chr.tag == GAME.ChrTypeTag_Enemys)
			{
				SystemBase<EffectControlSystem>.Instance.CreateEft(chr.gameObject, "eff_cm_6500_00", "Infinite");
			}
			else if(chr.tag == GAME.ChrTypeTag_Players)
			{
				SystemBase<EffectControlSystem>.Instance.CreateEft(chr.gameObject, "eff_cm_6501_00", "Infinite");
			}
		}
	}
	/// <summary>
	/// The same removal pass as the first half of CreateEffectiveChrEft, with nothing recreated.
	/// </summary>
	private static void RemoveEffectiveChrEft()
	{
		//一回全体のエフェクトを消して
		foreach(AppCharacter chr in mInstance.mAllChrList)
		{
			if(chr == null ){continue;}
			SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.gameObject, "eff_cm_6500_00", 0f);
			SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.gameObject, "eff_cm_6501_00", 0f);
		}
	}
	
	void Initialize()
	{
		mActive = false;
		
		dialoginstance.SetActive (false);
	}
	
	/// <summary>スキル選択状態のカメラ更新</summary>
	void UpdateSkillCamera()
	{
		if( PlInputSystem.Instance == null ){return;}
		if( BattleCameraSystem.Instance == null ){return;}
		
		Vector3 drag_dir = PlInputSystem.Instance.DragDir;
		GameObject obj = BattleCameraSystem.Instance.GetCurrentCameraObj();
		if( obj != null )
		{
			ScriptControlCamera csc = obj.GetComponent<ScriptControlCamera>() as ScriptControlCamera;
			if( csc != null )
			{
				if( PlInputSystem.Instance.GetMouseButton() )
				{
					// Moves at most 10 degrees per frame toward start yaw plus drag. Example:
					// start 90, drag 35 gives steps of 10, 10, 10, 5, reaching 125 after four
					// frames.
					float touch_x = skillCameraRotation + drag_dir.x;
					touch_x = Mathf.Max(Mathf.Min(touch_x - oldCameraRotation, 10.0f), -10.0f);
					oldCameraRotation += touch_x;
					// Only the direction is kept after Normalize. The character is turned to face
					// opposite this vector.
					Vector3 look = Quaternion.AngleAxis(oldCameraRotation, Vector3.up) * (Vector3.back * ChrDefine.GetSkillRange(mInstance.mChr, mChr.mActiveSkill.mAreaValue1));
					look.Normalize();
					//書いておかないと回転後グラフィックが正面を向かない
					mCameraTargetChr.SetDir(-look);
					mCameraTargetChr.SetFront(-look);
				}
				if( PlInputSystem.Instance.GetMouseButtonUp() )
				{
					// On release the baseline becomes the character's actual yaw, so the next drag
					// is relative to it.
					skillCameraRotation = mCameraTargetChr.transform.eulerAngles.y;
					oldCameraRotation = skillCameraRotation;
				}
				// A lerp factor of 0.5 halves the remaining gap to the computed offset and look-at
				// point each frame.
				csc.setOfset( Vector3.Lerp(csc.CameraOffset, calcSkillCameraOffset(), 0.5f) );
				csc.setFieldOfView( 45.0f );
				csc.setCameraTarget( Vector3.Lerp(csc.CameraTargetPos, setSkillCameraTargetPoint(), 0.5f) );
			}
		}
	}
	
	// 注目点座標の取得
	private static Vector3 setSkillCameraTargetPoint()
	{
		// With no target the camera looks at the world origin.
		if (mCameraTargetChr == null)
		{
			return Vector3.zero;
		}

		Vector3 skillCameraTargetPoint = mCameraTargetChr.gameObject.transform.position;
		if(mCameraTargetChr.mActiveSkill != null)
		{
			if(mCameraTargetChr.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.CIRCLE)
			{
				// Area type comes from the target's skill, but ranges come from mChr. Example:
				// range1 5, range2 4 gives (10 - 4) * 0.5 = 3, so the point moves 3 units opposite
				// the target's direction.
				float circle_center = ChrDefine.GetSkillRange(mInstance.mChr, mInstance.mChr.mActiveSkill.mAreaValue1) * 2.0f;
				circle_center -= ChrDefine.GetSkillRange(mInstance.mChr, mInstance.mChr.mActiveSkill.mAreaValue2);
				circle_center *= 0.5f;
				skillCameraTargetPoint += (-mCameraTargetChr.GetDir()) * circle_center;
			}
		}
		return skillCameraTargetPoint + Vector3.up * 1.5f;
	}
	
	// カメラオフセット座標計算
	private static Vector3 calcSkillCameraOffset()
	{
		// 前方範囲型(MAPWide)、全体範囲型.
		if( mInstance.mChr.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.MAP_WIDE ||
		    mInstance.mChr.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.ALL )
		{
			// Sits 25 units behind the target's facing direction and 18 units up, whatever the
			// skill range.
			return Quaternion.LookRotation(mCameraTargetChr.GetDir()) * skillCameraDist + Vector3.up * skillCameraHeight;
		}
		
		// 上記以外.
		float range = ChrDefine.GetSkillRange(mInstance.mChr, mInstance.mChr.mActiveSkill.mAreaValue1);
		// LINE skills size the camera by area value 2, every other shape by area value 1.
		if(mInstance.mChr.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.LINE )
		{
			range = ChrDefine.GetSkillRange(mInstance.mChr, mInstance.mChr.mActiveSkill.mAreaValue2);
		}
		
		// 32x32代用処理：高さを低くする.
		float height = range;

		// 周囲型(MyPlayer)補正.
		if( mInstance.mChr.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.CIRCLE )
		{
			// Example with range 5: CIRCLE gives height 6 and distance 12, FAN_180 gives height 6
			// and distance 6, and other shapes give 5 for both. The camera sits that distance
			// behind the facing direction and that height up.
			height = range * 1.2f;      // 高さ指数.
			range = range * 2.0f * 1.2f;	// 距離指数.
		}
		if( mInstance.mChr.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.FAN_180 )
		{
			height = range * 1.2f;		// 高さ指数.
			range = range * 1.2f;		// 距離指数.
		}
		return Quaternion.LookRotation(mCameraTargetChr.GetDir()) * (-Vector3.forward * range) + Vector3.up * height;
	}
}
