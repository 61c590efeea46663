/*
 * Collects collision hits reported during a frame and resolves them together in LateUpdate, which
 * runs after the frame's Update calls. Each pass first drops hits whose attacker or target object
 * is gone and collapses hits between the same two objects. It then sends every remaining hit to
 * the matching AppCharacter reaction, chosen by wall tag, attacker tags and flags. Finally it
 * empties the list, so a hit added after this LateUpdate waits for the next frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChrPostProcessSystem : SystemBase<ChrPostProcessSystem>
{
    /// <summary>
    /// Pending hits; this list is emptied at the end of every LateUpdate, so each hit is resolved
    /// once.
    /// </summary>
    List<BattleSystem.HitInfo> mHitInfoList = new List<BattleSystem.HitInfo>();

    void Start()
    {

    }

    void LateUpdate()
    {
        HitUpdate();

        ClearHitInfo();
    }

    public void ClearHitInfo()
    {
        mHitInfoList.Clear();
    }

    public void AddHitInfo(GameObject self, BattleSystem.TargetInfo targetInfo)
    {
        AddHitInfo(new BattleSystem.HitInfo { mSelf = self, mTarget = targetInfo });
    }

    public void AddHitInfo(BattleSystem.HitInfo info)
    {
        mHitInfoList.Add(info);
    }

    void HitUpdate()
    {
        DeleteOverlap();

        for (int i=0; i<mHitInfoList.Count; i++)
        {
            calcNextTarget(mHitInfoList[i]);
		}
    }

    void DeleteOverlap()
    {
        int i = 0;
        // Unity's overloaded == treats destroyed objects as null, so hits with a destroyed
        // attacker or target are removed here. The index advances only when nothing was removed.
        while (i < mHitInfoList.Count)
        {
            if (mHitInfoList[i].mSelf == null)
            {
                mHitInfoList.RemoveAt(i);
            }
            else if (mHitInfoList[i].mTarget.mTargetObj == null)
            {
                mHitInfoList.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }

        // Pairs are compared by object name in either direction. Given A→B, C→D and B→A, the first
        // two are kept and B→A is removed, because both of its names appear in A→B. The earlier
        // entry always survives.
        for (int i1 = 0; i1 < mHitInfoList.Count - 1; ++i1)
        {
            string selfName1 = mHitInfoList[i1].mSelf.name;
            string targetName1 = mHitInfoList[i1].mTarget.mTargetObj.name;
            for (int i2 = i1 + 1; i2 < mHitInfoList.Count; )
            {
                string selfName2 = mHitInfoList[i2].mSelf.name;
                string targetName2 = mHitInfoList[i2].mTarget.mTargetObj.name;

                if (selfName1 != selfName2 && selfName1 != targetName2)
                {
                    i2++;
                    continue;
                }
                if (targetName1 != selfName2 && targetName1 != targetName2)
                {
                    i2++;
                    continue;
                }

                Debug.Log("DeleteOverlap: idx={0}, self={1}, tgt={2}", i2, selfName2, targetName2);
                // i2 is not advanced because RemoveAt shifts the next entry into this index.
                mHitInfoList.RemoveAt(i2);
            }
        }

    }

    void calcNextTarget(BattleSystem.HitInfo info)
    {
        AppCharacter self = info.mSelf.GetComponent<AppCharacter>();
        if (self == null)
        {
            return;
        }
        // The object actually struck, taken from the stored hit's collider; this can differ from
        // the mTargetObj used for deduplication.
        GameObject target = info.mTarget.mHitTarget.collider.gameObject;

        // Characters with RESETCHAIN set skip hit resolution entirely.
        if (Utility.tstFLAG(self.mChrF, ChrDefine.CHRF.RESETCHAIN))
        {
            return;
        }

        if (Utility.tstFLAG(self.mEt2F, 1073741824u))
        {
            return;
        }

        // With this flag, only self is marked for a target update; the target's controller is left
        // unmarked.
        if (Utility.tstFLAG(self.mEt2F, 2147483648u))
        {
            self.IsTargetUpdate = true;
            return;
        }

        // Walls are checked first, so a wall-tagged object never reaches the attacker or
        // non-attacker branches.
        if (target.tag == "Wall")
        {
            self.IsTargetUpdate = true;
            self.HitToWall(info.mTarget.mHitTarget);
        }
        else if (!SystemBase<BattleSystem>.Instance.IsAttacker(target.tag))
        {
            self.IsTargetUpdate = true;

            AppCharacter target_chr = target.GetComponent<AppCharacter>();

            if (Utility.tstFLAG(self.mEt2F, 1073741824u) &&
                self.collider.isTrigger)
            {
                return;
            }

            // For a non-attacker target, an attacker-tagged self calls PlayerHitToEnemy. Any other
            // self shakes the current camera and calls EnemyHitToEnemy.
            if (SystemBase<BattleSystem>.Instance.IsAttacker(self.gameObject.tag))
            {
                self.PlayerHitToEnemy(target_chr, info.mTarget.mHitTarget.point);
            }
            else if (!SystemBase<BattleSystem>.Instance.IsAttacker(self.gameObject.tag))
            {
				SystemBase<BattleCameraSystem>.Instance.ShakeCurrentCamera(CameraShake.eShakeType.NORMAL_HIT, 0f);
                self.EnemyHitToEnemy(target_chr, info.mTarget.mHitTarget.point);
            }
        }
        else if (SystemBase<BattleSystem>.Instance.IsAttacker(target.tag))
        {
            self.IsTargetUpdate = true;

            var target_chr = target.GetComponent<AppCharacter>();

            if (SystemBase<BattleSystem>.Instance.IsAttacker(self.gameObject.tag))
            {
                // A target carrying this mEt2F flag deflects self: self's direction is reflected
                // about the hit normal, here only when self's collider is not a trigger. Otherwise
                // the normal hit reaction runs.
                if (Utility.tstFLAG(target_chr.mEt2F, 1073741824u))
                {
                    if (!self.collider.isTrigger)
                    {
                        Vector3 vec = self.GetDir();
                        AppCharacter.DirReflect(ref vec, info.mTarget.mHitTarget.normal);
                        self.SetDir(vec);
                    }
                }
                else
                {
                    self.PlayerHitToPlayer(target_chr, info.mTarget.mHitTarget.point);
                }
            }
            else if (!SystemBase<BattleSystem>.Instance.IsAttacker(self.gameObject.tag))
            {
                if (Utility.tstFLAG(target_chr.mEt2F, 1073741824u))
                {
                    Vector3 vec = self.GetDir();
                    AppCharacter.DirReflect(ref vec, info.mTarget.mHitTarget.normal);
                    self.SetDir(vec);
                }
                else
                {
                    self.EnemyHitToPlayer(target_chr, info.mTarget.mHitTarget.point);
                }
            }

        }

        // Every path that reaches this line marks self, and the target's controller when there is
        // one, to update its target.
        self.IsTargetUpdate = true;
        if (info.mTarget.mTargetChrCtrl != null)
        {
            info.mTarget.mTargetChrCtrl.IsTargetUpdate = true;
        }

        return;
    }

}
