/*
 * Runs a character's wall actions: a wall attack, a wall dash and a wall throw. The start methods
 * check the geometry of a RaycastHit and fill mWallDash. They queue a common action through
 * BattleSystem and set two mEt2F bits. The flow methods are called repeatedly and switch on
 * mActionFlow.mStep, returning 0 to continue and 1 when done. Timed work goes into
 * QueboxCollection.Que as lambdas that set mStep later, so the waiting steps sit idle until their
 * entry runs. mWallDash is shared state: the dash flow reads what WallDashCalcCheck wrote, and the
 * throw start stores speed, direction, normal and hit point in its fields.
 */
using UnityEngine;
using System;
using App;

/// <summary>
/// キャラクター(AppCharacter.cs)
/// 壁アクション部分
/// </summary>
public partial class AppCharacter : MonoBehaviour
{
    /// <summary>
    /// 壁攻撃アクション
    /// </summary>
    /// <returns>1:終了 0:継続</returns>
    private int FlowWallAttackActionStart()
    {
        // Each call runs one step. A step either advances mStep at once, waits on an animation or
        // queued lambda, or ends the flow by returning 1. A missing camera also ends it early.
        switch (mActionFlow.mStep)
        {
            case 0:
            {
                // Bit 8 of mAnmF stays set for the whole attack and is cleared in step 4 once the
                // character reaches the target or the floor.
                Utility.orFLAG(ref mAnmF, 8u);
                animReq(AnimBase.eANIMNO.WALLATK_READY, 0f, false);
                APEvent_QuestMainMenu.Event_CutIn_Wall(this);
                SystemBase<AudioManager2>.Instance.ReqSE("se_Action", null);
                UpdateFirstTouch(mActionFlow.mTarget);

                float camTime = 0f;
                // If the start camera is not found, the flow ends here, before the aura is queued
                // or the step advances. camTime is never read.
                if (!SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out camTime, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Wall_Attack_Start_Player), gameObject, false, true, 0u))
                {
                    Debug.LogError("MstepWallActionDemoWait: cam not found");
                    return 1;
                }

                Action auraAction = () =>
                {
                    WallActionAuraEffect();
                };
                // The aura runs after a 0.9 delay, but mStep moves to 1 at once, so waiting for
                // the ready animation overlaps with that delay.
                QueboxCollection.Que.Add(new QueEntity_Default(auraAction), 0.9f, true);
                mActionFlow.mStep = 1;
                break;
            }
            case 1:
            {
                // Case 1 does nothing until the ready animation reports AnimStep 2, so it may run
                // many times.
                if (CurrentAnim.AnimStep == 2)
                {
                    // waitTime (0.5) is both the slow length passed here and the queue delay
                    // below. The lambda captures the same variable and the ranged camera request
                    // writes into it, but only when the lambda runs, after the delay has been
                    // read.
                    float waitTime = 0.5f;
                    SystemBase<BattleSystem>.Instance.setHitSlow(0f, waitTime, 0f, null, null);
                    SystemBase<AudioManager2>.Instance.ReqSE("se_SkillStart", null);
                    SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.wallatk_voice, this);

                    // When the lambda runs, it starts the attack animation, picks a camera by
                    // attack type and jumps mStep to 3, which releases the idle step 2.
                    Action attackAction = () =>
                    {
                        animReq(AnimBase.eANIMNO.WALLATK, 0f, false);
                        // RANGE attackers get a fixed demo camera. Every other attack type gets a
                        // script camera on the target.
                        if (AttackType == ChrDefine.eAtkType.RANGE)
                        {
                            if (!SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out waitTime, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Wall_Attack_Loop_Range), gameObject, false, true, 0u))
                            {
                                Debug.LogError("MstepWallActionDemoWait: cam not found");
                            }
                        }
                        else
                        {
                            ScriptControlCamera scriptCam;
                            if (!SystemBase<BattleCameraSystem>.Instance.ScriptCameraRequest(out scriptCam, ScriptControlCamera.eScriptType.WallAttack_Pierce, mActionFlow.mTarget.gameObject, true, true, null))
                            {
                                Debug.LogError("MstepWallActionDemoWait: cam not found");
                            }
                            // The offset and rotation are set whenever a camera object came back,
                            // even if the request reported failure and logged.
                            if (scriptCam != null)
                            {
                                // 自分から目標方向へのオフセット
                                Vector3 camOffset = mActionFlow.mTarget.transform.position - transform.position;
                                // Y is zeroed before normalising so height does not shorten the
                                // horizontal length, and set after scaling so it is not scaled.
                                // Example: self (0,0,0), target (3,0,4) gives (0.6,0,0.8), then
                                // (3.6,0,4.8), then (3.6,0.5,4.8).
                                camOffset.y = 0f;
                                camOffset.Normalize();
                                camOffset *= 6f;
                                camOffset.y = 0.5f;
                                scriptCam.setOfset(camOffset);

                                // 目標から自分を見る向き
                                Vector3 lookDir = transform.position - mActionFlow.mTarget.transform.position;
                                // Same flatten-and-scale in reverse. A y of 1 over a horizontal
                                // length of 6 tilts the view upward by about 9.5 degrees (atan of
                                // 1/6).
                                lookDir.y = 0f;
                                lookDir.Normalize();
                                lookDir *= 6f;
                                lookDir.y = 1f;
                                scriptCam.setRotation(Quaternion.LookRotation(lookDir));
                            }
                        }
                        // Sets step 3 directly, so step 2 is only ever a wait.
                        mActionFlow.mStep = 3;
                    };
                    QueboxCollection.Que.Add(new QueEntity_Default(attackAction), waitTime, true);
                    // Moves from 1 to 2, the idle step, right after queuing. The lambda later
                    // jumps to 3.
                    mActionFlow.mStep++;
                }
                break;
            }
            case 2:
                // 攻撃開始待ち
                break;
            case 3:
            {
                // The x and z of mWallDash.intoDir are used as the position, at a fixed height of
                // 3.
                transform.position = new Vector3(mWallDash.intoDir.x, 3f, mWallDash.intoDir.z);

                Vector3 targetPos = mActionFlow.mTarget.transform.position;
                float hitRadius = BattleSystem.calcHitSphereRad(gameObject);
                Vector3 selfPos = transform.position;
                selfPos.y = 0f;
                Vector3 toTarget = targetPos - selfPos;
                toTarget.y = 0f;
                // Distances are horizontal. If the target is within twice this character's hit
                // radius, the target is pushed one radius farther and the aim stays at its old
                // position (Vector3 was copied). Otherwise the aim stops one radius short. Example
                // with radius 1: a target 1.5 away moves to 2.5 away, while a target 10 away gives
                // an aim point 9 away.
                if (toTarget.magnitude < hitRadius * 2f)
                {
                    toTarget.Normalize();
                    mActionFlow.mTarget.transform.position = mActionFlow.mTarget.transform.position + toTarget * hitRadius;
                }
                else
                {
                    toTarget.Normalize();
                    targetPos = mActionFlow.mTarget.transform.position - toTarget * hitRadius;
                }
                // Aims one unit above the target's height, so the move from height 3 is a downward
                // dive.
                targetPos.y += 1f;

                SetDir(targetPos - transform.position);
                SetSpeed(18f, false, true);
                SystemBase<AudioManager2>.Instance.ReqSE("se_Hit2", null);
                // The collider is a trigger during the dive so it passes through others. Step 4
                // turns this off again.
                collider.isTrigger = true;
                mActionFlow.mStep++;
                break;
            }
            case 4:
            {
                float floorHeight = 0f;
                // Checked each update until the character is within twice its hit radius of the
                // target on the horizontal plane, or isFloor reports floor. floorHeight is not
                // read afterwards.
                if (Utility.YZeroDistance(mActionFlow.mTarget.transform.position, transform.position) < BattleSystem.calcHitSphereRad(gameObject) * 2f || isFloor(ref floorHeight))
                {
                    Utility.clrFLAG(ref mAnmF, 8u);
                    collider.isTrigger = false;

                    // The dive direction is flattened so facing is level. The character is then
                    // set 2 units behind the target along it. Example: mDir (0,-0.6,0.8) becomes
                    // (0,0,0.8), normalised to (0,0,1), so the position is target minus (0,0,2).
                    Vector3 flatDir = mDir;
                    flatDir.y = 0f;
                    SetDir(flatDir);
                    SetFront(flatDir);
                    flatDir.Normalize();
                    transform.position = mActionFlow.mTarget.transform.position + -flatDir * 2f;

                    // PIERCE finishes within this step and returns 1. Every other attack type
                    // falls through to the range ending below.
                    if (AttackType == ChrDefine.eAtkType.PIERCE)
                    {
                        // The avoid result is taken once and gates both damage blocks. The
                        // effects, buffs, roll, fatigue and flag changes below still happen when
                        // the target avoids.
                        bool isAvoided = mActionFlow.mTarget.checkAvoid(this);
                        Transform yNull = transform.Find(ChrDefine.GetJointPath("Y_null"));
                        string trackName = string.Empty;
                        // The track name is built from index 9 and whether bit 512 of mStateF is
                        // set.
                        CreateEffectTrackName(out trackName, 9, Utility.tstFLAG(mStateF, 512u));
                        SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, yNull.gameObject, trackName, "Infinite");

                        mFatigue = 0f;
                        mbDeceleration = false;
                        addBuff(Buff.CreateBuff_WallAtkPierce_BoxBreak(this), true, false, false);
                        addBuff(Buff.CreateBuff_WallAtkPierce_ArmorPiercing(this), true, false, false);

                        if (!isAvoided)
                        {
                            mActionFlow.mTarget.animDamageReq(this, AnimBase.eANIMNO.DAMAGE_HIGH_BUTT, 0f, false);
                            CalcKnockBack(mActionFlow.mTarget, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallAttack_PierceSplash"), true);
                        }
                        mActionFlow.mTarget.collider.isTrigger = true;
                        mActionFlow.mTarget.RollTarget(this, 0f);
                        CalcFatigue(mActionFlow.mTarget);
                        mActionFlow.mTarget.mIsTargetUpdate = true;
                        Utility.clrFLAG(ref mActionFlow.mTarget.mNotF, 2048u);

                        if (!isAvoided)
                        {
                            countAdd();
                            // The pierce rate is set only around this one damage call and reset to
                            // 0 right after, so later damage uses no extra rate.
                            mAddAffinityRate = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallAttack_PierceDamageRate");
                            mActionFlow.mTarget.GetPlayerAtkDamage(this, false, false);
                            mAddAffinityRate = 0;
                            setAttackHitEffect(mActionFlow.mTarget, ChrDefine.eEftHitType.Eft_CmnHitSlash, "breast_j2");
                            AttackHit(mActionFlow.mTarget);
                            ReqHitSE(ChrDefine.eHitSE.SLASH);
                            if (BloodEffectUIControl.Instance != null)
                            {
                                BloodEffectUIControl.Instance.SetActive(true);
                            }
                            CreateEffectTrack(0, false, false);
                        }

                        SetStartDash();
                        SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE, gameObject, null);
                        float pierceCamTime;
                        // If the end camera is missing, the flow returns 1 here, before the flag
                        // clearing that follows.
                        if (!SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out pierceCamTime, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Wall_Attack_End_Pierce), gameObject, true, true, 0u))
                        {
                            Debug.LogError("MstepWallActionDemoWait: cam not found");
                            return 1;
                        }
                        SystemBase<BattleCameraSystem>.Instance.ShakeCurrentCamera(CameraShake.eShakeType.NORMAL_HIT, 0f);
                        SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Pierce_WallAttack);

                        // Clears this character's mNotF bit 2048 and the two mEt2F bits the start
                        // methods set. On the target, it clears the two mNotF bits that
                        // WallThrowActionStart set.
                        mIsTargetUpdate = true;
                        Utility.clrFLAG(ref mNotF, 2048u);
                        Utility.clrFLAG(ref mEt2F, 0x40000000u);
                        Utility.clrFLAG(ref mEt2F, 0x80000000u);
                        Utility.clrFLAG(ref mActionFlow.mTarget.mNotF, 0x80000000u);
                        Utility.clrFLAG(ref mActionFlow.mTarget.mNotF, 256u);
                        return 1;
                    }

                    float rangeCamTime;
                    // Non-pierce ending: check the end camera first, then apply the range buff and
                    // hand over to a timed wait.
                    if (!SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out rangeCamTime, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Wall_Attack_End_Range), gameObject, false, true, 0u))
                    {
                        Debug.LogError("MstepWallActionDemoWait: cam not found");
                        return 1;
                    }
                    // Stores the target's position at impact for the wall-attack animation event
                    // pushed below.
                    mAttackPosition = mActionFlow.mTarget.transform.position;
                    addBuff(Buff.CreateBuff_WallAtkRange(this), true, false, false);
                    mCurrentAnim.pushAnimEventQueue(AnimBase.eAnimEvent.SHELL_WALLATK_ANIM_EVENT);
                    // If bit 4096 of mStateF is set, bit 65536 is also set.
                    if (Utility.tstFLAG(mStateF, 4096u))
                    {
                        Utility.orFLAG(ref mStateF, 65536u);
                    }
                    MoveStop();
                    PushChrPos(mActionFlow.mTarget);
                    // Step 7 idles until the queued lambda, 1.002 later, sets step 8.
                    mActionFlow.mStep = 7;

                    Action endAction = () =>
                    {
                        mActionFlow.mStep = 8;
                    };
                    QueboxCollection.Que.Add(new QueEntity_Default(endAction), 1.002f, true);

                    SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Range_WallAttack);
                    // TouchEnemy is only turned on here, never off.
                    if (!SystemBase<BattleSystem>.Instance.TouchEnemy)
                    {
                        SystemBase<BattleSystem>.Instance.TouchEnemy = true;
                    }
                    mIsWallHitOld = false;
                    // These are the two target flags WallThrowActionStart set, cleared here as in
                    // the pierce path.
                    Utility.clrFLAG(ref mActionFlow.mTarget.mNotF, 0x80000000u);
                    Utility.clrFLAG(ref mActionFlow.mTarget.mNotF, 256u);
                }
                break;
            }
            case 7:
                // 終了待ち
                break;
            case 8:
            {
                // Step 8 restores the ATK_MOVE camera. If it fails, the flow ends without
                // resetting the hit slow or mNotF.
                GameObject camObj = SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE, null, null);
                if (camObj == null)
                {
                    Debug.LogError("MstepWallActionDemoWait: camObj not found");
                    return 1;
                }
                // A setHitSlow call with all zeros, as at the start of the dash flow.
                SystemBase<BattleSystem>.Instance.setHitSlow(0f, 0f, 0f, null, null);
                mIsTargetUpdate = true;
                // Step 99 finishes on the next call, so the flow takes one more update to return
                // 1.
                mActionFlow.mStep = 99;
                Utility.clrFLAG(ref mNotF, 2048u);
                break;
            }
            case 99:
                // Clears the two mEt2F bits set by the start methods.
                Utility.clrFLAG(ref mEt2F, 0x40000000u);
                Utility.clrFLAG(ref mEt2F, 0x80000000u);
                return 1;
        }
        // Steps without a case, such as 5 and 6, fall through and keep the flow running.
        return 0;
    }

    /// <summary>
    /// 壁ダッシュ可能か判定し、ダッシュ情報を計算する
    /// </summary>
    public bool WallDashCalcCheck(ref WallDash walldash, Vector3 dir, RaycastHit hit, out bool forwardRight)
    {
        // Assigned first so every early return leaves the out parameter defined.
        forwardRight = false;

        // 軸に沿った壁のみ対象
        double normalX = Utility.ToRoundDown(hit.normal.x, 4);
        double normalZ = Utility.ToRoundDown(hit.normal.z, 4);
        // Only walls facing along world X or Z pass: after rounding, one of the two normal
        // components must be at least 0.9998 in size. A diagonal normal such as (0.7071,0,0.7071)
        // is rejected.
        if (Mathf.Abs((float)normalX) < 0.9998f && Mathf.Abs((float)normalZ) < 0.9998f)
        {
            return false;
        }

        // 一番近いギミックを探す
        int gimmickMask = 1 << LayerMask.NameToLayer("Gimmick");
        // Wall bounds come from the closest collider on the Gimmick layer within 3 units of the
        // hit point. With none found, the dash is refused.
        Collider[] gimmicks = Physics.OverlapSphere(hit.point, 3f, gimmickMask);
        if (gimmicks.Length <= 0)
        {
            return false;
        }
        Collider nearest = null;
        float nearestDist = float.PositiveInfinity;
        foreach (Collider gimmick in gimmicks)
        {
            float dist = Vector3.Distance(hit.point, gimmick.transform.position);
            // Only a strictly closer collider is skipped against, so when distances tie, the later
            // collider in the array wins.
            if (nearest != null && nearestDist < dist)
            {
                continue;
            }
            nearest = gimmick;
            nearestDist = dist;
        }
        if (nearest == null)
        {
            return false;
        }

        // 壁の半分の大きさ
        Vector3 wallPos = nearest.gameObject.transform.position;
        // localScale is taken as the wall's full size and halved below. The rotation axis is
        // ignored: any angle whose sine exceeds 0.5 in size (about 30 to 150 degrees) swaps x and
        // z as if turned a quarter. The thin side then gets 2 added. Example: scale (10,5,1) at 0
        // degrees gives half sizes x 5, z 1.5; at 90 degrees it gives x 1.5, z 5.
        Vector3 halfSize = nearest.gameObject.transform.localScale;
        float angle;
        Vector3 axis;
        nearest.gameObject.transform.rotation.ToAngleAxis(out angle, out axis);
        if (Mathf.Abs(Mathf.Sin(Mathf.Deg2Rad * angle)) > 0.5f)
        {
            float swap = halfSize.x;
            halfSize.x = halfSize.z;
            halfSize.z = swap;
            halfSize.x += 2f;
        }
        else
        {
            halfSize.z += 2f;
        }
        halfSize.x /= 2f;
        halfSize.z /= 2f;

        // endPoint starts at the wall centre. One axis is then replaced by a wall edge and the
        // other by the hit point, and y is zeroed at the end.
        walldash.slideDir = Vector3.zero;
        walldash.endPoint = wallPos;
        walldash.wallNormal = hit.normal;
        walldash.intoDir = dir;

        // A normal mostly along Z means the wall runs along X, so the slide is on X.
        if (Mathf.Abs(hit.normal.z) > Mathf.Abs(hit.normal.x))
        {
            // X軸方向に滑る
            bool toPositive = false;
            // A navigation hint overrides the input. RIGHT_LEFT and RIGHT_RIGHT set rightdir.
            // RIGHT_RIGHT and LEFT_RIGHT slide toward positive X.
            if (mNaviDirInfo != WallSlideDirInfo.NONE)
            {
                walldash.rightdir = (mNaviDirInfo == WallSlideDirInfo.RIGHT_LEFT || mNaviDirInfo == WallSlideDirInfo.RIGHT_RIGHT);
                toPositive = (mNaviDirInfo == WallSlideDirInfo.RIGHT_RIGHT || mNaviDirInfo == WallSlideDirInfo.LEFT_RIGHT);
            }
            else
            {
                // Without a hint, the slide follows the sign of dir against world right. A result
                // of exactly zero slides toward negative X. rightdir depends on which way the wall
                // faces.
                if (Utility.Dot(dir, Vector3.right) > 0f)
                {
                    toPositive = true;
                }
                if (hit.normal.z > 0f)
                {
                    walldash.rightdir = (Utility.Dot(dir, Vector3.left) >= 0f);
                }
                else
                {
                    walldash.rightdir = (Utility.Dot(dir, Vector3.right) > 0f);
                }
            }

            // The end is the wall's far edge in the slide direction. The dash is refused when the
            // hit lies within MarginDashDist of the opposite edge. The run is capped at
            // MaxDashDist from the hit. Example: centre 0, half width 5, hit at x 2 gives end 5; a
            // cap of 2 would cut it to 4.
            if (toPositive)
            {
                forwardRight = true;
                walldash.slideDir = Vector3.right;
                walldash.endPoint.x = wallPos.x + halfSize.x;
                if (Mathf.Abs(hit.point.x - (wallPos.x - halfSize.x)) < MarginDashDist)
                {
                    return false;
                }
                if (walldash.endPoint.x > hit.point.x + MaxDashDist)
                {
                    walldash.endPoint.x = hit.point.x + MaxDashDist;
                }
            }
            else
            {
                forwardRight = false;
                walldash.slideDir = Vector3.left;
                walldash.endPoint.x = wallPos.x - halfSize.x;
                if (Mathf.Abs(hit.point.x - (wallPos.x + halfSize.x)) < MarginDashDist)
                {
                    return false;
                }
                if (walldash.endPoint.x < hit.point.x - MaxDashDist)
                {
                    walldash.endPoint.x = hit.point.x - MaxDashDist;
                }
            }
            // Keeping the hit's z makes the slide run parallel to the wall.
            walldash.endPoint.z = hit.point.z;
        }
        else
        {
            // Z軸方向に滑る
            bool toPositive = false;
            // Same hint rule as the X case, applied to the Z axis.
            if (mNaviDirInfo != WallSlideDirInfo.NONE)
            {
                walldash.rightdir = (mNaviDirInfo == WallSlideDirInfo.RIGHT_LEFT || mNaviDirInfo == WallSlideDirInfo.RIGHT_RIGHT);
                toPositive = (mNaviDirInfo == WallSlideDirInfo.RIGHT_RIGHT || mNaviDirInfo == WallSlideDirInfo.LEFT_RIGHT);
            }
            else
            {
                // Without a hint, the sign of dir against world forward picks the slide. rightdir
                // depends on which way the wall faces, mirroring the X case.
                if (Utility.Dot(dir, Vector3.forward) > 0f)
                {
                    toPositive = true;
                }
                if (hit.normal.x > 0f)
                {
                    walldash.rightdir = (Utility.Dot(dir, Vector3.forward) > 0f);
                }
                else
                {
                    walldash.rightdir = (Utility.Dot(dir, Vector3.back) >= 0f);
                }
            }

            // Mirrors the X case on Z: the far edge is the end, the run is refused too near the
            // opposite edge, and the length is capped at MaxDashDist.
            if (toPositive)
            {
                forwardRight = true;
                walldash.slideDir = Vector3.forward;
                walldash.endPoint.z = wallPos.z + halfSize.z;
                if (Mathf.Abs(hit.point.z - (wallPos.z - halfSize.z)) < MarginDashDist)
                {
                    return false;
                }
                if (walldash.endPoint.z > hit.point.z + MaxDashDist)
                {
                    walldash.endPoint.z = hit.point.z + MaxDashDist;
                }
            }
            else
            {
                forwardRight = false;
                walldash.slideDir = Vector3.back;
                walldash.endPoint.z = wallPos.z - halfSize.z;
                if (Mathf.Abs(hit.point.z - (wallPos.z + halfSize.z)) < MarginDashDist)
                {
                    return false;
                }
                if (walldash.endPoint.z < hit.point.z - MaxDashDist)
                {
                    walldash.endPoint.z = hit.point.z - MaxDashDist;
                }
            }
            // Keeping the hit's x makes the slide run parallel to the wall.
            walldash.endPoint.x = hit.point.x;
        }

        walldash.endPoint.y = 0f;
        // Because endPoint.y is 0 while hit.point keeps its height, the hit height counts toward
        // this distance. Runs shorter than MinDashDist are refused.
        if (Vector3.Distance(hit.point, walldash.endPoint) < MinDashDist)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 壁ダッシュ開始
    /// </summary>
    private bool WallDashActionStart(RaycastHit hit, GameObject hitgmk)
    {
        // Cleared first so a refused check leaves no stale data in mWallDash.
        mWallDash.clear();
        // Speeds below 1 never start a wall dash.
        if (mSpeed < 1f)
        {
            return false;
        }
        bool forwardRight;
        if (!WallDashCalcCheck(ref mWallDash, mDir, hit, out forwardRight))
        {
            return false;
        }
        // The trigger collider stays on until step 2 of the dash flow.
        collider.isTrigger = true;
        // The current speed is passed to the queued action before it is zeroed on the following
        // lines.
        SystemBase<BattleSystem>.Instance.RequestCommonActironQue(this, BattleSystem.eCommonActType.ACTTYPE_WALL_DASH, mSpeed, null);
        // Both mEt2F bits are cleared when the dash or attack flow ends.
        Utility.orFLAG(ref mEt2F, 0x40000000u);
        Utility.orFLAG(ref mEt2F, 0x80000000u);
        mSpeed = 0f;
        transform.position = hit.point;
        // Places the character on the wall, 0.05 out along the normal.
        transform.position += hit.normal * 0.05f;
        // The same counter is raised by the wall throw.
        LocationEntityBase<Quest>.getInstance().playlog.WallAttack++;
        return true;
    }

    /// <summary>
    /// 壁ダッシュアクション
    /// </summary>
    /// <returns>1:終了 0:継続</returns>
    private int FlowWallDashActionStart()
    {
        // Set on every call. Step 2 clears it before returning 1.
        Utility.orFLAG(ref mNotF, 2048u);
        switch (mActionFlow.mStep)
        {
            case 0:
            {
                Utility.orFLAG(ref mAnmF, 8u);
                // The character faces along the slide direction from WallDashCalcCheck.
                SetDir(mWallDash.slideDir);
                SetFront(mDir);
                animReq(AnimBase.eANIMNO.WALLDASH, 0f, false);
                SystemBase<AudioManager2>.Instance.ReqSE("se_Action", null);
                // Only SHOOT and KNOCK types get an extra buff here.
                if (AttackType == ChrDefine.eAtkType.SHOOT)
                {
                    addBuff(Buff.CreateBuff_WingBleedAdd(this), true, false, false);
                }
                else if (AttackType == ChrDefine.eAtkType.KNOCK)
                {
                    addBuff(Buff.CreateBuff_Crucifixion(this), true, false, false);
                }
                APEvent_QuestMainMenu.Event_CutIn_Wall(this);
                // Hit slow is reset now. The queued lambda applies a 0.5 slow after the 0.05
                // delay.
                SystemBase<BattleSystem>.Instance.setHitSlow(0f, 0f, 0f, null, null);

                float camTime = 0f;
                // The side recorded by WallDashCalcCheck picks the right or left dash camera.
                DemoCamera.eBDemoID camId = mWallDash.rightdir ? DemoCamera.eBDemoID.Wall_Dash_R : DemoCamera.eBDemoID.Wall_Dash_L;
                if (!SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out camTime, DemoCamera.GetDemoCamName(camId), gameObject, false, true, 0u))
                {
                    Debug.LogError("MstepWallActionDemoWait: cam not found");
                    return 1;
                }

                Action auraAction = () =>
                {
                    WallActionAuraEffect();
                    SystemBase<BattleSystem>.Instance.setHitSlow(0f, 0.5f, 0f, null, null);
                };
                QueboxCollection.Que.Add(new QueEntity_Default(auraAction), 0.05f, true);
                mActionFlow.mStep++;
                break;
            }
            case 1:
                // Once the dash animation reaches step 2, the character jumps to the end point
                // rather than moving there.
                if (CurrentAnimNo == AnimBase.eANIMNO.WALLDASH && CurrentAnim.AnimStep == 2)
                {
                    transform.position = mWallDash.endPoint;
                    mSpeed = 0f;
                    SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, "eff_cm_0371_00", 0f);
                    animReq(AnimBase.eANIMNO.DASH, 0f, false);
                    mActionFlow.mStep++;
                }
                break;
            case 2:
            {
                collider.isTrigger = false;

                // 壁で反射
                Vector3 moveDir = Vector3.Reflect(mWallDash.intoDir, mWallDash.wallNormal);
                moveDir = Utility.RealisticVector(moveDir);
                SetDir(moveDir);
                // Speed comes from mActionFlow.mValue, not from mSpeed, which was zeroed at the
                // start.
                SetSpeed(mActionFlow.mValue, false, true);
                transform.position = mWallDash.endPoint;

                // 到達点付近の一番近いキャラへ向かう
                float hitRadius = BattleSystem.calcHitSphereRad(gameObject);
                // Finds the closest other character within this character's hit radius of the end
                // point. Self is skipped, and on equal distance the first found is kept.
                Collider[] hitColliders = Physics.OverlapSphere(mWallDash.endPoint, hitRadius);
                AppCharacter nearestChr = null;
                float nearestDist = float.PositiveInfinity;
                foreach (Collider hitCollider in hitColliders)
                {
                    AppCharacter chr = hitCollider.GetComponent<AppCharacter>();
                    if (chr != null)
                    {
                        if (chr == this)
                        {
                            continue;
                        }
                        Vector3 diff = chr.transform.position - mWallDash.endPoint;
                        if (diff.magnitude < nearestDist)
                        {
                            nearestChr = chr;
                            nearestDist = diff.magnitude;
                        }
                    }
                }
                if (nearestChr != null)
                {
                    // With a character found, the move is aimed at it and endPoint is pulled back
                    // toward this side by that character's radius.
                    moveDir = nearestChr.transform.position - mWallDash.endPoint;
                    moveDir.Normalize();
                    mWallDash.endPoint = mWallDash.endPoint + -moveDir * BattleSystem.calcHitSphereRad(nearestChr.gameObject);
                }
                SetDir(moveDir);

                // A non-zero direction from PushChrOn overrides the aim above.
                Vector3 pushDir = PushChrOn();
                if (pushDir != Vector3.zero)
                {
                    SetDir(pushDir);
                }

                // Clears the flags set at the start of the dash and by WallDashActionStart.
                Utility.clrFLAG(ref mAnmF, 8u);
                Utility.clrFLAG(ref mEt2F, 0x40000000u);
                Utility.clrFLAG(ref mEt2F, 0x80000000u);
                Utility.clrFLAG(ref mNotF, 2048u);
                mIsTargetUpdate = true;

                GameObject camObj = SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE, null, null);
                // A missing camera is only logged. The flow still ends.
                if (camObj == null)
                {
                    Debug.LogError("MstepWallActionDemoWait: camObj not found");
                }
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// 壁投げ開始
    /// </summary>
    private bool WallThrowActionStart(RaycastHit hit, GameObject hitgmk)
    {
        // No target from WallAttackCalc means no throw.
        AppCharacter target = WallAttackCalc(hit, hitgmk);
        if (target == null)
        {
            return false;
        }

        // Both characters face into the wall, opposite its normal.
        mDir = -hit.normal;
        SetFront(mDir);
        target.mDir = -hit.normal;
        target.SetFront(mDir);

        // ステージの壁にめり込む場合は位置をずらす
        bool hitStage = false;
        // The throw offset comes from the target's rotation and ChrDefine.WALL_THROW_OFFSET,
        // flattened to the ground.
        Vector3 throwOffset = target.transform.rotation * -ChrDefine.WALL_THROW_OFFSET;
        throwOffset.y = 0f;
        // Sweeps the target's hit sphere from this character along the offset, against the Map
        // layer only.
        RaycastHit[] mapHits = Physics.SphereCastAll(transform.position, BattleSystem.calcHitSphereRad(target.gameObject), throwOffset, throwOffset.magnitude, 1 << LayerMask.NameToLayer("Map"));
        foreach (RaycastHit mapHit in mapHits)
        {
            // Only a collider named StageCollision counts as a hit.
            if (mapHit.collider != null && mapHit.collider.gameObject.name == "StageCollision")
            {
                hitStage = true;
                break;
            }
        }
        if (hitStage)
        {
            // On a hit, the component along the wall normal's main axis is dropped. The character
            // then moves back by the part parallel to the wall.
            if (Mathf.Abs(hit.normal.z) > Mathf.Abs(hit.normal.x))
            {
                throwOffset.z = 0f;
            }
            else
            {
                throwOffset.x = 0f;
            }
            transform.position = transform.position - throwOffset;
        }

        // mWallDash fields are reused here. endPoint.x holds the current speed and slideDir holds
        // the hit point.
        mWallDash.endPoint.x = GetSpeed();
        mWallDash.intoDir = GetDir();
        mWallDash.wallNormal = hit.normal;
        mWallDash.slideDir = hit.point;
        // The target is placed on the thrower's position, after any shift.
        target.transform.position = transform.position;

        SystemBase<BattleSystem>.Instance.RequestCommonActironQue(this, BattleSystem.eCommonActType.ACTTYPE_WALL_THROW, PushPower, target);
        Utility.orFLAG(ref mEt2F, 0x40000000u);
        Utility.orFLAG(ref mEt2F, 0x80000000u);
        MoveStop();
        target.MoveStop();
        // These two target bits are cleared in step 4 of the wall attack flow.
        Utility.orFLAG(ref target.mNotF, 0x80000000u);
        Utility.orFLAG(ref target.mNotF, 256u);
        // The target's collider stays a trigger until the pierce path of the wall attack turns it
        // on again.
        target.collider.isTrigger = true;
        LocationEntityBase<Quest>.getInstance().playlog.WallAttack++;
        return true;
    }
}
