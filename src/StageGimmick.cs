/*
 * Models a breakable stage block. Awake reads the first child's name to load durability, effect
 * and sound names from GimmickProperty, and hit or break buffs from GimmickParam.
 * addGimmickDamage, called once per hit, subtracts a buff-boosted power and plays either hit
 * feedback or, at zero durability, break feedback. On a break it also disables the collider
 * children, and in both cases it hands the per-index buffs to applyGimmickBreakEffective. Update
 * then waits 0.3 seconds before deactivating a broken block, or clears a 0.1 second damage flag;
 * several fields keep their values in Utility.CryptInt, with booleans stored as 1 or 0.
 */
using UnityEngine;
using System.Collections.Generic;

// ステージ上のオブジェクト（ギミック）
// [ブロック]一定のダメージを受けると破壊される

// ブロックはエディタで下の階層に
// 本体
// 　|
// 　| 破壊時に削除されるオブジェクト
// 　| 破壊された時に発生するエフェクト
// 　| 当たり判定
// ※オブジェクトの名前に「obj_」が頭に入っているものは当たり判定を行わない


//ギミック
public class StageGimmick : MonoBehaviour 
{
	private const uint POISON_DMG_FLAG = 131072u;
	private const uint FACE_CONDITION_FLOOR = 2u;

	public string mName = string.Empty;
	public string breakEffect = string.Empty;
	public string hitEffect = string.Empty;
	public string breakSe = string.Empty;
	public string hitSe = string.Empty;

	public Color mAddColor = new Color32 (255, 128, 0, 255);

	public List<Buff> mBuffList = new List<Buff> ();
	public List<float> mRateList = new List<float> ();

	private Utility.CryptInt cryptDurability = new Utility.CryptInt(0);
	public int mDurability {
		get{ return cryptDurability.Param; }
		set{ cryptDurability.Param = value; }
	}
	
	/// <summary>
	/// Setting Durability to exactly 0 marks the block broken at once, so the next Update
	/// deactivates it with no delay; writing mDurability does not do this.
	/// </summary>
	public int Durability
	{
		get { return mDurability; }
		set { mDurability = value; if ( mDurability == 0 ) mbBloke = true; }
	}
	
	private Utility.CryptInt cryptDestroyable = new Utility.CryptInt(0);
	public bool isDestroyable {
		get{ return cryptDestroyable.Param == 1; }
		set{ cryptDestroyable.Param = value ? 1 : 0; }
	}

	/// <summary>
	/// Starts the 0.3 second break delay in Update unless the block is already broken.
	/// </summary>
	public bool BoxBreak {
		set{ if(!mbBloke)mbBloken = value; }
	}
	
	private bool mbBloken = false;
	private bool mbDamage = false;
	private GameObject childCol;
	private GameObject childColGimmick;

	private Utility.CryptInt cryptGetOver = new Utility.CryptInt(0);
	public bool isGetOver {
		get{ return cryptGetOver.Param == 1; }
		set{ cryptGetOver.Param = value ? 1 : 0; }
	}
	
	private Utility.CryptInt cryptBloke = new Utility.CryptInt(0);
	private bool mbBloke {
		get{ return cryptBloke.Param == 1; }
		set{ cryptBloke.Param = value ? 1 : 0; }
	}
	private float mFadetimer;

	public float mInvisibleAlpha;

	public bool mbDebugEndressHit = false;

	public GameObject getChild { get { return childCol; } }
	public GameObject getChildGimmick { get { return childColGimmick; } }

	public void Awake()
    {
		Transform playparent = transform.GetChild (0).transform;
		Transform[] children = playparent.GetComponentsInChildren<Transform> ();

		//settingData 
		mName = playparent.name.Substring(6, playparent.name.Length - 6);
		Dictionary<string, GimmickProperty> propertys = GimmickProperty.GetAll();
		// The first entry whose key occurs anywhere in the child's name wins, so with overlapping
		// keys the result follows dictionary enumeration order.
		foreach( KeyValuePair<string, GimmickProperty> property in propertys )
		{
			if (playparent.name.Contains (property.Key)) 
			{
				mDurability       = property.Value.durability;
				breakEffect      = property.Value.break_eft;
				hitEffect        = property.Value.hit_eft;
				breakSe          = property.Value.break_se;
				hitSe            = property.Value.hit_se;	
				isDestroyable    = ((property.Value.breakable == 1) ? true : false);	
				isGetOver        = ((property.Value.getover == 1) ? true : false);	
				mInvisibleAlpha = property.Value.alpha;
				break;
			}
		}

		// GetComponentsInChildren includes the child itself at index 0, so index 1 is its first
		// descendant; a second collider object is kept only when exactly three transforms exist.
		if (children.Length > 1) 
		{
			childCol = children[1].gameObject;

			if(children.Length == 3)
			{
				childColGimmick = children[2].gameObject;
			}
		}

		mbBloken = false;
		mFadetimer = 0;

		//チュートリアル用は貫通判定
		if (LocationEntityBase<Quest>.getInstance () && LocationEntityBase<Quest>.getInstance ().IsFirstTutorialStage ()) {
			mbDebugEndressHit = true;
		}

		setGimmickBuff ();
	}
	
