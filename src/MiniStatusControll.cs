/*
 * Drives one character's floating mini status panel in battle: it caches the panel's sprites on
 * awake, fills in the fixed parts (element, attack type, frame, icon, boss labels) on start, then
 * refreshes the rest every frame. Each frame, updateControll calls UpdateUIDepth first, which can
 * hide the panel and stop the frame. It then adjusts scale and screen offset for the chosen camera
 * mode and settles mVisible. It runs the per-widget Update methods only while mVisible holds, and
 * ends with setVisible, which applies alpha and enabled flags to every widget. mVisible is shared
 * state that several of these steps overwrite in turn, so their order decides the final result.
 */
using UnityEngine;

public class MiniStatusControll : UIControllBase
{
	/// <summary>
	/// Depth offsets inside one character's block of panel depths; setDepth adds them to a
	/// per-character base. MAX (8) is the block size. The aliases listed after MAX reuse
	/// AttackTypeIcon (6) or BossIcon (7), and because they follow MAX they do not change its
	/// value.
	/// </summary>
	enum eMiniStatusDepth
	{
		BaseFrame,		//キャラアイコンベースフレーム

		CharaIcon,		//キャラアイコン
		CharaIconFrame,	//キャラアイコンフレーム

		HpGaugeBg,		//HPゲージ背景
		HpGauge,		//HPゲージ

		ElementBgShine,		//属性背景シャイン

		AttackTypeIcon,	//攻撃タイプアイコン

		BossIcon,	//ボスマーク

		MAX,

		//以下は複数のUIが同じ深度になる
		Element = AttackTypeIcon,			//属性
		SpecialElement = BossIcon,	//属性(特殊スキル時)
		TurnNum = AttackTypeIcon,			//ターン表示
		SkillTurnNumBase = AttackTypeIcon,	//特殊スキルターン背景
		SkillTurnNum = BossIcon,			//特殊スキルターン表示
		StatusUpIcon = AttackTypeIcon,	//ステータス変動アイコン
		HateUpIcon = AttackTypeIcon,  //ヘイト上昇アイコン
	}

	/// <summary>
	/// Character this panel shows; almost every update dereferences it, so the per-frame work is
	/// skipped while it is null.
	/// </summary>
	private AppCharacter mTargetChr = null;

	/// <summary>
	/// Parent object of the element icon, captured in startControll; UpdateParent toggles it to
	/// show or hide the element group as a whole.
	/// </summary>
	private GameObject mParent;

	private UISprite mTurnNum01;			// ターン数1桁
	private UISprite mTurnNum10;			// ターン数10桁

	private UISprite mSkillTurnNum01;		// スペシャルスキルターン数1桁
	private UISprite mSkillTurnNum10;		// スペシャルスキルターン数10桁

	private UISprite mSkillTurnBase01;		// スペシャルスキルターン背景1桁
	private UISprite mSkillTurnBase10;		// スペシャルスキルターン背景10桁

	private UISprite mSkillOk;				// スキルOK

	private UISprite mElement;			// エレメント
	private UISprite mElementSpecial;		// エレメント特殊
	private UISprite mSubElement;			// サブエレメント

	private UISprite mAtkType;			// アタックタイプ
	private UISprite mChrIcon;			// キャラアイコン
	private UISprite mHPGauge;			// HPゲージ
	private UISprite mStatusUp;			// ステータス変動アイコン
	private UISprite mHateUp;				// ヘイトアップアイコン

	private UISprite mElementShine;		// エレメント演出

	private UISprite mBadStatus;			// バットステータスアイコン

	/// <summary>
	/// Animator on the element icon; ElementEftState fires its triggers, and setActiveElementShine
	/// looks it up again if it is missing.
	/// </summary>
	private Animator mElementEffect;	// エレメント変動アニメ

	/// <summary>
	/// Trigger names indexed by the eElementEft value: REFRESH is 1, UP is 2 and DOWN is 3; slot 0
	/// belongs to NONE.
	/// </summary>
	private string[] strElementEft = { null, "refresh", "up", "down" };
	/// <summary>
	/// Edge latch for UpdateElement, so the element widgets are switched only when the state flips,
	/// not every frame.
	/// </summary>
	private bool mbElementOn;

	/// <summary>
	/// Last camera id seen by updateControll; when the id changes, mbUIUpdate is raised.
	/// </summary>
	private BattleCameraSystem.eBCamera mCameraMem;
	private bool mbUIUpdate;
	/// <summary>
	/// Works out status-change flags and picks which icon sprite to show; shared by the status-up
	/// and bad-status icons.
	/// </summary>
	private StatusSprite mStatusSprite = new StatusSprite();
	/// <summary>
	/// Status flags from the previous frame; comparing them with the current flags tells
	/// getStatusSprite that the set has changed.
	/// </summary>
	private uint mOldStatusFlag = 0;

	private uint mOldBadStatusFlag = 0;

	/// <summary>
	/// Whether the panel should be drawn this frame. UpdateUIDepth, the camera checks in
	/// updateControll and the select-UI override each write it in turn.
	/// </summary>
	private bool mVisible;
	/// <summary>
	/// Hit points cached when the target is assigned and on each battle main-step change, so
	/// CurrentHp can lag behind the live Status.HitPoint.
	/// </summary>
	private int mCurrentHp;

	/// <summary>
	/// Rank passed to setDepth; a smaller value gives a higher depth block, so that panel is drawn
	/// above the others.
	/// </summary>
	public int mCameraNearNum;

	private eElementEft mElementEftState = eElementEft.NONE;
	/// <summary>
	/// Setter that fires an animator trigger only when the state really changes. It records nothing
	/// if the animator is missing or this object is inactive, so the same value can be sent again
	/// later and will still play.
	/// </summary>
	private eElementEft ElementEftState
	{
		set
		{
			if (mElementEftState == value)
			{
				return;
			}
			// ゲームオブジェクトが取得できなかったのでDestroyされる前に処理を抜ける
			if ((mElementEffect == null))
			{
				return;
			}
			if (!this.gameObject.activeSelf)
			{
				return;
			}
			// The state is stored before the trigger fires, so the next request for the same value
			// is ignored.
			mElementEftState = value;
			mElementEffect.SetTrigger(strElementEft[(int)value]);
		}
		get
		{
			return mElementEftState;
		}
	}

	/// <summary>
	/// Values double as indexes into strElementEft, so the order must match that array.
	/// </summary>
	enum eElementEft
	{
		NONE = 0,
		REFRESH,
		UP,
		DOWN,
	}

	private UpCamera.eCameraMode mCameraMode;
	/// <summary>
	/// Result of getInputCameraMode from the previous frame; a change hides the panel for one
	/// frame.
	/// </summary>
	private bool mbUpCamera;

