/*
 * Runs a battle character's per-frame animation choices and its life-cycle changes. The take-on,
 * attack and damage updates read and clear bit flags in mPrgF, mAnmF, mEtcF, mDmgF and mChrF, and
 * each returns the next animation number, or -1 when it asks for none. The damage update also
 * spots death, marks it once, and fires the cut-in, hit slow and voice through the battle
 * singletons before it picks a fall animation. Treasure change, revival and ExecDead move the
 * character between alive, dead and treasure by toggling the model, tag and flags and resetting
 * buff modifiers; on death they also shift enemy action counts in BattleSystem. The remaining
 * helpers handle target raycasts, gauge and renderer visibility, selection markers, and hit or
 * trail effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 基本攻撃、スキル攻撃、受けなどのアニメーション制御クラス.
/// </summary>
public partial class AppCharacter : MonoBehaviour
{
	/// <summary>
	/// Acts only once ePRG_nxt is set, and returns -1 until then. It snaps the character to ground
	/// height, clears the stop, push and pad flags, and marks progress as next. It then maps
	/// mAnmNoTakeon to a result: -1 gives TAKEON_E, -2 and -3 give -1, and any other value is
	/// returned as it is. For example, mAnmNoTakeon = TAKEON_S also sets eANM_nlp_now, clears
	/// eANM_qui_now and returns TAKEON_S.
	/// </summary>
	private int anmUpdateTakeon(){
		if(Utility.tstFLAG(mPrgF, ChrDefine.ePRG_nxt)==false){
			return -1;
		}

		// 高さ補正
		var pos = transform.position;
		transform.position = new Vector3(pos.x, 0.0f, pos.z);

		Utility.clrFLAG(ref mPrgF, ChrDefine.ePRG_bstop | ChrDefine.ePRG_btrans);
		// Turning is only allowed to stay on while eETC_ENABLE_GAME is set.
		if(Utility.tstFLAG(mEtcF, ChrDefine.eETC_ENABLE_GAME)==false){
			Utility.clrFLAG(ref mEtcF, ChrDefine.eETC_ENABLE_TURN);
		}
		Utility.clrFLAG(ref mEtcF, ChrDefine.eETC_PUSH_ON|ChrDefine.eETC_PUSH_MUSKLE);
		Utility.clrFLAG(ref mEt2F, ChrDefine.eET2_PUSH_OTHERCHR);
		Utility.clrFLAG(ref mNotF, ChrDefine.eNOT_ENABLE_PAD);

		Utility.clrFLAG(ref mPrgF, ChrDefine.ePRG_pass);
		Utility.orFLAG(ref mPrgF, ChrDefine.ePRG_next);

		if(mAnmNoTakeon == (int)AnimBase.eANIMNO.TAKEON_S){
			Utility.orFLAG(ref mAnmF, ChrDefine.eANM_nlp_now);
			Utility.clrFLAG(ref mAnmF, ChrDefine.eANM_qui_now);
		}

		int nextAnmNo;
		switch(mAnmNoTakeon){
		case -1: nextAnmNo = (int)AnimBase.eANIMNO.TAKEON_E;	break;
		case -2: nextAnmNo = -1;			break;
		case -3: nextAnmNo = -1;			break;
		default: nextAnmNo = mAnmNoTakeon; break;
		}
		return nextAnmNo;
	}
	
	/// <summary>
	/// Sorts the current flags into one of three condition strings, then asks the special-attack
	/// and base-action checks for an animation. outAnimSpeed is passed on to whichever check
	/// produces the result.
	/// </summary>
	private int anmUpdateAttack(ref float outAnimSpeed){
		int nextAnmNo = -1;
		// A frame step under 0.0001 seconds, for example while the game is paused, skips the whole
		// decision and requests no animation.
		if(DeltaTime < (1.0f/10000.0f)){
			return nextAnmNo;
		}

		string condition = "NONE";
		string[] conditionStr = new string[]{
			"STATUS_ATTACK",
			"STATUS_STANDARD",
			"STATUS_OTHER",
		};

		// The checks run in order, and a later match overwrites an earlier one. So damage that
		// carries none of the normal, down, shock or guard bits wins as STATUS_ATTACK even when
		// the character could also act. If any of those four bits is set and neither standard test
		// matched, condition stays "NONE", no case runs, and -1 is returned.
		if (Utility.tstFLAG(mAnmF, ChrDefine.eANM_skill) == false && this.isActOK()){
			condition = conditionStr[1];
		}

		// The masked result has to equal the combined mask, so both eANM_nxt and eANM_loop must be
		// set.
		if (Utility.tstFLAG2(mAnmF, ChrDefine.eANM_nxt | ChrDefine.eANM_loop) == (ChrDefine.eANM_nxt | ChrDefine.eANM_loop)) {
			condition = conditionStr[1];
		}

		if (Utility.tstFLAG(mAnmF, ChrDefine.eANM_dmg) == true
		    && Utility.tstFLAG(mAnmF, ChrDefine.eANM_dmg_normal | ChrDefine.eANM_dmg_down | ChrDefine.eANM_dmg_shock | ChrDefine.eANM_grd) == false) {
			condition = conditionStr[0];
		}

		if (condition == "NONE" && !Utility.tstFLAG(mAnmF, ChrDefine.eANM_dmg_normal | ChrDefine.eANM_dmg_down | ChrDefine.eANM_dmg_shock | ChrDefine.eANM_grd)) {
			condition = conditionStr[2];
		}

		switch(condition){
		case "STATUS_ATTACK":
			{
				// BASIC is the gate. Inside it the NORSAME check runs first, and then ATTACK. A
				// success from ATTACK overwrites any result from NORSAME.
				if(anmCheckSpatk(ChrDefine.eSPATKCHK.BASIC))
				{
					if(anmCheckSpatk(ChrDefine.eSPATKCHK.NORSAME))
					{
						nextAnmNo = anmSpatkSuccess(ref outAnimSpeed);
						if(nextAnmNo >= 0)
						{
						}
					}

					if(anmCheckSpatk(ChrDefine.eSPATKCHK.ATTACK))
					{
						nextAnmNo = anmSpatkSuccess(ref outAnimSpeed);
						if(nextAnmNo >= 0)
						{
						}
					}
				}
				
				// The base action is asked for only when no special attack produced an animation.
				// Passing true marks this as the attack-condition request.
				if(nextAnmNo <= -1)
				{
					nextAnmNo = anmCheckBaseact(true, ref outAnimSpeed);
					if(nextAnmNo >= 0)
					{
					}
				}
			}
			break;

		case "STATUS_STANDARD":
			{
				// Entering the standard state drops the ePRG_cnr and ePRG_cnr_skl flags before
				// anything is chosen.
				Utility.clrFLAG(ref mPrgF, ChrDefine.ePRG_cnr | ChrDefine.ePRG_cnr_skl);

				if(anmCheckSpatk(ChrDefine.eSPATKCHK.BASIC))
				{
					if(anmCheckSpatk(ChrDefine.eSPATKCHK.NORMAL))
					{
						nextAnmNo = anmSpatkSuccess(ref outAnimSpeed);
						if(nextAnmNo >= 0)
						{
						}
					}
				}

				if(nextAnmNo <= -1)
				{
					nextAnmNo = anmCheckBaseact(false, ref outAnimSpeed);
					if(nextAnmNo >= 0)
					{
					}
				}
			}
			break;
			
		case "STATUS_OTHER":
			{
			}
			break;
		}

		// Any accepted animation moves the progress flags from pass to next, as the take-on and
		// damage updates also do.
		if(nextAnmNo >= 0){
			Utility.clrFLAG(ref mPrgF, ChrDefine.ePRG_pass);
			Utility.orFLAG(ref mPrgF, ChrDefine.ePRG_next);
		}

		return nextAnmNo;
	}
	
	/// <summary>
	/// Runs the one-time death reaction, then decides whether the damage sequence ends. It returns
	/// a fall animation, or -1 with ANMCHG set, or -1 with nothing changed.
	/// </summary>
	private int anmUpdateDamage(){
		int nextAnmNo = -1;
		bool bDmStop = false;

		if (isDead(false)) {
			// eCHR_isdead guards the cut-in, hit slow, voice and alive-count decrement so that
			// they happen once per death. Revival clears the flag again.
			if(Utility.tstFLAG(mChrF, ChrDefine.eCHR_isdead) == false) {
				Utility.orFLAG(ref mChrF, ChrDefine.eCHR_isdead);

				if(gameObject.tag == "Players") {
					AttackMenusetting_Getter cip;
					// mAlivePlayerNum is read before it is decremented below, so a value of 1
					// means this character is the last player alive.
					if(SystemBase<BattleSystem>.Instance.mAlivePlayerNum == 1) {
						cip = APEvent_QuestMainMenu.Event_CutIn_DeadFinal(this);
					}else {
						cip = APEvent_QuestMainMenu.Event_CutIn_Dead (this);
					}

					// カットインの時間に合わせてヒットストップを入れる()
					float slow_limit_time = 0.0f;
					if(cip != null) {
						// The hit slow covers the cut-in's run time. For example, tween_movetime
						// 1.0 and tween_start_waittime 0.2 give 1.4, so setHitSlow receives 0.45
						// and 0.95. When the cut-in returns null, the second argument becomes
						// -0.45.
						slow_limit_time = cip.tween_movetime + cip.tween_start_waittime * 2.0f;
					}
					// 最後の味方が倒された時のヒットストップ
					if(SystemBase<BattleSystem>.Instance.mAlivePlayerNum == 1) {
						BattleSystem.Instance.setHitSlow(0.45f, (slow_limit_time - 0.45f), 0.0f, null, null);
					}

					SystemBase<BattleSystem>.Instance.mAlivePlayerNum --;

					SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.pldead_voice, this);
				} else {
					// A boss cut-in plays for the main boss outside ghost mode. In ghost mode it
					// plays for whichever enemy leaves zero enemies alive.
					if(IsMainBoss && LocationEntityBase<Quest>.getInstance().isGhostMode == false) {
						AttackMenusetting_Getter cip = APEvent_QuestMainMenu.Event_CutIn_DeadBoss(this);

						float slow_limit_time = 0.0f;
						if(cip != null) {
							slow_limit_time = cip.tween_movetime + cip.tween_start_waittime * 2.0f;
						}
						// 敵ボスのカットインのヒットストップ
						BattleSystem.Instance.setHitSlow(0.45f, (slow_limit_time - 0.45f), 0.0f, null, null);

						SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.emdead_voice, this);
					}else {
						if(LocationEntityBase<Quest>.getInstance().isGhostMode == true)
						{
							if(BattleSystem.Instance.GetAliveEnemyNum() == 0) {
								AttackMenusetting_Getter cip = APEvent_QuestMainMenu.Event_CutIn_DeadBoss(this);
								
								float slow_limit_time = 0.0f;
								if(cip != null) {
									slow_limit_time = cip.tween_movetime + cip.tween_start_waittime * 2.0f;
								}
								// 敵ボスのカットインのヒットストップ
								BattleSystem.Instance.setHitSlow(0.45f, (slow_limit_time - 0.45f), 0.0f, null, null);
								
								SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.emdead_voice, this);
							}
						}
					}
				}
			}

			// bDmStop can only become true when the character is dead. A living character gets
			// past the check below only through ePRG_dmgr.
			bDmStop = Utility.tstFLAG (mPrgF, ChrDefine.ePRG_dmstop);
		}

		if (bDmStop == false && Utility.tstFLAG (mPrgF, ChrDefine.ePRG_dmgr) == false) {
			return nextAnmNo;
		}

		// Clears the damage stop, recovery and pass bits and the game, turn, guard and push
		// permissions, so the next animation starts from a neutral state.
		Utility.clrFLAG (ref mPrgF, ChrDefine.ePRG_dmstop | ChrDefine.ePRG_dmgr | ChrDefine.ePRG_pass);
		Utility.orFLAG(ref mPrgF, ChrDefine.ePRG_next);
		Utility.clrFLAG (ref mPrgF, ChrDefine.ePRG_bstop);
		Utility.clrFLAG(ref mEtcF, ChrDefine.eETC_ENABLE_GAME | ChrDefine.eETC_ENABLE_TURN | ChrDefine.eETC_ENABLE_GUARD | ChrDefine.eETC_PUSH_ON | ChrDefine.eETC_PUSH_MUSKLE);
		// For a dead character, a butsdn flag gives the special dead fall and a down flag gives
		// DAMAGE_B_R. Otherwise it keeps the current animation but raises ANMCHG.
		if(isDead(false)){
			Utility.clrFLAG(ref mDmgF, ChrDefine.eDMG_recover);
			if(Utility.tstFLAG(mDmgF, ChrDefine.eDMG_butsdn)){
				return (int)AnimBase.eANIMNO.DAMAGE_S_DEAD;
			}
			if(Utility.tstFLAG(mDmgF, ChrDefine.eDMG_down)){
				return (int)AnimBase.eANIMNO.DAMAGE_B_R;
			}
			// The long stiffness flag is dropped only when no quick action is pending and
			// ePRG_nownow is set.
			if((Utility.tstFLAG(mAnmF, ChrDefine.eANM_qui_pend)==false)
			&& (Utility.tstFLAG(mDmgF, ChrDefine.eDMG_longstiff) == true)
			&& (Utility.tstFLAG(mPrgF, ChrDefine.ePRG_nownow) == true)){
				Utility.clrFLAG(ref mDmgF, ChrDefine.eDMG_longstiff);
			}
			Utility.orFLAG(ref mChrF, ChrDefine.CHRF.ANMCHG);
			return nextAnmNo;
		}

		if(Utility.tstFLAG(mDmgF, ChrDefine.eDMG_butsdn))
		{
		}
		else if(Utility.tstFLAG(mDmgF, ChrDefine.eDMG_down))
		{
			// Face-down (eETC_UD) and face-up (eETC_DU) both lead to DAMAGE_B_R. When neither is
			// set, the missing posture is logged and the same animation is still returned.
			if(Utility.tstFLAG(mEtcF, ChrDefine.eETC_UD)){
				return (int)AnimBase.eANIMNO.DAMAGE_B_R;
			}else if(Utility.tstFLAG(mEtcF, ChrDefine.eETC_DU)){
				return (int)AnimBase.eANIMNO.DAMAGE_B_R;
			}else{
				Debug.LogError("anmUpdateDamage:ERROR ダウン時にうつ伏せ、仰向け指定が無い");
				return (int)AnimBase.eANIMNO.DAMAGE_B_R;
			}
		}

		if(nextAnmNo != -1){
			Utility.orFLAG(ref mChrF, ChrDefine.CHRF.ANMCHG);
		}
		return nextAnmNo;
	}
	
	private int anmUpdateDmgStiff() {
		return -1;
	}
	
	private void anmDamageRecover(bool bStiffReset)
	{
	}
	
	private bool updateDmgStiff(ref float fStiff)
	{
		return false;
	}
	
	private int anmUpdateGuard() {
		return (int)AnimBase.eANIMNO.GUARD_END;
	}
	
	private int anmCheckBaseact(bool bAtk, ref float outAnimSpeed){
		return -1;
	}
	
	private bool anmCheckSpatk(ChrDefine.eSPATKCHK mode){
		return false;
	}
	
	private int anmSpatkSuccess(ref float outAnimSpeed){
		return -1;
	}
	
	/// <summary>
	/// True only when there is no special attack of any kind, no eNOT_qui restriction and no
	/// eCHR_noard flag.
	/// </summary>
	private bool isPrgDefault(){
		return ((Utility.tstFLAG(mAnmF, ChrDefine.eANM_isspatk_any) == false) &&
		        (Utility.tstFLAG(mNotF, ChrDefine.eNOT_qui)         == false) &&
		        (Utility.tstFLAG(mChrF, ChrDefine.eCHR_noard)       == false));
	}
	
	/// <summary>
	/// The character can act when progress is in pass, when a next animation was flagged, or when a
	/// non-looping animation has ePRG_bcnato set. The checks run in that order, and the first match
	/// is enough.
	/// </summary>
	private bool isActOK(){
		bool bRet = false;
		if(Utility.tstFLAG(mPrgF, ChrDefine.ePRG_pass) == true){
			bRet = true;
		}
		else if(Utility.tstFLAG(mEtcF, ChrDefine.eETC_NEXTANIM) == true){
			bRet = true;
		}
		else if((Utility.tstFLAG(mAnmF, ChrDefine.eANM_loop) == false) &&(Utility.tstFLAG(mPrgF, ChrDefine.ePRG_bcnato) == true)){
			bRet = true;
		}
		return bRet;
	}
	
	private bool isPadRev(){
		return Utility.tstFLAG(mPrgF, ChrDefine.ePRG_padrev) ? true : false;
	}

	private void AutoTurn()
	{
	}

	private void updateCollision()
	{
	}

	private void updateColAtk()
	{
	}
	
	public void checkColAtkVsColDmg()
	{
	}

	/// <summary>
	/// J_NULL gives the character root's matrix. Any other joint is looked up by its table path
	/// under this transform.
	/// </summary>
	public void getWorldMatrix(ChrDefine.eJoint joint, ref Matrix4x4 mat)
	{
		if(joint != ChrDefine.eJoint.J_NULL){
			mat = this.transform.Find(ChrDefine.JointTbl(joint).jpath).localToWorldMatrix;
		}else{
			mat = this.transform.localToWorldMatrix;
		}
	}

	/// <summary>
	/// does role died
	/// </summary>
	/// <returns><c>true</c>有効（死亡）<c>false</c>無効（生存）</returns>
	public bool isDead(bool bLifeCulc = false)
	{
		// Either the no-life flag or the treasure-life flag counts as dead. A character turned
		// into treasure therefore reads as dead to every caller.
		if(Utility.tstFLAG(mChrF, ChrDefine.eCHR_nolife)) {
			return true;
		}
		if (Utility.tstFLAG(mChrF, ChrDefine.eCHR_TreasureLife)) {
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Reports the activeSelf of the child named "model", which ignores whether any parent is
	/// active. If that child does not exist, it returns false.
	/// </summary>
	public bool isActive()
	{
		bool ret = false;
		Transform search = gameObject.transform.FindChild("model");
		if(search != null){
			ret = search.gameObject.activeSelf;
		}

		return ret;
	}

	private void OnRenderObject()
	{
		// OnRenderObject runs once for each camera. Cameras tagged UICamera are skipped so the
		// debug draw does not appear over the UI.
		if(UnityEngine.Camera.current.tag != "UICamera")
		{
			drawDebug();
		}
	}
	
	private void drawDebug()
	{
	}

	/// <summary>
	/// The target is refreshed only while the character is moving and not idle, or when
	/// mIsTargetUpdate forces it. The force flag is consumed here.
	/// </summary>
	public void updateTarget()
	{
		if(((mSpeed > float.Epsilon)
			&& (Utility.tstFLAG(mAnmF, ChrDefine.eANM_idle) == false))
			|| this.mIsTargetUpdate){
			this.mIsTargetUpdate = false;
			GameObject[] targetCols = null;

			// The explicit list of enemy and player objects is built only in the idle case, which
			// can only be reached through the forced update. While moving, null is passed instead.
			if(Utility.tstFLAG(mAnmF, ChrDefine.eANM_idle)){
				List<AppCharacter> listTmp = new List<AppCharacter>();
				listTmp.AddRange(BattleSystem.Instance.EmList);
				listTmp.AddRange(BattleSystem.Instance.PlList1);
				if(listTmp.Count > 0){
					targetCols = new GameObject[listTmp.Count];
					for(int i=0; i<listTmp.Count; i++){
						targetCols[i] = listTmp[i].gameObject;
					}
				}
			}

			// A direction shorter than 0.0001 skips the raycast and leaves the previous target
			// info in place.
			if(mDir.magnitude > 0.0001f){
				RaycastHit hit;
				if(BattleSystem.CalcHitObj(out hit,
				                           this.transform.position,
				                           mDir,
				                           this.gameObject,
				                           targetCols)){
					this.updateCurrentTargetInfo(hit);
				}else{
					Debug.LogError("RaycastAll: not hit {0}, pos x={1}, y={2}, z={3}, dir x={4},y={5},z={6}",
					                          this.gameObject.name, 
					                          this.transform.position.x, 
					                          this.transform.position.y,
					                          this.transform.position.z,
					                          mDir.x, 
					                          mDir.y, 
					                          mDir.z);
					// On a miss the character is moved to the world origin, and the same ray is
					// cast again from there.
					this.transform.position = Vector3.zero;
					if(BattleSystem.CalcHitObj(out hit,
					                         this.transform.position,
					                         mDir,
					                         this.gameObject,
					                         targetCols)){
						this.updateCurrentTargetInfo(hit);
					}else{
						Debug.LogError("RaycastAll 2: not hit {0}, x={1}, y={2}, z={3}, dir x={4},y={5},z={6}",
						               this.gameObject.name, 
						               this.transform.position.x, 
						               this.transform.position.y,
						               this.transform.position.z,
						               mDir.x, 
						               mDir.y, 
						               mDir.z);
					}
				}
			}

		}
	}

	/// <summary>
	/// Builds a new TargetInfo from the hit: the hit point becomes the move target and the current
	/// position becomes the start. The character controller is filled in only when the hit
	/// collider's own object has an AppCharacter.
	/// </summary>
	public void updateCurrentTargetInfo(RaycastHit hit)
	{
		this.mCurrentTargetInfo = new BattleSystem.TargetInfo();
		this.mCurrentTargetInfo.mHitTarget = hit;
		this.mCurrentTargetInfo.mMoveTargetPos = this.mCurrentTargetInfo.mHitTarget.point;
		this.mCurrentTargetInfo.mStartPos = this.transform.position;
		this.mCurrentTargetInfo.mTargetChrCtrl = null;
		this.mCurrentTargetInfo.mTargetObj = this.mCurrentTargetInfo.mHitTarget.collider.gameObject;
		AppCharacter chara = this.mCurrentTargetInfo.mHitTarget.collider.gameObject.GetComponent<AppCharacter>();
		if(chara != null){
			this.mCurrentTargetInfo.mTargetChrCtrl = chara;
		}
	}
	
	/// <summary>
	/// Writes the name of the enabled animation state with the highest weight. The start value of
	/// -1 lets a weight of 0 qualify, and a tie keeps the state found first. If no state is
	/// enabled, playing is left unchanged.
	/// </summary>
	public void getCurrentMotion(ref string playing)
	{
		float weight = -1.0f;
		if (animation == null) {
			return;
		}
		foreach (AnimationState state in animation) {
			if (state.enabled && state.weight > weight) {
				playing = state.name;
				weight = state.weight;
			}
		}
	}

	public void ReqTargetInfo(BattleSystem.TargetInfo targetInfo)
	{
	}

	public void ReqTargetInfo(Queue<BattleSystem.TargetInfo> targetInfoQueue)
	{
	}

	/// <summary>
	/// Hides or shows the gauge and the whole GameObject together.
	/// </summary>
	public void setVisible(bool b)
	{
		this.mStatus.VisibleGauge = b;
		this.gameObject.SetActive(b);
	}

	public void setDraw(bool b)
	{
		// Renderers are toggled even on an inactive model. The gauge and HP circle are updated
		// only when the model child is active.
		Renderer[] rendererList = this.gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in rendererList){
			r.enabled = b;
		}

		if(isActive() == false){
			return;
		}

		this.mStatus.VisibleGauge = b;

		// The HP circle is optional. Unity's object bool check skips it when it is missing or
		// destroyed.
		if (HPCircle) {
			HPCircle.setActive = b;
			HPCircle.gameObject.SetActive(b);
		}
	}

	public void setVisibleGauge(bool b)
	{
		if(isActive() == false){
			return;
		}

		this.mStatus.VisibleGauge = b;
	}

	public StatusController getStatus()
	{
		return this.mStatus;
	}


	/// <summary>
	/// Undoes every additive buff modifier. The range level goes back to RangeOrigin, and the
	/// attack-type override is set to INVALID.
	/// </summary>
	public void ReturnToOriginParam()
	{
		mRangeLevel = RangeOrigin;
		mAddAttack = 0.0f;
		mAddSpeed = 0.0f;
		mAddPushPower = 0.0f;
		mDownKnockBack = 0.0f;
		mAddLife = 0.0f;
		mAddRange = 0;
		mAddWallRange = 0.0f;
		mAddWallRangeRate = 0.0f;
		mAddSkillRange = 0;
		mChangeAttackType = ChrDefine.eAtkType.INVALID;
		mAddActiveSkillLevel = 0;
	}

	/// <summary>
	/// Hides the gauge, the model and the object, then flags the character as treasure. After that,
	/// isDead and IsTreasure both report true.
	/// </summary>
	public void ChangeTreasureModel()
	{
		// ゲージは非表示にする
		mStatus.VisibleGauge = false;
		Transform search = gameObject.transform.FindChild("model");
		if(search != null) {
			search.gameObject.SetActive(false);
		}
		gameObject.SetActive(false);

		// トレジャーになった
		Utility.orFLAG(ref mEt2F, ChrDefine.eET2_TreasureMonster);

		// An SP skill that has ended or still has turns left is cancelled, and the skill counter
		// refills to its maximum.
		if (mIsEndSPSkill || mSPSkillKeepTurn > 0) {
			mIsUseSPSkill = false;
			mStatus.SkillCount = mStatus.SkillCountMax;
			mIsEndSPSkill = false;
		}

		if(IsSPSkill()) {
			// 武装形態スキル使用後処理
			// 有効スキルクリア
			ClearEffectiveSPSkillList();
		}
		
		mSPSkillKeepTurn = 0;
		
		// 追加情報をリセットする
		ReturnToOriginParam();

		// チャラーカーソルのリセット
		SetUpChrMarker();
	}

	/// <summary>
	/// The object is activated before its model, because a child cannot become active while its
	/// parent is inactive. All death and treasure flags are cleared, so a later death runs the
	/// one-time reaction again.
	/// </summary>
	public void ReviveCharaModel()
	{
		// ゲージは表示する
		mStatus.VisibleGauge = true;
		gameObject.SetActive(true);
		Transform search = gameObject.transform.FindChild("model");
		if(search != null) {
			search.gameObject.SetActive(true);
		}

		// 状態を０にする。
		Utility.clrFLAG(ref mChrF, ChrDefine.eCHR_nolife | ChrDefine.eCHR_TreasureLife | ChrDefine.eCHR_isdead | ChrDefine.CHRF.DEADORDER);
		Utility.clrFLAG(ref mEt2F, ChrDefine.eET2_TreasureMonster);
		// The tag is set before SetUpChrMarker, so the marker resolves to PLAYER.
		tag = "Players";

		// 追加情報をリセットする
		ReturnToOriginParam();

		// チャラーカーソルのリセット
		SetUpChrMarker();

		// デフォルトマテリアルの格納
		SetDefaultMaterial();

		// The << operators bind before |. For example, if Layer3D were layer 8 and Map layer 9,
		// the mask would be 256 | 512 = 768.
		int castlayer = 1 << LayerMask.NameToLayer("Layer3D") | 1 << LayerMask.NameToLayer("Map");
		Collider[] colliders = Physics.OverlapSphere(transform.position, BattleSystem.calcHitSphereRad(gameObject), castlayer);
		if(colliders.Length > 0) {
			// A single overlap that is this character's own collider needs no push.
			if (colliders.Length == 1 && colliders[0].gameObject == gameObject){
			}
			else{
				// 自分以外にコリジョンがあったので押し返す
				bool is_pushcol = false;
				AppCharacter pushobj = null;
				// Only the last AppCharacter found among the overlapping colliders is pushed.
				// Colliders without that component count only toward the overlap test.
				foreach(Collider c in colliders) {
					if(c.gameObject == gameObject) {
						continue;
					}
					AppCharacter ach = c.GetComponent<AppCharacter>();
					if(ach != null) {
						pushobj = ach;
						is_pushcol = true;
					}
				}
				if(is_pushcol) {
					pushobj.PushChrOn();
				}
			}
		}

		// 待機モーション
		animReq(AnimBase.eANIMNO.KAMAE, 0.0f, true);

		SetEffectApply();
	}

	public void ReviveEnemyCharaModel()
	{
		// もし死亡データに保存されていた場合は消す
		KillEnemyData kdata = null;
		// Matches kill records by object name. If several match, only the last one found is
		// removed.
		foreach(KillEnemyData k in BattleSystem.Instance.KillEmDataList) {
			if(k.Name == this.name) {
				kdata = k;
			}
		}
		if(kdata != null) {
			BattleSystem.Instance.KillEmDataList.Remove(kdata);
		}

		// ゲージは表示する
		mStatus.VisibleGauge = true;
		Transform search = gameObject.transform.FindChild("model");
		if(search != null) {
			search.gameObject.SetActive(true);
		}

		gameObject.SetActive(true);

		// The treasure money credited for this enemy is taken back from the battle's total.
		BattleSystem.Instance.SubGetMoney(mTreasureMoney);

		// 状態を０にする。
		Utility.clrFLAG(ref mChrF, ChrDefine.eCHR_nolife | ChrDefine.eCHR_TreasureLife);
		Utility.clrFLAG(ref mEt2F, ChrDefine.eET2_TreasureMonster);
		tag = "Enemys";

		// 追加情報をリセットする
		ReturnToOriginParam();

		// チャラーカーソルのリセット
		SetUpChrMarker();

		// デフォルトマテリアルの格納
		SetDefaultMaterial();

		// 待機モーション
		animReq(AnimBase.eANIMNO.KAMAE, 0.0f, false);

		SetEffectApply();
	}
	
	/// <summary>
	/// Human and hybrid characters that have a main quinque get their weapon repaired and their
	/// add-skill timers reset. Then buff life is reapplied and HP is refilled to the maximum.
	/// </summary>
	public void ReviveCharaParam()
	{
		if(this.RaceType == ChrDefine.eRace.HUMAN
			|| this.RaceType == ChrDefine.eRace.HYBRID)
		{
			if(this.MainWeapon.mMainQuinque.mbHave){
				this.MainWeapon.mbBrokenQuinke = false;
				foreach(var value in this.mAddSkill){
					value.resetAddSkillUpdate();
				}
			}
		}

		int addlife;
		addlife = getBuffInfoAddLife(false);
		Status.AddLife = addlife;
		Status.HitPoint = Status.HitPointMax;
	}

	public bool IsTreasure()
	{
		if(Utility.tstFLAG(mEt2F, ChrDefine.eET2_TreasureMonster)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Marks real death, replacing treasure life with no-life, plays DEAD, and clears the
	/// skill-lock state bits and the death-related buffs. It then adjusts the enemy action counts.
	/// </summary>
	public void ExecDead()
	{
		Utility.clrFLAG(ref mChrF, ChrDefine.eCHR_TreasureLife);
		Utility.orFLAG(ref mChrF, ChrDefine.eCHR_nolife);
		animReq(AnimBase.eANIMNO.DEAD, 0.0f, false);
		Utility.clrFLAG(ref mStateF, ChrDefine.eSTAT_SSFAIL | ChrDefine.eSTAT_SSCNGLOCK | ChrDefine.eSTAT_PASSSKLLOCK);

		DeadCleanBuff(false);
		CharacterDeadBuffEffective();

		// 99 works as a threshold that leaves enemies alone. Only an enemy whose count is above 99
		// would be decremented while it stays at 99.
		int atkCount = 99;

		// 自分が死んだので、行動数による移動を反映させる
		if(this.tag == "Enemys") {
			BattleSystem.Instance.AddKillEmData(this);
		} else {
			bool nflag = false;
			// For a dead player, this finds the first enemy after it in attack order, unless the
			// player is first in that order. The same iteration that sets nflag cannot match,
			// because this character is not tagged Enemys.
			foreach(var c in BattleSystem.Instance.AttackOrderList) {
				// 次のキャラクターのチェック
				// 死んだキャラクターはスキップ
				if(c == this && c != BattleSystem.Instance.AttackOrderList[0]) {
					nflag = true;
				}
				if(nflag && c.tag == "Enemys") {
					Debug.Log("*************chr.Status.AtkCount[{0}]***************", c.Status.AtkCount);
					atkCount = c.Status.AtkCount;
					break;
				}
			}
		}

		// 死亡していないキャラで、行動数が同じキャラが２人以上いるかどうか
		List<AppCharacter> fcLst = BattleSystem.Instance.AttackOrderList.FindAll(c => 
			c.Status.AtkCount == atkCount
		);
		// If two or more entries in the attack order share the found count, atkCount goes back to
		// 99. For example, one enemy at 2 lets every live, non-treasure enemy at 3 or more drop by
		// one, but two enemies at 2 stop any change.
		if(fcLst.Count >= 2) {
			// ２人以上なら更新しない
			atkCount = 99;
		}

		foreach (var em in BattleSystem.Instance.EmList)
		{
			if(em.isDead()) {
				// 死亡してるキャラなら飛ばす
				continue;
			}
			if(em.IsTreasure()) {
				// トレジャーなら飛ばす
				continue;
			}

			if(atkCount < em.Status.AtkCount) {
				Debug.Log("*************{0} AtkCount-- ->{1}***************", em.name, em.Status.AtkCount);
				em.Status.AtkCount --;

				// このキャラは次に行動できるキャラなら追加
				if(em.Status.AtkCount == 0) {
					// 攻撃対象になるキャラを入れる
					BattleSystem.Instance.mAtkEnemyList.Add(em);
					BattleSystem.Instance.mAtkEnemyCount ++;
				}
			}
		}
	}

	/// <summary>
	/// An inactive model counts as a finished turn. In KAMAE or STUN, the turn ends when PushChr
	/// reports true. Every other case keeps the turn going.
	/// </summary>
	public bool checkTurnEnd()
	{
		if(this.isActive() == false){
			return true;
		}
		
		if(CurrentAnimNo == global::AnimBase.eANIMNO.KAMAE
		   				|| CurrentAnimNo == global::AnimBase.eANIMNO.STUN){
			if(PushChr()){
				return true;
			}
		}
		
		return false;
	}

	// チャラーカーソル
	private void SetUpChrMarker()
	{
		eChrMarker marker = eChrMarker.NONE;
		// タグでアタッチ
		if(gameObject.tag == "Players") {
			marker = eChrMarker.PLAYER;
		} else if(gameObject.tag == "Enemys") {
			marker = eChrMarker.ENEMY;
		}
		mCurrentChrMarker = marker;
	}

	/// <summary>
	/// The marker is SELECT while the navigation selection is on, and NONE otherwise. The hit
	/// announce under QuestMainMenu is cleared first and then set for an ally or enemy by tag.
	/// </summary>
	public void UpdateChrMarker()
	{
		eChrMarker marker = eChrMarker.NONE;

		// navi選択中なら
		if(IsSelectNavi) {
			marker = eChrMarker.SELECT;
		}

		mCurrentChrMarker = marker;

		// targetマーカーの表示非表示
		if(GameObject.Find("/QuestMainMenu") == null){
			return;
		} 
		GameObject MenuObj = GameObject.Find("/QuestMainMenu").gameObject;
		// The child is looked up by this object's name, so renaming the object breaks the link.
		Transform HitAnnounceObj = MenuObj.transform.Find("HitAnnounce/" + gameObject.name);
		// ここでnullになる場合は、カットイン中のキャラ
		if(HitAnnounceObj == null) {
			return;
		}
		HitAnnounceControl HAControl = HitAnnounceObj.GetComponent<HitAnnounceControl>();
		if(HAControl == null) {
			return;
		}

		HAControl.SetClear();
		switch(mCurrentChrMarker) {
		case eChrMarker.NONE:
			break;
		case eChrMarker.SELECT:
			{
				if(gameObject.tag == "Players") {
					HAControl.SetAllyHit();
				} else if(gameObject.tag == "Enemys") {
					HAControl.SetEnemyHit();
				}
			}
			break;
		}
	}

	private void SetModelDir()
	{
		// Only the Y rotation is used, so the direction stays flat. For example, a yaw of 90
		// degrees gives (1, 0, 0).
		mDir = Quaternion.AngleAxis (transform.eulerAngles.y, Vector3.up) * Vector3.forward;
	}

	public void CreateTrailEft(AnimBase.eANIMNO PlayAnim)
	{
		// オプションで切っていたら飛ばす
		if(BattleSystem.Instance.OptionDrawEffect == false) {
			return;
		}

		// Every trail effect is removed first, so at most one of the effects created below is
		// attached at a time.
		EffectControlSystem.Instance.RemoveEft(gameObject, "eff_cm_6400_00", 0.0f);
		EffectControlSystem.Instance.RemoveEft(gameObject, "eff_cm_6410_00", 0.0f);
		EffectControlSystem.Instance.RemoveEft(gameObject, "eff_cm_6420_00", 0.0f);

		EffectControlSystem.Instance.RemoveEft(gameObject, "eff_cm_6401_00", 0.0f);
		EffectControlSystem.Instance.RemoveEft(gameObject, "eff_cm_6402_00", 0.0f);
		EffectControlSystem.Instance.RemoveEft(gameObject, "eff_cm_6411_00", 0.0f);
		EffectControlSystem.Instance.RemoveEft(gameObject, "eff_cm_6412_00", 0.0f);
		EffectControlSystem.Instance.RemoveEft(gameObject, "eff_cm_6430_00", 0.0f);
		if ((PlayAnim == AnimBase.eANIMNO.DASH) || (PlayAnim == AnimBase.eANIMNO.DASHATK)) {
			if (tag == "Players") {
				EffectControlSystem.Instance.CreateEft(gameObject, "eff_cm_6400_00", "Infinite");
			}
			else {
				EffectControlSystem.Instance.CreateEft(gameObject, "eff_cm_6410_00", "Infinite");
			}
		}
		else {
			var ret = EffectControlSystem.Instance.CreateEft(gameObject, "eff_cm_6420_00", "Infinite");
			// The shared damage trail is turned 180 degrees about the vertical axis for
			// DAMAGE_HIGH_W.
			if (PlayAnim == AnimBase.eANIMNO.DAMAGE_HIGH_W) {
				ret.transform.Rotate(Vector3.up, 180);
			}
		}
	}
	
	/// <summary>
	/// ゲージを取得
	/// </summary>
	/// <returns>GameObject</returns>
	public GameObject GetGauge()
	{
		// Returns null when no mini_status gauge is registered.
		if (this.mStatus.gaugeObjects.ContainsKey(StatusController.GaugeType.mini_status)) {
			return this.mStatus.gaugeObjects[StatusController.GaugeType.mini_status];
		}
		return null;
	}

	/// <summary>
	/// ダメージ発生時に表示するエフェクトを生成
	/// </summary>
	/// <param name="val"> SE番号</param>
	public void CreateEffectTrack(int val, bool hitslow=true, bool isSkill=false)
	{
		string eff_name = string.Empty;
		// State bit 512 makes the effect name lookup use the skill variant.
		if(Utility.tstFLAG(mStateF, 512u)) {
			isSkill = true;
		}
		CreateEffectTrackName(out eff_name, val, isSkill);

		// The default anchor joint must exist. Without it an error is logged and no effect is
		// created.
		Transform att_joint = gameObject.transform.Find(ChrDefine.GetJointPath("Y_null"));
		if(att_joint == null) {
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}

		//	遠隔攻撃ヒットストップ
		if(AttackType == ChrDefine.eAtkType.RANGE && Utility.tstFLAG(mEt2F, ChrDefine.eET2_HITSTOP)) {
			hitslow = true;
		}

		// 生成する位置を分析
		if(Utility.tstFLAG(Weapon.mWeaponFlag, CharacterWeapon.eWeaponFlag.main_reprise) && Utility.tstFLAG(mEt2F, ChrDefine.eET2_REPRISE_ATK)) {	// 「武装形態」中の攻撃
			att_joint = Weapon.mObject.transform.Find("Weapon_j000/Weapon_j001");

			// While the weapon is in its reprise form, the effect is parented to and placed on the
			// weapon's j001 joint itself.
			EffectControlSystem.Instance.CreateEft(att_joint.gameObject, att_joint.gameObject, eff_name, "Joint").EnableHitSlow = hitslow;
		}
		else if(Utility.tstFLAG(mStateF, ChrDefine.eSTAT_SSCNGING)) {	// 「武装形態スキル」の攻撃
			// hybriのghoulBaseの時
			if(RaceType == ChrDefine.eRace.GHOUL || (RaceType == ChrDefine.eRace.HYBRID && mQsBase == ChrDefine.eQsBase.GHOUL_BASE)) {
				// グールの場合はJ100にする
				att_joint = this.transform.Find(ChrDefine.GetJointPath("hip_j1"));
			} else {
				if(Utility.tstFLAG(Weapon.mWeaponFlag, CharacterWeapon.eWeaponFlag.main_reprise)) {
					// 武装形態中はj001にする
					att_joint = Weapon.mObject.transform.Find("Weapon_j000/Weapon_j001");
				} else if(Utility.tstFLAG(Weapon.mWeaponFlag, CharacterWeapon.eWeaponFlag.blade)) {
					// ブレイドはちょっと上げて
					att_joint = this.transform.Find(ChrDefine.GetJointPath("Y_null"));
				} else {
					// その他ならj000にする
					att_joint = Weapon.mObject.transform.Find("Weapon_j000");
				}
			}
			EffectControlSystem.Instance.CreateEft(att_joint.gameObject, att_joint.gameObject, eff_name, "Joint").EnableHitSlow = hitslow;
		}else {
			// The default case parents the effect to the character and places it at the Y_null
			// joint.
			EffectControlSystem.Instance.CreateEft(gameObject, att_joint.gameObject, eff_name, "Joint").EnableHitSlow = hitslow;
		}

	}

	public void CreateGhoulAssistEffectTrack()
	{
		string eff_name = "eff_cm_5300_00";
		if(RaceType == ChrDefine.eRace.GHOUL || (RaceType == ChrDefine.eRace.HYBRID && mQsBase == ChrDefine.eQsBase.GHOUL_BASE)) {
			// Ghoul-type characters with a unique motion ID get a suffixed effect name. For
			// example, ID "02" turns the base name into base_02.
			if(mGhoulUniqueMotionID != string.Empty) {
				eff_name = string.Format ("{0}_{1}", eff_name, mGhoulUniqueMotionID);
			}
		}


		Transform att_joint = gameObject.transform.Find(ChrDefine.GetJointPath("Y_null"));
		if(att_joint == null) {
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}
		EffectControlSystem.Instance.CreateEft(gameObject, att_joint.gameObject, eff_name, "Joint").EnableHitSlow = true;
	}
}