	public void Update()
	{
		if (mbBloke) {
			//親をOFF
			gameObject.SetActive (false);
		}else if (mbBloken) {
			//マテリアルを透明度をあげて消す演出
			mFadetimer += Time.deltaTime;
			// Once 0.3 seconds of frame time have accumulated, the object is deactivated and
			// mbBloke is set, so later frames take the first branch.
			if (mFadetimer > 0.3f) {
				mFadetimer = 0.3f;
				gameObject.SetActive(false);
				mbBloke = true;
				mbBloken = false;
			} else {
			}
		} else if (mbDamage) {
			mFadetimer += Time.deltaTime;
			if (mFadetimer > 0.1f) {
				mFadetimer = 0;
				mbDamage = false;
			} else {
			}
		}
	}

	//ダメージ計算
	public bool addGimmickDamage(AppCharacter chr)
	{
		// Blocks that are not destroyable return false with no effects, sounds or buffs.
		if (isDestroyable) {
			// Example: base power 1 plus two active BOX_BREAK_UP buffs with mParam 2 and 3 gives
			// 6; durability 5 drops to -1, is clamped to 0 and the block breaks.
			int power = 1;
			foreach (Buff buff in chr.BuffList) {
				if (buff.mType == Buff.eEffectiveType.BOX_BREAK_UP) {
					if (!buff.IsApplyTiming (chr))
						continue;
					power += buff.mParam;
				}
			}

			mDurability -= power;
			// Tutorial and debug modes add the power back so durability never falls, while hit
			// sounds, effects and hit buffs still run.
			if ( mbDebugEndressHit || SystemBase<BattleSystem>.Instance.mDebugBoxNeverBroken ) {
				mDurability += power;
			}

			if (mDurability <= 0) {
				mDurability = 0;
				mbBloken = true;
				//ギミック破壊時のエフェクト
				if (!string.IsNullOrEmpty (breakEffect)) {
					SystemBase<EffectControlSystem>.Instance.CreateEft (gameObject, breakEffect, "Joint");
				}
				//SE
				if( !System.String.IsNullOrEmpty(breakSe) ) {
					SystemBase<AudioManager2>.Instance.ReqSE( breakSe , null);
				}
				
				//爆発で壊されたときのみバフを適用
				applyGimmickBreakEffective(chr, true);

				if (childCol != null) {
					childCol.SetActive (false);
				}
				if (childColGimmick != null) {
					childColGimmick.SetActive (false);
				}

				// ♪壊したブロックの数
				LocationEntityBase<Quest>.getInstance().playlog.GimmickBreak++;
				// When the hitter carries the poison flag and a final damaging character is
				// recorded, the broken box is credited to that character instead.
				if( Utility.tstFLAG(chr.mAnmF, POISON_DMG_FLAG) && chr.mFinalTakeDamegeChr != null ) {
					chr.mFinalTakeDamegeChr.mBreakBoxCount ++;
				}else {
					chr.mBreakBoxCount ++;
				}
				return true;
			}

			//いろんな当たり判定から呼ばれるので複数回呼ばれる対策のタイマー
			//SE
			if(!string.IsNullOrEmpty(hitSe)) {
				SystemBase<AudioManager2>.Instance.ReqSE( hitSe , null);
			}

			//ギミック被弾時のエフェクト
			if(!string.IsNullOrEmpty(hitEffect)) {
				SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, hitEffect, "Joint");
			}


			mbDamage = true;

		//爆発以外のヒット
		applyGimmickBreakEffective(chr, false);

		}
		return false;
	}

	private void setGimmickBuff()
	{
		Dictionary<string, GimmickParam> gimmicks = GimmickParam.GetAll ();

		foreach (KeyValuePair<string,GimmickParam> parameters in gimmicks) 
		{
			// Every matching entry adds one buff, and mRateList gets its chance at the same index;
			// applyGimmickBreakEffective relies on both lists staying in step.
			if(parameters.Value.gimmick_name == mName)
			{
				GimmickParam g = parameters.Value;
				uint faceConditionFlag = 0;
				// Category 3 buffs carry the floor face condition flag, and all others pass 0.
				if(g.category == 3)//floor
				{
					faceConditionFlag  = FACE_CONDITION_FLOOR;
				}
				mBuffList.Add(Buff.CreateBuff(null, 
				                              g.eft_value, 
				                              (Buff.eEffectiveType)g.eft_id, 
				                              (Buff.eBuffTiming)g.eft_timing, 
				                              (Buff.eCountTiming)g.eft_cnttype, 
				                              g.eft_cntvalue, 
				                              string.Format("{0}_{1}",mName,parameters.Key), 
				                              (g.eft_rate == 2 ? true : false),
				                              faceConditionFlag));
				mRateList.Add (g.Rate);
			}
		}
	}

	private void applyGimmickBreakEffective(AppCharacter chr, bool broken)
	{
		int hpRateUp = 0;
		int recommend = 0;
		//buff

		for (int i = 0; i < mBuffList.Count; i++) {
			// On a break, a buff with BREAK_GIMMICK timing is rolled; a buff with HIT_GIMMICK
			// timing is rolled on both hits and breaks, and one with both timings is rolled only
			// once.
			if (mBuffList [i].IsCheckBuffTiming (Buff.eBuffTiming.BREAK_GIMMICK) && broken) {
				//破壊テーブル
				if( mRateList[i] > Random.value )
					chr.applyBuffInstantEffective(null, chr, mBuffList[i], ref hpRateUp, ref recommend, 0, true );
			}
			else if (mBuffList [i].IsCheckBuffTiming (Buff.eBuffTiming.HIT_GIMMICK)) {
				//接触テーブル
				if(mRateList[i] > Random.value)
					chr.applyBuffInstantEffective(null, chr, mBuffList[i], ref hpRateUp, ref recommend, 0, true );
			}
		}

		if( broken ) {
			// The character's own buffs then add to the same hpRateUp and recommend totals.
			chr.BreakGimmickBuffEffective( ref hpRateUp , ref  recommend );
		}else{
			chr.HitGimmickBuffEffective( ref hpRateUp , ref  recommend );
		}

		// recommend is healed as negative damage. An early return here, for a dead character, an
		// enemy outside ghost mode or a missing joint, also skips the hpRateUp damage below.
		if (recommend > 0) {
			if( chr.isDead() ) {
				return;
			}
			if( !LocationEntityBase<Quest>.getInstance().isGhostMode && chr.tag == "Enemys" ) {
				return;
			}
			chr.AddDamage(-recommend, chr, false, false , false);

			//回復のSEとエフェクト
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Cure" , null);

			UnityEngine.Transform j = chr.transform.Find(ChrDefine.GetJointPath("Y_null"));
			if (j == null) {
				Debug.LogError("Error : Joint not found ------------------------------");
				return;
			}
			SystemBase<EffectControlSystem>.Instance.CreateEft(chr.gameObject, j.gameObject, "eff_sk_0020_00", "Joint");
		}

		if (hpRateUp > 0 && !SystemBase<BattleSystem>.Instance.isWinningRun) {
			bool bDeadOK = true;
			// bDeadOK is false when hit points are already zero or below. The damage is attributed
			// to the poison source when the poison flag and that source are both set.
			if( chr.Status.HitPoint <= 0 ) {
				bDeadOK = false;
			}
			AppCharacter attacker = chr;
			if( Utility.tstFLAG(chr.mAnmF, POISON_DMG_FLAG) && chr.mFinalTakeDamegeChr != null ) {
				attacker = chr.mFinalTakeDamegeChr;
			}

			chr.AddDamage(hpRateUp, attacker, bDeadOK , false, false);

			UnityEngine.Transform j = chr.transform.Find(ChrDefine.GetJointPath("breast_j2"));
			if (j == null) {
				Debug.LogError("Error : Joint not found ------------------------------");
				return;
			}

			SystemBase<EffectControlSystem>.Instance.CreateEft(chr.gameObject, j.gameObject, "eff_cm_0001_00", "Joint");
		}
	}
}