	/// <summary>
	/// Boss label that can stay visible while the rest of the panel is hidden (see setVisible).
	/// </summary>
	private UISprite mAllTimeBoss;
	/// <summary>
	/// Assigning a character also caches its current HP. If Status is null, only an error is logged
	/// and mCurrentHp keeps its old value.
	/// </summary>
	public AppCharacter TargetChr {
		get {
			return mTargetChr;
		} set {
			mTargetChr = value;
			if (mTargetChr != null)
			{
				if (mTargetChr.Status == null)
				{
					Debug.LogError("*************************** mTargetChr: {0}", mTargetChr.name);
				}
				else
				{
					mCurrentHp = TargetChr.Status.HitPoint;
				}
			}
		}
	}

	/// <summary>
	/// HP as of the last assignment or main-step change, not the live value that UpdateGauge draws.
	/// </summary>
	public int CurrentHp { get { return mCurrentHp; } }

	/// <summary>
	/// Caches every panel widget by child name. Missing ones come back as references that the later
	/// null checks skip.
	/// </summary>
	protected override void awakeControll()
	{
		// Every direct child is switched on before the lookups, so widgets left inactive in the
		// prefab start out active.
		foreach (Transform i in this.gameObject.transform)
		{
			i.gameObject.SetActive (true);
		}
		
		mTurnNum01 = this.getWidget<UISprite>("turn_num_01");
		mTurnNum10 = this.getWidget<UISprite>("turn_num_10");
		mSkillTurnNum01 = this.getWidget<UISprite>("skill_turn_num_01");
		mSkillTurnNum10 = this.getWidget<UISprite>("skill_turn_num_10");
		mSkillTurnBase01 = this.getWidget<UISprite>("turn_base_01");
		mSkillTurnBase10 = this.getWidget<UISprite>("turn_base_10");
		mSkillOk = this.getWidget<UISprite>("turn_ok");
		mElement = this.getWidget<UISprite>("icon_attribute");
		mElementSpecial = this.getWidget<UISprite>("icon_attribute_04");
		mSubElement = this.getWidget<UISprite>("sub_attribute");
		mElementShine = this.getWidget<UISprite>("flash");
		// The element-change animator sits on the element icon's own object; setActiveElementShine
		// retries this lookup if it fails here.
		mElementEffect = mElement.gameObject.GetComponent<Animator>();
		mAtkType = this.getWidget<UISprite>("type");
		mChrIcon = this.getWidget<UISprite>("chara");
		mHPGauge = this.getWidget<UISprite>("HP_gauge");
		mStatusUp = this.getWidget<UISprite>("status_up_icon");
		mHateUp = this.getWidget<UISprite>("heito");
		mAllTimeBoss = this.getWidget<UISprite>("text_boss_alltimes");
		mBadStatus = this.getWidget<UISprite>("bad_status");

		// Registration for main-step change callbacks is handed to Utility.LocationProgressQue as
		// a callback along with the Quest and QuestMainMenu instances, instead of being made
		// directly.
		Utility.LocationProgressQue(
			LocationEntityBase<Quest>.getInstance(),
			LocationEntityBase<QuestMainMenu>.getInstance(), ()=>
			{
				SystemBase<BattleSystem>.Instance.AddMainStepChangeCaller(this, this.OnMainStepChange);
			});
	}
	
	/// <summary>
	/// Fills in the parts of the panel that depend only on the target. It stops after logging if no
	/// target was assigned yet, leaving every widget as awake left it.
	/// </summary>
	protected override void startControll()
	{
		LPDNGUI.UIPanelStatic(LoadUri.getRootTransform(transform).gameObject, false);
		// Runs after the static-panel call above, so a null target still gets that call but none
		// of the widget setup.
		if (TargetChr == null)
		{
			Debug.LogError("MiniStatusControll::startControll TargetChr is null !!");
			return;
		}
		
		//Element
		if (mElement != null)
		{
			// An element outside the three listed cases leaves an empty sprite name, so no icon
			// shows.
			string widget_name = string.Empty;
			switch (TargetChr.mElement) {
			case ChrDefine.eElement.SHARP:
				widget_name =  "icon_attribute_01";
				break;
			case ChrDefine.eElement.HARD:
				widget_name = "icon_attribute_03";
				break;
			case ChrDefine.eElement.GALE:
				widget_name = "icon_attribute_02";
				break;
			}
			mElement.spriteName = widget_name;
			//アプリキャラクターからすると親にあたるtransform
			mParent = mElement.transform.parent.gameObject;
			// The element group starts shown, and the shine animation is started to match the
			// target's current weak/strong state.
			mParent.SetActive (true);
			setActiveElementShine(true);
		}

		// サブエレメント表示
		if (mSubElement != null)
		{
			// Cleared first, so a character without Kamen, or with an unlisted sub element, shows
			// no sub icon.
			mSubElement.spriteName = string.Empty;
			if (TargetChr.Kamen != null)
			{
				switch (TargetChr.Kamen.SubElement) {
				case ChrDefine.eElement.SHARP:
					mSubElement.spriteName = "icon_attribute_01";
					break;
				case ChrDefine.eElement.HARD:
					mSubElement.spriteName = "icon_attribute_03";
					break;
				case ChrDefine.eElement.GALE:
					mSubElement.spriteName = "icon_attribute_02";
					break;
				}
			}
		}

		//Atk Type
		if (mAtkType != null)
		{
			// Same mapping as UpdateAttackType, which repeats it every visible frame.
			string widget_name = string.Empty;
			switch (TargetChr.AttackType)
			{
			case ChrDefine.eAtkType.PIERCE:
				widget_name = "type_penetration";
				break;
			case ChrDefine.eAtkType.RANGE:
				widget_name = "type_range";
				break;
			case ChrDefine.eAtkType.REFLECT:
				widget_name = "type_reflection";
				break;
			case ChrDefine.eAtkType.SHOOT:
				widget_name = "type_shooting";
				break;
			case ChrDefine.eAtkType.KNOCK:
				widget_name = "type_blow_off";
				break;
			}
			mAtkType.spriteName = widget_name;
		}

		//Boss
		UISprite mBoss = this.getWidget<UISprite>("text_boss");
		// Both boss labels are hidden only for characters that are not the main boss; for the main
		// boss, setVisible later controls their alpha.
		if (mBoss != null && TargetChr.IsMainBoss == false)
		{
			mBoss.gameObject.SetActive(false);
		}

		if( mAllTimeBoss != null && TargetChr.IsMainBoss == false )
		{
			mAllTimeBoss.gameObject.SetActive(false);
		}

		// The position arrow is always hidden here.
		UISprite mPosArrow = this.getWidget<UISprite>("chara_pos_arrow");
		if (mPosArrow != null)
		{
			mPosArrow.gameObject.SetActive(false);
		}
		
		//Frame
		UISprite mFrame = this.getWidget<UISprite>("frame");
		if(mFrame != null)
		{
			// The frame sprite depends on race and side: for example a GHOUL tagged "Players" gets
			// "turn_base_ghoul_01_nogauge", and any other race tagged otherwise gets
			// "turn_base_investigator_02_nogauge".
			if(TargetChr.RaceType == ChrDefine.eRace.GHOUL)
			{
				mFrame.spriteName = TargetChr.gameObject.tag == "Players" ? 
					"turn_base_ghoul_01_nogauge" : "turn_base_ghoul_02_nogauge";			
			}
			else
			{
				mFrame.spriteName = TargetChr.gameObject.tag == "Players" ? 
					"turn_base_investigator_01_nogauge" : "turn_base_investigator_02_nogauge";			
			}
		}
		
		//Icon
		if (mChrIcon != null)
		{
			ChrIconLoad();
		}
		
		// The panel starts out visible; updateControll may turn it off on the first frame.
		mVisible = true;
		
		//自動車輪のほうのHP表示が必要かチェック&設定をし
		HPCircleControl.SetUp( TargetChr.gameObject );
		
		//アナウンスメントプレートの表示
		HitAnnounceControl.SetUp( TargetChr.gameObject );
	}

