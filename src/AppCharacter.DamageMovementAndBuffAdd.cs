/*
 * Applies damage and healing to a battle character, judges back attacks and element affinity,
 * moves the character each frame with a swept collision check, handles knockback and start-dash
 * speed, and adds or removes buffs. AddDamage picks a label effect using IsBackAttack and
 * CheckAttributeAffinity, passes the hit to mStatus, then sets the DEADORDER flag, may start the
 * finish slow motion through ReqSlowDemo, and charges the attacker's RC gauge. MoveUpdate turns
 * mDir and mSpeed into this frame's mMove and stretches the capsule collider; MoveUpdateFront
 * changes mSpeed through the start dash, push and fatigue phases. LateUpdate then applies mMove,
 * sweeping a sphere from behind the character and calling HitEntry when the current target is
 * reached. addBuff uses the index returned by clearBuff so a buff with the same name is replaced
 * in place.
 */
using UnityEngine;
using Generic = System.Collections.Generic;

public partial class AppCharacter : MonoBehaviour
{
	/// <summary>
	/// ダメージ処理
	/// </summary>
	/// <param name="damage"></param>
	/// <param name="nodeath"></param>
	public void AddDamage(int damage, AppCharacter atkChr, bool nodeath = false, bool isSkill = false, bool isTakeover = false)
	{
		// mDebugNoDamage skips everything, so no label, gauge, voice, kill count or death handling
		// happens.
		if (mDebugNoDamage) {
			return;
		}

		// Negative damage is healing and is ignored for a dead character; positive damage to a
		// dead character still goes through.
		if (isDead(false) && damage < 0)
		{
			return;
		}

		ChrDefine.eDmgLabelEft eDmgEft = ChrDefine.eDmgLabelEft.NONE;

		if (damage > 0)
		{

			// A caller's nodeath request is kept; otherwise checkEndure decides from this damage
			// amount whether the hit is non-lethal.
			nodeath = (nodeath) ? true : this.checkEndure(damage);

			{ // 残HP減少
				var chrIcon = this.gameObject.GetComponent<AppCharacter>();
				// The icon damage draw is requested before mStatus.AddDamage below has lowered the
				// HP.
				SystemBase<BattleSystem>.Instance.ChrIconDamageDraw(chrIcon);
			}
		
			// 攻撃してくるキャラが攻撃してきた時の演出を再生する
			if (atkChr) {
				if(isTakeover)
				{
					// Takeover hits show no label, and they neither trigger the back attack
					// request nor count toward BackAttackCount.
					eDmgEft = ChrDefine.eDmgLabelEft.NONE;
				}
				else
				{
					// 味方キャラによる攻撃の時、攻撃キャラが味方キャラへの背面攻撃であるか
					if (SystemBase<BattleSystem>.Instance.IsPlayerAtk && atkChr.IsBackAttack(this) && !(this.tag == "Players"))
					{
						// This label needs the player phase, the attacker behind this character
						// per IsBackAttack, and a target not tagged Players; each such hit adds
						// one to the quest play log's BackAttackCount.
						eDmgEft = ChrDefine.eDmgLabelEft.BACK_ATTACK;
						if(SystemBase<BattleSystem>.Instance.mBackAtkControl != null)
						{
							SystemBase<BattleSystem>.Instance.mBackAtkControl.requestBackAttack();
						}
						Quest info = LocationEntityBase<Quest>.getInstance();
						info.playlog.BackAttackCount++;
					}

					// 味方キャラによる攻撃の時、ダメージを受けるキャラと属性の有利不利の関係があるか
					var attr = CheckAttributeAffinity(atkChr.mElement, this.mElement);
					// The affinity label is named the other way round from the affinity. For
					// example, a HARD attacker on a SHARP target gives STRONG, which shows WEAK,
					// or BACK_ATTACK_WEAK when it is also a back attack.
					if (attr == ChrDefine.eAffinity.STRONG) { //　有利な属性の場合
						if (eDmgEft == ChrDefine.eDmgLabelEft.BACK_ATTACK) {
							// 背面攻撃 & 有利属性
							eDmgEft = ChrDefine.eDmgLabelEft.BACK_ATTACK_WEAK;
						} else {
							// 有利属性
							eDmgEft = ChrDefine.eDmgLabelEft.WEAK;
						}
					} else if (attr == ChrDefine.eAffinity.WEAK) { // 不利な属性の場合
						// WEAK affinity shows STRONG, or BACK_ATTACK_STRONG when it is also a back
						// attack.
						if (eDmgEft == ChrDefine.eDmgLabelEft.BACK_ATTACK) {
							// 背面攻撃 & 不利属性
							eDmgEft = ChrDefine.eDmgLabelEft.BACK_ATTACK_STRONG;
						} else {
							// 不利属性
							eDmgEft = ChrDefine.eDmgLabelEft.STRONG;
						}
					}
				}
			}
		} else {
			// Zero damage also ends up here, because only damage > 0 takes the other branch.
			eDmgEft = ChrDefine.eDmgLabelEft.HEAL;
		}

		// This is recorded before the null fallback below, so it can hold null.
		mFinalTakeDamegeChr = atkChr;

		if (atkChr == null)
		{
			Debug.LogWarning("攻撃手が存在しません");
			// From here on atkChr is never null; self-attributed hits are spotted with
			// Equals(this) so the RC gauge is not charged.
			atkChr = this;
		}

		if (this.gameObject.tag == "Players")
		{
			// キャラオフセット
			mStatus.AddDamage(damage, atkChr.gameObject, eDmgEft, nodeath);

			// The HP is read after mStatus.AddDamage, so it already includes this hit.
			float hitpoint = mStatus.HitPoint;
			if (hitpoint <= 0f)
			{
				//ダメージ無しモーションまで行くようにしないとダメ
				animReq(AnimBase.eANIMNO.DAMAGE_HIGH_W, 0.2f, false);
				if (!isDead(false))
				{
					// DEADORDER is set only on the first lethal hit, while the damage animation is
					// requested on every lethal hit.
					Utility.orFLAG(ref mChrF, ChrDefine.CHRF.DEADORDER);
					Debug.Log("Dead Order ----------------------------------------------");
				}

				// The attacker charges its RC gauge with true on a lethal hit and with false on a
				// non-lethal one, in both the player and enemy branches.
				if (damage > 0 && atkChr.Equals(this) == false)
				{
					atkChr.chargeRCGauge(true);
				}
			}
			else
			{
				if (damage > 0)
				{
					// mIsDamageVoiceFirst limits the damage voice to the first damaging hit that
					// leaves the character alive; nothing here clears it.
					if (!mIsDamageVoiceFirst)
					{
						SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.damage_voice, this);
						mIsDamageVoiceFirst = true;
					}
				}

				if (damage > 0 && atkChr.Equals(this) == false)
				{
					atkChr.chargeRCGauge(false);
				}
			}
		}
		else if (mStatus)
		{
			// 敵の場合、ゲージ表示非表示
			mStatus.AddDamage(damage, atkChr.gameObject, eDmgEft, nodeath);

			// Every damaging hit registers this enemy with the gauge list; newAdd is true only
			// when this hit brings HP to zero and the enemy was not yet dead.
			if (damage > 0) {

				bool newAdd = false;

				if(mStatus.HitPoint <= 0)
				{
					if(isDead(false) == false)
					{
						newAdd = true;
					}
				}
				else
				{
					if (!mIsDamageVoiceFirst) {
						// 最初のダメージボイスを再生
						SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.damage_voice, this);
						mIsDamageVoiceFirst = true;
					}
				}

				SystemBase<EnemyGaugeListController>.Instance.addCharacter(this, newAdd);
			}

