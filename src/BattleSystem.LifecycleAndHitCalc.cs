/*
 * Runs the battle's frame loop and the geometry that predicts where an aimed character will
 * travel. Awake, Start and Update drive the battle in a fixed order each frame, and small helpers
 * hold per-character icon controllers, pause requests, step-change callbacks, option flags, shared
 * textures and named tuning values. For the aiming guide, CalcNaviTarget calls CalcNaviTargetSub
 * once per bounce. That method calls CalcHitObj, which sphere-casts the character's capsule and
 * then uses calcFirstHitObj, calcWallCorrect and getOverlapObj to pick the contact and the resting
 * point; the result is reflected or stopped according to the tag of what was hit. Debug flags are
 * read and cleared at the end of Update, and EnemyAttackCheck_Init sorts the enemies before the
 * enemy attack phase.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


//----------------------------------------------------------------------

public partial class BattleSystem : SystemBase<BattleSystem>
{
	public bool RetireFTst( uint value ) { return Utility.tstFLAG( mRetireF , value ); }

	//-------------------------------------------------
	//
	public	int			FriendlyCombo { get { return mFriendlyCombo; }		}


	#region 全反射モード
	/// <summary>
	/// While mForceAllReflect is set, the getter returns true whatever was stored. The setter only
	/// writes mAllReflectMode, so the stored value shows again once the force flag is cleared.
	/// </summary>
	public bool AllReflectMode {
		get {
			if (mForceAllReflect) {
				return true;
			}

			return mAllReflectMode;
		}

		set {
			mAllReflectMode = value;
		}
	}
	#endregion


	//-------------------------------------------------
	public bool setIconControlBase( string chrname, ChrIconControlBase iconbase )
	{
		// Any existing entry is removed before the null check, so a call with a null iconbase
		// still unregisters the name and returns false.
		if ( IconControlBaseList.ContainsKey( chrname ) )
		{
			IconControlBaseList.Remove( chrname );
		}

		if ( iconbase == null )
		{
			Debug.LogError( "setIconControlBase Error! : iconbase not found." );
			return false;
		}

		IconControlBaseList.Add( chrname, iconbase );
		return true;
	}

	/// <summary>
	/// Unknown names are logged and return null, so every caller must null-check the result.
	/// </summary>
	public ChrIconControlBase getIconControlBase( string chrname )
	{
		if ( !IconControlBaseList.ContainsKey( chrname ) )
		{
			Debug.LogError( "IconControlBaseList don't found ContainKey! {0} ", chrname );
			return null;
		}

		return IconControlBaseList[ chrname ];
	}

	/// <summary>
	/// Same replace-by-name rule as setIconControlBase: a null control drops the old entry for that
	/// name and returns false.
	/// </summary>
	public bool setIconControl( string chrname, ChrIconControl iconbase )
	{
		if ( IconControlList.ContainsKey( chrname ) )
		{
			IconControlList.Remove( chrname );
		}

		if ( iconbase == null )
		{
			Debug.LogError( "setIconControlBase Error! : iconbase not found." );
			return false;
		}

		IconControlList.Add( chrname, iconbase );
		return true;
	}

	public ChrIconControl getIconControl( string chrname )
	{
		if ( !IconControlList.ContainsKey( chrname ) )
		{
			Debug.LogError( "IconControlList don't found ContainKey! {0} ", chrname );
			return null;
		}

		return IconControlList[ chrname ];
	}

	//--------------------------------------------------------------------------------
	//PAUSE
	public void ReqPause( bool b )
	{
		// Only raises a request flag; neither branch changes mPause, which is what IsPause
		// reports.
		if ( b )
		{
			ReqPauseOn = true;
		}else
		{
			ReqPauseOff = true;
		}
	}

	public bool IsPause { get { return mPause; } }

	//--------------------------------------------------------------------------------
	//
	public void AddMainStepChangeCaller( MonoBehaviour obj, Action<eMSTEP> func )
	{
		// Each callback is stored with its owning MonoBehaviour so the entry can be dropped once
		// that owner is destroyed.
		mMainStepCaller.Add( new StepChangeCaller<eMSTEP>() { mOwner = obj, mCallBack = func } );
	}

	/// <summary>
	/// Prunes in place; i only advances when nothing was removed, because RemoveAt shifts the next
	/// entry into slot i. Unity's overloaded == treats a destroyed MonoBehaviour as null, so
	/// destroyed owners are removed here too.
	/// </summary>
	private void UpdateStepChangeCaller<T>( List<StepChangeCaller<T>> list )
	{
		int i = 0;
		while ( i < list.Count )
		{
			StepChangeCaller<T> caller = list[i];
			if ( caller.mOwner == null || caller.mCallBack == null )
			{
				list.RemoveAt( i );
			}else
			{
				++i;
			}
		}
	}

	/// <summary>
	/// Pruning first means callbacks of destroyed owners are never invoked. A callback must not add
	/// to or remove from this same list, because the foreach enumerator would throw.
	/// </summary>
	private void DoStepChangeCaller<T>( List<StepChangeCaller<T>> list, T step )
	{
		UpdateStepChangeCaller( list );
		foreach ( StepChangeCaller<T> caller in list )
		{
			caller.mCallBack( step );
		}
	}


	//--------------------------------------------------------------------------------
	//

	public bool	OptionFixCamera { get { return mOptionFixCamera; }	}

	/// <summary>
	/// The mapping is inverted: any positive value (for example 1.0) makes the camera not fixed,
	/// and 0 or a negative value makes it fixed.
	/// </summary>
	public void setOptionFixCamera( float value )
	{
		if ( value > 0.0f )
		{
			mOptionFixCamera = false;
		}else
		{
			mOptionFixCamera = true;
		}
	}

	public bool	OptionDrawEffect {
		get {
			return mOptionDrawEffect;
		}

		set {
			mOptionDrawEffect = value;
		}
	}

	/// <summary>
	/// Same inverted mapping as setOptionFixCamera: a value above zero turns effect drawing off.
	/// </summary>
	public void setOptionDrawEffect( float value )
	{
		if ( value > 0.0f )
		{
			mOptionDrawEffect = false;
		}else
		{
			mOptionDrawEffect = true;
		}
	}

	/// <summary>
	/// Stores only when the tactics id actually changed. If no OtherSettings record can be read,
	/// nothing is saved.
	/// </summary>
	public void saveTactics(){
		SaveGame save = BackGroundFrame.getSaveInstance();
		Savedata_OtherSettings	otherSettings = save.Read<Savedata_OtherSettings>();
		if( otherSettings != null ){
			if( otherSettings.tactics_id != (uint)mTacticsType ){
				otherSettings.tactics_id = (uint)mTacticsType;
				save.Store( otherSettings );
			}

		}
	}
	//------

	public MstDefines mstDefines { get { return MstDefinesGetter.GetCommon(); } }





	//--------------------------------------------------------------------------------
	//
	public Texture				getKaguneTexture(eCmnTex index ) { return mKaguneTexture[( int )index]; }
	/// <summary>
	/// Both getters index their arrays by casting the enum to int, so the arrays must cover every
	/// enum value. Entries stay null until loadCommonMaterial has run.
	/// </summary>
	public Texture				getNaviTexture(ChrDefine.eAtkType index ) { return mNaviTexture[( int )index]; }

	/// <summary>
	/// Every slot is loaded through a fresh factory. The four plain slots take player weapon
	/// textures from the character bundle, and the four _BUF slots take the matching enemy
	/// textures.
	/// </summary>
	public void					loadCommonMaterial()
	{
        string           cmname = LoaderSetting.character_asset;

		mKaguneTexture[( int )eCmnTex.MAIN_L		] = new FactoryPrefabFromAssetBundle().load<Texture>( cmname, "weapon_player_main_00" );
		mKaguneTexture[( int )eCmnTex.SUB_L			] = new FactoryPrefabFromAssetBundle().load<Texture>( cmname, "weapon_player_main_10" );
		mKaguneTexture[( int )eCmnTex.MAIN_R		] = new FactoryPrefabFromAssetBundle().load<Texture>( cmname, "weapon_player_sub_00" );
		mKaguneTexture[( int )eCmnTex.SUB_R			] = new FactoryPrefabFromAssetBundle().load<Texture>( cmname, "weapon_player_sub_10" );
		mKaguneTexture[( int )eCmnTex.MAIN_L_BUF	] = new FactoryPrefabFromAssetBundle().load<Texture>( cmname, "weapon_enemy_main_00" );
		mKaguneTexture[( int )eCmnTex.SUB_L_BUF		] = new FactoryPrefabFromAssetBundle().load<Texture>( cmname, "weapon_enemy_main_10" );
		mKaguneTexture[( int )eCmnTex.MAIN_R_BUF	] = new FactoryPrefabFromAssetBundle().load<Texture>( cmname, "weapon_enemy_sub_00" );
		mKaguneTexture[( int )eCmnTex.SUB_R_BUF		] = new FactoryPrefabFromAssetBundle().load<Texture>( cmname, "weapon_enemy_sub_10" );

        string           qmname = LoaderSetting.quest_asset;

		// Only these five attack types receive a navi texture; any other index in mNaviTexture is
		// left as it was.
		mNaviTexture[( int )ChrDefine.eAtkType.RANGE	] = new FactoryPrefabFromAssetBundle().load<Texture>( qmname, "eff_cm_aura_line00" );
		mNaviTexture[( int )ChrDefine.eAtkType.SHOOT	] = new FactoryPrefabFromAssetBundle().load<Texture>( qmname, "eff_cm_aura_line01" );
		mNaviTexture[( int )ChrDefine.eAtkType.PIERCE	] = new FactoryPrefabFromAssetBundle().load<Texture>( qmname, "eff_cm_aura_line02" );
		mNaviTexture[( int )ChrDefine.eAtkType.REFLECT	] = new FactoryPrefabFromAssetBundle().load<Texture>( qmname, "eff_cm_aura_line03" );
		mNaviTexture[( int )ChrDefine.eAtkType.RANGEBUF	] = new FactoryPrefabFromAssetBundle().load<Texture>( qmname, "eff_cm_aura_line04" );
	}



	/// <summary>
	/// Resets every character in PlList1 and EmList to the DEFAULT material; other player lists are
	/// not touched.
	/// </summary>
	public void UpdateMaterial()
	{
		foreach (var op in this.PlList1)
			op.setMaterial(ChrDefine.eMaterialType.DEFAULT);
		foreach (var em in this.EmList)
			em.setMaterial(ChrDefine.eMaterialType.DEFAULT);
	}


	/// <summary>
	/// Looks up NaviLine1..NaviLineNum by absolute scene path, and only for slots still null, so
	/// cached objects are not searched again. A slot whose object is missing stays null and is
	/// retried on the next call.
	/// </summary>
	public void setupNaviLineResource()
	{
		for( int i = 0; i < NaviLineNum; ++i )
		{
			if( mNaviLine[i] == null )
			{
				mNaviLine[i] = GameObject.Find( string.Format( "/QuestMainMenu/Otherbox/NaviLine{0}", i + 1 ) );
            }
            if ( mNaviLine[i] != null )
            {
                NaviLine weapon = mNaviLine[i].GetComponent<NaviLine>();
                if ( weapon )
                {
                    weapon.SetUpResource();
                }
		    }
        }
	}


	//---------------------------------------------------------------------
	
	public float getBattleSystemParamFloat( string paramname ) {
		// Returns float.Epsilon, not 0, for a null or unknown name, so callers get the smallest
		// positive float. Only an unknown name is logged; a null name returns silently.
		float	result = float.Epsilon;

		if ( paramname == null ) {
			return result;
		}

		Dictionary<string,BattleSystemParam>	dataAll = BattleSystemParamGetter.GetAll();

		if ( dataAll.ContainsKey( paramname ) ) {
			result = dataAll[ paramname ].valuefloat;
		}else{
			Debug.LogError( "getBattleSystemParamFloat Error! : not found [ {0} ]", paramname );
		}

		return result;
	}

	//------------------------------------------
	public int getBattleSystemParamInt( string paramname ) {
		// Returns 0 for a null or unknown name. The error text reuses the float getter's wording.
		int	result = 0;

		if ( paramname == null ) {
			return result;
		}

		Dictionary<string,BattleSystemParam>	dataAll = BattleSystemParamGetter.GetAll();

		if ( dataAll.ContainsKey( paramname ) ) {
			result = dataAll[ paramname ].valueint;
		}else{
			Debug.LogError( "getBattleSystemParamFloat Error! : not found [ {0} ]", paramname );
		}

		return result;
	}


	//---------------------------------------------------------------------
	// Unity
	void Awake()
	{
		//Character Text
		CreateCtrlTelop();

		//自動モードの解除
		mbAutoModeRelease = MstDefinesGetter.GetCommon().automode_enable;
	}

	//---------------------------------------------------------------------
	void Start()
	{

		// Sets the ordered step, not GameStep itself, so SETUP is requested rather than entered
		// here.
		OrderGameStep = eGSTEP.SETUP;

		// The fader is the first SimpleFader found under the BackGroundFrame instance.
		mFader =( ( BackGroundFrame ) LocationEntityBase<BackGroundFrame>.getInstance() ).GetComponentInChildren<SimpleFader>();

		initRCGainParam();
	}
	
	
    //---------------------------------------------------------------------
    void Update()
    {
		// The order is fixed each frame: input and pause handling come before the step machine,
		// and the debug cheats run last, after all battle logic for the frame.
		CheckBackKey();

		UpdatePause();

		MoveGameStep();

		RefreshBuff();

		UpdateHitSlow();

        SetCameraDistToMiniStatus();

		UpdateDebug();
	}


    //---------------------------------------------------------------------
    //
    public override void OnDestroy()
    {
        base.OnDestroy();
        Debug.LogWarning("BattleSystem Destloy\n");
    }

	public void OnApplicationPause( bool pauseStatus ) {
		// If the app is suspended while the player is dragging to aim during input wait, the aim
		// is cancelled. The character returns to its ready pose, both touch flags are cleared and
		// the navi lines are hidden, so resuming does not continue a half-finished aim.
		if( pauseStatus == true && GameStep == eGSTEP.MAIN && mMainStep == eMSTEP.INPUT_WAIT && mIsTouchStart )
		{
			mPlChr1_Ctrl.animReq( AnimBase.eANIMNO.KAMAE,0.0f, false );
			mbPlayerTouch = false;
			mIsTouchStart = false;
			NaviLineSetActive( false );
		}
	}

	//---------------------------------------------------------------------
	public void CheckBackKey()
	{
		// On Android, Unity reports the hardware back button as KeyCode.Escape.
		if ( Input.GetKeyDown( KeyCode.Escape ) )
		{
			BattleMenuDialogController.OpenWindow();
		}
	}

	//---------------------------------------------------------------------
	void UpdateDebug()
	{
		// Forces the clear result and sets mDebugWin, which the block below handles in the same
		// frame by killing the enemies.
		if ( mDebugGotoResult )
		{
			ClearFOr( 1u );
			mDebugWin = true;
			mDebugGotoResult = false;
		}

		if ( mDebugLose )
		{
			FailedFOr( 1u );
			mDebugLose = false;
		}

		// Kills each non-null, non-treasure enemy by dealing damage equal to its maximum HP and
		// then calling ExecDead. The zako option spares bosses.
		if ( mDebugWin || mDebugZakoAllKill )
		{
			for ( int i = 0; i < Instance.EmList.Count; ++i )
			{
				AppCharacter em = Instance.EmList[i];
				if ( em == null )
					continue;

				if ( em.IsTreasure() )
					continue;

				if ( mDebugZakoAllKill && em.IsBoss )
					continue;

				em.AddDamage( em.Status.HitPointMax, em, false, true, false );
				em.ExecDead();
			}
			mDebugWin = false;
			mDebugZakoAllKill = false;
		}

		if ( mDebugNextTurn )
		{
			// Acts only while waiting for input with no main step already ordered. Otherwise the
			// flag is still cleared below, so the request is dropped rather than kept.
			if ( mMainStep == eMSTEP.INPUT_WAIT && OrderMainStep == eMSTEP.UNKNOWN )
			{
				OrderMainStep = eMSTEP.PL_ATTACK;
				mIsTouchStart = false;
				mIsFlickSE = false;
				SkillDialogController.closeWindow();
				SystemBase<StatusCheckDialogController>.Instance.closeWindow();
				SystemBase<StatusCheckDialogController_Quinke>.Instance.closeWindow();
				BattleMenuDialogController.CloseWindowNoSE();
				BattleOptionDialogController.CloseWindowNoSave();
				DialogController.setActive( false, false );
				if ( SystemBase<AttackOrderListController>.Instance != null )
				{
					SystemBase<AttackOrderListController>.Instance.ReqOutAnim();
				}
				if ( mPlMarker != null && mPlMarker.gameObject )
				{
					Destroy( mPlMarker.gameObject );
				}
				ClearRegeneFlag();
				BattleCameraSystem.Instance.SelectCamera( BattleCameraSystem.eBCamera.ATK_MOVE, mPlChr1, null );
			}
			mDebugNextTurn = false;
		}

		if ( mDebugDying )
		{
			for ( int i = 0; i < Instance.EmList.Count; ++i )
			{
				AppCharacter em = Instance.EmList[i];
				if ( em == null )
					continue;

				// Deals current HP minus one, leaving each character at 1 HP. For example,
				// HitPoint 250 gives 249 damage.
				em.AddDamage( ( int )( em.Status.HitPoint - 1.0f ), em, false, false, false );
			}
			for ( int i = 0; i < Instance.PlList1.Count; ++i )
			{
				AppCharacter pl = Instance.PlList1[i];
				if ( pl == null )
					continue;

				pl.AddDamage( ( int )( pl.Status.HitPoint - 1.0f ), pl, false, false, false );
			}
			mDebugDying = false;
		}

		if ( mDebugFullCare )
		{
			for ( int i = 0; i < Instance.EmList.Count; ++i )
			{
				AppCharacter em = Instance.EmList[i];
				if ( em == null )
					continue;

				// Negative damage of the full maximum HP is used as a heal.
				em.AddDamage( -em.Status.HitPointMax, em, false, false, false );
			}
			for ( int i = 0; i < Instance.PlList1.Count; ++i )
			{
				AppCharacter pl = Instance.PlList1[i];
				if ( pl == null )
					continue;

				pl.AddDamage( -pl.Status.HitPointMax, pl, false, false, false );
			}
			mDebugFullCare = false;
		}

		if ( mDebugBoxAllClash )
		{
			for ( int i = 0; i < Instance.GimmickList.Count; ++i )
			{
				StageGimmick gimmick = Instance.GimmickList[i];
				if ( gimmick == null )
					continue;

				// Marks every gimmick's box as broken.
				gimmick.BoxBreak = true;
			}
			mDebugBoxAllClash = false;
		}
	}


	//---------------------------------------------------------------------
    public static bool CalcHitObj(out RaycastHit hit, Vector3 curPos, Vector3 curDir, GameObject mainChr, GameObject[] ignore)
    {
        // The sphere cast uses the character's own capsule radius and hits only the Layer3D and
        // Map layers.
        RaycastHit[] retList;
        //magnitude return,Rayback対策
        int layerMask = (1 << LayerMask.NameToLayer("Layer3D")) | (1 << LayerMask.NameToLayer("Map"));
        Vector3 fPos = Utility.RealisticVector(curPos);

        float selfSearchRad = calcHitSphereRad(mainChr.gameObject);

        List<GameObject> ignoreObj = new List<GameObject>();
        ignoreObj.Add(mainChr);
		ignoreObj.Add(mainChr);
        if (ignore != null)
        {
            foreach (GameObject obj in ignore)
                ignoreObj.Add(obj);
        }

        // This overlap has no layer mask, so it also counts the character's own collider. More
        // than one result means the start sphere already touches something else, and the start is
        // moved back by one radius against the direction before casting.
        Collider[] hitSphere = Physics.OverlapSphere(fPos, selfSearchRad);
        if (hitSphere.Length > 1)
        {
            Vector3 fSafetyPos = fPos + ( - curDir) * selfSearchRad;     // Rayの開始位置が判定球内にあったら、ちょっとずらしていい感じに
            retList = Physics.SphereCastAll(fSafetyPos, selfSearchRad, curDir, RAY_LENGTH, layerMask);
        }
        else
        {
            // 判定球内に入ってなかったら、そのまま利用してよし
            retList = Physics.SphereCastAll(fPos, selfSearchRad, curDir, RAY_LENGTH, layerMask);
        }

        // 同プレイヤーの当たり判定にあった場合は、スキップ
        List<RaycastHit> hitList = new List<RaycastHit>();
        foreach (RaycastHit obj in retList)
        {
            // Trigger colliders are dropped, and so are hits whose object is in the ignore list or
            // has a Renderer component.
            if (obj.collider.isTrigger) continue;

            if (ignoreObj.Contains(obj.collider.gameObject) == false &&
                obj.collider.renderer == false)
            {
                hitList.Add(obj);
            }
        }
        retList = hitList.ToArray();

        // After the nearest forward hit is chosen, its point is replaced with the sphere centre at
        // contact (hit point plus normal times radius). calcWallCorrect then pulls that point back
        // from any wall and flattens it to y = 0.
        if (calcFirstHitObj(out hit, retList, ignoreObj.ToArray(), fPos, curDir))
        {
            hit.point = calcWallCorrect(fPos, hit.point - fPos + hit.normal * selfSearchRad, selfSearchRad, layerMask);
            //単に反射した先の壁にぶつかってない？
            if (hit.collider.gameObject.tag == "Wall")
            {
                // When the chosen hit is a wall, non-wall and non-gimmick hits whose object
                // overlaps the corrected point are looked for, skipping mainChr. A match replaces
                // the hit but keeps the corrected point, and the last match wins.
                List<GameObject> ignoreSphereObj = getOverlapObj(hit.point, calcIgnoreSphereRad(mainChr.gameObject),layerMask);

                foreach (RaycastHit obj in retList)
                {
                    bool ignore2 = false;
                    foreach (GameObject i in ignoreObj)
                    {
                        if (i.gameObject == obj.collider.gameObject)
                        {
                            ignore2 = true;
                            break;
                        }
                    }
                    if (ignore2)
                    {
                        continue;
                    }

                    foreach (GameObject ig in ignoreSphereObj)
                    {
                        if (ig == mainChr)
                        {

                        }
                        else
                        {
                            if (obj.collider.gameObject.tag == "Wall")
                            {
                                continue;
                            }
                            if (obj.collider.gameObject.tag == "Gimmick")
                            {
                                continue;
                            }

                            if (obj.collider.gameObject == ig)
                            {
                                Debug.Log( "Main {0}, Tag {1}, Obj {2}", mainChr.name, obj.collider.gameObject.tag, obj.collider.gameObject.name);
                                Vector3 back = hit.point;
                                hit = obj;
                                hit.point = back;
                            }
                        }
                    }
                }
            }

            return true;
        }

        return false;
    }

    public static List<GameObject> getOverlapObj(Vector3 pos, float rad, int layerMask)
    {
        // Wall-tagged colliders are always excluded, and Gimmick-tagged ones are excluded unless
        // they sit on the Layer3D layer.
        Collider[] col = Physics.OverlapSphere(pos, rad, layerMask);
        List<GameObject> hitlist = new List<GameObject>();
        foreach (Collider c in col)
        {
            if(c.gameObject.tag == "Wall")
            {
                continue;
            }
            //賭博下エフェクトに反応しないように判定
            if(c.gameObject.tag == "Gimmick" && c.gameObject.layer != LayerMask.NameToLayer("Layer3D"))
            {
                continue;
            }
            hitlist.Add(c.gameObject);
        }
        return hitlist;
    }

    /// <summary>
    /// Picks the smallest-distance hit that is not ignored and whose point is not behind basePos
    /// along curDir. For example, with direction (1,0,0), a point at basePos+(-2,0,1) gives a dot
    /// of -2 and is skipped. When nothing qualifies, it returns false and hit stays default.
    /// </summary>
    public static bool calcFirstHitObj(out RaycastHit hit, RaycastHit[] hitlist, GameObject[] ignoreObj, Vector3 basePos, Vector3 curDir)
    {
        bool ret = false;
        float dist = float.MaxValue;
        hit = new RaycastHit();

        foreach (RaycastHit obj in hitlist)
        {
            bool ignore1 = false;
            if (ignoreObj != null)
            {
                foreach (GameObject ig in ignoreObj)
                {
                    if (ig == null)
                    {
                        continue;
                    }
                    if (obj.collider.gameObject == ig)
                    {
                        ignore1 = true;
                        break;
                    }
                }
            }
            if (ignore1)
            {
                continue;
            }

            Vector3 realPos1 = obj.point - basePos;
            float tmpDist = obj.distance;

            float dot = Utility.Dot(curDir, realPos1);
            if (dot < 0)
            {
                continue;
            }

            if (tmpDist < dist)
            {
                hit = obj;
                dist = tmpDist;
                ret = true;
            }
        }

        return ret;
    }

    public static Vector3 calcWallCorrect(Vector3 pos, Vector3 vec, float rad, int layerMask)
    {

        // The target starts as pos+vec flattened to y = 0. It changes only when a Wall is hit, and
        // every cast starts again from pos with the current, possibly shortened, vec.
        Vector3 sPos = pos;
        Vector3 tVec = sPos + vec;
        tVec.y = 0;
        tVec = Utility.RealisticVector(tVec);

        for (int i = 0; i < mCalcWallCorrectTime; ++i)
        {
            // Example: pos (0,0,0), vec (10,0,0), rad 0.5 and a wall hit at (6,0,0) with normal
            // (-1,0,0) give vec (5.5,0,0). The next cast of length 5.5 finds no wall and (5.5,0,0)
            // is returned. The loop is capped at mCalcWallCorrectTime passes.
            RaycastHit[] rh = Physics.SphereCastAll(sPos, rad, vec, vec.magnitude, layerMask);
            if (rh.Length == 0)
            {
                break;
            }
            bool isWall = false;
            foreach (RaycastHit hit in rh)
            {
                if (hit.collider.gameObject.tag != "Wall")
                {
                    continue;
                }
                vec = hit.point + hit.normal * rad - sPos;
                tVec = sPos + vec;
                tVec.y = 0;
                tVec = Utility.RealisticVector(tVec);
                isWall = true;
                break;
            }
            if (isWall == false)
            {
                break;
            }
        }

        return tVec;
    }

    /// <summary>
    /// Capsule radius times the largest localScale component. For example, radius 0.5 with scale
    /// (1,2,1) gives 1.0. A missing object or capsule gives 0, which collapses the casts to zero
    /// radius.
    /// </summary>
    public static float calcHitSphereRad(GameObject obj)
    {
		if( obj == null )
		{
			return 0f;
		}
		CapsuleCollider c = obj.GetComponent<CapsuleCollider>();
		if (c == null)
		{
			return 0f;
		}

        float scale = Mathf.Max(obj.transform.localScale.x,
                                obj.transform.localScale.y,
                                obj.transform.localScale.z);

        return c.radius * scale;
    }

    /// <summary>
    /// Same scaling as calcHitSphereRad but for the SphereCollider, which CalcHitObj uses for its
    /// wall-overlap check.
    /// </summary>
    public static float calcIgnoreSphereRad(GameObject obj)
    {
		if (obj == null)
		{
			return 0f;
		}
		SphereCollider c = obj.GetComponent<SphereCollider>();
		if (c == null)
		{
			return 0f;
		}
        float scale = Mathf.Max(obj.transform.localScale.x,
                                obj.transform.localScale.y,
                                obj.transform.localScale.z);

        return c.radius * scale;
    }



    void CalcNaviTarget(NaviLine navi, AppCharacter player, Vector3 curDir)
    {
        // The move queue and the navi display are cleared first so nothing from the previous aim
        // survives.
        mReqTargetInfo.Clear();
        navi.ClearTargetInfo();

		GameObject	mainChr = player.gameObject;
		Vector3 	curPos = player.transform.position;

        Vector3 jumpDir = curDir;
        List<GameObject> ignoreList   = new List<GameObject>();

        jumpDir.Normalize();
        jumpDir = Utility.RealisticVector(jumpDir);

        ignoreList.Add(mainChr);
        // Traces up to two segments, each starting where the last one stopped. addMoveRoot is true
        // on both passes, so every found segment is queued in mReqTargetInfo. The loop ends early
        // when a segment zeroes the direction, as when a shooter stops on an enemy.
        for (int i = 0; i < 2; ++i)
        {
            if (jumpDir == Vector3.zero)
            {
                break;
            }
            CalcNaviTargetSub(navi, ignoreList.ToArray(), ref mainChr, ref curPos, ref jumpDir, (i < 2) ? true : false);
        }

        // For PIERCE, the navi display is rebuilt but mReqTargetInfo keeps the first pass's
        // entries, because these casts pass addMoveRoot false. Each segment is re-cast from the
        // same start, and every enemy hit is added to ignoreList until something else, or nothing,
        // is hit. ignoreList carries over into the second segment.
        if (player.AttackType == ChrDefine.eAtkType.PIERCE)
        {
            navi.ClearTargetInfo();
            GameObject startChr = player.gameObject;
            Vector3 startPos = player.transform.position;
            Vector3 startDir = curDir;

            for (int i = 0; i < 2; ++i)
            {
                if (startDir == Vector3.zero)
                {
                    break;
                }

                for (int loop = 0; ; ++loop)
                {
                    // Guard against endless re-casting: after more than 100 tries it logs the
                    // ignore list and gives up on this segment.
                    if (loop > 100)
                    {
                        Debug.LogError("CalcNaviTarget: PIERCE Error");
                        GameObject[] _igList = ignoreList.ToArray();
                        for (int j = 0; j < ignoreList.Count(); ++j)
                        {
                            Debug.Log("{0}:{1}", j, _igList[j].name);
                        }
                        break;
                    }
                    mainChr = startChr;
                    curPos = startPos;
                    jumpDir = startDir;
                    TargetInfo info = CalcNaviTargetSub(navi, ignoreList.ToArray(), ref mainChr, ref curPos, ref jumpDir, false);

                    if (info != null && info.mTargetChrCtrl)
                    {
                        if (info.mTargetChrCtrl.tag == "Enemys")
                        {
                            ignoreList.Add(info.mTargetChrCtrl.gameObject);
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // The final cast's end position and reflected direction become the start of the
                // next segment.
                startChr = mainChr;
                startPos = curPos;
                startDir = jumpDir;
            }
        }
    }

    TargetInfo CalcNaviTargetSub(NaviLine navi, GameObject[] ignoreList, ref GameObject mainChr, ref Vector3 curPos, ref Vector3 curDir, bool addMoveRoot)
    {
        RaycastHit hit;
        TargetInfo targetInfo = null;

        // The direction is normalized and rounded before casting. It is passed by ref, so the
        // caller sees it even when nothing is hit.
        curDir.Normalize();
        curDir = Utility.RealisticVector(curDir);

        // On a hit, the navi is always told about the contact, while the move queue gets it only
        // when addMoveRoot is set. curPos then moves to the corrected contact point.
        if (CalcHitObj(out hit, curPos, curDir, mainChr, ignoreList))
        {
            targetInfo = new TargetInfo();

            targetInfo.mHitTarget = hit;
            targetInfo.mMoveTargetPos = targetInfo.mHitTarget.point;
            targetInfo.mStartPos = curPos;
            targetInfo.mTargetChrCtrl = null;
            targetInfo.mTargetObj = targetInfo.mHitTarget.collider.gameObject;
            AppCharacter targetCtrl = targetInfo.mHitTarget.collider.gameObject.GetComponent<AppCharacter>();
            if (targetCtrl != null)
            {
                targetInfo.mTargetChrCtrl = targetCtrl;
            }

            //
            navi.ReqTargetInfo(targetInfo);

			if (addMoveRoot)
			{
				mReqTargetInfo.Enqueue(targetInfo);
			}

            //
            curPos = targetInfo.mMoveTargetPos;
            // The next direction depends on the tag hit: Gimmick and Wall reflect off the normal,
            // and Players bounces opposite the push direction. For Enemys it depends on the
            // attacker's type: PIERCE keeps going, REFLECT bounces and every other type stops with
            // a zero vector. Any other tag leaves the direction unchanged and logs an error.
            if (hit.collider.gameObject.tag == "Gimmick")
            {
                AppCharacter.DirReflect(ref curDir, hit.normal);
            }
            else if( hit.collider.gameObject.tag == "Wall" )
            {
                AppCharacter.DirReflect(ref curDir, Utility.RealisticVector( hit.normal));

            }
            else if( targetInfo.mHitTarget.collider.gameObject.tag == "Enemys" )
            {
                AppCharacter enemy = targetInfo.mHitTarget.collider.gameObject.GetComponent<AppCharacter>();

                switch (mainChr.GetComponent<AppCharacter>().AttackType)
                {
                    case ChrDefine.eAtkType.SHOOT:      curDir = Vector3.zero;                          break;
                    case ChrDefine.eAtkType.RANGE:      curDir = Vector3.zero;                          break;
                    case ChrDefine.eAtkType.PIERCE:     break;
                    case ChrDefine.eAtkType.REFLECT:
                        {
                            var pdir = AppCharacter.CalcPushDir(enemy, curPos);
                            curDir = -pdir;
                            break;
                        }
					case ChrDefine.eAtkType.RANGEBUF:      curDir = Vector3.zero;                          break;
                    default:                            curDir = Vector3.zero;                          break;
                }

            }
            else if( targetInfo.mHitTarget.collider.gameObject.tag == "Players" )
            {
                AppCharacter player = targetInfo.mHitTarget.collider.gameObject.GetComponent<AppCharacter>();
                var pdir = AppCharacter.CalcPushDir(player, curPos);
                curDir = -pdir;
            }else
            {
                // Inserterで出ている壁だと、タグが付いていないのでこのエラーが出る。
                // Gimmickではないが、Wallと同じ機能を持たすために、タグを付けた。
            	Debug.LogError("***************************************************");
            }
        }
        else
        {
            // With no hit, null is returned and curPos is unchanged.
            Debug.LogError("CalcNaviTargetSub: RaycastAll: not hit {0}", mainChr.tag);
        }

        return targetInfo;
    }

    public void clearTrigger(AppCharacter atkchr)
    {
        // Turns off isTrigger on the collider of each of the attacker's targets; targets without a
        // collider are skipped.
        List<AppCharacter> targetlist = atkchr.getTargetList();
        foreach (AppCharacter chr in targetlist)
        {
            if (chr.collider)
            {
                chr.collider.isTrigger = false;
            }
        }
    }


    public bool checkGimmickAction(Vector3 hitPosition, Vector3 hitNormal, float radius,out GameObject hitgimmick)
    {
        hitgimmick = null;
        int layerMask = (1 << LayerMask.NameToLayer("Gimmick"));
        // Candidates are gathered within 3 units of the original contact, before the position is
        // pushed inward along the normal by radius.
        Collider[] cols = Physics.OverlapSphere(hitPosition, 3f, layerMask);

        hitNormal.Normalize();
        hitPosition += (-hitNormal) * radius;
        double retX = Utility.ToRoundDown(hitNormal.x, 4);
        double retZ = Utility.ToRoundDown(hitNormal.z, 4);

        // Continues only if the rounded normal lies almost exactly along the x or z axis (absolute
        // value at least 0.9998); diagonal contacts never count.
        if (Mathf.Abs((float)retX) < 0.9998f && Mathf.Abs((float)retZ) < 0.9998f)
        {
            return false;
        }
        if (cols.Length > 0)
        {
            foreach (var collider in cols)
            {
                var gimicPos = collider.gameObject.transform.position;
                var gimicScale = collider.gameObject.transform.localScale;
                //2つ回転を持つ馬場でも判定することがあるので
                var gimicRot = collider.gameObject.transform.rotation;
                float gimicAngle;
				Vector3 gimicAxis;
                gimicRot.ToAngleAxis(out gimicAngle, out gimicAxis);
                //反射壁は各軸方向しか向けないはずなので、x軸が回転している場合はスワップしておく
                if (Mathf.Abs(Mathf.Sin(Mathf.Deg2Rad * gimicAngle)) > 0.5f)
                {
                    float swp = gimicScale.x;
                    gimicScale.x = gimicScale.z;
                    gimicScale.z = swp;
                    gimicScale.x += 2f;
                }
                else
                {
                    gimicScale.z += 2f;
                }

                // The longer horizontal side decides which normal counts. A gimmick longer in x
                // needs a normal along forward, otherwise along right, each within a dot of 0.95.
                if (gimicScale.x > gimicScale.z)
                {
                    if (Mathf.Abs(Vector3.Dot(hitNormal, Vector3.forward)) < 0.95f)
                    {
                        continue;
                    }
                }
                else
                {
                    if (Mathf.Abs(Vector3.Dot(hitNormal, Vector3.right)) < 0.95f)
                    {
                        continue;
                    }
                }

                // Strict rectangle test in XZ with scale as size. For example, a gimmick at the
                // origin with scale (4,1,0.5) and angle 0 becomes 4 by 2.5, so a push-in point
                // (1,0,1) is inside and the first such gimmick is returned.
                if (hitPosition.x > gimicPos.x - gimicScale.x / 2 && hitPosition.x < gimicPos.x + gimicScale.x / 2 &&
                    hitPosition.z > gimicPos.z - gimicScale.z / 2 && hitPosition.z < gimicPos.z + gimicScale.z / 2)
                {
                    hitgimmick = collider.gameObject;
                    return true;
                }

            }
        }
        return false;
    }

    void procAILogOutput( string arg ){ }



	//--------------------------------
	// 
	private void EnemyAttackCheck_Init()
	{
		// Entries are appended, and mAtkEnemyCount is incremented, without clearing first. Dead,
		// inactive and null enemies are skipped. AtkCount 0 puts an enemy in the attack list; any
		// other count puts it in the reserved-action list.
		for( int i = 0; i < mEmList.Count; ++i ) {
			AppCharacter eac = mEmList[i];
			if( eac == null )
				continue;

			// 攻撃しない
			if( eac.isDead() )
				continue;

			// 特に待機メッセージなし
			if( !eac.isActive() )
				continue;
			
			if( eac.getStatus().AtkCount == 0 ) {
				mAtkEnemyList.Add( eac );
				++mAtkEnemyCount;
			} else {
				// 予約行動の敵のみ
				mNotAtkEnemyList.Add( eac );
			}
		}

		// With no attacker, the reserved-action list is discarded and the enemy phase is ordered
		// straight to END, skipping the setup below.
		if( mAtkEnemyList.Count == 0 ) {
			mNotAtkEnemyList.Clear();
			mEnemyAtkStepOrder = eEASTEP.END;
			return;
		}

        IsGimmickAction = false;

		mFirstEnemyAttack = true;

		BattleCameraSystem.Instance.clearTargetList();

		setBattleButtonActive(false);

		// Only after the gimmick flag, first-attack flag, camera targets and battle buttons have
		// been reset is the phase ordered to STANDBY.
		mEnemyAtkStepOrder = eEASTEP.STANDBY;
	}

	private void EnemyAttackCheck() {
	}
}