	//--------------------------------------------------------------------------
	//	@brief	キャラアイコンの更新
	//--------------------------------------------------------------------------
	private void ChrIconLoad()
	{
		// mIconType serves as both the resource name and the sprite name inside the loaded atlas.
		Debug.Log("ChrIconLoad: chrType:{0}, bundle:{1}", TargetChr.mChrIndexID, LoaderSetting.battleicon_small_asset);
		string widget_name = TargetChr.mIconType;
		GameObject obj = SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.battleicon_small_asset,widget_name);
		
		// The atlas is swapped only when the resource was found; the sprite name is set either
		// way, so a missing resource leaves the name pointing into the previous atlas.
		if(obj)
		{
			mChrIcon.atlas = obj.GetComponent<UIAtlas>();
		} 
		mChrIcon.spriteName = widget_name;
	}
		
	/// <summary>
	/// Per-frame driver. The order matters: UpdateUIDepth decides on-screen visibility, the camera
	/// checks may force a one-frame hide, UpdateParent handles the element group, the Update
	/// methods run only while visible, and setVisible applies the final alpha.
	/// </summary>
	protected override void updateControll()
	{
		if (TargetChr == null)
		{
			return;
		}
		
		// A false result means the target is off screen; UpdateUIDepth has already hidden the
		// panel, so nothing else runs this frame.
		if (!UpdateUIDepth())
		{
			return;
		}

		//カメラモードのチェック
		AppCharacter master_player = SystemBase<BattleSystem>.Instance.PlChr1_Ctrl;
		if (master_player == null)
		{
			master_player = SystemBase<BattleSystem>.Instance.PlList1[0];
		}

		UpCamera.eCameraMode selectmode;
		// Returns whether a camera-mode input applies, and which mode was selected.
		bool upcamera = SystemBase<BattleCameraSystem>.Instance.getInputCameraMode(out selectmode);
		
		// Passed to setVisible as bossvisible; it goes false on frames hidden because of a camera
		// change, which also hides the all-times boss label.
		bool chk = true;
		
		if (upcamera == true)
		{
			if (selectmode == UpCamera.eCameraMode.TPSView)
			{
				mVisible = true;
			}
			// Hidden while the selected mode differs from the battle's current view mode.
			if (SystemBase<BattleSystem>.Instance.GodsEyeViewMode != selectmode)
			{
				mVisible = false;
				chk = false;
			}
			
			// On a mode change the scale and offsets are applied once, then the panel is hidden
			// for this frame. Example in QuarterView with CharaScale 2: the 3D offset is 3.5 + 0.2
			// * 2 * 2 = 4.3.
			if (mCameraMode != selectmode)
			{
				mCameraMode = selectmode;
				if (SystemBase<BattleSystem>.Instance.GodsEyeViewMode == UpCamera.eCameraMode.TPSView
				    && selectmode == UpCamera.eCameraMode.TPSView)
				{
					gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
					ACIWorldToScreen tmp = gameObject.GetComponent<ACIWorldToScreen>();
					if(tmp)
					{
						tmp.offsetposition = new Vector3(0f, 0.05f, 0f);						
						tmp.offsetposition_3D.Set(0f, 3.5f, 0f);
					}
				}
				else if (SystemBase<BattleSystem>.Instance.GodsEyeViewMode == UpCamera.eCameraMode.QuarterView
				    && selectmode == UpCamera.eCameraMode.QuarterView)
				{
					gameObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
					ACIWorldToScreen tmp = gameObject.GetComponent<ACIWorldToScreen>();
					if(tmp)
					{
						tmp.offsetposition = new Vector3(0f, 0.02f, 0f);
						tmp.offsetposition_3D.Set(0f, 3.5f + 0.2f * master_player.CharaScale * master_player.CharaScale, 0f);
					}

				}
				else if (SystemBase<BattleSystem>.Instance.GodsEyeViewMode == UpCamera.eCameraMode.NearView
				    && selectmode == UpCamera.eCameraMode.NearView)
				{
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					ACIWorldToScreen tmp = gameObject.GetComponent<ACIWorldToScreen>();
					if(tmp)
					{
						tmp.offsetposition = new Vector3(0f, 0f, 0f);
						tmp.offsetposition_3D.Set(0f, 3.1f * master_player.CharaScale, 0f);
					}
				}
				// Hidden for the frame in which the mode changed, whichever branch above ran.
				mVisible = false;
				chk = false;
			}
			else if (mbUpCamera != upcamera)
			{
				// Also hidden for one frame when the input camera toggles between active and
				// inactive.
				mVisible = false;
				chk = false;
			}
		}
		else
		{
			// Without camera-mode input, the QuarterView scale and offsets are applied again every
			// frame.
			gameObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			ACIWorldToScreen tmp = gameObject.GetComponent<ACIWorldToScreen>();
			if(tmp)
			{
				tmp.offsetposition = new Vector3(0f, 0.02f, 0f);
				tmp.offsetposition_3D.Set(0f, 3.5f + 0.2f * master_player.CharaScale * master_player.CharaScale, 0f);
			}
		}
		
		// Stored after the comparisons above so the next frame can detect a toggle.
		mbUpCamera = upcamera;

		UpdateParent();

		if (mVisible)
		{
			UpdateTurn();
			UpdateSkillTurn();
			UpdateSkillTurnBase();
			UpdateElement();
			UpdateAttackType();
			UpdateGauge();
			UpdateStatusUpIcon();
			UpdateBadStatusIcon();
			UpdateHateUpIcon();
		}

		// Runs even when mVisible is false, so that every widget's alpha is cleared.
		setVisible(mVisible, chk);
		
		// Only records that the camera id changed; mbUIUpdate is not read in this class.
		if (mCameraMem != SystemBase<BattleCameraSystem>.Instance.GetCurrentCameraId())
		{
			mCameraMem = SystemBase<BattleCameraSystem>.Instance.GetCurrentCameraId();
			mbUIUpdate = true;
		}
	}

	protected override void destroyControll()
	{
	}

	/// <summary>
	/// Callback registered in awakeControll; it refreshes the cached HP on each battle main-step
	/// change.
	/// </summary>
	private void OnMainStepChange(BattleSystem.eMSTEP step)
	{
		if (TargetChr == null)
		{
			return;
		}
		mCurrentHp = TargetChr.Status.HitPoint;
	}

	//--------------------------------------------------------------------------
	//	@brief	HPゲージ更新
	//--------------------------------------------------------------------------
	private void UpdateGauge()
	{
		if (TargetChr == null || mHPGauge == null)
		{
			return;
		}
		// Ratio of current to maximum HP, applied as the gauge's x scale; for example 750 of 1000
		// gives 0.75.
		float maxGauge = (float)TargetChr.Status.HitPoint / (float)TargetChr.Status.HitPointMax;

		mHPGauge.transform.localScale = new Vector3(maxGauge, 1f, 1f);
	}

	//--------------------------------------------------------------------------
	//	@brief	ステータス変動アイコンの更新
	//--------------------------------------------------------------------------
	private float mStatusChangeTime = 0f;
	/// <summary>
	/// Keeps the status-change icon in step with the target's flags; mStatusChangeTime is the timer
	/// that getStatusSprite reads and may reset through ref.
	/// </summary>
	private void UpdateStatusUpIcon()
	{
		if( mStatusUp == null )
		{
			return;
		}

		// Zero means no status change, so the icon is hidden and its timer restarts.
		uint nStatusFlag = mStatusSprite.getStatusFlag(TargetChr);
		if( nStatusFlag == 0 ) 	//変動ステイタスが無い
		{
			mStatusChangeTime = 0f;
			mStatusUp.gameObject.SetActive(false);
			return;
		}

		// Treasure characters never show this icon.
		if (mTargetChr.IsTreasure() == true)
		{
			mStatusChangeTime = 0f;
			mStatusUp.gameObject.SetActive( false );
			return;
		}

		//アイコンのActiveチェックをし、状態変更フォルダのチェック
		if (mStatusUp.gameObject.activeSelf == false)
		{
			// On the frame the icon appears, its starting sprite comes from SetupSprite, and the
			// refresh below then works from that name.
			mStatusUp.gameObject.SetActive( true );

			string tmpstr = string.Empty;
			mStatusSprite.SetupSprite(nStatusFlag, out tmpstr);
			mStatusUp.spriteName = tmpstr;
		}

		//更新
		mStatusUp.spriteName = mStatusSprite.getStatusSprite(mStatusUp.spriteName, nStatusFlag, ref mStatusChangeTime, (mOldStatusFlag != nStatusFlag) ? true : false);

		// The timer advances after the sprite is picked, and the old flags are saved last, so the
		// next frame compares against this frame's set.
		mStatusChangeTime += Time.deltaTime;
		mOldStatusFlag = nStatusFlag;
	}

	private float mBadStatusChangeTime = 0f;
	/// <summary>
	/// Same flow as UpdateStatusUpIcon for the bad-status icon, with its own timer and previous
	/// flags.
	/// </summary>
	private void UpdateBadStatusIcon()
	{
		if( mBadStatus == null )
		{
			return;
		}

		// Bad-status bits are taken from the target's state flags with mask 8200u through
		// Utility.tstFLAG2.
		uint nBadStatusFlag = Utility.tstFLAG2(mTargetChr.mStateF, 8200u);

		if( nBadStatusFlag == 0 ) 	//Badステイタスが無い
		{
			mBadStatusChangeTime = 0f;
			mBadStatus.gameObject.SetActive(false);
			return;
		}

		if (mTargetChr.IsTreasure() == true)
		{
			mBadStatusChangeTime = 0f;
			mBadStatus.gameObject.SetActive( false );
			return;
		}

		//アイコンのActiveチェックをし、状態変更フォルダのチェック
		if (mBadStatus.gameObject.activeSelf == false)
		{
			// Starting sprite for the frame on which the icon first appears.
			mBadStatus.gameObject.SetActive( true );

			string tmpstr = string.Empty;
			mStatusSprite.SetupBadSprite(nBadStatusFlag, out tmpstr);
			mBadStatus.spriteName = tmpstr;
		}

		//更新
		mBadStatus.spriteName = mStatusSprite.getBadStatusSprite( mBadStatus.spriteName, nBadStatusFlag, ref mBadStatusChangeTime, (mOldBadStatusFlag != nBadStatusFlag) ? true : false);

		// Timer advanced and flags saved after the sprite update, as in UpdateStatusUpIcon.
		mBadStatusChangeTime += Time.deltaTime;
		mOldBadStatusFlag = nBadStatusFlag;
	}

	//--------------------------------------------------------------------------
	//	@brief	ヘイトアイコンの更新
	//--------------------------------------------------------------------------
	private void UpdateHateUpIcon()
	{
		// The icon is switched off first and turned back on only while the target's state flags
		// pass the 1024u test.
		if (mHateUp == null)
		{
			return;
		}

		//とりあえず表示しない。
		mHateUp.gameObject.SetActive(false);

		//ヘイトアップ
		if(Utility.tstFLAG(TargetChr.mStateF, 1024u))
		{
			mHateUp.gameObject.SetActive(true);
			return;
		}
	}

	//--------------------------------------------------------------------------
	//	@brief	親のアクティブをアップデートする
	//--------------------------------------------------------------------------
	private void UpdateParent()
	{
		// Nothing happens if startControll never captured the element's parent, for example when
		// the element icon was not found.
		if (mParent == null)
		{
			return;
		}
		// In select-UI mode only the selected character's element group is shown.
		if (SystemBase<BattleSystem>.Instance.isSelectUIMode)
		{
			if (SystemBase<BattleSystem>.Instance.mSelectUICharacter == mTargetChr)
			{
				mParent.SetActive(true);
				setActiveElementShine(true);
			}
			else
			{
				mParent.SetActive(false);
				setActiveElementShine(false);
			}
		} else {
			// Outside INPUT_WAIT only the main boss keeps its element group; during INPUT_WAIT it
			// also hides when the target object is inactive.
			if (SystemBase<BattleSystem>.Instance.MainStep != BattleSystem.eMSTEP.INPUT_WAIT && !TargetChr.IsMainBoss)
			{
				mParent.SetActive(false);
				setActiveElementShine(false);
			}
			else if ( !TargetChr.gameObject.activeSelf )
			{
				mParent.SetActive(false);
				setActiveElementShine(false);
			}
			else
			{
				mParent.SetActive(true);
				setActiveElementShine(true);
			}
		}
	}

	//--------------------------------------------------------------------------
	//	@brief	ターン数更新
	//--------------------------------------------------------------------------
	private void UpdateTurn()
	{
		// Turn counters are drawn only for "Enemys"-tagged characters while visible.
		if (mTurnNum01 == null)
			return;
		if (mTurnNum10 == null)
			return;

		if (mVisible == false || TargetChr.gameObject.tag != "Enemys" )
		{
			mTurnNum01.gameObject.SetActive( false );
			mTurnNum10.gameObject.SetActive( false );

			return;
		}

		// Example: 12 shows "turn_number_2" in the ones slot and "turn_number_1" in the tens slot;
		// 7 shows "turn_number_7" and hides the tens slot.
		int cnt = TargetChr.Status.AtkCount;
		
		// A count of exactly 1 uses the last-turn colour on both digits.
		mTurnNum01.color = cnt == 1 ? ChrDefine.TurnColLast : ChrDefine.TurnColNormal;
		mTurnNum10.color = cnt == 1 ? ChrDefine.TurnColLast : ChrDefine.TurnColNormal;
		if (cnt > 9) 
		{	// 10以上返ってきたら
			mTurnNum01.spriteName = string.Format("turn_number_{0}",(cnt % 10));

			mTurnNum10.gameObject.SetActive(true);
			mTurnNum10.spriteName = string.Format("turn_number_{0}",(cnt / 10));
		}
		else
		{
			mTurnNum01.spriteName = string.Format("turn_number_{0}",cnt);			
			
			mTurnNum10.gameObject.SetActive( false );
		}
		
		// The digits stay hidden outside INPUT_WAIT; the tens digit comes back only for two-digit
		// counts.
		if (SystemBase<BattleSystem>.Instance.MainStep != BattleSystem.eMSTEP.INPUT_WAIT)
		{
			mTurnNum01.gameObject.SetActive( false );
			mTurnNum10.gameObject.SetActive( false );
		}
		else
		{
			mTurnNum01.gameObject.SetActive(true);
			if ( cnt > 9 )
			{
				mTurnNum10.gameObject.SetActive(true);
			}
		}
	}

	//--------------------------------------------------------------------------
	//	@brief	スペシャルスキルターン数更新
	//--------------------------------------------------------------------------
	private void UpdateSkillTurn()
	{
		// Special-skill countdown for enemies; both digits are required.
		if ( mSkillTurnNum01 == null )
		{
			return;
		}

		if ( mSkillTurnNum10 == null )
		{
			return;
		}

		// Hidden for non-enemies, for enemies that do not use the skill, once the skill is ready,
		// or when the weapon's mbBrokenQuinke is set.
		if (mVisible == false || TargetChr.gameObject.tag != "Enemys" || !TargetChr.IsEnemySkillUsed() || TargetChr.IsSPSkillOK() || TargetChr.Weapon.mbBrokenQuinke )
		{
			mSkillTurnNum01.gameObject.SetActive( false );
			mSkillTurnNum10.gameObject.SetActive( false );
			
			return;
		}
		
		// Capped at 99 so it fits two digits: 123 shows as "9" and "9".
		int skillCount = Mathf.Min( 99, TargetChr.Status.SkillCount );
		if( skillCount > 9 )
		{	// 2桁
			mSkillTurnNum01.spriteName = string.Format("turn_number_{0}",( skillCount % 10 ));
			mSkillTurnNum10.gameObject.SetActive( true );
			mSkillTurnNum10.spriteName = string.Format("turn_number_{0}",( skillCount / 10 ));
		}
		else
		{	// 1桁
	 		mSkillTurnNum01.spriteName = string.Format("turn_number_{0}",skillCount );
			mSkillTurnNum10.gameObject.SetActive( false );
		}
		
		// Like the turn counter, these digits show only during INPUT_WAIT.
		if (SystemBase<BattleSystem>.Instance.MainStep != BattleSystem.eMSTEP.INPUT_WAIT)
		{
			mSkillTurnNum01.gameObject.SetActive( false );
			mSkillTurnNum10.gameObject.SetActive( false );
		}
		else
		{
			mSkillTurnNum01.gameObject.SetActive( true );
			if( skillCount > 9 )
			{
				mSkillTurnNum10.gameObject.SetActive( true );
			}
		}
	}

	//--------------------------------------------------------------------------
	//	@brief	スペシャルスキルターン背景更新
	//--------------------------------------------------------------------------
	private void UpdateSkillTurnBase()
	{
		// Background for the skill countdown; it also controls the skill-ready mark.
		if ( mSkillTurnBase01 == null )
		{
			return;
		}

		if ( mSkillTurnBase10 == null )
		{
			return;
		}
		
		if( mSkillOk == null )
		{
			return;
		}

		if (mVisible == false || TargetChr.gameObject.tag != "Enemys" || !TargetChr.IsEnemySkillUsed() || TargetChr.IsSPSkillOK() || TargetChr.Weapon.mbBrokenQuinke )
		{
			mSkillTurnBase01.gameObject.SetActive( false );
			mSkillTurnBase10.gameObject.SetActive( false );

			// When the countdown is hidden because the skill is ready, the ready mark is shown
			// instead; it is never hidden on this path.
			if (TargetChr.IsEnemySkillUsed() && TargetChr.IsSPSkillOK())
			{
				mSkillOk.gameObject.SetActive( true );
			}
			
			return;
		}
		
		// Read without the 99 cap; only the value > 9 test and the <= 3 test matter here.
		int skillCount = TargetChr.Status.SkillCount;
		mSkillOk.gameObject.SetActive( false );

		// Counts of 3 or less use the "last" colour; for example 3 turns left uses
		// TurnBaseEnemyColLast.
		mSkillTurnBase01.color = (skillCount <= 3) ? ChrDefine.TurnBaseEnemyColLast : ChrDefine.TurnBaseEnemyColNormal;
		mSkillTurnBase10.color = (skillCount <= 3) ? ChrDefine.TurnBaseEnemyColLast : ChrDefine.TurnBaseEnemyColNormal;
		if (SystemBase<BattleSystem>.Instance.MainStep != BattleSystem.eMSTEP.INPUT_WAIT)
		{
			mSkillTurnBase01.gameObject.SetActive( false );
			mSkillTurnBase10.gameObject.SetActive( false );
		}
		else
		{
			// Only one background shows at a time: the wide one for two digits, the narrow one for
			// one digit.
			if( skillCount > 9 )
			{	// 2桁
				mSkillTurnBase01.gameObject.SetActive( false );
				mSkillTurnBase10.gameObject.SetActive( true );
			}
			else
			{	// 1桁
				mSkillTurnBase01.gameObject.SetActive( true );
				mSkillTurnBase10.gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	///	@brief	エレメントシャインの表示切替
	/// </summary>
	private void setActiveElementShine(bool active)
	{
		// If the animator was not found yet, it is looked up again and this call plays nothing.
		if (mElementEffect == null)
		{
			mElementEffect = mElement.GetComponent<Animator>();
			return;
		}
		
		// The trigger follows the target's element matchup: WEAK gives UP, STRONG gives DOWN,
		// anything else gives REFRESH.
		if (active)
		{	// エレメントの表示がアクティブになったのでアニメを再生
			switch (mTargetChr.IsElementAttackNavi)
			{
			case AppCharacter.eElementAtkInfo.WEAK:
				ElementEftState = eElementEft.UP;
				break;

			case AppCharacter.eElementAtkInfo.STRONG:
				ElementEftState = eElementEft.DOWN;
				break;

			default:
				ElementEftState = eElementEft.REFRESH;
				break;
			}
		}
		else
		{
			// Hiding resets the animation to REFRESH.
			ElementEftState = eElementEft.REFRESH;
		}
	}

	/// <summary>
	///	@brief	エレメントの更新
	/// </summary>
	private void UpdateElement()
	{
		// updateControll calls this only while mVisible is true, so the else branch is in practice
		// the INPUT_WAIT step. mbElementOn makes each branch act once per transition.
		if (mElement == null)
		{
			return;
		}
		
		// Leaving INPUT_WAIT disables the element icons, resets the shine and hides the
		// special-skill element.
		if (mVisible && SystemBase<BattleSystem>.Instance.MainStep != BattleSystem.eMSTEP.INPUT_WAIT)
		{
			if (mbElementOn)
			{
				mbElementOn = false;
			}
			else
			{
				return;
			}

			mElement.enabled = false;			
			if ( mSubElement != null ) mSubElement.enabled = false;

			setActiveElementShine(false);
			if ( mElementSpecial != null )	mElementSpecial.gameObject.SetActive( false );
		}
		else
		{
			if (!mbElementOn)
			{
				mbElementOn = true;
			}
			else
			{
				return;
			}
			// Entering INPUT_WAIT turns the icons back on and shows the special element only if
			// the target currently has its special skill.
			mElement.enabled = true;

			if ( mSubElement != null ) mSubElement.enabled = true;
			setActiveElementShine(true);

			//スペシャルスキル
			if( mElementSpecial != null )
			{
				if (mTargetChr.isSpecialSkill)
				{	//表示
					mElementSpecial.gameObject.SetActive( true );
				}
				else	//非表示
				{
					mElementSpecial.gameObject.SetActive( false );
				}
			}
		}
	}

	//--------------------------------------------------------------------------
	//	@brief	攻撃タイプ更新
	//--------------------------------------------------------------------------
	private void UpdateAttackType()
	{
		// Re-applied every visible frame, so changes to AttackType during battle appear; an
		// unlisted type clears the sprite.
		if (mAtkType != null)
		{
			string work = string.Empty;
			switch( TargetChr.AttackType )
			{
			case ChrDefine.eAtkType.PIERCE:
				work = "type_penetration";
				break;
			case ChrDefine.eAtkType.RANGE:
				work = "type_range";
				break;
			case ChrDefine.eAtkType.REFLECT:
				work = "type_reflection";
				break;
			case ChrDefine.eAtkType.SHOOT:
				work = "type_shooting";
				break;
			case ChrDefine.eAtkType.KNOCK:
				work = "type_blow_off";
				break;
			}
			mAtkType.spriteName = work;
		}
	}

	//UIのデプスの調整を行う
	private bool UpdateUIDepth()
	{
		// Returns false only when the target is off screen; without a screen-tracking component or
		// a camera it returns true and changes neither visibility nor depth.
		if( gameObject.GetComponent<ACIWorldToScreen>() == null )
		{
			return true;
		}
		UnityEngine.Camera cam = gameObject.GetComponent<ACIWorldToScreen>().target_camera;
		if( cam == null )
		{
			return true;
		}

		// Viewport coordinates lie from 0 to 1 across the screen, and a negative z means the point
		// is behind the camera.
		Vector3 tmppos = cam.WorldToViewportPoint(TargetChr.transform.position);

		//プレイヤーは視界内の処理を行う
		if (TargetChr.gameObject.tag != "Players")
		{
			// The last-damaged-enemy link is updated before the off-screen test, so it still
			// changes for enemies out of view.
			if (TargetChr.IsSelectNavi)
			{	//セレクトナビで最後に被弾したキャラを更新
				if (TargetChr.IsFirstSelectEnemyNavi)
				{
					SystemBase<BattleSystem>.Instance.LastDamageEnemy = TargetChr;
				}
			}
			else
			{	//既に最後に被弾したキャラだったら消す
				if (SystemBase<BattleSystem>.Instance.IsTouchStart() &&
				    SystemBase<BattleSystem>.Instance.LastDamageEnemy == TargetChr)
				{
					SystemBase<BattleSystem>.Instance.LastDamageEnemy = null;
				}
			}
		}

		// As written, && binds tighter than ||: the panel is hidden when x and y are both outside
		// 0..1, or when z < 0. Example: x = 1.2 with y = 0.5 stays visible.
		if ((tmppos.x < 0.0 || tmppos.x > 1.0)
		    && (tmppos.y < 0.0 || tmppos.y > 1.0)
		    || tmppos.z < 0.0)
		{
			setVisible(false, false);
			return false;
		}
		
		//セレクトナビ中は一部ガード
		if (TargetChr.gameObject.tag == "Players")
		{	//プレイヤー
			// Players show by default. While a shot is being readied or the skill dialog is open,
			// a player that is not select-navi hides if the dialog is open, or else when it is not
			// the turn-start character.
			mVisible = true;
			if (SystemBase<BattleSystem>.Instance.ShootReadyNow || SkillDialogController.getInstance().IsActive)
			{
				if (!TargetChr.IsSelectNavi)
				{
					if (SkillDialogController.getInstance().IsActive)
					{
						mVisible = false;
					}
					else if (SystemBase<BattleSystem>.Instance.TurnStartChr != TargetChr)
					{
						mVisible = false;
					}
				}
			}
		}
		else
		{	//敵とか
			// Enemies show only while targeted by select-navi or chosen for an action turn.
			if (TargetChr.IsSelectNavi || TargetChr.IsActionTurnSelect == true)
			{	//セレクトナビの場合は表示
				mVisible = true;

				//セレクトナビで最後に被弾したキャラを更新
				if (TargetChr.IsFirstSelectEnemyNavi)
				{
					SystemBase<BattleSystem>.Instance.LastDamageEnemy = TargetChr;
				}
			}
			else
			{
				mVisible = false;

				//既に最後に被弾したキャラだったら消す
				if (SystemBase<BattleSystem>.Instance.IsTouchStart() &&
				    SystemBase<BattleSystem>.Instance.LastDamageEnemy == TargetChr)
				{
					SystemBase<BattleSystem>.Instance.LastDamageEnemy = null;
				}
			}
		}

		// Depth is applied only when the target is on screen.
		setDepth(mCameraNearNum);

		// Checked last, so in select-UI mode it overrides every earlier decision: only the
		// selected character shows.
		if (SystemBase<BattleSystem>.Instance.isSelectUIMode)
		{
			if (SystemBase<BattleSystem>.Instance.mSelectUICharacter == mTargetChr)
			{
				mVisible = true;
			}
			else
			{
				mVisible = false;
			}
		}

		return true;
	}

	/// <summary>
	/// Applies visibility through alpha and enabled flags rather than deactivating objects.
	/// bossvisible decides whether the all-times boss label takes the panel's place while the panel
	/// is hidden.
	/// </summary>
	private void setVisible(bool flg, bool bossvisible = true)
	{
		// These widgets are fetched by name on every call; the rest come from the fields cached in
		// awakeControll.
		UISprite mTurnBase = this.getWidget<UISprite>("turn_base_01");
		UISprite mBoss = this.getWidget<UISprite>("text_boss");
		UISprite mFrame = this.getWidget<UISprite>("frame");
		UISprite mHpGauge = this.getWidget<UISprite>("HP_gauge");
		
	    // The skill-turn backgrounds keep their RGB, which UpdateSkillTurnBase set, and only their
	    // alpha changes.
	    if( mSkillTurnBase01 && mSkillTurnBase10 )
		{
			Color tmp = mSkillTurnBase01.color;
			tmp.a = (flg) ? 255 :0;

			mSkillTurnBase01.color = tmp;
			mSkillTurnBase10.color = tmp;
		}
		
		// Most widgets get this colour as a whole, so any tint they carried is replaced; only the
		// digits and the skill-turn backgrounds keep theirs.
		Color work = new Color(255f, 255f, 255f, 255f);
		if (flg == false)
		{
			work = new Color(255f, 255f, 255f, 0);
		}

		if (mTurnBase)
		{
			mTurnBase.color = work;
		}
		if (mChrIcon)
			mChrIcon.color = work;

		if (mFrame)
		{
			mFrame.color = work;
		}
		
		if (mAtkType)
		{
			mAtkType.color = work;
		}
		// The turn digits keep the last-turn colour from UpdateTurn and take only the alpha.
		if (mTurnNum01)
		{
			Color turnCol01 = mTurnNum01.color;
			turnCol01.a = work.a;
			mTurnNum01.color = turnCol01;
		}
		if (mTurnNum10)
		{
			Color turnCol10 = mTurnNum10.color;
			turnCol10.a = work.a;
			mTurnNum10.color = turnCol10;
		}

		if (mSkillTurnNum01)
			mSkillTurnNum01.color = work;
		if (mSkillTurnNum10)
			mSkillTurnNum10.color = work;

		// The ready mark's colour tween runs only while visible, so it cannot make the hidden mark
		// visible again.
		if (mSkillOk)
		{
			mSkillOk.color = work;
			mSkillOk.GetComponent<TweenColor>().enabled = flg;
		}

		// The element icons are hidden by disabling the widget rather than by alpha.
		if (mElement)
		{
			mElement.enabled = flg;
			
		}
		
		if ( mSubElement )	mSubElement.enabled = flg;

		// The special element shows only when the panel is visible and the target has its special
		// skill.
		if ( mElementSpecial )
		{
			if (mTargetChr.isSpecialSkill)
			{	//表示
				mElementSpecial.gameObject.SetActive( flg );
			}
			else	//非表示
			{
				mElementSpecial.gameObject.SetActive( false );
			}
		}

		if (mHpGauge)
		{
			mHpGauge.color = work;
		}
		if (mStatusUp)
			mStatusUp.color = work;

		if (mBadStatus != null)
		{
			mBadStatus.color = work;
		}
		if (mHateUp)
		{
			mHateUp.color = work;
		}
		// Applied only to the main boss; in ghost mode the boss label stays transparent whatever
		// flg is.
		if (mBoss && TargetChr.IsMainBoss)
		{
			if (LocationEntityBase<Quest>.getInstance().isGhostMode == true)
			{
				mBoss.color = new Color(255f, 255f, 255f, 0);
			}
			else
			{
				mBoss.color = work;
			}
		}
		// The all-times label is hidden in ghost mode and under the DEMO camera. Otherwise it
		// shows only while the panel itself is hidden and bossvisible is true, so calls with
		// bossvisible false (off screen, camera changes) hide it too.
		if (mAllTimeBoss && TargetChr.IsMainBoss)
		{
			if (LocationEntityBase<Quest>.getInstance().isGhostMode == true 
				|| SystemBase<BattleCameraSystem>.Instance.GetCurrentCameraId () ==  BattleCameraSystem.eBCamera.DEMO )	// デモカメラは探偵さんの視点の為、表示しない
			{
				mAllTimeBoss.color = new Color(255f, 255f, 255f, 0);
			}
			else if ( flg == false && bossvisible == true )
			{
				// Reached only when flg is false and bossvisible is true.
				mAllTimeBoss.color = new Color(255f, 255f, 255f, 255f);
			}
			else
			{
				mAllTimeBoss.color = new Color(255f, 255f, 255f, 0);
			}
		}
	}

	//--------------------------------------------------------------------------
	//	@brief	デプスの変更
	//--------------------------------------------------------------------------
	private void setDepth(int num)
	{
		// Each character gets a block of MAX (8) depths. Example: 3 players and 4 enemies with num
		// 2 give (7 - 2) * 8 = 40, so the frame sits at 42 and the boss labels at 47.
		int base_depth = (((SystemBase<BattleSystem>.Instance.PlList1.Count + SystemBase<BattleSystem>.Instance.EmList.Count) - num) * (int)eMiniStatusDepth.MAX);

		// These four are looked up by name on each call; the others are cached fields.
		UISprite mTurnBase = this.getWidget<UISprite>("turn_base_01");
		UISprite mBoss = this.getWidget<UISprite>("text_boss");
		UISprite mFrame = this.getWidget<UISprite>("frame");
		UISprite mBackGround = this.getWidget<UISprite>("BackGround");
		
		if (mTurnBase)
		{
			mTurnBase.depth = base_depth + (int)eMiniStatusDepth.BaseFrame;
		}
		if (mChrIcon)
		{
			mChrIcon.depth = base_depth + (int)eMiniStatusDepth.CharaIcon;
		}
		if (mFrame)
		{
			mFrame.depth = base_depth + (int)eMiniStatusDepth.CharaIconFrame;
		}
		if (mBackGround)
		{
			mBackGround.depth = base_depth + (int)eMiniStatusDepth.HpGaugeBg;
		}
		if (mHPGauge)
		{
			mHPGauge.depth = base_depth + (int)eMiniStatusDepth.HpGauge;
		}
		if (mAtkType)
		{
			mAtkType.depth = base_depth + (int)eMiniStatusDepth.AttackTypeIcon;
		}
		// Both digits of each counter share one depth, since they sit side by side.
		if (mTurnNum01)
			mTurnNum01.depth = base_depth + (int)eMiniStatusDepth.TurnNum;
		if (mTurnNum10)
			mTurnNum10.depth = base_depth + (int)eMiniStatusDepth.TurnNum;
		if (mSkillTurnNum01)
			mSkillTurnNum01.depth = base_depth + (int)eMiniStatusDepth.SkillTurnNum;
		if (mSkillTurnNum10)
			mSkillTurnNum10.depth = base_depth + (int)eMiniStatusDepth.SkillTurnNum;

		if (mSkillTurnBase01)
			mSkillTurnBase01.depth = base_depth + (int)eMiniStatusDepth.SkillTurnNumBase;
		if (mSkillTurnBase10)
			mSkillTurnBase10.depth = base_depth + (int)eMiniStatusDepth.SkillTurnNumBase;
		if (mSkillOk)
			mSkillOk.depth = base_depth + (int)eMiniStatusDepth.SkillTurnNumBase;
		if (mElement)
			mElement.depth = base_depth + (int)eMiniStatusDepth.Element;
		if (mSubElement)
			mSubElement.depth = base_depth + (int)eMiniStatusDepth.Element;
		if (mElementSpecial) 
		{
			mElementSpecial.depth = base_depth + (int)eMiniStatusDepth.SpecialElement;
		}
		if (mElementShine)
		{
			mElementShine.depth = base_depth + (int)eMiniStatusDepth.ElementBgShine;
		}
		if (mStatusUp)
			mStatusUp.depth = base_depth + (int)eMiniStatusDepth.StatusUpIcon;

		if ( mBadStatus != null )
		{
			mBadStatus.depth = base_depth + (int)eMiniStatusDepth.StatusUpIcon;
		}
		if (mHateUp)
		{
			mHateUp.depth = base_depth + (int)eMiniStatusDepth.HateUpIcon;
		}
		if (mBoss)
		{
			mBoss.depth = base_depth + (int)eMiniStatusDepth.BossIcon;
		}

		if( mAllTimeBoss )
		{
			mAllTimeBoss.depth = base_depth + (int)eMiniStatusDepth.BossIcon;
		}

		// The six flash sprites of the element animation all share the shine depth, which keeps
		// them under the element icon.
		UISprite flash_up_00 = this.getWidget<UISprite>("flash_up_00");
		if( flash_up_00 )
		{
			flash_up_00.depth = base_depth + (int)eMiniStatusDepth.ElementBgShine;
		}

		UISprite flash_up_01 = this.getWidget<UISprite>("flash_up_01");
		if( flash_up_01 )
		{
			flash_up_01.depth = base_depth + (int)eMiniStatusDepth.ElementBgShine;
		}
		
		UISprite flash_up_02 = this.getWidget<UISprite>("flash_up_02");
		if( flash_up_02 )
		{
			flash_up_02.depth = base_depth + (int)eMiniStatusDepth.ElementBgShine;
		}
		
		UISprite flash_down_00 = this.getWidget<UISprite>("flash_down_00");
		if( flash_down_00 )
		{
			flash_down_00.depth = base_depth + (int)eMiniStatusDepth.ElementBgShine;
		}
		
		UISprite flash_down_01 = this.getWidget<UISprite>("flash_down_01");
		if( flash_down_01 )
		{
			flash_down_01.depth = base_depth + (int)eMiniStatusDepth.ElementBgShine;
		}
		
		UISprite flash_down_02 = this.getWidget<UISprite>("flash_down_02");
		if( flash_down_02 )
		{
			flash_down_02.depth = base_depth + (int)eMiniStatusDepth.ElementBgShine;
		}
	}

	//--------------------------------------------------------------------------
	//	@brief	指定キャラクターとカメラとの距離でデプスを更新(引数chrのほうが遠い場合はtrue、近い場合はfalse)
	//--------------------------------------------------------------------------
	private bool idDistNear(Vector3 CameraPos, AppCharacter chr)
	{
		// Dead characters and the target itself always give false.
		if (chr.isDead(false))
		{
			return false;
		}

		if (TargetChr == chr)
		{
			return false;
		}

		// dist1 is the target's distance to the camera and dist2 is chr's distance.
		float dist1 = Vector3.Distance(CameraPos, TargetChr.transform.position);
		float dist2 = Vector3.Distance(CameraPos, chr.transform.position);

		// Returns true when the target is at least as far from the camera as chr: target 10 and
		// chr 6 gives true, target 4 and chr 6 gives false.
		if (dist1 < dist2)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Public refresh of the element sprite after the target's element changes. An unlisted element
	/// leaves the previous sprite, and mElement is not null-checked.
	/// </summary>
	public void elementUpdate()
	{
		switch (TargetChr.mElement) {
		case ChrDefine.eElement.SHARP:
			mElement.spriteName =  "icon_attribute_01";
			break;
		case ChrDefine.eElement.HARD:
			mElement.spriteName = "icon_attribute_03";
			break;
		case ChrDefine.eElement.GALE:
			mElement.spriteName = "icon_attribute_02";
			break;
		}
	}

	public void SubElementUpdate()
	{
		if (mSubElement == null)
		{
			return;
		}

		// Without Kamen the sub icon is cleared.
		if (TargetChr.Kamen == null)
		{
			mSubElement.spriteName = string.Empty;
			return;
		}

		// Unlike elementUpdate, an unlisted sub element clears the sprite instead of keeping the
		// old one.
		switch (TargetChr.Kamen.SubElement)
		{
		case ChrDefine.eElement.SHARP:
			mSubElement.spriteName = "icon_attribute_01";
			break;
		case ChrDefine.eElement.HARD:
			mSubElement.spriteName = "icon_attribute_03";
			break;
		case ChrDefine.eElement.GALE:
			mSubElement.spriteName = "icon_attribute_02";
			break;
		default:
			mSubElement.spriteName = string.Empty;
			break;
		}
	}
}
