/*
 * Loads a character's weapon model, attaches it to a bone of the parent AppCharacter, and holds
 * the stats and skills of a main and a sub quinque. setParameter fills both Quinque slots from
 * player or enemy settings and the WeaponData master, derives the attack type and property, and
 * copies them to the parent; selectTexture picks the two texture IDs from a rarity. Every frame
 * Update syncs animation speed and renderer visibility with the parent and, until mbLoadOK is set,
 * advances the Loading state machine. Loading waits for a ready parent, chooses a resource name,
 * waits for that resource and both textures, then instantiates the model. initMaterial and
 * setModelColor then switch shaders and push colors and textures through a property block.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterWeapon : MonoBehaviour
{
	/// <summary>
	/// Bit flags stored in mWeaponFlag; bits 0 to 12 are used here, so they never collide with the
	/// eWeaponFlag bits below.
	/// </summary>
	public struct WEPF
	{
		public const uint NOACTIVE			= (1 << 0);
		public const uint KAGUNE_WING		= (1 << 1);
		public const uint MOT_GATLING		= (1 << 2);
		public const uint MOT_WHIP			= (1 << 3);
		public const uint MOT_TWIN_KURA		= (1 << 4);
		public const uint MOT_FUEGUCHI2		= (1 << 5);
		public const uint MOT_13S_JASON		= (1 << 6);
		public const uint MOT_KUROIWA_SPC	= (1 << 7);
		public const uint MOT_HOLLOW		= (1 << 8);
		public const uint MOT_KAJIRI		= (1 << 9);
		public const uint MOT_NARUKAMI_S	= (1 << 10);
		public const uint MOT_H_MIND_S		= (1 << 11);
		public const uint MOT_DOUJIMA_EX	= (1 << 12);
		/// <summary>
		/// Mask tested by isMotionOn; bits outside it, such as MOT_HOLLOW or MOT_KAJIRI, still get
		/// set by setQuinqueConfig but play no part in that test.
		/// </summary>
		public const uint WEAPON_MOTION_ON = (MOT_GATLING | MOT_WHIP | MOT_TWIN_KURA | MOT_FUEGUCHI2 | MOT_H_MIND_S);
	};

	/// <summary>武器の形態フラグ(mWeaponFlag)</summary>
	public struct eWeaponFlag
	{
		/// <summary>
		/// Starts at bit 13, right after the last WEPF bit, so both sets can share the one uint
		/// mWeaponFlag.
		/// </summary>
		public const uint main_reprise	= (1 << 13);	//!< 武装形態中
		public const uint blade			= (1 << 14);	//!< ブレイド
	}
   
	public GameObject	mObject; // 武器オブジェクト
    public AppCharacter mParent; // 親オブジェクト
	public string		mLoadWeaponName;
	public string		mWeaponID;
	public string		mAnimName; // アニメーションファイル名

	public string       mActiveSkillID = "Act_skl_None";  // アクティブスキルの固有IDを入れる箱
	public string		mPassiveSkillID = "Pas_skl_None"; // パッシブスキルの固有IDを入れる箱
	public SkinnedMeshRenderer	mMeshRenderer;
	public MeshRenderer[] mSubMeshRenderer;

	BattleSystem.eCmnTex mBaseTex;
	BattleSystem.eCmnTex mSubTex;
	/// <summary>
	/// The flag is stored as 0 or 1 in a CryptInt; the getter compares against 1, so any other
	/// stored value reads as false.
	/// </summary>
	Utility.CryptInt cryptBrokenQuinke = new Utility.CryptInt(0);
	public bool mbBrokenQuinke
	{
		get{ return cryptBrokenQuinke.Param == 1;}
		set{ cryptBrokenQuinke.Param = value ? 1 : 0;}
	}

	[System.Serializable]
	public struct Quinque
	{
		public WeaponData	mWeaponData;
		public string		mName;
		public string		mSkillName;
		public float		mAddAttack;
		public float		mAddSpeed;
		public float		mAddLife;
		public float		mDefence;
		public int			mLimitLevel;
		public bool			mbHave;
		public string 		mCardID;	    
		public int 			mWeaponIndexID;
		public int 			mAddSkillLevel;

		/// <summary>
		/// Resets only the name, skill name, data and three stat bonuses; mbHave, mDefence,
		/// mLimitLevel, mCardID, mWeaponIndexID and mAddSkillLevel keep their values.
		/// </summary>
		public void paramclear( )
		{
			mWeaponData = null;
			mName = string.Empty;
			mSkillName = string.Empty;
			mAddAttack = 0;
			mAddSpeed = 0;
			mAddLife = 0;
		}
	}
	public Quinque		mMainQuinque;// 主クインケ
	public Quinque		mSubQuinque; // 副クインケ

	/// <summary>
	/// The sub bonus is always counted and the main bonus only when the main quinque is held and
	/// not broken. Example: main 100, sub 20 gives 120; broken or no main gives 20. An empty sub
	/// adds 0 because EmptyQuinque zeroes it.
	/// </summary>
	public float AddAttack
	{
		get
		{
			if( !mbBrokenQuinke )
			{
				if ( mMainQuinque.mbHave == true)
				{
					return mMainQuinque.mAddAttack + mSubQuinque.mAddAttack;
				}
				else
				{
					return mSubQuinque.mAddAttack;
				}
			}
			return mSubQuinque.mAddAttack;
		}
	}
	/// <summary>
	/// Same rule as AddAttack: main 1.5 plus sub 0.5 gives 2.0 while the main is held and intact,
	/// otherwise only 0.5.
	/// </summary>
	public float AddSpeed
	{
		get
		{
			if( !mbBrokenQuinke )
			{
				if (mMainQuinque.mbHave == true)
				{
					return mMainQuinque.mAddSpeed + mSubQuinque.mAddSpeed;
				}
				else
				{
					return mSubQuinque.mAddSpeed;
				}
			}
			return mSubQuinque.mAddSpeed;
		}
	}

	public ChrDefine.eAtkType		mAtkType;	   // 攻撃部位
	public ChrDefine.eAtkProperty		mAttackProperty;// 攻撃属性(斬撃/拳撃)
	/// <summary>
	/// Only ever ORed into by setQuinqueConfig and getWeaponType; nothing in this class clears
	/// bits, so repeated configuration accumulates them.
	/// </summary>
	public uint					mWeaponFlag;

	public bool mbSubWeapon;
	
	Shader	mBaseShader;
	Shader	mTransShader;
	
	/// <summary>
	/// Public int that Loading casts to eLoadStep; values above 3 match no case and stall loading.
	/// </summary>
	public int	mStep;
	enum eLoadStep :int
	{
		STEP_START = 0,
		STEP_LOADINIT,
		STEP_LOADING,
		STEP_LOADOK,
	};
	/// <summary>
	/// Stays false until Loading finishes; Update calls Loading every frame until then and never
	/// afterwards.
	/// </summary>
	bool		mbLoadOK;

	void Start(){
	}

	// Update is called once per frame
	void Update ()
	{
		// 親のスピードと同じにする
		if (mObject != null && mObject.animation)
		{
			// Re-applied every frame so the weapon follows the parent's speed changes; e.g.
			// TotalSpeed 1.2 and MotSpeed 0.5 give each state a speed of 0.6.
			foreach (AnimationState state in mObject.animation)
			{
				state.speed = TotalSpeed * MotSpeed;
			}
		}

		// 親の描画状況にあわせます。
		if (mMeshRenderer)
		{
			// 武器召喚モーションの時は強制非表示
			if( mParent.CurrentAnimNo == AnimBase.eANIMNO.DEMO_KAMAE )
			{
				// While the parent plays DEMO_KAMAE the weapon is hidden whatever the parent's
				// renderer state is.
				mMeshRenderer.enabled = false;
				setSubMeshEnable(false);
			}
			else {
				// Visibility mirrors the first SkinnedMeshRenderer found under the parent; if
				// there is none, the weapon's renderers are left as they are.
				SkinnedMeshRenderer smr = mParent.GetComponentInChildren<SkinnedMeshRenderer>( );
				if (smr)
				{
					// ハーフの特別ハンドリング
					if (mParent.RaceType == ChrDefine.eRace.HYBRID)
					{
						// A hybrid parent can carry two weapon components and only one is shown:
						// the sub weapon on a ghoul-based parent, the main weapon on a human-based
						// one.
						if ((mParent.mQsBase == ChrDefine.eQsBase.GHOUL_BASE && mbSubWeapon == true)
						 || (mParent.mQsBase == ChrDefine.eQsBase.HUMAN_BASE && mbSubWeapon != true))
						{
							mMeshRenderer.enabled = smr.enabled;
							setSubMeshEnable(smr.enabled);
						}
						else {
							mMeshRenderer.enabled = false;
							setSubMeshEnable(false);
						}
					}
					else {
						mMeshRenderer.enabled = smr.enabled;
						setSubMeshEnable(smr.enabled);
					}
				}
			}

		}

		// The visibility block above only acts once initMaterial has set mMeshRenderer, which
		// happens inside Loading when the model is created.
		if( !mbLoadOK )
		{
			Loading(  );
		}
	}

	void Setup()
	{
		if (mParent == null)
		{
			return;
		}
	}

	/// <summary>
	/// Returns the input unchanged only when it is a key of the WeaponData table and matches none
	/// of the placeholder patterns, otherwise an empty string. Callers treat empty as no weapon and
	/// int.Parse any other result, so keys that pass here must be numeric strings.
	/// </summary>
	public static string translateWeaponIndex( string weapontype )
	{
		if( weapontype.Contains("kagune_000") )
		{
			return string.Empty;
		}
		
		if( weapontype.Contains("quinque_0000") )
		{
			return string.Empty;
		}

		if( weapontype == string.Empty || weapontype == ":Missing" || weapontype.Contains("Missing") )
		{
			return string.Empty;
		}

		// This table lookup is what lets setParameter index data[...] afterwards without a
		// missing-key error.
		Dictionary<string, WeaponData> data = ISettingGetter<LitJson.JsonData, WeaponData>.GetAll ();
		if ( data.ContainsKey(weapontype) )
		{
			return weapontype;
		}

		return string.Empty;
	}

	/// <summary>
	/// ChrMstIDにより、読み込みリソース名を作成
	/// </summary>
	public static string translateWeaponName( int ChrMstID, string weapontype )
	{
		// The Dictionary indexer throws KeyNotFoundException if ChrMstID is not in the monster
		// master.
		Dictionary<string, MstMonster> data = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll ();
		MstMonster monster = data[ChrMstID.ToString()];
		string	ResName = string.Empty;
		
		if( weapontype.Contains("kagune_000") )
		{
			return string.Empty;
		}
		
		if( weapontype.Contains("quinque_0000") )
		{
			return string.Empty;
		}

		// For chara_race 1 the result is the kagune name itself; an empty or Missing input is
		// replaced with the master's weapon_type before the checks.
		if( monster.chara_race == 1 )
		{
			if( weapontype == string.Empty || weapontype == ":Missing" || weapontype.Contains("Missing"))
			{
				// マスタから取得
				weapontype = monster.weapon_type;
			}

			// Without the kagune_ prefix nothing loads for chara_race 1, even if the name exists
			// elsewhere.
			if( weapontype.Contains("kagune_") == false)
			{
				return string.Empty;
			}
			if( weapontype.Contains("kagune_000") )
			{
				return string.Empty;
			}

			ResName = weapontype;
		}
		else
		{
			// For other races a missing name falls back to the master only when chara_race is 4;
			// otherwise no resource is loaded.
			if( weapontype == string.Empty || weapontype == ":Missing" || weapontype.Contains("Missing"))
			{
				if( monster.chara_race == 4 )
				{
					// マスタから取得
					weapontype = monster.weapon_type;
				}
				else
				{
					return string.Empty;
				}
			}

			// qs_flag 1 lets a kagune name pass straight through as the resource name, skipping
			// the WeaponData lookup.
			if ( monster.qs_flag == 1 && weapontype.Contains("kagune_") )
			{
				if( weapontype.Contains("kagune_000") )
				{
					return string.Empty;
				}
				ResName = weapontype;
			}
			else
			{
				// Weapon IDs are mapped to the model resource name in the weapon field; an unknown
				// ID logs an error and yields an empty name.
				Dictionary<string, WeaponData> webp = ISettingGetter<LitJson.JsonData, WeaponData>.GetAll ();
				if ( webp.ContainsKey (weapontype) )
				{
					WeaponData data2 = webp[weapontype];
					ResName = data2.weapon;
				}
				else
				{
					Debug.LogError( "武器IDが不正です！msdid={0} / weapon={1}", new object[]{ ChrMstID, weapontype } );
					return string.Empty;
				}
			}
		}
		return ResName;
	}

	/// <summary>
	/// The first argument is passed on as ChrMstID, so it must be a monster master key. The
	/// resolved name is queued under character_asset and returned so the caller can fetch it later;
	/// wavereset is forwarded unchanged.
	/// </summary>
	public static string loadWeaponResource( int inventoryID, string weapontype, bool wavereset = false )
	{
		string ResName = translateWeaponName( inventoryID, weapontype );
		BattleResManager m_BattleResManager = SystemBase<BattleResManager>.Instance;
		m_BattleResManager.AddLoadResource( LoaderSetting.character_asset, ResName, wavereset );
		return ResName;
	}

	/// <summary>
	/// Always false before the model exists. Once it does, ghoul parents and ghoul-based hybrids
	/// always count as motion weapons, and others only when a bit in WEAPON_MOTION_ON is set.
	/// </summary>
	public bool isMotionOn( )
	{
		if( mObject != null )
		{
			if( mParent.mRace == ChrDefine.eRace.GHOUL || (mParent.mRace == ChrDefine.eRace.HYBRID && mParent.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) )
			{
				return true;
			}
			if( Utility.tstFLAG( mWeaponFlag, WEPF.WEAPON_MOTION_ON ) )
			{
				return true;
			}
		}
		return false;
	}

	void Loading(  )
	{
		switch( (eLoadStep)mStep  )
		{
		// Waits until the parent exists and both its race and attack type are known, since every
		// later step reads them.
		case eLoadStep.STEP_START:
			if (mParent != null && mParent.mRace != ChrDefine.eRace.UNKNOWN && mParent.mAttackType != ChrDefine.eAtkType.UNKNOWN )
			{
				mStep++;
			}
			break;
		case eLoadStep.STEP_LOADINIT:
			// クインケのロードステップ
			AppCharacter chara = mParent;
			// Hybrid weapons get no name here; the hybrid sub weapon is named further down.
			if (mParent.RaceType != ChrDefine.eRace.HYBRID)
			{
				base.name = string.Format("Weapon_{0}_{1}_{2}", mParent.name, mParent.mRace, mParent.mAttackType);
			}
			// This bone choice is provisional: the hybrid sub branch below and STEP_LOADOK may
			// reattach to Y_null, and the last call decides.
			if (chara.mRace == ChrDefine.eRace.GHOUL)
			{
				attachWeaponParentBone( "Y_null" );
			}
			else
			{
				attachWeaponParentBone( "w_j150" );
			}

			// Three ways to get the resource name: a ghoul uses mWeaponTypeMain directly, a hybrid
			// sub weapon uses the monster master's weapon_type, and everyone else maps the weapon
			// ID through WeaponData.
			if (mParent.RaceType == ChrDefine.eRace.GHOUL)
			{
				mLoadWeaponName = mParent.mWeaponTypeMain;
			}
			else if (mParent.RaceType == ChrDefine.eRace.HYBRID && mbSubWeapon == true) // ハーフの敵がクインケを出す場合のオーバーライド
			{
				Dictionary<string, MstMonster> monsters = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll ();
				// Indexing throws if the parent's mChrIndexID has no monster master entry.
				MstMonster data = monsters[mParent.mChrIndexID.ToString()];
				mLoadWeaponName = data.weapon_type;
				// 部位設定しなおし
				mAtkType = (ChrDefine.eAtkType)System.Enum.ToObject(typeof(ChrDefine.eAtkType), data.atktype);
				// オブジェクトの左右移動
				attachWeaponParentBone( "Y_null" );
				// 名前を一応設定
				base.name = string.Format("SubWeapon_{0}_{1}_{2}", mParent.name, mParent.mRace, mParent.mAttackType);
			}
			else
			{
				// 選ばれてない
				if( mParent.mWeaponTypeMain == string.Empty )
				{
					// Copies the empty string so the check below sees no weapon and ends loading.
					mLoadWeaponName = mParent.mWeaponTypeMain;
				}
				else
				{
					Dictionary<string, WeaponData> data = ISettingGetter<LitJson.JsonData, WeaponData>.GetAll ();
					if ( data.ContainsKey (mParent.mWeaponTypeMain) )
					{
						WeaponData data2 = data[mParent.mWeaponTypeMain];
						mLoadWeaponName = data2.weapon;
					}
					else
					{
						// mLoadWeaponName keeps whatever value it had before, and the check below
						// decides from that.
						Debug.LogError( "存在しない武器IDが指定されています [ {0} ]", new object[]{ mParent.mWeaponTypeMain } );
					}
				}
			}

			if( mbSubWeapon == false )
			{
				// With no weapon, the main weapon skips straight to done: mbLoadOK is set, so
				// Update stops calling Loading and STEP_LOADOK's bone and type work never runs.
				if( string.IsNullOrEmpty( mLoadWeaponName) || mParent.mWeaponTypeMain == string.Empty || mParent.mWeaponTypeMain.Contains("kagune_000") || mParent.mWeaponTypeMain == "quinque_0000" || mParent.mWeaponTypeMain == "weapon_0000" )
				{
					mbLoadOK = true;
					mStep = 3;
				}
				else
				{
					mStep++;
				}
			}
			else
			{
				// A sub weapon always moves on to STEP_LOADING, even with an empty name.
				mStep++;
			}
			break;
		case eLoadStep.STEP_LOADING:
			// Each break retries next frame; the model is only built once the resource and both
			// textures chosen by selectTexture are available.
			if( SystemBase<BattleResManager>.Instance.IsLoadedResource( LoaderSetting.character_asset, mLoadWeaponName) == false )
			{
				break;
			}
			if( SystemBase<BattleSystem>.Instance.getKaguneTexture( mBaseTex ) == null )
			{
				break;
			}
			if( SystemBase<BattleSystem>.Instance.getKaguneTexture( mSubTex  ) == null )
			{
				break;
			}

			BattleResManager m_BattleResManager = SystemBase<BattleResManager>.Instance;
			// If the resource comes back null the step is not advanced and the fetch repeats every
			// frame.
			GameObject go = m_BattleResManager.GetLoadResource( LoaderSetting.character_asset, mLoadWeaponName );
			// データ取り出し
			if( go )
			{
				// The clone is a child of this component, so later attachWeaponParentBone calls
				// move it along; the zeroed local transform puts it at the bone's origin.
				mObject = FactoryPrefab.Create(go, this.gameObject);
				mObject.transform.parent = transform; 
				mObject.transform.localPosition = Vector3.zero;
				mObject.transform.localScale = Vector3.one;
				mObject.transform.localRotation = Quaternion.identity;

				// テクスチャ貼り付け
				initMaterial( );
				// ANMCHG is ORed into the parent's flags as soon as the model exists. The
				// KAMAE request follows right after it.
				Utility.orFLAG(ref mParent.mChrF, ChrDefine.CHRF.ANMCHG);
				mParent.animReq(AnimBase.eANIMNO.KAMAE);

				mStep++;
			}
			break;
		case eLoadStep.STEP_LOADOK:
			// クインケ部位決定
			if (mParent.RaceType == ChrDefine.eRace.HUMAN || (mParent.RaceType == ChrDefine.eRace.HYBRID && mbSubWeapon == false))
			{
				// For human and hybrid main weapons only motion-driven models move to Y_null;
				// others stay on the bone chosen in STEP_LOADINIT.
				if (isMotionOn())
				{
					attachWeaponParentBone( "Y_null" );
				}
			}
			else
			{
				// Ghouls and hybrid sub weapons derive attack type from the kagune resource name
				// instead.
				getWeaponType (mLoadWeaponName);
			}

			// Final step; Update calls Loading no more after this.
			mbLoadOK = true;
			break;
		}
	}

	/// <summary>
	/// クインケ武器に設定されたモデルの攻撃タイプを取得する.
	/// </summary>
	public void getWeaponType(string weaponname)
	{
		// The digit after kagune_ chooses the type; e.g. kagune_3 gives PIERCE with SLASH. The
		// first character left must be a digit or int.Parse throws FormatException.
		string work = string.Empty;
		work = weaponname.Replace ("kagune_", string.Empty);
		switch (int.Parse (work.Substring (0, 1)))
		{
		case 1:
			mAtkType = ChrDefine.eAtkType.SHOOT;
			mAttackProperty = ChrDefine.eAtkProperty.SHOT;
			// 1 << 1 is the value of WEPF.KAGUNE_WING.
			Utility.orFLAG(ref mWeaponFlag, 1 << 1);
			break;
		case 2:
			mAtkType = ChrDefine.eAtkType.RANGE;
			mAttackProperty = ChrDefine.eAtkProperty.SLASH;
			break;
		case 3:
			mAtkType = ChrDefine.eAtkType.PIERCE;
			mAttackProperty = ChrDefine.eAtkProperty.SLASH;
			break;
		case 4:
			mAtkType = ChrDefine.eAtkType.REFLECT;
			mAttackProperty = ChrDefine.eAtkProperty.KNIFE;
			break;
		default:
			mAtkType = ChrDefine.eAtkType.KNOCK;
			// Reads four characters from index 3, so the stripped name needs at least seven; e.g.
			// 5ab0001 reads 0001, which is 1 and gives BROW, anything else BITE.
			if (int.Parse (work.Substring (3, 4)) == 1)
			{
				mAttackProperty = ChrDefine.eAtkProperty.BROW;
			}
			else
			{
				mAttackProperty = ChrDefine.eAtkProperty.BITE;
			}
			break;
		}
	}

	/// <summary>
	/// クインケ武器の設定情報を獲得する
	/// </summary>
	public void setQuinqueConfig(string weaponname)
	{
		// The first two characters after quinque_ select an mWeaponID group and, for some codes, a
		// motion bit. Example: quinque_4201 gives 42, which sets MOT_WHIP and mWeaponID 41.
		string work = string.Empty;
		work = weaponname.Replace ("quinque_", string.Empty);
		switch (int.Parse (work.Substring (0, 2))) {
		case 10:
		case 12:
			mWeaponID = "10";
			break;
		case 11:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_GATLING);
			mWeaponID = "11";
			break;
		case 13:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_FUEGUCHI2);
			mWeaponID = "13";
			break;
		case 14:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_KAJIRI);
			mWeaponID = "14";
			break;
		case 15:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_H_MIND_S);
			mWeaponID = "15";
			break;
		case 16:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_NARUKAMI_S);
			mWeaponID = "16";
			break;
		case 17:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_HOLLOW);
			mWeaponID = "17";
			break;
		case 20:
		case 21:
		case 22:
			mWeaponID = "20";
			break;
		case 23:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_13S_JASON);
			mWeaponID = "23";
			break;
		case 25:
			mWeaponID = "25";
			break;
		case 26:
			mWeaponID = "26";
			break;
		case 30:
		case 31:
			mWeaponID = "30";
			break;
		case 32:
			mWeaponID = "32";
			break;
		case 33:
			mWeaponID = "33";
			break;
		case 34:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_DOUJIMA_EX);
			mWeaponID = "34";
			break;
		case 40:
			mWeaponID = "40";
			break;
		case 41:
		case 42:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_WHIP);
			mWeaponID = "41";
			break;
		case 43:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_TWIN_KURA);
			mWeaponID = "43";
			break;
		case 44:
			Utility.orFLAG(ref mWeaponFlag, WEPF.MOT_KUROIWA_SPC);
			// Code 44 shares mWeaponID 40 with code 40 but also sets MOT_KUROIWA_SPC.
			mWeaponID = "40";
			break;
		default:
			// Unknown codes override the attack type and property that setParameter set from the
			// master just before this call.
			mAtkType = ChrDefine.eAtkType.KNOCK;
			mAttackProperty = ChrDefine.eAtkProperty.BROW;
			mWeaponID = "00";
			break;
		}
	}

	/// <summary>
	/// 装備オブジェクトを親のボーンにくっつける.
	/// </summary>
	public void attachWeaponParentBone( string joint )
	{
		// オブジェクトを親にくっつける
		Transform t = mParent.gameObject.gameObject.transform.Find( ChrDefine.GetJointPath( joint ) );
		// Moves this component's own transform, with the model under it, so the joint path must
		// exist; Transform.Find returns null otherwise and t.transform then throws. Zeroed local
		// values give the weapon exactly the bone's pose.
		this.transform.parent = t.transform; 
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one;
		this.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// 主クインケ副クインケの情報を設定する
	/// </summary>
	/// <param name="weapon1">主クインケ</param>
	/// <param name="weapon2">副クインケ</param>
	public void setParameter( WeaponSetting weapon1, WeaponSetting weapon2)
	{
		// The player variant: main slot from weapon1 plus limit-break bonuses, sub slot from
		// weapon2, after which the final attack type and property go to the parent.
		Dictionary<string, WeaponData> data = ISettingGetter<LitJson.JsonData, WeaponData>.GetAll ();
		
		// 変化名を持っておく
		string mainWeapon = string.Empty;
		string subWeapon = string.Empty;
		// The same limit-break table serves both the main bonuses and the sub's passive skill
		// check.
		LoadJsons_LimitBreak	mLBlv = (object)ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
		if (weapon1 != null)
		{
			mainWeapon = ( translateWeaponIndex( weapon1.type ) );
			if (mainWeapon != string.Empty)
			{
				// Indexing cannot miss here because translateWeaponIndex only returns keys present
				// in this table.
				WeaponData main = data[mainWeapon];
				if (main != null )
				{
					mMainQuinque.mWeaponData = main;
					int addRange=0, addARange=0, addPushPower=0;
					// When no level data exists the three bonuses stay 0 and only the master
					// values apply.
					LimitBreak lbWork3 = mLBlv.GetLevelData( weapon1.type, weapon1.limitLevel );
					if (lbWork3 != null)
					{
						addRange = lbWork3.range;
						addARange = lbWork3.assist_range;
						addPushPower = lbWork3.push_power;
					}

					mActiveSkillID = main.active_s_id;
					MemberSkillSetting active1 = LoadJsons_MemberSkillSetting.Get( mActiveSkillID );
					if (active1 != null)
					{
						mMainQuinque.mSkillName = active1.name;
					}

					mMainQuinque.mName = main.name;
					mMainQuinque.mAddAttack = weapon1.attack;
					mMainQuinque.mAddLife = weapon1.hitPoint;
					mMainQuinque.mAddSpeed = weapon1.speed;
					mMainQuinque.mLimitLevel = weapon1.limitLevel;
					mMainQuinque.mAddSkillLevel = weapon1.skillLevel;

					// In the first tutorial stage the setting's stats are replaced by the master's
					// add_mini values.
					if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
					{
						mMainQuinque.mAddAttack = main.add_mini_atk;
						mMainQuinque.mAddLife = main.add_mini_hp;
						mMainQuinque.mAddSpeed = main.add_mini_speed;
					}

					mMainQuinque.mCardID = main.card_id;
					mMainQuinque.mWeaponIndexID = int.Parse(mainWeapon);
					// Master and limit-break ranges are summed before the enum cast; e.g.
					// add_range 2 plus range 1 gives eRangeLevel value 3.
					mParent.mRangeLevel = (ChrDefine.eRangeLevel)(main.add_range + addRange);
					mParent.mAssistRangeLevel = (ChrDefine.eRangeLevel)(main.add_assist_range + addARange);
					mParent.mPushPower = main.push_power + addPushPower;
					mParent.mPushCoefficient = main.push_coefficient;

					mAtkType = (ChrDefine.eAtkType)System.Enum.ToObject(typeof(ChrDefine.eAtkType), main.atktype );
					mAttackProperty = (ChrDefine.eAtkProperty)System.Enum.ToObject(typeof(ChrDefine.eAtkProperty), main.weapontype );
					setQuinqueConfig (main.weapon);
					mMainQuinque.mbHave = true;
				}
			}
		}
		// クインケモデル無指定の場合デフォルト属性
		if (mMainQuinque.mbHave == false)
		{
			// なし設定
			mAtkType = ChrDefine.eAtkType.KNOCK;
			mAttackProperty = ChrDefine.eAtkProperty.BROW;
			mActiveSkillID = "Act_skl_None";
			mMainQuinque.mSkillName = "なし";
			// EmptyQuinque leaves mWeaponData, mCardID and mWeaponIndexID as they were; mbHave
			// false is what marks the slot empty.
			EmptyQuinque (ref mMainQuinque);
		}
		
		if (weapon2 != null)
		{
			subWeapon = ( translateWeaponIndex( weapon2.type ) );
			if (subWeapon != string.Empty)
			{
				WeaponData sub = data[subWeapon];
				if (sub != null )
				{
					mSubQuinque.mWeaponData = sub;

					LimitBreak lbWork = mLBlv.GetLevelData( weapon2.type, weapon2.limitLevel );
					// The passive skill is applied only when the limit-break level unlocks it
					// (passive_s 1); otherwise mPassiveSkillID and the sub's skill name keep their
					// previous values.
					if (lbWork != null && lbWork.passive_s == 1)
					{
						mPassiveSkillID = sub.passive_s_id;
						PassiveSkillSetting active2 = UtilityGame.getSkillSetting( mPassiveSkillID );
						if (active2 != null)
						{
							mSubQuinque.mSkillName = active2.name;
						}
					}
					mSubQuinque.mName = sub.name;
					mSubQuinque.mAddAttack = weapon2.attack;
					mSubQuinque.mAddLife = weapon2.hitPoint;
					mSubQuinque.mAddSpeed = weapon2.speed;
					mSubQuinque.mLimitLevel = weapon2.limitLevel;
					mSubQuinque.mCardID = sub.card_id;
					mSubQuinque.mWeaponIndexID = int.Parse(subWeapon);
					mSubQuinque.mbHave = true;
				}
			}
		}
		if (mSubQuinque.mbHave == false)
		{
			EmptyQuinque (ref mSubQuinque);
		}

		// Runs in every case, so the parent also receives the KNOCK and BROW defaults when no main
		// quinque is held.
		mParent.AttackType = mAtkType;
		mParent.mAttackProperty = mAttackProperty;
	}

	/// <summary>
	/// The enemy variant: stats come from EnemySetting, no limit-break bonuses apply, and the sub's
	/// passive skill is always set.
	/// </summary>
	public void setParameter( EnemySetting data, string weapon1, string weapon2 )
	{
		int monsterID = data.mstId;
		Dictionary<string, WeaponData> wdata = ISettingGetter<LitJson.JsonData, WeaponData>.GetAll ();
		
		// 変化名を持っておく
		string mainWeapon = string.Empty;
		string subWeapon = string.Empty;

		mainWeapon = ( translateWeaponIndex( weapon1 ) );
		subWeapon = ( translateWeaponIndex( weapon2 ) );
		if (mainWeapon != string.Empty)
		{
			WeaponData main = wdata[mainWeapon];
			if (main != null )
			{
				mMainQuinque.mWeaponData = main;
				mActiveSkillID = main.active_s_id;
				MemberSkillSetting active1 = LoadJsons_MemberSkillSetting.Get( mActiveSkillID );
				if (active1 != null)
				{
					mMainQuinque.mSkillName = active1.name;
				}
				mMainQuinque.mName = main.name;
				mMainQuinque.mAddAttack = data.weaponAttack;
				mMainQuinque.mAddLife = data.weaponHp;
				mMainQuinque.mAddSpeed = data.weaponSpeed;
				// mDefence is set only for enemies; the player variant never writes it.
				mMainQuinque.mDefence = data.weaponDefence;
				mMainQuinque.mCardID = main.card_id;
				mMainQuinque.mWeaponIndexID = int.Parse(mainWeapon);
				mMainQuinque.mLimitLevel = data.weaponLimitLevel;
				mParent.mRangeLevel = (ChrDefine.eRangeLevel)main.add_range;
				mParent.mAssistRangeLevel = (ChrDefine.eRangeLevel)main.add_assist_range;
				mParent.mPushPower = main.push_power;
				mParent.mPushCoefficient = main.push_coefficient;

				// weapon設定
				mAtkType = (ChrDefine.eAtkType)System.Enum.ToObject(typeof(ChrDefine.eAtkType), main.atktype );
				mAttackProperty = (ChrDefine.eAtkProperty)System.Enum.ToObject(typeof(ChrDefine.eAtkProperty), main.weapontype );
				setQuinqueConfig (main.weapon);
				mMainQuinque.mbHave = true;
			}
		}
		// クインケモデル無指定の場合デフォルト属性
		if (mMainQuinque.mbHave == false)
		{
			// なし設定
			mAtkType = ChrDefine.eAtkType.KNOCK;
			mAttackProperty = ChrDefine.eAtkProperty.BROW;
			mActiveSkillID = "Act_skl_None";
			mMainQuinque.mSkillName = "なし";
			EmptyQuinque (ref mMainQuinque);
		}

		if (subWeapon != string.Empty)
		{
			WeaponData sub = wdata[subWeapon];
			if (sub != null )
			{
				mSubQuinque.mWeaponData = sub;

				mPassiveSkillID = sub.passive_s_id;
				PassiveSkillSetting active2 = UtilityGame.getSkillSetting( mPassiveSkillID );
				if (active2 != null)
				{
					mSubQuinque.mSkillName = active2.name;
				}
				mSubQuinque.mName = sub.name;
				// An enemy's sub quinque adds nothing, so AddAttack and AddSpeed reflect only the
				// main quinque's weaponAttack and weaponSpeed.
				mSubQuinque.mAddAttack = 0;
				mSubQuinque.mAddLife = 0;
				mSubQuinque.mAddSpeed = 0;
				mSubQuinque.mLimitLevel = data.weaponLimitLevel2;
				mSubQuinque.mCardID = sub.card_id;
				mSubQuinque.mWeaponIndexID = int.Parse(subWeapon);
				mSubQuinque.mbHave = true;
			}
		}
		if (mSubQuinque.mbHave == false)
		{
			EmptyQuinque (ref mSubQuinque);
		}
		
		mParent.AttackType = mAtkType;
		mParent.mAttackProperty = mAttackProperty;
	}

	public void copySubQuinqueParam( Quinque subquinque )
	{
		// mbHave is copied first so an unheld source ends in the same empty state EmptyQuinque
		// gives.
		mSubQuinque.mbHave = subquinque.mbHave;
		if( mSubQuinque.mbHave )
		{
			mSubQuinque.mWeaponData = subquinque.mWeaponData;
			mSubQuinque.mName = subquinque.mName;
			mSubQuinque.mSkillName = subquinque.mSkillName;
			mSubQuinque.mAddAttack = subquinque.mAddAttack;
			mSubQuinque.mAddSpeed = subquinque.mAddSpeed;
			mSubQuinque.mAddLife = subquinque.mAddLife;
			mSubQuinque.mDefence = subquinque.mDefence;
			mSubQuinque.mLimitLevel = subquinque.mLimitLevel;
			mSubQuinque.mCardID = subquinque.mCardID;
			mSubQuinque.mWeaponIndexID = subquinque.mWeaponIndexID;
			mSubQuinque.mAddSkillLevel = subquinque.mAddSkillLevel;
		}
		else
		{
			EmptyQuinque( ref mSubQuinque );
		}
	}

	/// <summary>
	/// マスタから、モデルに割り当てるテクスチャIDを設定する
	/// </summary>
	/// <param name="mst">マスタ</param>
	public void selectTexture(MstMonster mst)
	{
		// マスタによるテクスチャ選択
		int rare = 1;
		// rare starts at 1 and only chara_race 1 and 2 change it. For race 2 a held main quinque's
		// rarity wins; without one, qs_flag 1 falls back to chara_rare and any other flag keeps 1.
		if(mst.chara_race == 1)
		{
			// 喰種
			rare = mst.chara_rare;
		}
		else if(mst.chara_race == 2)
		{
			// クインケ
			if( mst.qs_flag == 1 )
			{
				if( mMainQuinque.mbHave )
				{
					rare = mMainQuinque.mWeaponData.rare;
				}
				else
				{
					rare = mst.chara_rare;
				}
			}
			else
			{
				if( mMainQuinque.mbHave )
				{
					rare = mMainQuinque.mWeaponData.rare;
				}
			}
		}

		// Writes both texture IDs by reference; STEP_LOADING waits until both resolve to textures,
		// so this must run before the model can be built.
		UtilityGame.selectTexture( mParent, rare, ref mBaseTex, ref mSubTex );
	}

	/// <summary>
	/// クインケの情報を空にする
	/// </summary>
	/// <param name="quinque">クインケ</param>
	private void EmptyQuinque(ref Quinque quinque)
	{
		// mbHave false is what AddAttack, AddSpeed and selectTexture test; the other fields are
		// left untouched.
		quinque.mName = "なし";
		quinque.mSkillName = string.Empty;
		quinque.mAddAttack = 0;
		quinque.mAddLife = 0;
		quinque.mAddSpeed = 0;
		quinque.mbHave = false;
	}

	/**
	* モーション請求
	*/
	public void animReq( string reqName, float HokanTime = 0.0f, bool bForce = false )
	{
		// Crossfade time and playback speed are taken from the parent inside MotionPlay.
		MotionPlay(reqName, 1.0f);
	}

	/// <summary>
	/// モーションのoff/on.
	/// オブジェクトのon/offでやるとアニメーション更新が止まってラグが生じる
	/// </summary>
	public void MotionPlay( string name, float speed = 1.0f)
	{
		// Returns quietly before the model exists, so requests made during loading are dropped.
		if (mObject == null)
		{
			return;
		}

		if( null == mObject.animation )
		{
			Debug.LogError( "MotionPlay error animation conpoment not found: name={0}, hokanTime={1}, speed={2}", new object[]{ name, mParent.HokanTime, speed } );
			return;
		}
		if( null == mObject.animation[ name ] )
		{
			Debug.LogError( "MotionPlay error animation not found: name={0}, hokanTime={1}, speed={2}", new object[]{ name, mParent.HokanTime, speed } );
			return;
		}

		// Rewinding a clip that is already playing makes a repeated request restart it from the
		// start.
		if ( mObject.animation.IsPlaying(name) == true )
		{
			// アニメーションの始めから再生し直す
			Debug.Log("Rewind Animation : {0} ================================================", new object[]{ name });
			mObject.animation.Rewind( name );
		}
		
		mObject.animation[name].layer = -1;
		// Uses the same product Update applies every frame, so the speed stays consistent after
		// the next Update.
		mObject.animation[name].speed = TotalSpeed * MotSpeed;
		
		// 補間時間つき再生
		if( mParent.HokanTime > 0.0f )
		{
			// A positive HokanTime on the parent blends in over that many seconds; otherwise Play
			// switches at once, stopping other clips on the same layer.
			mObject.animation.CrossFade( name, mParent.HokanTime );
		}
		else
		{
			// 通常再生
			mObject.animation.Play( name );
		}
	}

	/// <summary>
	/// キャラクターのスピードを取得
	/// </summary>
	public float TotalSpeed
	{
		get
		{
			return mParent.TotalSpeed;
		}
	}

	/// <summary>
	/// アニメーション速度を取得
	/// </summary>
	public float AnimSpeed
	{
		get
		{
			return mParent.AnimSpeed;
		}
	}
	
	/// <summary>
	/// モーション速度を取得
	/// </summary>
	public float MotSpeed
	{
		get
		{
			return mParent.MotSpeed;
		}
	}

	public void getCurrentMotion( ref string playing )
	{
		// Reports the enabled state with the highest weight; ties keep the first one found because
		// the test is strict. Example: weights 0.3 and 0.7 report the second. playing stays
		// unchanged with no model or no enabled state.
		float maxParam = -1.0f;

		if (mObject == null)
		{
			return;
		}

		if( null == mObject.animation )
		{
			return;
		}
		foreach (AnimationState state in mObject.animation)
		{
			if( state.enabled && state.weight > maxParam)
			{
				playing = state.name;
				maxParam = state.weight;
			}
		}
	}

	// Material使うなら、Copyさせないとマズすぎる
	public void initMaterial()
	{
		// Searches this component's children, which now include the model created in STEP_LOADING.
		mMeshRenderer = gameObject.transform.GetComponentInChildren<SkinnedMeshRenderer>();
		if(mMeshRenderer != null)
		{
			Material material = mMeshRenderer.material;
			// The material name chooses which transparent shader setModelColor uses later;
			// Shader.Find returns null when the shader is not included in the build.
			if (material.name.Contains("weapon_tex00")== true)
			{
				mTransShader = Shader.Find("Character/Edge_lerp_tex_Transparent");
			}
			else
			{
				mTransShader = Shader.Find("Weapon/MultiTexture_Transparent");
			}
			// Remembered so setModelColor and setDefaultMaterial can switch back to it from the
			// transparent shader.
			mBaseShader = material.shader;
		}
		setDefaultMaterial();

		// These renderers are toggled by setSubMeshEnable from Update.
		mSubMeshRenderer = gameObject.transform.GetComponentsInChildren<MeshRenderer>();
	}

	/// <summary>
	/// サブメッシュのactive設定
	/// </summary>
	/// <param name="flag">サブメッシュの描画on/off</param>
	private void setSubMeshEnable(bool flag)
	{
		if( mSubMeshRenderer != null )
		{
			foreach (MeshRenderer smr in mSubMeshRenderer)
			{
				smr.enabled = flag;
			}
		}
	}

	//テクスチャ変更
	public void setDefaultMaterial () {
		
		// Restores the base shader and opaque white, undoing any earlier fade done through
		// setModelColor.
		if(mMeshRenderer != null)
		{
			mMeshRenderer.material.shader = mBaseShader;
		}
		setModelColor(Color.white);
	}
	
	//色々変更ポヨ
	public void setModelColor (Color col)
	{
		if(mMeshRenderer != null)
		{
			// A fresh block each call means no property from an earlier call remains.
			MaterialPropertyBlock mpb = new MaterialPropertyBlock();
			mpb.Clear();
			Shader shader;
			// Any alpha below 1 selects the transparent shader; e.g. a of 0.5 uses mTransShader
			// and 1.0 the base shader.
			if(col.a < 1)
			{
				shader = mTransShader;
			}
			else
			{
				shader = mBaseShader;
			}

			var material = mMeshRenderer.material;
			// weapon_tex00 materials keep their own body and edge colors and take only the alpha
			// from col; other materials take col as _Color plus both textures chosen by
			// selectTexture.
			if ( material.name.Contains("weapon_tex00") == true)
			{
				Color bc = material.GetColor("_BodyColor");
				Color be = material.GetColor("_EdgeColor");
				bc.a = col.a;
				be.a = col.a; 
				mpb.AddColor("_BodyColor", bc);
				mpb.AddColor("_EdgeColor", be);
				mMeshRenderer.SetPropertyBlock(mpb);
				material.shader = shader;
			}
			else
			{
				mpb.AddColor("_Color", col);
				Texture base_tex = SystemBase<BattleSystem>.Instance.getKaguneTexture( mBaseTex );
				Texture sub_tex = SystemBase<BattleSystem>.Instance.getKaguneTexture( mSubTex );
				mpb.AddTexture("_MainTex", base_tex);
				mpb.AddTexture("_SubTex", sub_tex);
				mMeshRenderer.SetPropertyBlock(mpb);
				mMeshRenderer.material.shader = shader;
	
				WeaponUVScroll wuv = gameObject.GetComponentInChildren<WeaponUVScroll>();
				if (wuv != null){
					// The UV scroller gets the same block so its own updates carry these colors
					// and textures.
					wuv.SetPropertyBlock(mpb);
				}
			}
		}
	}
}