			if(!isSkill)
			{
				// Skill damage does not change LastDamageEnemy.
				SystemBase<BattleSystem>.Instance.LastDamageEnemy = this;
			}

			float hitpoint = mStatus.HitPoint;
			if (hitpoint <= 0f) {
				if(isDead(false) == false)
				{
					// The finish staging needs a non-skill kill and neither flag bit set (one on
					// the attacker's mEt2F, one on this mNotF); DEADORDER, the kill count and the
					// reload bonus below apply either way.
					if(!isSkill && !Utility.tstFLAG(atkChr.mEt2F, 1073741824u) && !Utility.tstFLAG( mNotF , 256u))
					{
						//初チュートリアル
						if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() &&
							SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 3 && 
							SystemBase<TutorialWindowController>.Instance.TutorialPartStep == 3)
						{
							// This hides the tutorial window only at one step pair of the first
							// tutorial stage.
							SystemBase<TutorialWindowController>.Instance.SetActive(false);
						}


						//フィニッシュ演出スロー時間を計算する。1体目なら1倍、2体目はもう少しスローに、それ以降は召喚時間固定
						float slowtime = BattleSystem.FinishSlowTime;
						// With more than one enemy alive, killrate = min(KillEnemyOfTurn /
						// FinishSlowTimeRateBase, 1) moves the slow time from FinishSlowTime
						// toward FinishSlowTime × FinishSlowTimeMin. Once the kills reach the
						// base, the slow time is exactly FinishSlowTime × FinishSlowTimeMin.
						if (SystemBase<BattleSystem>.Instance.GetAliveEnemyNum () > 1) {
							//このターン何体キルしてるか
							float killrate = Mathf.Min (SystemBase<BattleSystem>.Instance.KillEnemyOfTurn / BattleSystem.FinishSlowTimeRateBase, 1f);
							slowtime = BattleSystem.FinishSlowTime * Mathf.Lerp (1f, BattleSystem.FinishSlowTimeMin, killrate);
						}

						// true marks this as a finish, so ReqSlowDemo runs even if a finish slow
						// is already active.
						ReqSlowDemo(atkChr, slowtime, true);

						RequestFinishBrowText();
						SystemBase<BattleSystem>.Instance.RemoveFinishEffect(new GameObject[] { atkChr.gameObject, gameObject }, 0.2f);

						// 最後の一体はスロー演出を少し待つ
						if (SystemBase<BattleSystem>.Instance.GetAliveEnemyNum () == 1) {
							// This is set when GetAliveEnemyNum reports exactly one enemy at this
							// point.
							SystemBase<BattleSystem>.Instance.isWinningRun = true;
						}

						if(BloodEffectUIControl.Instance != null)
						{
							BloodEffectUIControl.Instance.SetActive(true);
						}
					}

					Utility.orFLAG(ref mChrF, ChrDefine.CHRF.DEADORDER);
					// The kill count goes up after the slow time has been computed, so that
					// computation did not include the current kill.
					SystemBase<BattleSystem>.Instance.AddKillEnemyOfTurn();

					//フィニッシュブローを出したらスキルのリロードが速くなる
					int quickfinish = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("FinishBrowSkillReloadUp");
					// The attacker's SkillCount goes down by the parameter unless
					// Weapon.mbBrokenQuinke is set; no lower bound is applied here.
					if(quickfinish > 0 && !Weapon.mbBrokenQuinke){
						atkChr.Status.SkillCount -= quickfinish;
					}

					if (atkChr.Equals(this) == false)
					{
						atkChr.chargeRCGauge(true);
					}

					Debug.Log("Dead Order ----------------------------------------------");
				} 
				else if (damage > 0 && atkChr.Equals(this) == false)
				{
					// A hit that reaches zero HP on an already dead enemy counts as non-lethal for
					// gauge charging.
					atkChr.chargeRCGauge(false);
				}
			} else if (damage > 0 && atkChr.Equals(this) == false)
			{
				atkChr.chargeRCGauge(false);
			}
		}
	}

	private float CalcTakeoverDamage(AppCharacter atkChr)
	{
		float rate = 0f;

		return rate;
	}

	public ChrDefine.eAffinity CheckAttributeAffinity(ChrDefine.eElement atkElement, ChrDefine.eElement takeElement)
	{
		// Equal elements, or NONE on either side, give no affinity. Otherwise HARD is strong
		// against SHARP, GALE against HARD and SHARP against GALE, and the reverse pairs are WEAK.
		// Any other pair falls through to NONE.
		if (atkElement == takeElement) { // 属性の関係なし
			return ChrDefine.eAffinity.NONE;
		}

		if (atkElement == ChrDefine.eElement.NONE) { // 攻撃側が特定無効属性のため無効
			return ChrDefine.eAffinity.NONE;
		}

		if (takeElement == ChrDefine.eElement.NONE) { // ダメージを受ける側が特定無効属性のため無効
			return ChrDefine.eAffinity.NONE;
		}

		if (takeElement == ChrDefine.eElement.SHARP) {
			if (atkElement == ChrDefine.eElement.HARD) { // 属性の関係が良い
				return ChrDefine.eAffinity.STRONG;
			}
			if (atkElement == ChrDefine.eElement.GALE) { // 属性の関係が悪い
				return ChrDefine.eAffinity.WEAK;
			}
		} else if (takeElement == ChrDefine.eElement.HARD) {
			if (atkElement == ChrDefine.eElement.GALE) { // 属性の関係が良い
				return ChrDefine.eAffinity.STRONG;
			}
			if (atkElement == ChrDefine.eElement.SHARP) { // 属性の関係が悪い
				return ChrDefine.eAffinity.WEAK;
			}
		} else if (takeElement == ChrDefine.eElement.GALE) {
			if (atkElement == ChrDefine.eElement.SHARP) { // 属性の関係が良い
				return ChrDefine.eAffinity.STRONG;
			}
			if (atkElement == ChrDefine.eElement.HARD) { // 属性の関係が悪い
				return ChrDefine.eAffinity.WEAK;
			}
		}

		return ChrDefine.eAffinity.NONE;
	}

	public float CalcElementDamageRate(ChrDefine.eElement atkElement)
	{
		//属性によるダメージ補正
		float ELEMENT_FORCE = 0f;

		// This character is the defender here. The result is an additive offset, not a multiplier:
		// -0.25 for STRONG, 0.5 for WEAK, and 0 otherwise.
		ChrDefine.eAffinity attr = CheckAttributeAffinity(atkElement, this.mElement);
		
		// マッチングがあるかどうか
		if (attr == ChrDefine.eAffinity.STRONG)
		{ //　有利な属性の場合
			ELEMENT_FORCE = -0.25f;
		}
		
		// 不利属性のため 50% 増加
		if (attr == ChrDefine.eAffinity.WEAK)
		{
			ELEMENT_FORCE = 0.5f;
		}

		return ELEMENT_FORCE;
	}

	public float CalcSkillDamageRate(AppCharacter atkChr)
	{
		float rate = 1f;

		return rate;
	}

	public static void DirReflect(ref Vector3 dir, Vector3 normal)
	{
		// Both vectors are passed through BattleSystem helpers before the reflection, and the
		// result is flattened onto the XZ plane.
		dir = Vector3.Reflect(BattleSystem.ClampDirAng(dir), BattleSystem.ClampPos(normal));
		dir.y = 0f;

		// A near-zero result becomes Vector3.zero instead of being clamped again.
		if(dir.magnitude > 0.0001f)
		{
			dir = BattleSystem.ClampDirAng(dir);
		}
		else
		{
			dir = Vector3.zero;
		}
	}
	
	public float CalcPairRate(AppCharacter SupportChr, AppCharacter PlChr) {

		float rate = 1f;

		// ペア条件満たしているか
		if(Utility.tstFLAG(SupportChr.mEt2F , 8192u) && Utility.tstFLAG(PlChr.mEt2F , 8192u)) {
			// The pair rate applies only when both characters carry the same mEt2F flag bit;
			// otherwise the rate stays 1.
			rate = SystemBase<BattleSystem>.Instance.getPairSupportSkillRate();
		}

		return rate;
	}

	private void ReqSlowDemo(AppCharacter atkChr, float time, bool isFinish)
	{
		// While a finish slow is running, non-finish requests are dropped; finish requests always
		// go on.
		if (SystemBase<BattleSystem>.Instance.IsFinishSlow && !isFinish)
		{
			return;
		}

		// The previous camera is saved only when the current one is not FINISH, so chained
		// finishes keep the camera from before the first slow.
		if(SystemBase<BattleCameraSystem>.Instance.GetCurrentCameraId() != BattleCameraSystem.eBCamera.FINISH)
		{
			SystemBase<BattleCameraSystem>.Instance.PrevSlowCameraId = SystemBase<BattleCameraSystem>.Instance.GetCurrentCameraId();
		}
		SystemBase<BattleCameraSystem>.Instance.ShakeStop();
		SystemBase<BattleSystem>.Instance.setFinishSlow(0f, time, 0.15f);

		//スロー演出カメラをセットする
		if(SystemBase<BattleCameraSystem>.Instance.GetCurrentCameraId() != BattleCameraSystem.eBCamera.FINISH)
		{
			// The finish camera is set up only when switching into it; if FINISH is already
			// active, the existing camera is kept as is.
			var obj = SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.FINISH);
			if (obj != null) {
				var script = obj.GetComponent<FinishCamera>();
				if(script != null)
				{
					script.AtkChr = atkChr;
					script.AtkTargetChr = this;
					script.SetupPosition (isFinish);
				}
			}
		}
		else
		{
			//すでにスロー中だった場合、カメラは３個までなので４個目はスロー演出カメラにははいらず、現在のスロー演出カメラ位置を再設定する
		}

		//カメラをもとに戻す
		SystemBase<BattleCameraSystem>.Instance.SelectCameraOrder(SystemBase<BattleCameraSystem>.Instance.PrevSlowCameraId, time);
	}

	private void UpdateFirstTouch(AppCharacter chr)
	{
		// This runs only until FirstTouch is set, which the first call always does. The ATK_MOVE
		// camera is chosen only in the enemy phase and only when neither camera-fix option is on.
		if (!SystemBase<BattleSystem>.Instance.FirstTouch)
		{
			if (!SystemBase<BattleSystem>.Instance.IsPlayerAtk)
			{
				// カメラ固定
				if (SystemBase<BattleSystem>.Instance.ForceFixCamera || SystemBase<BattleSystem>.Instance.OptionFixCamera) { }
				else
				{
					// カメラ設定
					if (chr != null)
					{
						// When chr is null, the targets are left unchanged but the camera still
						// switches.
						SystemBase<BattleCameraSystem>.Instance.Target = gameObject;
						SystemBase<BattleCameraSystem>.Instance.TargetOfTarget = chr.gameObject;
						SystemBase<BattleCameraSystem>.Instance.addTargetList(gameObject);
					}

					// アニメーション開始
					SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE);
				}
			}

			SystemBase<BattleSystem>.Instance.FirstTouch = true;
		}
	}

	private bool CheckSupportSkillRateTrg(AppCharacter chr)
	{
		bool isRateUp = true;

		return isRateUp;
	}

	/// <summary>
	/// 背面攻撃を行っているか
	/// </summary>
	/// <param name="chr">攻撃を受けるキャラ</param>
	/// <returns></returns>
	public bool IsBackAttack(AppCharacter chr) {

		// 攻撃側を外したが、背中攻撃の仕様を見るために攻撃側を向いたままにしてあります(SateTakeing.ctsのmMoveの所)

		bool isBackAttack = false;

		// The vector points from this attacker to the target and is compared with the target's
		// front. A positive dot means the target faces away. Example: an attacker at the origin
		// and a target at (0,0,1) facing (0,0,1) give a dot of 1, a back attack; a side-on hit
		// gives 0, which is not.
		var tmpTarget = chr.transform.position - this.transform.position;
		tmpTarget.Normalize ();

		var frontAngCh = chr.GetFront();
		
		float dot = Vector3.Dot(tmpTarget, frontAngCh);
		
		if ( dot > 0 ) {
			isBackAttack = true;
		}


		return isBackAttack;
	}
	public bool IsBackAttackSelf(Vector3 HitPos)
	{
		bool isBackAttack = false;

		// Same test, with the vector running from the hit position to this character.
		var tmpTarget = this.transform.position - HitPos;
		tmpTarget.Normalize();

		var frontAngCh = this.GetFront();

		float dot = Vector3.Dot(tmpTarget, frontAngCh);

		if (dot > 0)
		{
			isBackAttack = true;
		}

		return isBackAttack;
	}

	public float getBackAttackRate(AppCharacter atkchr)
	{
		// Only non-player targets hit from behind get the configured rate; every other case
		// returns 0, not 1.
		if (this.tag != "Players"&&atkchr && atkchr.IsBackAttack(this))
		{
			//この値が1.0で等倍。背面の場合はダメージが倍くらい
			return SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("BackAttackDamageRate");
		}
		return 0;
	}

	/// <summary>
	/// ダメージカットするスキルの効果が発生するかのテストを行います
	/// </summary>
	/// <param name="atkChr">攻撃者</param>
	/// <returns>発生したかどうか</returns>
	private float GetDamageCutSkillRate(AppCharacter atkChr = null) {
		return 1f;
	}
    //================================================================================
    //    Unity Methods
    //================================================================================
    private void Awake()
	{
		// Awake puts the character into the KAMAE pose with no blend time.
		Setup();
	}
	
	private void Start()
	{
		SetUpChrMarker();		

		// Start runs after Awake, so these keep the stat values as they stand at Start.
		mAttackOrigin = mAttack;
		mDefenceOrigin = mDefence;
		mAddAttackOrigin = mAddAttack;
		mAddSpeedOrigin = mAddSpeed;
		mAddRecoveryOrigin = mAddRecovery;
		mRangeLevelOrigin = mRangeLevel;

		SetModelDir();
		InitMaterial ();
		
		// 目の光り
		initEyeLight ();
	}
	
	private void Update()
	{
		UpdateMain();
		UpdateDebug();
	}
	
	private void LateUpdate()
	{
		UpdateChrMarker();

		// Facing follows mDir only while moving. One mPrgF bit blocks turning; another makes the
		// character face opposite to its move.
		if(mMove.magnitude > 0.0001f)
		{
			if (!Utility.tstFLAG(mPrgF, 1073741824u)) {

				Vector3 dir = mDir;						//盾 バックアタック確認用に、取る側が向く方向に先に変えるのは残す
				if (Utility.tstFLAG( mPrgF, 2147483648u)) {
					dir = -dir;
				}
				SetFront( dir );
			}
		}


		///当たり判定用の移動

		if (mMove.magnitude > 0.0001f)
		{
			// Without target info, the move for this frame is dropped.
			if(mCurrentTargetInfo == null) {
				mMove = Vector3.zero;
			} else { 

				correctMoveDir();

				Vector3 targetPos = Utility.RealisticVector(transform.position + mMove);

				//通り抜けが効いているなら当たり判定を行わない
				if(Utility.tstFLAG(mStateF, 2048u) || 
					Utility.tstFLAG(mNotF, 2048u) ||
					Utility.tstFLAG(mEt2F , 2147483648u)) {
					transform.position =  Utility.RealisticVector(targetPos);
				}
				//当たり判定が効いているなら当たり判定を確認する
				else {

					//ヒットの半径を取得
					float hitRad = BattleSystem.calcHitSphereRad(gameObject);
					bool wall = false;

                    var o_target = mCurrentTargetInfo.mHitTarget.transform;
                    if (o_target.tag != "Wall" && o_target.tag != "Gimmick")
                        wall = false;
                    else
                        wall = true;

					// Shift binds tighter than |, so this is the union of the Layer3D and Map
					// bits.
					int HitLayerMask = 1 << LayerMask.NameToLayer("Layer3D") | 1 << LayerMask.NameToLayer("Map");

					//どっちにしろ現在座標の後ろから当たり判定をしないとちゃんと当たり判定しない時がある
					Vector3 head = transform.position - mDir * mOldMoveRate;

					//移動にあたるか判定する
					RaycastHit[] cast = Physics.SphereCastAll(head, hitRad, mMove, mMove.magnitude + mOldMoveRate, HitLayerMask);
					bool hitExec = false;

					if(cast.Length > 0)
					{
						Generic.List<RaycastHit> castList = new Generic.List<RaycastHit>();

						foreach (var it in cast) {
							castList.Add(it);
						}


						// Each pass picks a hit: the first list entry, replaced by any closer hit
						// whose offset has a dot with mDir above 0.98. If that hit is not the
						// current target's collider, it is removed and the next pass tries again.
						// The pass count equals the hit count, so the list is never empty when
						// read.
						for (int loop=0; loop<cast.Length; loop++)
						{

							// 一番近い位置キャラ（ヒットキャラ）のトランスフォームを判定すると、位置がずれたキャラが当たる場合がある為移動距離で判定している
							// 複数キャラが重なっている場合最も近いキャラとの当たり判定を行うように修正
							float d = castList[0].distance;
							RaycastHit c = castList[0];

							foreach (var it in castList) {
                                if (d > it.distance &&
                                    Vector3.Dot(mDir, it.transform.position- transform.position)> 0.98f)
                                {
                                    d = it.distance;
                                    c = it;
                                }
							}

							if(c.collider.gameObject == mCurrentTargetInfo.mHitTarget.collider.gameObject) {


								// A PIERCE attack against a non-wall target keeps the full move;
								// every other case snaps to mMoveTargetPos at the current height.
								if(AttackType == ChrDefine.eAtkType.PIERCE && wall == false) {
									//壁以外は位置修正なし
									transform.position = targetPos;
								} else {
									//角度がある壁とか
									Vector3 hitPos = mCurrentTargetInfo.mMoveTargetPos;
									hitPos.y = transform.position.y;

									transform.position = Utility.RealisticVector(hitPos);

								}

								// The break limits HitEntry to one call per frame.
								HitEntry();
								hitExec = true;
								break;
							}
							else {
								castList.Remove( c );
							}
						}
						
					}

					//ヒットしてなければ移動だけ完了する
					if(!hitExec) {
						// No target contact means the full move is applied, even if other
						// colliders were swept.
						transform.position = targetPos;
					}
				}
			
			}
		}
		
        if (mMove.magnitude > 0.0001f)
        {
			// Fatigue accrues only while moving; MoveUpdateFront compares it with mFatigueMax.
			mFatigue += DeltaTime;
			mFatigue = BattleSystem.RoundDown(mFatigue);
        }

		// 押し出し移動の開始カウント用
		if (mPushMoveStartCount > 0.0001f)
		{
			// The push countdown stops at exactly 0; while it is above 0.0001, MoveUpdate does
			// nothing.
			mPushMoveStartCount -= DeltaTime;

			if(mPushMoveStartCount <= 0.0001f)
				mPushMoveStartCount = 0f;
		}

		CallHitSE();

		
		//移動でTriggerにしてたが戻ってきた時はOffにする
		if(!Utility.tstFLAG(mEt2F, 1073741824u)) {
			// A trigger collider turns solid again once nothing but this object overlaps 1.5 × the
			// hit radius. This check is skipped while the mEt2F bit is set.
			if(collider.isTrigger == true) {
				Collider[] col = Physics.OverlapSphere(transform.position, BattleSystem.calcHitSphereRad(gameObject) * 1.5f);
				bool isHit = false;
				foreach(Collider it in col) {
					if(it.gameObject == gameObject) {
						continue;
					}
					
					isHit = true;
				}
				
				if(!isHit) {
					collider.isTrigger = false;
				}
			}
		}
		
		// This frame's move length becomes next frame's sweep back-off.
		mOldMoveRate = mMove.magnitude;
    }

    //================================================================================
    //    Studio Methods
    //================================================================================

    private void Setup()
	{
		animReq(AnimBase.eANIMNO.KAMAE, 0.0f, true);
	}
	
	private void OnDrawGizmos()
	{
		// Blue marks the current direction, and red marks the move target while moving.
		if(mDir.magnitude > 0.0001f) {
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(transform.position, 0.2f);
			Gizmos.DrawLine(transform.position, transform.position + mDir);
		}
		
		if(mMove.magnitude > 0.0001f && mCurrentTargetInfo != null) {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(mCurrentTargetInfo.mMoveTargetPos, 0.5f);
			Gizmos.DrawLine(transform.position, mCurrentTargetInfo.mMoveTargetPos);
		}
	}
	
	private void UpdateDebug()
	{
		if(mDebugDeath) {
			// The debug kill deals max HP straight through mStatus, bypassing AddDamage and its
			// staging, and then calls ExecDead.
			mStatus.AddDamage(mStatus.HitPointMax, gameObject, ChrDefine.eDmgLabelEft.NONE, false);
			ExecDead();
			mDebugDeath = false;
		}
	}
	
    public bool IsMoveEnd
    {
        get { return mIsMoveEnd; }
        set { mIsMoveEnd = value; }
    }

    //--------------------------------------------------------------------------------
    //
    //  private Methods
    //
    //--------------------------------------------------------------------------------
    //移動値を計算する
    private void MoveUpdate() {

		//押し出し移動の時は何もしない
		if(mPushMoveStartCount > 0.0001f)
			return;

		// ダメージを受けている時、移動を行わない
		if (Utility.tstFLAG(mEtcF, 16384u)) {
			// While this mEtcF bit is set, mMove keeps its previous value because nothing here
			// resets it.
			return;
		}

		// ショット準備時のときは移動がない
		if (mCurrentAnim.getAnimNo() == AnimBase.eANIMNO.SHOTREADY) {
			return;
		}
	
		// vMove holds mSpeed on every axis, so Scale with mDir gives mDir × mSpeed, which is then
		// multiplied by DeltaTime.
		Vector3 vMove = Vector3.zero;
		
		// 前方移動チェック
		if (!Utility.tstFLAG(mNotF, 2147483648u)) {
			MoveUpdateFront(ref vMove);	// 速度補正
		}

		// 向いている方向を元に移動量を変更する
		Vector3 vDir = mDir;
		vDir.Scale(vMove);

		// 初めの移動値
		mMove = vDir * DeltaTime;
		
		//0.99みたいな値は誤差で丸めてしまう
		//切り捨てると移動先からはみ出てしまう時がある
		mMove = Utility.RealisticVector(mMove);

        //当たり判定の幅を移動距離に適用する
		CapsuleCollider	myCollider = gameObject.GetComponent< CapsuleCollider >();
		if(myCollider == null) {
			// A capsule is added the first time if the object has none.
			myCollider = gameObject.AddComponent< CapsuleCollider >();
		}
		
		float size = mMove.magnitude;

		//移動値が整数だと当たり判定に失敗する時があるのでclamp
		if(size < float.Epsilon) {
			size = 0;
		}

		// The capsule covers the move plus both end caps, with its center offset by half the move
		// along local Z (direction 2). Example: a move of 0.4 with radius 0.5 gives height 1.4 and
		// center z 0.2, or -0.2 when the reverse mPrgF bit is set.
		myCollider.height = size + myCollider.radius * 2;

		if (Utility.tstFLAG( mPrgF, 2147483648u)) {
			size = -size / 2;
		} else {
			size /= 2;
		}

		myCollider.center = new Vector3(0.0f, 0.0f, size);
		myCollider.direction = 2;
	}

	// 前方移動速度処理
	private void MoveUpdateFront(ref Vector3 vMove) {

		// Zero speed leaves vMove at zero and skips all speed changes.
		if(Mathf.Abs(mSpeed) < 0.0001f) {
			return;
		}

		// mSpeedはSetFrontで正面に進む力全て
		vMove.x += mSpeed;
		vMove.z += mSpeed;
		vMove.y += mSpeed;
		vMove = Utility.RealisticVector(vMove);
		
		//透過効果中は加速しない
		if(Utility.tstFLAG(mEt2F , 1073741824u)) {
			return;
		}

		// Adjust speed.加速しているかどうか（壁に当たっても0.1fぐらい加速しているので問題なし）
		if(!mbStartDashOver) {
			if (mSpeed > RealSpeed) {
				mSpeed += mAccel * DeltaTime;
			}
			
			if (mSpeed <= RealSpeed) {
				mSpeed = RealSpeed;
				mbStartDashOver = true;
			}
			
			if (mSpeed <= 0.0001f) {
				MoveStop();
			}
		}
		
		// バフチェン減速する
		if(Utility.tstFLAG(mPrgF, 16384u)) {
		    if (Utility.tstFLAG(mPrgF, 16384u)) {
		        PushChr();
		    }

		    mSpeed += mAccel * DeltaTime;

		    if (mSpeed <= 0.0001f) {
				Collider[] col = Physics.OverlapSphere(transform.position, BattleSystem.calcHitSphereRad(gameObject));
				bool isTrigger = false;
				foreach(Collider it in col) {
					if(it.isTrigger == true) {
						isTrigger = true;
					}
				}

				if(!isTrigger) {
					MoveStop();
				}
				else {
					mSpeed = 1f;
				}
			}
		}
		
		// Deceleration by duration of operation.動かし続けると疲れて止まる
		bool isFatigue = mFatigue >= mFatigueMax;
		// The brake sound plays once, on the first fatigued frame unless the mAnmF bit is set;
		// after that mAccelSecond changes speed every frame.
		if (isFatigue) {
			
			if(!mbDeceleration) {
				mbDeceleration = true;
				// ブレーキ音を再生する
				
				if(!Utility.tstFLAG(mAnmF , 131072u)) {
					SystemBase<AudioManager2>.Instance.ReqSE("se_Brake");
				}
			}
			
			mSpeed += mAccelSecond * DeltaTime;
			if (mSpeed <= 0.0001f) {
				MoveStop();
			}
		}
    }
	
	//--------------------------------------------------------------------------------
    //
    //  publicMethods
    //
    //--------------------------------------------------------------------------------

    /// <summary>
    /// 射撃開始パラメータをセット
    /// </summary>
    public void SetShootParam(Vector3 dir, float mg)
	{
		if (gameObject.tag == "Players" && mg > 0.0f) {
			SetStartDash();			//敵が離れても一緒のスタートダッシュ率
		} else {
			SetStartDash();
		}
		// SetDir normalizes the direction, and clearing mCurrentTargetInfo makes LateUpdate drop
		// moves until a new target is set.
		SetDir(dir);

		mIsTargetUpdate = true;
		mCurrentTargetInfo = null;

		if (gameObject.tag == "Players") {
			animReq(AnimBase.eANIMNO.SHOTREADY, 0f, false);
		} else if (gameObject.tag == "Enemys") {
			animReq(AnimBase.eANIMNO.SHOTREADY, 0.2f, false);
		}
	}

	/// <summary>
	/// スピードを取得(移動途中なら現在の速度、TOUCH_ENDなら最大速度)
	/// </summary>
	/// <returns>スピード</returns>
	public float GetSpeed()
	{
		// During the start dash this reports RealSpeed, not the dash speed actually in use.
		if(!mbStartDashOver) {
			return RealSpeed;
		}

		return mSpeed;
	}

	/// <summary>
	/// スピードをセット
	/// </summary>
	public void SetSpeed(float speed, bool bFatigue = false, bool resetPushCount = true)
	{
		if(!mbStartDashOver) {
			mSpeed = RealSpeed;
			mbStartDashOver = true;
		}
		
		// The speed is rounded; a result at or below 0.0001 calls MoveStop, which sets it to 0.
		// The start dash always ends here.
		mSpeed = BattleSystem.RoundDown(speed);
		if(mSpeed <= 0.0001f) {
			MoveStop();
		}
		
		mbStartDashOver = true;
		
		// bFatigue puts the character straight into fatigue deceleration on the next
		// MoveUpdateFront.
		if(bFatigue) {
			mFatigue = mFatigueMax;
			mbDeceleration = true;
		}

		if(resetPushCount)
		{
			mPushChrOverCount = 0;
		}
	}

	/// <summary>
	/// 移動開始時の加速に使うスタートダッシュフラグを初期化
	/// </summary>
	public void SetStartDash()
	{
		// This also ends any fatigue-free state only in the sense of resetting the dash; mFatigue
		// and mbDeceleration are not touched.
		float speed = RealSpeed;

		speed *= mStartDashRate;

		mSpeed = speed;
		mbStartDashOver = false;
	}

	public void CalcKnockBack(AppCharacter chr, float rate = 1f, bool motionrequest = true)
	{
		//反撃は完全に吹き飛ぶ

		if (!Utility.tstFLAG( mEt2F , 2147483648u) && 
			Utility.tstFLAG(chr.mNotF, 256u))
			return;

		// 押し出しをキャラの挙動に合わせて調整が必要ならここで行う
		float move = PushPower;
		// Knockback is PushPower minus the target's mDownKnockBack, floored at 0, then scaled.
		// Example: 6 − 1 = 5 at rate 1 gives DAMAGE_HIGH_BUTT and a target speed of 5.
		move -= chr.mDownKnockBack;

		if (move < 0f)
			move = 0f;

		float bR = 0f;
		// A knock-rate buff replaces the given rate instead of multiplying it.
		if ( checkKnockRateChangeBuff(out bR) ) {
			rate = bR;
		}

		move *= rate;

		if (motionrequest) {
			if (move > 4f) {
				chr.animDamageReq(this, AnimBase.eANIMNO.DAMAGE_HIGH_BUTT, 0.0f, false);
			} else {
				chr.animDamageReq(this, AnimBase.eANIMNO.DAMAGE_HIGH_W, 0.0f, false);
			}
		}

		chr.SetSpeed(move);
	}
	
	/// <summary>
	/// 疲労度を取得して登録
	/// </summary>
	public void CalcFatigue( AppCharacter chr )
	{
		// The target inherits this character's fatigue, except before the first attack ends for
		// the turn's starting character, when it gets half of mFatigueMax.
		if (SystemBase<BattleSystem>.Instance.TurnStartChr != this || SystemBase<BattleSystem>.Instance.FirstAttackEnd == true) {
			chr.mFatigue = this.mFatigue;
		} else {
			chr.mFatigue = mFatigueMax / 2f;
		}
	}
	/// <summary>
	/// Dirをセット
	/// </summary>
	public void SetDir(Vector3 dir)
	{
		// Vector3.Normalize leaves a zero vector at zero.
		mDir = dir;
		mDir.Normalize();
		mDir = Utility.RealisticVector(mDir);
	}

	/// <summary>
	/// Dirを取得
	/// </summary>
	public Vector3 GetDir()
	{
		return mDir;
	}
	
	/// <summary>
	/// Frontをセット
	/// </summary>
	/// <param name="dir"></param>
	public void SetFront(Vector3 dir)
	{
		mFaceForward = dir;
		transform.rotation = Quaternion.LookRotation(dir);
	}
	
	/// <summary>
	/// Frontを取得
	/// </summary>
	/// <returns></returns>
	public Vector3 GetFront()
	{
		return mFaceForward;
	}

	/// <summary>
	/// 動ける時間をセット
	/// </summary>
	public void SetPushMoveStartCount(float count)
	{
		mPushMoveStartCount = count;
	}
	
	/// <summary>
	/// 押し出し方向を計算して返す
	/// </summary>
	public static Vector3 CalcPushDir(AppCharacter chr, Vector3 pos)
	{
		return CalcPushDir(chr.transform.position, pos);
	}
	
	/// <summary>
	/// 押し出し方向を計算して返す
	/// </summary>
	public static Vector3 CalcPushDir(Vector3 objectPos, Vector3 pos)
	{
		// The direction points from pos toward objectPos on the XZ plane; a near-zero difference
		// is not normalized.
		Vector3 dir = objectPos - pos;
		dir.y = 0;
		if(dir.magnitude > 0.0001f) {
			dir.Normalize();
		}

        return BattleSystem.ClampDirAng(dir);
	}
	
	/// <summary>
	/// 移動を止める
	/// </summary>
	public void MoveStop()
	{
		//モーション終了で移動を止める
		mSpeed = 0;
		ClearTrailEft();
		
		CapsuleCollider	myCollider = gameObject.GetComponent< CapsuleCollider >();

		//当たり判定を無効化
		if(myCollider != null) {
			// The collider is switched off and back on, so it ends up enabled.
			myCollider.enabled = false;
			myCollider.enabled = true;
		}
	}
	
	/// <summary>
	/// 移動を止めているか
	/// </summary>
	public bool IsMoveStop()
	{
		// Both the speed and this frame's move must be near zero.
		if(mSpeed < 0.0001f && mMove.magnitude < 0.0001f) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 移動を途中で止めているか
	/// </summary>
	/// <returns></returns>
	public bool IsMoveBreaking()
	{
		return mbDeceleration;
	}

	private void correctMoveDir()
	{
    }
    
	/// <summary>
	/// 衝突してきたキャラに加える力を計算する
	/// </summary>
	private void CalcSpeed(AppCharacter chr)
	{
		// プレイヤーキャラとエネミーキャラの押し合いか？
		float passiveSkillRate = GetPushPowerCutPassiveSkillRate(chr);

        Debug.Log("CalcSpeed PassiveSkillRate {0} ======================================================================", passiveSkillRate);
        
		// 突進力の計算
		float chrMoveSpeed = mSpeed * passiveSkillRate;
		
		// This threshold is 6, while CalcKnockBack switches animations at 4.
		if(chrMoveSpeed > 6f) {
			chr.animDamageReq(this, AnimBase.eANIMNO.DAMAGE_HIGH_BUTT, 0.0f, false);
		} else {
			chr.animDamageReq(this, AnimBase.eANIMNO.DAMAGE_HIGH_W, 0.0f, false);
		}
			
		chr.SetSpeed(chrMoveSpeed);
	}

	/// <summary>
	/// 突進力カットするスキル効果が発生するかのテストを行います
	/// </summary>
	/// <param name="chr">攻撃されるキャラクター</param>
	/// <returns>発生率</returns>
	private float GetPushPowerCutPassiveSkillRate(AppCharacter chr)
	{
		if (gameObject.tag != "Enemys") {
			return 1.0f;
		}
		
		// プレイヤーキャラに当たった時のみ反応
		if (chr.gameObject.tag != "Players") {
			return 1.0f;
		}
		
		// 突き飛ばされる側のキャラの攻撃フェーズ時は発動しない
		if (SystemBase<BattleSystem>.Instance.IsPlayerAtk) {
			return 1.0f;
		}

		float rate = 1.0f;

		return rate;
	}

	/// <summary>
	/// バフ付与
	/// </summary>
	/// <param name="buff">バフデータクラス</param>
	/// <param name="setEffective">バフスタータスの有効フラグを設定するかどうか</param>
	/// <returns>新規付与 = True, 重複付与 = False</returns>
	public bool addBuff(Buff buff, bool setEffective = true, bool passiveStartup = false, bool hpNoSet = false)
	{
		// If a buff with the same name exists, it is replaced at the same index to keep the list
		// order; otherwise the new buff is appended. passiveStartup turns off the reset flag on
		// the clear.
		bool IsExists = false;
		int recordIndex = -1;
		
		//すでに効果がついている場合はこれまでのバフを消して新しいバフに置き換える
		IsExists = clearBuff(buff.mName, out recordIndex, !passiveStartup, false );
		
		if(IsExists) {
			BuffList.Remove(BuffList[recordIndex]);
			BuffList.Insert(recordIndex, buff);
		} else {
			//新規でバフをかける（動的配列に追加する）
			BuffList.Add(buff);
		}

		// Status effects apply at once only for turn-timed buffs that pass CheckBeginBuff, and
		// only outside buff setup mode.
		if ( buff.IsCheckTurnApplyTiming && CheckBeginBuff(buff) && !SystemBase<BattleSystem>.Instance.isSetupBuffMode) {
			applyBuffStatusEffective(buff, !setEffective, passiveStartup);
		}
			
		if(setEffective && !hpNoSet) {
			//パッシブスキルで削除が行われたとき、バフ付与処理とぶつかるので
			//すでにバフがかかっている時は何もしない
			if(IsExists) {
				// For a replaced buff, the life change is not applied again.
				return !IsExists;
			}
			
			// 命数かけます
			if (buff.IsCheckTypeLifeChangeBuff && buff.IsApplyTiming(this)) {
				
				// オブジェ倍率
				int boostRate = buff.mParam * buff.getBoostConditionRate( this );
				
				// The HP change comes from mRate, mParam × the boost condition rate, and base HP.
				// LIFE_UP adds it; any other life-change type subtracts it.
				float hp = AddTypeCalc(buff.mRate, boostRate, Status.HitPointBase);
				
				if (buff.mType == Buff.eEffectiveType.LIFE_UP) {
					mStatus.SetAddLife(hp, true);
				} else {
					mStatus.SetAddLife(-hp, false);
				}
			}
		}

		return !IsExists;
	}

	/// <summary>
	/// バフの情報をリフレッシュ
	/// </summary>
	public void refreshBuff() {
		// Nothing happens unless isRefreshBuffList is set. Iterating backward lets removals leave
		// earlier indices valid.
		if (!isRefreshBuffList) {
			return;
		}
		
		// バフ効果切れのバフを削除
		for (int i = BuffList.Count - 1; i >= 0; i--) {
			Buff buff = BuffList[ i ];
			if (buff.isClear) {
				BuffList.Remove( buff );
			}
		}
		
		isRefreshBuffList = false;
	}

	/// <summary>
	/// バフ消し
	/// </summary>
	/// <param name="buffname"></param>
	/// <param name="reset"></param>
	/// <param name="hpReset"></param>
	/// <returns></returns>
	public bool clearBuff(string buffname, bool reset = true, bool hpReset = true) {

		Buff foundBuff = null;
		
		// A missing name returns false without calling the Buff overload.
		if (findBuff(buffname, out foundBuff)) {
			return clearBuff(foundBuff, reset, hpReset);
		}
		
		return false;
	}

	/// <summary>
	/// バフ消し
	/// </summary>
	/// <param name="buffname"></param>
	/// <param name="index"></param>
	/// <param name="reset"></param>
	/// <param name="hpReset"></param>
	/// <returns></returns>
	public bool clearBuff(string buffname, out int index, bool reset = true, bool hpReset = true) {

		Buff foundBuff = null;
		
		index = -1;

		if (findBuff(buffname, out foundBuff, out index)) {
			// index comes from findBuff. addBuff replaces in place only when this returns true;
			// otherwise it appends.
			return clearBuff(foundBuff, reset, hpReset);
		}
		
		return false;
	}

}
