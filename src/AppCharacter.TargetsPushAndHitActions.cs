/*
 * Selects opponents and allies from the battle system's lists, separates overlapping characters,
 * and applies attack hits. setupCommonActionDemo copies a queued common action into mActionFlow
 * and picks its flow function; callCommonActionDemo then runs that function once per call. Side
 * selection depends only on whether the GameObject tag is "Players". PushChr is a per-call
 * steering step that keeps running until it reports completion, while PushChrOn moves overlapping
 * characters immediately through a recursive search. The hit code pairs geometric tests
 * (is...TargetHit) with hitCreate... methods that apply either the avoid path or the damage path
 * to each target, and the HitAction... methods react to a contact according to attack type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class AppCharacter : MonoBehaviour
{

	public GameObject MiniStatusPrefab
	{
		get { return mMiniStatusPrefab; }
		set { mMiniStatusPrefab = value; }
	}

    public bool IsSelectNavi { get; set; }
    public bool IsFirstSelectEnemyNavi { get; set; }
    public bool IsBackAttackNavi { get; set; }
    public bool IsActionTurnSelect { get; set; }

    //--------------------------------------------------------
    //	コモンアクション
    //--------------------------------------------------------
    public void setupCommonActionDemo(BattleSystem.CommonActionQue que)
    {
        // Resets the step and copies the queue's value, target and vector so the chosen flow
        // starts at step 0 with this action's data; an action type outside the six cases below
        // leaves the previously assigned mFlowFunc in place.
        this.mActionFlow.mStep = 0;
        this.mActionFlow.mValue = que.mFloatValue;
        this.mActionFlow.mTarget = que.mTarget;
        this.mActionFlow.mVector = que.mVector;

        switch(que.mActionType)
        {
            case BattleSystem.eCommonActType.ACTTYPE_WALL_HORMING_ATTACK:
                {
                    AppCharacter.FlowFunc homing = FlowWallAttackActionStart;
                    this.mActionFlow.mFlowFunc = homing;
                    break;
                }

            case BattleSystem.eCommonActType.ACTTYPE_WALL_DASH:
                {
                    AppCharacter.FlowFunc attack = FlowWallDashActionStart;
                    this.mActionFlow.mFlowFunc = attack;
                    break;
                }

            case BattleSystem.eCommonActType.ACTTYPE_WALL_THROW:
                {
                    AppCharacter.FlowFunc homing = FlowWallThrowActionStart;
                    this.mActionFlow.mFlowFunc = homing;
                    break;
                }

            case BattleSystem.eCommonActType.ACTTYPE_WALL_TURN:
                {
                    AppCharacter.FlowFunc turn = FlowActionWallTurn;
                    this.mActionFlow.mFlowFunc = turn;
                    break;
                }

            case BattleSystem.eCommonActType.ACTTYPE_WALL_JUMP:
                {
                    AppCharacter.FlowFunc attack = FlowWallJumpActionStart;
                    this.mActionFlow.mFlowFunc = attack;
                    break;
                }

            case BattleSystem.eCommonActType.ACTTYPE_GHOUL_ASSIST:
                {
                    AppCharacter.FlowFunc assist = FlowActionGhoulAssist;
                    this.mActionFlow.mFlowFunc = assist;
                    break;
                }

        }
    }

    /// <summary>
    /// Invokes the stored flow function once; setupCommonActionDemo must have assigned it first.
    /// Any result other than 1 is reported as 0.
    /// </summary>
    public int callCommonActionDemo()
    {
        switch (this.mActionFlow.mFlowFunc())
        {
            case 1:
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// A character tagged "Players" targets EmList; every other tag targets PlList1.
    /// </summary>
    public List<AppCharacter> getTargetList()
    {
        List<AppCharacter> list;
        if (this.tag == "Players")
        {
            list = SystemBase<BattleSystem>.Instance.EmList;
        }
        else
        {
            list = SystemBase<BattleSystem>.Instance.PlList1;
        }
        return list;
    }
    /// <summary>
    /// Mirror of getTargetList: "Players" gets PlList1, any other tag gets EmList.
    /// </summary>
    public List<AppCharacter> getPartyList()
    {
        List<AppCharacter> list;
        if (this.tag == "Players")
        {
            list = SystemBase<BattleSystem>.Instance.PlList1;
        }
        else
        {
            list = SystemBase<BattleSystem>.Instance.EmList;
        }
        return list;
    }
	/// <summary>
	/// Builds a fresh list from this character's own side, skipping inactive, dead and self
	/// entries. alivelist is assigned even when the result is false, in which case it is empty.
	/// </summary>
	public bool getAliveTeamMateList(out List<AppCharacter> alivelist)
	{
		List<AppCharacter> list;
		if (this.tag == "Players")
		{
			list = SystemBase<BattleSystem>.Instance.PlList1;
		}
		else
		{
			list = SystemBase<BattleSystem>.Instance.EmList;
		}
		alivelist = new List<AppCharacter>();
		foreach (AppCharacter cur in list)
		{
            if(!cur.isActive())
            {
                continue;
            }
			if (cur.isDead(false))
			{
				continue;
			}
			if (cur == this)
			{
				continue;
			}
			alivelist.Add(cur);
		}
		if (alivelist.Count > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Searches the opposing list around this character's position; the default infinite range lets
	/// any living non-treasure opponent qualify.
	/// </summary>
	public AppCharacter FindNearChar(float range = float.PositiveInfinity)
	{
		return this.FindNearCharFromPos(range, base.transform.position, null);
	}

	/// <summary>
	/// A null chrlist falls back to getTargetList. Example: with range 5 and opponents at distances
	/// 3 and 4 the one at 3 is returned; with only one opponent at 6, null is returned. On equal
	/// distances the earlier list entry is kept because the comparison is strict.
	/// </summary>
	public AppCharacter FindNearCharFromPos(float range, Vector3 pos, List<AppCharacter> chrlist = null)
	{
		AppCharacter result = null;
		if (chrlist == null)
		{
			chrlist = this.getTargetList();
		}
		float nearestDistance = float.PositiveInfinity;
		foreach (AppCharacter current in chrlist)
		{
			if (current.IsTreasure())
			{
				continue;
			}
			if (current.isDead(false))
			{
				continue;
			}
			float distance = Vector3.Distance(current.transform.position, pos);
			if (distance < range && distance < nearestDistance)
			{
				result = current;
				nearestDistance = distance;
			}
		}
		return result;
	}

	/// <summary>
	/// Unlike FindNearCharFromPos, a null list is not replaced by the target list; it simply yields
	/// false. Returns at the first living, non-treasure character other than itself strictly closer
	/// than range.
	/// </summary>
	public bool CheckNearCharacter(float range, List<AppCharacter> chrlist)
	{
		if (chrlist == null)
		{
			return false;
		}
		foreach (AppCharacter current in chrlist)
		{
			if (current.IsTreasure())
			{
				continue;
			}
			if (current.isDead(false))
			{
				continue;
			}
			if (this.Equals(current))
			{
				continue;
			}
			if (Vector3.Distance(current.transform.position, base.transform.position) < range)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs only while movement is stopped or while mPrgF flag 16384, which this method sets during
	/// pushing, is on; otherwise it returns false at once. It returns true when no push is needed
	/// or the attempt counter passes 300.
	/// </summary>
	public bool PushChr()
	{
		if (!this.IsMoveStop() && !Utility.tstFLAG(this.mPrgF, 16384U))
		{
			return false;
		}
		Vector3 vector = Vector3.zero;
		// Both casts test only the "Layer3D" and "Map" layers.
		int layerMask = 1 << LayerMask.NameToLayer("Layer3D") | 1 << LayerMask.NameToLayer("Map");
		float rad = BattleSystem.calcHitSphereRad(base.gameObject);
		// The origin is pulled back one radius against the facing, so the cast of length rad
		// sweeps from behind the character up to its current position.
		Vector3 origin = base.transform.position + -this.GetDir() * rad;
		RaycastHit[] hits = Physics.SphereCastAll(origin, BattleSystem.calcHitSphereRad(base.gameObject), this.GetDir(), rad, layerMask);
		foreach (RaycastHit raycastHit in hits)
		{
			if (raycastHit.collider.gameObject == base.gameObject)
			{
				continue;
			}
			// Characters are skipped here; only non-character surfaces add their horizontal
			// normals, and characters are handled by the overlap pass below.
			AppCharacter component = raycastHit.collider.GetComponent<AppCharacter>();
			if (component != null)
			{
				continue;
			}
			Vector3 normal = raycastHit.normal;
			normal.y = 0f;
			normal.Normalize();
			vector += normal;
		}
		float rad2 = BattleSystem.calcHitSphereRad(base.gameObject);
		Collider[] overlaps = Physics.OverlapSphere(base.transform.position, rad2, layerMask);
		for (int j = 0; j < overlaps.Length; j++)
		{
			Collider collider = overlaps[j];
			AppCharacter hitChr = collider.collider.GetComponent<AppCharacter>();
			if (hitChr != null)
			{
				if (hitChr == this)
				{
					continue;
				}
				if (Utility.tstFLAG(this.mChrF, ChrDefine.eCHR_isdead))
				{
					continue;
				}
				// A neighbour with any of these animation flags aborts the whole push for this
				// call.
				if (Utility.tstFLAG(hitChr.mAnmF, 2048U))
				{
					return false;
				}
				if (Utility.tstFLAG(hitChr.mAnmF, 131072U))
				{
					return false;
				}
				if (Utility.tstFLAG(hitChr.mAnmF, 520U))
				{
					return false;
				}
				Vector3 awayDir = base.transform.position - hitChr.transform.position;
				// Neighbours more than 2.1 radii away are ignored. Example: rad 0.5 ignores
				// anything farther than 1.05.
				if (awayDir.magnitude > rad2 * 2.1f)
				{
					continue;
				}
				awayDir.y = 0f;
				awayDir.Normalize();
				vector += awayDir;
				// A standing or stunned neighbour is also pushed the opposite way at the same
				// speed and flagged, so both characters separate.
				if (hitChr.CurrentAnimNo == AnimBase.eANIMNO.STAND || hitChr.CurrentAnimNo == AnimBase.eANIMNO.STUN)
				{
					hitChr.SetDir(-awayDir);
					hitChr.SetSpeed(0.25f, true, false);
					hitChr.mIsTargetUpdate = true;
					Utility.orFLAG(ref hitChr.mPrgF, 16384U);
				}
			}
		}
		// Wall normals and away vectors are summed, so a wall normal (1,0,0) plus an away vector
		// (0,0,1) steer along about (0.707,0,0.707) after normalising.
		if (vector == Vector3.zero || this.mPushChrOverCount > 300)
		{
			Utility.clrFLAG(ref this.mPrgF, 16384U);
			return true;
		}
		vector.y = 0f;
		vector.Normalize();
		this.SetDir(vector);
		this.SetSpeed(0.25f, true, false);
		this.mIsTargetUpdate = true;
		Utility.orFLAG(ref this.mPrgF, 16384U);
		this.mPushChrOverCount++;
		return false;
	}

	/// <summary>
	/// Seeds the search with this character as a held entry at nest level 0. Entries are keyed by
	/// GameObject name, so a second collider with an already-recorded name is treated as handled.
	/// If nothing else was added, the count stays 1 and zero is returned.
	/// </summary>
	public Vector3 PushChrOn()
	{
		Dictionary<string, AppCharacter.PushData> dictionary = new Dictionary<string, AppCharacter.PushData>();
		AppCharacter.PushData pushData = new AppCharacter.PushData();
		pushData.target = this;
		pushData.prePushdir = Vector3.zero;
		pushData.hitWall = false;
		pushData.nestLevel = 0;
		pushData.hold = true;
		dictionary.Add(base.name, pushData);
		Debug.Log("<color=red>AppCharacter [ {0} ] を起点として即時押し合いを開始します.</color>", new object[]{
			base.name
		});
		Vector3 result = this.PushChrOn(ref dictionary, 1);
		if (dictionary.Count == 1)
		{
			return Vector3.zero;
		}
		return result;
	}

	/// <summary>
	/// Each call records the unseen characters overlapping this one at the given nest level,
	/// relocates them, and then recurses from each of them at nest + 1. Recursion ends because a
	/// call that finds no new names returns immediately.
	/// </summary>
	private Vector3 PushChrOn(ref Dictionary<string, AppCharacter.PushData> dict, int nest)
	{
		float rad = BattleSystem.calcHitSphereRad(base.gameObject);
		int layerMask = 1 << LayerMask.NameToLayer("Layer3D") | 1 << LayerMask.NameToLayer("Map");
		int foundCount = 0;
		Collider[] overlaps = Physics.OverlapSphere(base.transform.position, rad, layerMask);
		for (int i = 0; i < overlaps.Length; i++)
		{
			Collider collider = overlaps[i];
			if (dict.ContainsKey(collider.name))
			{
				continue;
			}
			AppCharacter chr = collider.GetComponent<AppCharacter>();
			if (chr != null)
			{
				AppCharacter.PushData pushData = new AppCharacter.PushData();
				pushData.target = chr;
				// prePushdir is the offset from this character to the found one; it seeds the
				// rotation search and later ranks the nearest entry.
				pushData.prePushdir = collider.transform.position - base.transform.position;
				pushData.nestLevel = nest;
				pushData.hold = false;
				dict.Add(collider.name, pushData);
				foundCount++;
			}
		}
		if (foundCount == 0)
		{
			return Vector3.zero;
		}
		Vector3 result = Vector3.zero;
		List<AppCharacter.PushData> list = new List<AppCharacter.PushData>();
		// The query is lazy and is enumerated in the loop below, entries farthest from the world
		// origin first.
		IEnumerable<KeyValuePair<string, AppCharacter.PushData>> enumerable = from pair in dict
		orderby pair.Value.target.transform.position.magnitude descending
		select pair;
		float outsizeX = 0f;
		float outsizeZ = 0f;
		// If "StageCollision" is not found, both bounds stay 0, the bounds test below fails for
		// every angle, and no entry at this level is moved.
		Transform parent = SystemBase<StageController>.Instance.transform.parent;
		if (parent)
		{
			Transform transform = parent.FindChild("StageCollision");
			if (transform)
			{
				outsizeX = transform.localScale.x * 15f;
				outsizeZ = transform.localScale.z * 15f;
				Debug.Log("outsizeX = {0} / outsizeZ = {1}", new object[]{outsizeX, outsizeZ});
			}
		}
		foreach (KeyValuePair<string, AppCharacter.PushData> current in enumerable)
		{
			if (current.Value.nestLevel != nest)
			{
				continue;
			}
			Vector3 candidateDir = current.Value.prePushdir;
			Vector3 candidatePos = Vector3.zero;
			Vector3 axis = new Vector3(0f, 1f, 0f);
			int stepCount = 360;
			bool isFree = true;
			// The candidate direction is rotated about Y in 1 degree steps from the original
			// offset. The first spot 2.2 radii away that lies inside the bounds and touches no
			// wall or held character is taken. If all 360 are blocked, isFree stays false.
			for (int j = 0; j < stepCount; j++)
			{
				isFree = true;
				// The angle starts at 0, so the original offset direction is tried first. Example:
				// rad 0.5 places each candidate 1.1 units from this character.
				candidateDir = Quaternion.Euler(axis * (float)j) * current.Value.prePushdir;
				candidateDir.Normalize();
				candidatePos = base.transform.position + candidateDir * (rad * 2f) * 1.1f;
				if (Mathf.Abs(candidatePos.x) < Mathf.Abs(outsizeX) && Mathf.Abs(candidatePos.z) < Mathf.Abs(outsizeZ))
				{
					Collider[] candidateOverlaps = Physics.OverlapSphere(candidatePos, rad, layerMask);
					for (int k = 0; k < candidateOverlaps.Length; k++)
					{
						Collider nearCollider = candidateOverlaps[k];
						if (nearCollider.gameObject == base.gameObject)
						{
							continue;
						}
						if (nearCollider.gameObject == current.Value.target.gameObject)
						{
							continue;
						}
						if (nearCollider.tag == "Wall")
						{
							isFree = false;
							break;
						}
						if (dict.ContainsKey(nearCollider.name) && dict[nearCollider.name].hold)
						{
							isFree = false;
							break;
						}
					}
					if (isFree)
					{
						break;
					}
					continue;
				}
				isFree = false;
			}
			// Held entries are never moved, but they are still added to the list below and
			// recursed from.
			if (isFree && !current.Value.hold)
			{
				current.Value.target.transform.position = candidatePos;
				current.Value.postPos = candidatePos;
				current.Value.hold = true;
			}
			list.Add(current.Value);
		}
		// Recursion runs only after the enumeration has finished, because adding entries to dict
		// during the lazy query would invalidate it.
		foreach (AppCharacter.PushData pushData in list)
		{
			pushData.target.PushChrOn(ref dict, nest + 1);
		}
		// Only the top-level call builds a result: among level-1 entries it takes the one whose
		// original offset was shortest and returns the offset from this character to its postPos.
		// An entry that was never moved keeps the postPos it was created with.
		if (nest == 1)
		{
			float nearestDistance = float.PositiveInfinity;
			Vector3 nearestPos = Vector3.zero;
			foreach (KeyValuePair<string, AppCharacter.PushData> entry in dict)
			{
				if (entry.Value.nestLevel != 1)
				{
					continue;
				}
				float magnitude = entry.Value.prePushdir.magnitude;
				if (nearestDistance > magnitude)
				{
					nearestDistance = magnitude;
					nearestPos = entry.Value.postPos;
				}
			}
			if (nearestPos != Vector3.zero)
			{
				result = nearestPos - base.transform.position;
				return result;
			}
		}
		return Vector3.zero;
	}

	private void PushChrPos(AppCharacter target)
	{
	}

	/// <summary>
	/// SHOOT and RANGE are left unchanged; PIERCE and REFLECT end the attack, and PIERCE also
	/// removes its named effect. Other attack types are left unchanged.
	/// </summary>
	private void interfered()
	{
		switch (this.AttackType)
		{
		case ChrDefine.eAtkType.SHOOT:
		case ChrDefine.eAtkType.RANGE:
			break;
		case ChrDefine.eAtkType.PIERCE:
			this.IsAtkEnd = true;
			SystemBase<EffectControlSystem>.Instance.RemoveEft("eff_cm_1309_00", 0f);
			break;
		case ChrDefine.eAtkType.REFLECT:
			this.IsAtkEnd = true;
			break;
		}
	}

	/// <summary>
	/// The enemy damage count rises only while the battle system reports a player attack; the combo
	/// rises on every call.
	/// </summary>
	private void countAdd()
	{
		if (SystemBase<BattleSystem>.Instance.IsPlayerAtk)
		{
			SystemBase<BattleSystem>.Instance.AddEnemyDamageCount();
		}
		SystemBase<BattleSystem>.Instance.AddCombo();
	}

	/// <summary>
	/// Marks the battle's first attack once, adds the target to the camera's target list, sets
	/// mSPSkillFirstTouch and spawns a text effect on the target at the "breast_j2" joint.
	/// </summary>
	private void AttackHit(AppCharacter target)
	{
		if (!SystemBase<BattleSystem>.Instance.FirstAttackEnd)
		{
			Debug.Log("FirstAttack Success ---------------------------------------------------");
			SystemBase<BattleSystem>.Instance.FirstAttackEnd = true;
		}
		SystemBase<BattleCameraSystem>.Instance.addTargetList(target.gameObject);
		if (!this.mSPSkillFirstTouch)
		{
			this.mSPSkillFirstTouch = true;
		}
		target.CreateTextEft(this, "breast_j2", "Joint");
	}

	public bool isShotTargetHit(AppCharacter Target, Vector3 originpos, Vector3 checkdir, float rangewide, float rangedist)
	{
		if (Utility.tstFLAG(Target.mChrF, ChrDefine.eCHR_isdead))
		{
			return false;
		}
		// A target standing exactly at originpos normalises to zero, giving a dot of 0, so it
		// passes only when rangewide exceeds 90 degrees.
		Vector3 toTarget = Target.transform.position - originpos;
		float magnitude = toTarget.magnitude;
		toTarget.Normalize();
		checkdir.Normalize();
		// Half-angle cone test: rangewide is the angle from checkdir in degrees, with Mathf.Deg2Rad
		// converting it to radians. A rangewide of 30 accepts a dot product above cos 30°, about
		// 0.866. Distance must be strictly below rangedist.
		float minDot = Mathf.Cos(rangewide * Mathf.Deg2Rad);
		return Vector3.Dot(toTarget, checkdir) > minDot && magnitude < rangedist;
	}

	/// <summary>
	/// Performs the same cone-and-distance test as isShotTargetHit.
	/// </summary>
	public bool isFanTargetHit(AppCharacter Target, Vector3 originpos, Vector3 checkdir, float rangewide, float rangedist)
	{
		if (Utility.tstFLAG(Target.mChrF, ChrDefine.eCHR_isdead))
		{
			return false;
		}
		Vector3 toTarget = Target.transform.position - originpos;
		float magnitude = toTarget.magnitude;
		toTarget.Normalize();
		checkdir.Normalize();
		float minDot = Mathf.Cos(rangewide * Mathf.Deg2Rad);
		return Vector3.Dot(toTarget, checkdir) > minDot && magnitude < rangedist;
	}

	/// <summary>
	/// Same cone test, but the distance must lie strictly between neardist and fardist. Example:
	/// neardist 2, fardist 5, rangewide 45 accepts a target 3 units away at 30 degrees, since cos
	/// 30° ≈ 0.866 &gt; cos 45° ≈ 0.707.
	/// </summary>
	public bool isTorusTargetHit(AppCharacter Target, Vector3 originpos, Vector3 checkdir, float rangewide, float neardist, float fardist)
	{
		if (neardist >= fardist)
		{
			return false;
		}
		if (Utility.tstFLAG(Target.mChrF, ChrDefine.eCHR_isdead))
		{
			return false;
		}
		Vector3 toTarget = Target.transform.position - originpos;
		float magnitude = toTarget.magnitude;
		toTarget.Normalize();
		checkdir.Normalize();
		float minDot = Mathf.Cos(rangewide * Mathf.Deg2Rad);
		return Vector3.Dot(toTarget, checkdir) > minDot && magnitude < fardist && magnitude > neardist;
	}

	/// <summary>
	/// Plain sphere test; a target exactly at range misses.
	/// </summary>
	public bool isRangeTargetHit(AppCharacter Target, Vector3 originpos, float range)
	{
		if (Utility.tstFLAG(Target.mChrF, ChrDefine.eCHR_isdead))
		{
			return false;
		}
		return Vector3.Distance(Target.transform.position, originpos) < range;
	}

	/// <summary>
	/// Tests a strip ahead of originpos: the forward projection must lie in (0, frontrange) and the
	/// lateral distance below widerange / 2. Example: checkdir (0,0,1), target offset (1,0,3),
	/// frontrange 4, widerange 2 gives forward 3 and side 1, which misses because 1 is not below 1.
	/// Vertical offset counts toward the side distance because the angle is taken in 3D.
	/// </summary>
	public bool isAreaTargetHit(AppCharacter Target, Vector3 originpos, Vector3 checkdir, float frontrange, float widerange)
	{
		if (Utility.tstFLAG(Target.mChrF, ChrDefine.eCHR_isdead))
		{
			return false;
		}
		Vector3 from = Target.transform.position - originpos;
		float angle = Vector3.Angle(checkdir, from);
		float forwardDistance = from.magnitude * Mathf.Cos(angle * Mathf.Deg2Rad);
		if (forwardDistance < frontrange && forwardDistance > 0f)
		{
			float sideDistance = from.magnitude * Mathf.Sin(angle * Mathf.Deg2Rad);
			if (Mathf.Abs(sideDistance) < widerange / 2f)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Walks backwards over the list and clears only the buffs carrying a first-hit timing,
	/// together with state flag 512 and the named effect. The whole list is then emptied, so other
	/// buffs are removed from the list without being cleared.
	/// </summary>
	private void firstHitBuffClear()
	{
		if (this.firstHitFinishBuffList.Count > 0)
		{
			for (int i = this.firstHitFinishBuffList.Count - 1; i >= 0; i--)
			{
				Buff buff = this.firstHitFinishBuffList[i];
				if (buff.IsCheckFirstHitTiming || buff.IsCheckFirstHitAttackTiming)
				{
					this.clearBuff(buff, true, true);
					Utility.clrFLAG(ref this.mStateF, 512U);
					SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, "eff_sk_6000_00", 0f);
				}
			}
			this.firstHitFinishBuffList.Clear();
		}
	}

	/// <summary>
	/// A zero mAttackPosition counts as unset: the call warns and returns without hitting anything
	/// or clearing first-hit buffs. Unlike hitCreateRange, this method does not reset
	/// mAttackPosition afterwards.
	/// </summary>
	public void hitCreateShot(float rangewide, float rangedist, float knockback)
	{
		if (this.mAttackPosition == Vector3.zero)
		{
			Debug.LogWarning("Attack Position don't set...!\n");
			return;
		}
		List<AppCharacter> targetList = this.getTargetList();
		foreach (AppCharacter current in targetList)
		{
			if (this.isShotTargetHit(current, this.mAttackPosition, this.GetDir(), rangewide, rangedist))
			{
				// An avoided hit still applies fatigue and turns the target toward the attacker,
				// but deals no damage, knockback or effect.
				if (current.checkAvoid(this))
				{
					this.CalcFatigue(current);
					current.relativeChrDir(this);
					current.mIsTargetUpdate = true;
				}
				else
				{
					this.countAdd();
					current.GetPlayerAtkDamage(this, false, true);
					this.CalcKnockBack(current, knockback, true);
					this.CalcFatigue(current);
					current.relativeChrDir(this);
					this.setAttackHitEffect(current, ChrDefine.eEftHitType.Eft_CmnHitShot, "breast_j2");
					this.AttackHit(current);
					current.mIsTargetUpdate = true;
				}
			}
		}
		this.firstHitBuffClear();
	}

	public void hitCreateRange(float range, float knockback)
	{
		if (this.mAttackPosition == Vector3.zero)
		{
			Debug.LogWarning("Attack Position don't set...!\n");
			return;
		}
		List<AppCharacter> targetList = this.getTargetList();
		foreach (AppCharacter current in targetList)
		{
			if (this.isRangeTargetHit(current, this.mAttackPosition, range))
			{
				if (current.checkAvoid(this))
				{
					this.CalcFatigue(current);
					current.relativeChrDir(this);
					current.mIsTargetUpdate = true;
					Utility.clrFLAG(ref this.mAnmF, 1073741824U);
				}
				else
				{
					// With animation flag 536870912, a wall range damage buff is added before
					// damage, and extra fatigue from "WallAttackRange_FatigueAdd" is added after
					// CalcFatigue.
					if (Utility.tstFLAG(this.mAnmF, 536870912U))
					{
						current.addBuff(Buff.CreateBuff_RangeWallDmg(this, this), true, false, false);
					}
					this.countAdd();
					current.GetPlayerAtkDamage(this, false, true);
					this.CalcKnockBack(current, knockback, true);
					this.CalcFatigue(current);
					if (Utility.tstFLAG(this.mAnmF, 536870912U))
					{
						current.mFatigue += SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallAttackRange_FatigueAdd");
					}
					current.relativeChrDir(this);
					this.setAttackHitEffect(current, ChrDefine.eEftHitType.Eft_CmnHitSlash, "breast_j2");
					this.AttackHit(current);
					current.mIsTargetUpdate = true;
				}
			}
		}
		// Resets the attack position so the next call needs a new one, then clears animation flag
		// 1073741824, the WallActionRange buff and the first-hit buffs.
		this.mAttackPosition = Vector3.zero;
		Utility.clrFLAG(ref this.mAnmF, 1073741824U);
		this.clearBuff(Buff.mBuffNameList[Buff.BuffName.WallActionRange], true, true);
		this.firstHitBuffClear();
	}

	/// <summary>
	/// Hits the single given target with no range test. Animation flag 1073741824 is cleared for
	/// every attack type except SHOOT, on both the avoid path and the hit path.
	/// </summary>
	public void hitCreateCrossRange(AppCharacter target, float knockback, ChrDefine.eEftHitType efttype)
	{
		if (target.checkAvoid(this))
		{
			this.CalcFatigue(target);
			target.relativeChrDir(this);
			target.mIsTargetUpdate = true;
			if (this.AttackType != ChrDefine.eAtkType.SHOOT)
			{
				Utility.clrFLAG(ref this.mAnmF, 1073741824U);
			}
		}
		else
		{
			this.countAdd();
			target.GetPlayerAtkDamage(this, false, false);
			this.CalcKnockBack(target, knockback, true);
			this.CalcFatigue(target);
			target.relativeChrDir(this);
			if (this.AttackType == ChrDefine.eAtkType.SHOOT)
			{
				target.ReqTextEft(ChrDefine.eTextEft.UNARMED);
			}
			this.setAttackHitEffect(target, efttype, "breast_j2");
			SystemBase<BattleCameraSystem>.Instance.ShakeCurrentCamera(CameraShake.eShakeType.NORMAL_HIT, 0f);
			this.AttackHit(target);
			target.mIsTargetUpdate = true;
			if (this.AttackType != ChrDefine.eAtkType.SHOOT)
			{
				Utility.clrFLAG(ref this.mAnmF, 1073741824U);
			}
			// For KNOCK attacks made by the player side or a boss, characterExtend runs only when
			// upExtend succeeds and state flag 2097152 is off.
			if (this.AttackType == ChrDefine.eAtkType.KNOCK)
			{
				if (SystemBase<BattleSystem>.Instance.IsPlayerAtk || this.IsBoss)
				{
					if (this.upExtend(target, false) && !Utility.tstFLAG(this.mStateF, 2097152U))
					{
						this.characterExtend(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Measures from this character's position rather than mAttackPosition; the default widerange
	/// of 2 accepts targets up to 1 unit to either side.
	/// </summary>
	public void hitCreateArea(float frontrange, float knockback, float widerange = 2f)
	{
		List<AppCharacter> targetList = this.getTargetList();
		foreach (AppCharacter current in targetList)
		{
			if (this.isAreaTargetHit(current, base.transform.position, this.GetDir(), frontrange, widerange))
			{
				if (current.checkAvoid(this))
				{
					this.CalcFatigue(current);
					current.relativeChrDir(this);
					current.mIsTargetUpdate = true;
					Utility.clrFLAG(ref this.mAnmF, 1073741824U);
				}
				else
				{
					this.countAdd();
					current.GetPlayerAtkDamage(this, false, true);
					this.CalcKnockBack(current, knockback, true);
					this.CalcFatigue(current);
					current.relativeChrDir(this);
					this.setAttackHitEffect(current, ChrDefine.eEftHitType.Eft_CmnHitSlash, "breast_j2");
					this.AttackHit(current);
					if (SystemBase<BattleSystem>.Instance.IsPlayerAtk || this.IsBoss)
					{
						if (this.AttackType == ChrDefine.eAtkType.KNOCK)
						{
							if (this.upExtend(current, false) && !Utility.tstFLAG(this.mStateF, 2097152U))
							{
								this.characterExtend(true);
							}
						}
					}
					current.mIsTargetUpdate = true;
				}
			}
		}
		Utility.clrFLAG(ref this.mAnmF, 1073741824U);
		this.firstHitBuffClear();
	}

	public void hitCreateRangeAttack(AppCharacter target, float range, float knockback)
	{
		// A null target only logs a warning; the code still falls through to clear animation flag
		// 1073741824.
		if (target == null)
		{
			Debug.LogWarning("No target Error ... NullReference: hitCreateRangeAttack");
		}
		// Distance is measured from this character, not from mAttackPosition, and must be strictly
		// below range. This method does not clear first-hit buffs.
		if (target != null && (target.transform.position - base.transform.position).magnitude < range)
		{
			if (target.checkAvoid(this))
			{
				this.CalcFatigue(target);
				target.relativeChrDir(this);
				target.mIsTargetUpdate = true;
				Utility.clrFLAG(ref this.mAnmF, 1073741824U);
			}
			else
			{
				this.countAdd();
				target.GetPlayerAtkDamage(this, false, false);
				this.CalcKnockBack(target, knockback, true);
				this.CalcFatigue(target);
				target.relativeChrDir(this);
				this.setAttackHitEffect(target, ChrDefine.eEftHitType.Eft_CmnHitShot, "breast_j2");
				this.AttackHit(target);
				target.mIsTargetUpdate = true;
			}
		}
		Utility.clrFLAG(ref this.mAnmF, 1073741824U);
	}

	private void HitActionShootType(AppCharacter target)
	{
		this.animReq(AnimBase.eANIMNO.ATK_W, 0f, false);
		// During a wall attack (state flag 4096), the hit-slow values come from settings: the
		// default key first, overridden by a weapon-specific key or a ghoul-motion key when
		// present. Example: weapon ID 7 gives "WallAttack_HitSlowSetting_07".
		if (Utility.tstFLAG(this.mStateF, 4096U))
		{
			Dictionary<string, QuinqueBreakPosition> all = ISettingGetter<LitJson.JsonData, QuinqueBreakPosition>.GetAll();
			string text = string.Format("WallAttack_HitSlowSetting_default", new object[0]);
			if (all.ContainsKey(text))
			{
				QuinqueBreakPosition quinqueBreakPosition = all[text];
				if (this.isEquipable)
				{
					if (this.Weapon.mMainQuinque.mbHave)
					{
						text = string.Format("WallAttack_HitSlowSetting_{0:00}", this.Weapon.mWeaponID);
						if (all.ContainsKey(text))
						{
							quinqueBreakPosition = all[text];
						}
					}
				}
				else if (this.mGhoulUniqueMotionID != string.Empty)
				{
					// The ID is a string, so the "00" format is not applied and it is inserted as
					// it stands.
					text = string.Format("WallAttack_HitSlowSetting_g_{0:00}", this.mGhoulUniqueMotionID);
					if (all.ContainsKey(text))
					{
						quinqueBreakPosition = all[text];
					}
				}
				SystemBase<BattleSystem>.Instance.setHitSlow(quinqueBreakPosition.positionX, quinqueBreakPosition.positionY, quinqueBreakPosition.positionZ, null, null);
			}
			else
			{
				// Without the default settings key, the battle system's WallAuraShotParam supplies
				// the three slow values.
				SystemBase<BattleSystem>.Instance.setHitSlow(SystemBase<BattleSystem>.Instance.WallAuraShotParam.x, SystemBase<BattleSystem>.Instance.WallAuraShotParam.y, SystemBase<BattleSystem>.Instance.WallAuraShotParam.z, null, null);
			}
			Utility.orFLAG(ref this.mStateF, 65536U);
		}
		// Turns toward the target, stops movement and records it as the latest hit target; no
		// damage is applied in this method.
		this.PushChrPos(target);
		this.RollTarget(target, 0f);
		this.MoveStop();
		this.mLatestHitTarget = target;
	}

	private void HitActionPierceType(AppCharacter target)
	{
		// A dash attack at step 3 or a wall attack at step 4 deals no damage here: it shows the
		// UNARMED text and turns away from the push direction.
		if ((this.CurrentAnimNo == AnimBase.eANIMNO.DASHATK && this.CurrentAnim.AnimStep == 3) || (this.CurrentAnimNo == AnimBase.eANIMNO.WALLATK && this.CurrentAnim.AnimStep == 4))
		{
			target.ReqTextEft(ChrDefine.eTextEft.UNARMED);
			Vector3 pushDir = CalcPushDir(target, base.transform.position);
			// The length check skips turning when the push direction is effectively zero.
			if (pushDir.magnitude > 0.0001f)
			{
				this.SetDir(-pushDir);
			}
		}
		else
		{
			// The speed is read before any change, so both paths decelerate from the pre-hit
			// speed.
			float speed = this.mSpeed;
			if (target.checkAvoid(this))
			{
				this.SetSpeed(speed * SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("ScalesAttackDecelerationRate"), false, true);
				target.mIsTargetUpdate = true;
				// Making the target's collider a trigger lets an avoided attacker pass through the
				// target.
				target.collider.isTrigger = true;
				return;
			}
			this.countAdd();
			this.CreateEffectTrack(0, true, false);
			this.SetSpeed(speed * SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("ScalesAttackDecelerationRate"), false, true);
			// Camera shake and pierce hit-slow are skipped while the finish slow is active.
			if (!SystemBase<BattleSystem>.Instance.IsFinishSlow)
			{
				SystemBase<BattleCameraSystem>.Instance.ShakeCurrentCamera(CameraShake.eShakeType.NORMAL_HIT, 0f);
				SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Pierce_Attack);
			}
			// isPierced marks pass-through. A wall attack, or a target without state flag 16384, is
			// always pierced. An armoured target is pierced only when an active ARMOR_PIERCING
			// buff applies. Otherwise the attacker turns aside.
			bool isPierced = false;
			if (Utility.tstFLAG(this.mStateF, 4096U))
			{
				// The pierce damage rate is applied only to this damage call and then reset to 0,
				// so later damage from this character does not inherit it.
				this.mAddAffinityRate = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallAttack_PierceDamageRate");
				target.GetPlayerAtkDamage(this, false, false);
				this.mAddAffinityRate = 0;
				this.CalcKnockBack(target, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallAttack_PierceSplash"), true);
				this.CalcFatigue(target);
				target.mIsTargetUpdate = true;
				isPierced = true;
			}
			else
			{
				target.GetPlayerAtkDamage(this, false, false);
				target.animDamageReq(this, AnimBase.eANIMNO.DAMAGE_HIGH_W, 0f, false);
				if (Utility.tstFLAG(target.mStateF, 16384U))
				{
					this.BuffList.ForEach(delegate(Buff buffData)
					{
						if (buffData.mType == Buff.eEffectiveType.ARMOR_PIERCING && buffData.IsApplyTiming(this))
						{
							isPierced = true;
						}
					});
				}
				else
				{
					isPierced = true;
				}
			}
			// An attacker that does not pierce turns the target toward itself and faces away from
			// the push direction; a piercing hit instead turns the target's collider into a
			// trigger.
			if (!isPierced)
			{
				target.relativeChrDir(this);
				Vector3 pushDir = CalcPushDir(target, base.transform.position);
				if (pushDir.magnitude > 0.0001f)
				{
					this.SetDir(-pushDir);
				}
			}
			else
			{
				target.collider.isTrigger = true;
			}
			this.AttackHit(target);
			this.setAttackHitEffect(target, ChrDefine.eEftHitType.Eft_CmnHitSlash, "breast_j2");
		}
	}

	/// <summary>
	/// Plays the attack animation, stops movement and records the latest hit target; no damage is
	/// dealt here.
	/// </summary>
	private void HitActionRangeType(AppCharacter target)
	{
		this.animReq(AnimBase.eANIMNO.ATK_W, 0f, false);
		this.MoveStop();
		this.PushChrPos(target);
		this.mLatestHitTarget = target;
	}

}
