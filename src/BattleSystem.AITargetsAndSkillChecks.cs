/*
 * Chooses which character an AI-controlled unit should act on, and whether it should use its
 * active skill now. EnemyAI_findAssistAfterAttackTarget sphere-casts from the attacker toward each
 * candidate and follows the bounce to find a hostile unit hit second, appending those paths to a
 * shared target list. The EnemyAI_find*Target filters each read a candidate list and return a
 * fresh subset, returning true when it is non-empty. EnemyAI_extractTarget then settles on the
 * nearest one. The skill checks all route through SkillTypeUseCheck, which branches on skill type
 * and may append entries to the caller's target list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class BattleSystem : SystemBase<BattleSystem>
{
    /// <summary>
    /// 指定キャラに当てて跳ね返った先で攻撃できる敵を探す
    /// </summary>
    /// <param name="AtkChr"></param>
    /// <param name="chrlist"></param>
    /// <param name="TargetList"></param>
    /// <returns></returns>
    private bool EnemyAI_findAssistAfterAttackTarget(AppCharacter AtkChr, System.Collections.Generic.List<AppCharacter> chrlist, ref List<AITarget> TargetList, bool hateonly = false)
    {
        // With no candidates the method returns false without reading TargetList; from here on the
        // result depends only on TargetList.Count, so entries already in the list on entry also
        // make it return true.
        if (chrlist.Count == 0)
        {
            return false;
        }

        // The radius is kept for the wall-corrected position below; the casts themselves call
        // calcHitSphereRad again with the same attacker object.
        float HitSphereRad = calcHitSphereRad( AtkChr.gameObject);


        // The mask combines the character layer and the map layer, so walls block or reflect a
        // path in the same cast that detects characters.
        int layerMask = 1 << LayerMask.NameToLayer("Layer3D") | 1 << LayerMask.NameToLayer("Map");

        foreach (var targetChr in chrlist)
        {
            // targetDir runs from attacker to candidate; its length is used as the cast distance,
            // so the first cast ends at about the candidate's position.
            Vector3 targetDir = targetChr.transform.position - AtkChr.transform.position;
            Vector3 shotdir = targetDir;
            shotdir = ClampDirAng(shotdir) * targetDir.magnitude;
            // Crossing with world up gives a horizontal vector perpendicular to the line of fire.
            // Example: targetDir (4,0,0) gives (0,0,4), normalized and halved to (0,0,0.5).
            Vector3 shotdirClamp = Vector3.Cross(targetDir, Vector3.up); // 外積を取る
            shotdirClamp.Normalize();
            shotdirClamp *= 0.5f;
            // Three tries per candidate: j=0 uses the clamped direction, while j=1 and j=2 shift
            // the unclamped targetDir half a unit to either side. With the example above they are
            // (4,0,0.5) and (4,0,-0.5), so a target reachable only by a glancing line can still
            // qualify.
            for (int j = 0; j < 3; ++j)
            {
                if (j == 1)
                {
                    shotdir = targetDir + shotdirClamp;
                }
                else if (j == 2)
                {
                    shotdir = targetDir - shotdirClamp;
                }

                // A default RaycastHit has a null collider, which the check below relies on to
                // detect that the candidate was never touched.
                RaycastHit TgtFirst = new RaycastHit();

                Vector3 pos = Utility.RealisticVector(AtkChr.transform.position);

                // SphereCastAll returns every overlap along the path in no guaranteed order, so
                // the loops below decide by comparing colliders and distances rather than by array
                // position.
                RaycastHit[] FirstHitAll = Physics.SphereCastAll(pos, calcHitSphereRad(AtkChr.gameObject), shotdir, shotdir.magnitude, layerMask);


                // Nothing along this direction; the next offset is tried.
                if (FirstHitAll.Length == 0)
                {
                    continue;
                }

                // ターゲットが壁や自分を貫通しているか確認、今見ているキャラ以外にあたっているのならナシ
                bool IsIllegalTgt = true;
                // Despite its name, IsIllegalTgt stays true only while every hit other than the
                // attacker's own body is the candidate itself; any other collider flips it to
                // false.
                foreach (var hit in FirstHitAll)
                {
                    // 判定の球が自身の体に当たっていた場合は無視
                    if (hit.collider.gameObject == AtkChr.gameObject)
                    {
                        continue;
                    }

                    // 対象キャラなので、ヒット情報を保持
                    if (hit.collider.gameObject == targetChr.gameObject)
                    {
                        TgtFirst = hit;
                    }
                    else
                    {
                        // 壁や味方に当たる位置へのダッシュは中止
                        IsIllegalTgt = false;
                    }
                }
                // A wall, ally or any other character between attacker and candidate rejects this
                // try, so only clear direct paths go on to the bounce step.
                if (!IsIllegalTgt)
                {

                    continue;
                }

                // The path was clear but never reached the candidate, so there is no contact point
                // to bounce from.
                if (TgtFirst.collider == null)
                {
                    continue;
                }

                Vector3 ReflectDir = shotdir;

                

                // The bounce rule depends on the tag of the candidate's collider: a Wall-tagged
                // object reflects the shot about the contact normal, while anything else sends it
                // along the reversed push direction computed from the collider center and the
                // contact point.
                if (TgtFirst.collider.transform.tag == "Wall")
                {
                    // 壁なら跳弾
                    AppCharacter.DirReflect(ref ReflectDir, TgtFirst.normal);
                }
                else
                {
                    // 壁以外なら、
                    // 押し出される方向の逆へ跳ね返る
                    ReflectDir = AppCharacter.CalcPushDir(TgtFirst.collider.transform.position, TgtFirst.point);
                    ReflectDir = -ReflectDir;
                }

                Vector3 Tgtvec = calcWallCorrect(pos, TgtFirst.point - pos + TgtFirst.normal * HitSphereRad, HitSphereRad, layerMask);
                // The second cast starts at the first contact point and runs a fixed 50 units
                // along the bounce direction, with the same layers as the first.
                RaycastHit[] SecondHitAll = Physics.SphereCastAll(TgtFirst.point, calcHitSphereRad(AtkChr.gameObject), ReflectDir, 50f, layerMask);


                RaycastHit TgtSecond = new RaycastHit();
              


                // Only the nearest hit of the second cast counts. Because of >=, an equal-distance
                // hit found later in the array replaces an earlier one. If there were no hits,
                // ShortestDist2 stays Infinity and the block below is skipped.
                float ShortestDist2 = Mathf.Infinity;
                foreach (var hit in SecondHitAll)
                {
                    // 一番近いのだけを対象とする
                    if ( ShortestDist2 >= hit.distance )
                    {
                        TgtSecond = hit;
                        ShortestDist2 = hit.distance;
                    }
                }

                if (ShortestDist2 != Mathf.Infinity)
                {
                    // 跳弾先が敵でなければナシ
                    if (TgtSecond.collider.transform.tag != AtkChr.HostileTag)
                    {
                      
                        continue;
                    }

                    // A collider tagged hostile is treated as a character and its AppCharacter
                    // component is read directly.
                    AppCharacter Tchr = TgtSecond.collider.gameObject.GetComponent<AppCharacter>();

                    // 跳弾対象が非アクティブならナシ
                    if (Tchr.isActive() == false)
                    {
                        continue;
                    }

                    // 跳弾対象が死亡していれば、それはアシストを見込めないのでナシ
                    if (Tchr.isDead(false))
                    {
                        continue;
                    }

                    // 敵視対象のみの時、フラグが立っていない相手はナシ
                    if (hateonly && !Utility.tstFLAG(Tchr.mStateF, ChrDefine.STATEF.HATE_EFFECTIVE))
                    {
                        continue;
                    }

                    // Each bounced victim should appear once in TargetList. replaced means the
                    // stored path is kept; replaced_target is a stored entry to drop in favour of
                    // this one.
                    bool replaced = false;
                    AITarget replaced_target = null;

                    // 同じキャラを射抜くものが複数ある場合、短い側を採用する
                    foreach (var target in TargetList)
                    {
                        if (target.chr.gameObject == TgtSecond.collider.gameObject)
                        {
                            // The stored entry's distance is compared with this path's length,
                            // first leg plus bounce leg. Example: stored 12 against 5+4=9 drops
                            // the stored entry and adds the new one; stored 8 keeps it and skips
                            // this path. Only the first matching entry is examined because of the
                            // break.
                            if (target.getTargetDist(AtkChr) > (shotdir.magnitude + ReflectDir.magnitude))
                            {
                                replaced_target = target;
                            }
                            else
                            {
                                replaced = true;
                            }
                            break;
                        }
                    }

                    if (replaced)
                    {
                        // 既に短い経路で登録済みなら省略する
                        continue;
                    }

                    if (replaced_target != null)
                    {
                        // リスト内の先読みは削除
                        TargetList.Remove(replaced_target);
                    }

                    // ターゲットとして登録
                    AITarget bouncetgt = new AITarget();

                    // chr is the unit hit after the bounce, point is the first contact, and
                    // assistChr is the candidate bounced off. isBound marks the path so the chain
                    // checks below cast from point.
                    bouncetgt.chr = Tchr;
                    bouncetgt.point = TgtFirst.point;
                    bouncetgt.shotdir = shotdir.normalized;
                    bouncetgt.isBound = true;
                    bouncetgt.isWallAction = false;
                    bouncetgt.chainNum = 0;
                    bouncetgt.assistChr = targetChr;

                    TargetList.Add(bouncetgt);
                }
            }
        }

        // True when TargetList holds anything, including entries added on earlier calls.
        if (TargetList.Count > 0)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 属性有利で攻撃可能ターゲットを絞込む
    /// </summary>
    /// <param name="AtkChr"></param>
    /// <param name="TargetList"></param>
    /// <returns></returns>
    private bool EnemyAI_findElementAdvantageTarget(AppCharacter AtkChr, List<AITarget> TargetList, out List<AITarget> EATargetList)
    {
        // Returns a new list and leaves TargetList unchanged. The advantage cycle is SHARP over
        // HARD, HARD over GALE, and GALE over SHARP; an attacker of any other element selects
        // nobody.
        EATargetList = new List<AITarget>();

        // 属性有利な相手を探す
        foreach (var target in TargetList)
        {
            // 自分属性と相手属性で有利不利を判断
            if (AtkChr.mElement == ChrDefine.eElement.SHARP)
            {
                if (target.chr.mElement == ChrDefine.eElement.HARD)
                {
                    EATargetList.Add(target);
                }
            }
            else if (AtkChr.mElement == ChrDefine.eElement.HARD)
            {
                if (target.chr.mElement == ChrDefine.eElement.GALE)
                {
                    EATargetList.Add(target);
                }
            }
            else if (AtkChr.mElement == ChrDefine.eElement.GALE)
            {
                if (target.chr.mElement == ChrDefine.eElement.SHARP)
                {
                    EATargetList.Add(target);
                }
            }
        }

        if (EATargetList.Count > 0)
        {
            return true;
        }
        procAILogOutput("> 属性有利なユニットは見つかりませんでした。");
        return false;
    }

    /// <summary>
    /// 連続攻撃（引き寄せ・雪崩）可能ターゲットを絞込む
    /// </summary>
    /// <param name="AtkChr"></param>
    /// <param name="TargetList"></param>
    /// <returns></returns>
    private bool EnemyAI_findChainTarget(AppCharacter AtkChr, List<AITarget> TargetList, out List<AITarget> ChainTargetList)
    {
        // Keeps only the targets with the highest chain score, with ties all kept. Because
        // targetNum starts at 0, zero-score targets are added until a higher score clears them.
        // Example: scores 0, 2, 2 give the first entry, then a clear at 2, then a tie, leaving the
        // two scoring 2.
        ChainTargetList = new List<AITarget>();

        int targetNum = 0;

        // ターゲット数が多い方を優先する
        foreach (var target in TargetList)
        {
            // 現在はターゲットが壁同期をしているかのみで判断
            if (target.isWallAction)
            {
                if (target.chainNum > targetNum)
                {
                    ChainTargetList.Clear();
                    ChainTargetList.Add(target);
                    targetNum = target.chainNum;
                }
                else if (target.chainNum == targetNum)
                {
                    ChainTargetList.Add(target);
                }
                continue;
            }

            // The attack type belongs to the attacker, so the same branch runs for every non-wall
            // target in this call.
            if (AtkChr.AttackType == ChrDefine.eAtkType.SHOOT)
            {
                // ターゲットから見て別のターゲットが射線上にいるなら引き寄せ可能とする
                int tmpNum = 0;
                var targets = AtkChr.getTargetList();
                foreach (var targetChr in targets)
                {
                    // 判定用のターゲットを飛ばす
                    if (targetChr == target.chr)
                    {
                        continue;
                    }

                    // Another unit counts once if it lies in the outer cone (half of
                    // ShotTypeOutDeg, up to Range) measured from the target along the target's hit
                    // direction. Failing that, it can count through the narrower cone (half of
                    // ShotTypeInDeg) reaching 1.5 times Range.
                    if (AtkChr.isShotTargetHit(targetChr, target.chr.transform.position, target.getHitDir(AtkChr), SystemBase<BattleSystem>.Instance.ShotTypeOutDeg / 2.0f, AtkChr.Range) == true)
                    {
                        tmpNum++;
                    }
                    else if (AtkChr.isShotTargetHit(targetChr, target.chr.transform.position, target.getHitDir(AtkChr), SystemBase<BattleSystem>.Instance.ShotTypeInDeg / 2.0f, AtkChr.Range * 1.5f) == true)
                    {
                        tmpNum++;
                    }
                }
                if (tmpNum > targetNum)
                {
                    ChainTargetList.Clear();
                    ChainTargetList.Add(target);
                    targetNum = tmpNum;
                }
                else if (tmpNum == targetNum)
                {
                    ChainTargetList.Add(target);
                }
            }
            else if (AtkChr.AttackType == ChrDefine.eAtkType.RANGE)
            {
                // ターゲットから見て別のターゲットが範囲内にいるなら引き寄せ可能とする
                int tmpNum = 0;
                var targets = AtkChr.getTargetList();
                foreach (var targetChr in targets)
                {
                    // 判定用のターゲットを飛ばす
                    if (targetChr == target.chr)
                    {
                        continue;
                    }

                    // 射線上ではなく円形範囲に対する判定
                    if (AtkChr.isRangeTargetHit(targetChr, target.chr.transform.position, AtkChr.Range) == true)
                    {
                        tmpNum++;
                    }
                }
                if (tmpNum > targetNum)
                {
                    ChainTargetList.Clear();
                    ChainTargetList.Add(target);
                    targetNum = tmpNum;
                }
                else if (tmpNum == targetNum)
                {

                    ChainTargetList.Add(target);

                }
            }
            else if (AtkChr.AttackType == ChrDefine.eAtkType.PIERCE)
            {
               
                int tmpNum = 0;
                
                // 先読みが壁を跳ね返っているなら
                if (target.isBound)
                {
                    // For a bounced path, the score is every character-layer hit on the leg from
                    // attacker to contact point, plus every hit on a 30-unit leg from the contact
                    // point toward the victim.
                    Vector3 shotdir = target.point - AtkChr.transform.position;
                    int layerMask = 1 << LayerMask.NameToLayer("Layer3D");
                    RaycastHit[] allHits = Physics.SphereCastAll(AtkChr.transform.position, calcHitSphereRad(AtkChr.gameObject), shotdir, shotdir.magnitude, layerMask);
                    tmpNum += allHits.Length;

                    // 跳ね返った先の判定
                    shotdir = target.chr.transform.position - target.point;
                    allHits = Physics.SphereCastAll(target.point, calcHitSphereRad(AtkChr.gameObject), shotdir, 30, layerMask);
                    tmpNum += allHits.Length;
                }else
                {
                    // 先読みが壁を跳ね返っていないなら
                    // 壁か味方に当たる場合は反射を仮定して、反射後の命中数も数える

                    Vector3 targetdir = target.chr.transform.position - AtkChr.transform.position;
                    int layerMask = 1 << LayerMask.NameToLayer("Layer3D") | 1 << LayerMask.NameToLayer("Map");
                    // For a direct path, the cast runs 50 units toward the target on characters
                    // and map, so the first wall or ally can be found and reflected from.
                    RaycastHit[] allHits = Physics.SphereCastAll(AtkChr.transform.position, calcHitSphereRad(AtkChr.gameObject), targetdir, 50f, layerMask);

                    if (allHits.Length > 0)
                    {
                        RaycastHit wallhit = new RaycastHit();

                        // 跳弾している
                        int wallhitflag = 0;
                        float tmpdist = Mathf.Infinity;
                     

                        // Finds the nearest hit that is a Wall or shares the attacker's tag.
                        // wallhitflag only counts how often the nearest was updated; it is tested
                        // below only for being non-zero.
                        for (int i = 0; i < allHits.Length; ++i)
                        {
                            if (allHits[i].collider.gameObject.tag == "Wall" || allHits[i].collider.gameObject.tag == AtkChr.tag)
                            {
                                if (tmpdist > allHits[i].distance)
                                {
                                    tmpdist = allHits[i].distance;
                                    wallhit = allHits[i];

                                    wallhitflag++;
                                }
                            }
                        }

                        // Counts hits nearer than that wall or ally. If none was found, tmpdist is
                        // still Infinity and every hit counts. Example: hits at 3, 6 and 9 with a
                        // wall at 6 score 1.
                        for (int i = 0; i < allHits.Length; ++i)
                        {

                            if (tmpdist > allHits[i].distance)
                            {
                                tmpNum++;
                            }
                        }

                        if (wallhitflag > 0)
                        {

                            // targetdir is reflected in place about the wall or ally normal and
                            // cast again from the contact point.
                            AppCharacter.DirReflect(ref targetdir, wallhit.normal);

                            allHits = Physics.SphereCastAll(wallhit.point, calcHitSphereRad(AtkChr.gameObject), targetdir, 50f, layerMask);
                            if (allHits.Length > 0)
                            {
                                tmpdist = Mathf.Infinity;

                                // The same nearest-wall search is repeated on the reflected leg,
                                // and hits in front of that obstacle are counted.
                                for (int i = 0; i < allHits.Length; ++i)
                                {
                                    if (allHits[i].collider.gameObject.tag == "Wall" || allHits[i].collider.gameObject.tag == AtkChr.tag)
                                    {
                                        if (tmpdist > allHits[i].distance)
                                        {
                                            tmpdist = allHits[i].distance;
                                            wallhit = allHits[i];

                                            wallhitflag++;

                                        }
                                    }
                                }

                                for (int i = 0; i < allHits.Length; ++i)
                                {
                                    if (tmpdist > allHits[i].distance)
                                    {
                                        tmpNum++;
                                    }
                                }
                            }
                            // After the reflected leg's hits in front of the obstacle are counted,
                            // its full hit count is added as well.
                            tmpNum += allHits.Length;
                        }
                    }
                }

                if (tmpNum > targetNum)
                {
                    ChainTargetList.Clear(); // 一旦削除
                    ChainTargetList.Add(target);
                    targetNum = tmpNum;
                }
                else if (tmpNum == targetNum)
                {
                    ChainTargetList.Add(target);
                }
            }
            else if (AtkChr.AttackType == ChrDefine.eAtkType.REFLECT)
            {
           
            }
            else if (AtkChr.AttackType == ChrDefine.eAtkType.KNOCK)
            {
                // 跳弾している場合は反射点からキャラへの方向で判定をとる
                if (target.isBound)
                {
                    // For KNOCK, the test cast starts at the target's position and runs 10 units
                    // along the incoming direction: from the contact point when bounced, from the
                    // attacker otherwise. Any character-layer hit admits the target.
                    Vector3 shotdir = target.chr.transform.position - target.point;
                    int layerMask = 1 << LayerMask.NameToLayer("Layer3D");
                    RaycastHit[] allHits = Physics.SphereCastAll(target.chr.transform.position, calcHitSphereRad(AtkChr.gameObject), shotdir, 10f, layerMask);

                    if (allHits.Length > 0)
                    {
                        // KNOCK adds entries without updating targetNum, so a later wall-action
                        // target with chainNum above zero clears them.
                        ChainTargetList.Add(target);

                    }
                }
                else
                {

                    //攻撃者からキャラへの方向で判定をとる
                    Vector3 shotdir = target.chr.transform.position - AtkChr.transform.position;
                    int layerMask = 1 << LayerMask.NameToLayer("Layer3D");
                    RaycastHit[] allHits = Physics.SphereCastAll(target.chr.transform.position, calcHitSphereRad(AtkChr.gameObject), shotdir, 10f, layerMask);

                    if (allHits.Length > 0)
                    {
                        ChainTargetList.Add(target);

                    }
                }
            }
        }

        // True when any target survived. The REFLECT type never adds one, so it returns true only
        // through wall-action targets.
        if (ChainTargetList.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 必殺攻撃可能ターゲットを絞込む
    /// </summary>
    /// <returns>絞込めたらtrue</returns>
    private bool EnemyAI_findFinalAttackTarget(AppCharacter AtkChr, List<AITarget> TargetList, out List<AITarget> FinalTargetList)
    {
        // Keeps targets whose estimated direct-attack damage strictly exceeds their current hit
        // points. Example: 100 HP and 100 damage is not kept, while 101 damage is.
        FinalTargetList = new List<AITarget>();

        foreach (var target in TargetList)
        {
            // AI用を指定して、ミス時攻撃データ生成を防ぐ
            int damage = target.chr.calcDamageForDirectAtk(AtkChr, true);
            // 事前計算で発生したバフを解除する
            target.chr.resetFirstHitFinishBuffList();
            AtkChr.resetFirstHitFinishBuffList();

            if (damage > target.chr.Status.HitPoint)
            {
                FinalTargetList.Add(target);
            }
        }

        if (FinalTargetList.Count > 0)
        {
            return true;
        }
        procAILogOutput("> とどめを刺せるユニットは見つかりませんでした。");
        return false;
    }

    /// <summary>
    /// スキル待機時間が最も少ないターゲットを絞込む
    /// </summary>
    /// <param name="AtkChr">攻撃者</param>
    /// <param name="TargetList">現在の対象者リスト</param>
    /// <param name="SkillReadyList">新規対象者リスト</param>
    /// <returns></returns>
    private bool EnemyAI_findSkillReadyFastTarget(AppCharacter AtkChr, List<AITarget> TargetList, out List<AITarget> SkillReadyList)
    {
        // Keeps the targets with the smallest SkillCount, ties included. A count of -1 is skipped.
        // Because the minimum starts at 99, a count of exactly 99 is added as a tie and anything
        // larger is never selected. Example: counts 3, -1, 1, 1 leave the two entries with 1.
        SkillReadyList = new List<AITarget>();
        int minSkillCount = 99;

        foreach (var target in TargetList)
        {
            if (target.chr.Status.SkillCount == -1)
            {
                continue;
            }
            if (target.chr.Status.SkillCount < minSkillCount)
            {
                SkillReadyList.Clear();
                SkillReadyList.Add(target);
                minSkillCount = target.chr.Status.SkillCount;

            }
            else if (target.chr.Status.SkillCount == minSkillCount)
            {
                SkillReadyList.Add(target);
            }
        }

        if (SkillReadyList.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// ターゲット絞込みの最終手段
    /// </summary>
    /// <param name="AtkChr"></param>
    /// <param name="list"></param>
    /// <returns></returns>
    private AITarget EnemyAI_extractTarget(AppCharacter AtkChr, List<AITarget> list)
    {

        // With one entry it is returned unchanged. With several, the nearest by getTargetDist
        // wins, and strict > keeps the earliest of equal distances. An empty list returns null.
        AITarget CrranTarget = null;
        procAILogOutput("> 一番近いユニットを探します。");
        // 1つなら何もしない
        if (list.Count == 1)
        {
            CrranTarget = list[0];
        }
        else
        {
            float dist = Mathf.Infinity;
            foreach (var target in list)
            {
                // 最も近いキャラを選ぶ
                float anyDist = target.getTargetDist(AtkChr);

                if (dist > anyDist)
                {
                    dist = anyDist;
                    CrranTarget = target;
                }
            }
        }

        return CrranTarget;
    }

    /// <summary>
    /// AIユニットのスキル使用判断
    /// </summary>
    /// <param name="atkChr">スキル発動ユニット</param>
    /// <param name="aitype">スキル判定対象ユニットのAIタイプ</param>
    /// <param name="targetlist">スキル発動時の行動対象リスト</param>
    /// <param name="hateonly"></param>
    /// <returns>スキル発動時にeEnemyAction.SkillUse</returns>
    private eEnemyAction EnemyAI_skillCheck(AppCharacter atkChr, ChrDefine.eEnemyAIType aitype, ref List<AITarget> targetlist, bool hateonly = false)
    {
        // 現在スキル発動可能かを確認
        if (atkChr.IsSpSkillCheck())
        {
            // アクティブスキルがあり、使用済みでなければ
            if (atkChr.mActiveSkill != null)
            {
                // Returns whatever SkillTypeUseCheck decides, with the attacker treated as acting
                // on its own turn. The one exception: an AREA_ATTACK skill answering Wait becomes
                // Invalid. No skill, or one not usable by enemies, falls through to Invalid.
                ActiveSkill activeSkill = atkChr.mActiveSkill;

                // 敵が使用可能なスキルのみ判定する
                if (activeSkill.EnemyUsable)
                {
                    // スキルタイプごとの特別な対象者判定
                    eEnemyAction act = SkillTypeUseCheck(atkChr, activeSkill, true, ref targetlist, hateonly);

                    if (act == eEnemyAction.Wait)
                    {
                        if (activeSkill.SkillType == ActiveSkill.eSkillType.AREA_ATTACK)
                        {
                            return eEnemyAction.Invalid;
                        }
                    }

                    return act;
                }
            }
        }
        else
        {
            // When the skill check fails both messages are logged, this one and the generic one
            // below.
            procAILogOutput("> 現在スキルを使用することができません。");
        }
        procAILogOutput("> スキル発動できる状況が整っていませんでした。");
        return eEnemyAction.Invalid;

    }



    /// <summary>
    /// PlayerAIのスキルチェック
    /// 自分用（範囲攻撃は配下AIに任せるパターン）
    /// </summary>
    /// <param name="atkChr"></param>
    /// <param name="targetlist"></param>
    /// <param name="hateonly"></param>
    /// <returns></returns>
    private eEnemyAction PlayerAI_PlayerSkillOnlyCheck(AppCharacter atkChr, ref List<AITarget> targetlist, bool hateonly = false)
    {
        // 現在スキル発動可能かを確認
        if (atkChr.IsSpSkillCheck())
        {
            // アクティブスキルがあり、使用済みでなければ
            if (atkChr.mActiveSkill != null)
            {
                // The attacker is treated as not acting on its own turn, so plain single-target
                // attack skills always come back Invalid here. Every Invalid, whether from the
                // check or the fall-through, is reported to the caller as Wait.
                ActiveSkill activeSkill = atkChr.mActiveSkill;

                if (activeSkill.PlayerAIUsable)
                {
                    // 自分の手番でない扱いで判定する
                    eEnemyAction act = SkillTypeUseCheck(atkChr, activeSkill, false, ref targetlist, hateonly);

                    if (act != eEnemyAction.Invalid)
                    {
                        return act;
                    }
                }
            }
        }
        else
        {
            procAILogOutput("> 現在スキルを使用することができません。");
        }
        procAILogOutput("> スキル発動できる状況が整っていませんでした。");
        return eEnemyAction.Wait;
    }

    /// <summary>
    /// PlayerAIのスキルチェック
    /// 体力バランス担当用（範囲攻撃をチェック）
    /// </summary>
    /// <param name="atkChr"></param>
    /// <param name="targetlist"></param>
    /// <param name="hateonly"></param>
    /// <returns></returns>
    private eEnemyAction PlayerAI_PlayerSkillAttackCheck(AppCharacter atkChr, ref List<AITarget> targetlist, bool hateonly = false)
    {
        // 現在スキル発動可能かを確認
        if (atkChr.IsSpSkillCheck())
        {
            // アクティブスキルがあり、使用済みでなければ
            if (atkChr.mActiveSkill != null)
            {
                // Same flow as PlayerAI_PlayerSkillOnlyCheck, except the check runs as the
                // attacker's own turn, so single-target attack skills can be chosen through
                // EnemyAI_findAttackTarget.
                ActiveSkill activeSkill = atkChr.mActiveSkill;

                if (activeSkill.PlayerAIUsable)
                {
                    eEnemyAction act = SkillTypeUseCheck(atkChr, activeSkill, true, ref targetlist, hateonly);

                    if (act != eEnemyAction.Invalid)
                    {
                        return act;
                    }
                }
            }
        }
        else
        {
            procAILogOutput("> 現在スキルを使用することができません。");
        }
        procAILogOutput("> スキル発動できる状況が整っていませんでした。");
        return eEnemyAction.Wait;
    }




    /// <summary>
    /// ユニットのスキル使用判断　スキルタイプ指定
    /// </summary>
    /// <param name="atkChr"></param>
    /// <param name="skill"></param>
    /// <param name="isMyTurn"></param>
    /// <param name="targetlist"></param>
    /// <returns></returns>
    private eEnemyAction SkillTypeUseCheck(AppCharacter atkChr, ActiveSkill skill, bool isMyTurn, ref List<AITarget> targetlist, bool hateonly = false)
    {
        // 自分単体へ直接使用するスキルの場合
        if (skill.SkillType == ActiveSkill.eSkillType.BUILD_UP)
        {
            // A self buff needs no search: a target with the attacker as chr, a zero point and the
            // current facing is appended, and chainNum and assistChr keep their defaults.
            procAILogOutput("> 自発スキルを使用します。");
            AITarget selfTarget = new AITarget();
            selfTarget.point = Vector3.zero;
            selfTarget.shotdir = atkChr.GetDir();
            selfTarget.isWallAction = false;
            selfTarget.isBound = false;
            selfTarget.chr = atkChr;
            targetlist.Add(selfTarget);

            return eEnemyAction.SkillUseBuildUp;
        }
        // 範囲バフスキルの場合
        else if (skill.SkillType == ActiveSkill.eSkillType.AREA_BUILDUP)
        {
            // A non-null result only opens the check. The skill is used if targetlist holds any
            // entry with a character, skipping the caster when NotParentTargetSkill is set.
            // Entries already present on entry take part in this scan.
            AITarget SkillTargetChr = AreaSkillCheckAll(atkChr, skill, hateonly, ref targetlist);
            if (SkillTargetChr != null)
            {
                var Skillcandidate = false;
                foreach (var res in targetlist)
                {
                    if (res.chr != null)
                    {
                        if (skill.NotParentTargetSkill && res.chr.Equals(atkChr))
                        {
                            continue;
                        }
                        Skillcandidate = true;
                        break;
                    }
                }

                if (!Skillcandidate)
                {
                    procAILogOutput("> 範囲バフスキル発動可能でしたが、対象者が見当たらないため使いませんでした。");
                    return eEnemyAction.Invalid;
                }

                return eEnemyAction.SkillUseAreaBuildUp;
            }
            procAILogOutput("> 範囲バフスキル発動可能でしたが、対象者が見当たらないため使いませんでした。");
            return eEnemyAction.Invalid;
        }
        // 単体の回復スキル
        else if (skill.SkillType == ActiveSkill.eSkillType.HEAL)
        {
            // 行動者のHPが最大HPでないかを確認
            if (skill.SkillType == ActiveSkill.eSkillType.HEAL)
            {
                // 自分のHPが最大HPならスキルは打たない
                if (atkChr.Status.HitPoint == atkChr.Status.HitPointMax)
                {
                    procAILogOutput("> 回復スキル発動可能でしたが、ＨＰが満タンなので使いませんでした。");
                    return eEnemyAction.Invalid;
                }
            }

            // 自分を対象とする
            AITarget selfTarget = new AITarget();
            selfTarget.point = Vector3.zero;
            selfTarget.shotdir = atkChr.GetDir();
            selfTarget.isWallAction = false;
            selfTarget.isBound = false;
            selfTarget.chr = atkChr;
            targetlist.Add(selfTarget);

            procAILogOutput("> 回復スキルを使用します。");
            return eEnemyAction.SkillUseBuildUp;
        }
        // 範囲回復のスキル
        else if (skill.SkillType == ActiveSkill.eSkillType.AREA_HEAL)
        {
            // 範囲スキルの対象が見つかればスキル使用
            AITarget SkillTargetChr = AreaSkillCheckAll(atkChr, skill, hateonly, ref targetlist);
            // An area heal also needs some listed character, other than the caster when
            // NotParentTargetSkill applies, to be below maximum hit points. Otherwise it is held
            // back.
            if (SkillTargetChr != null)
            {
                var SkillHealCandidate = false;
                foreach (var res in targetlist)
                {
                    if (res.chr != null)
                    {
                        if (skill.NotParentTargetSkill && res.chr.Equals(atkChr))
                        {
                            continue;
                        }

                        if (res.chr.Status.HitPoint != res.chr.Status.HitPointMax)
                        {
                            SkillHealCandidate = true;
                            break;
                        }
                    }
                }

                if (!SkillHealCandidate)
                {
                    procAILogOutput("> 回復スキル発動可能でしたが、ＨＰが満タンなので使いませんでした。");
                    return eEnemyAction.Invalid;
                }

                return eEnemyAction.SkillUseAreaBuildUp;
            }
            procAILogOutput("> 回復スキル発動可能でしたが、対象者が不在のため使いませんでした。");
            return eEnemyAction.Invalid; // 見当たらない
        }
        // 蘇生スキル
        else if (skill.SkillType == ActiveSkill.eSkillType.REVIVE)
        {
            AITarget SkillTargetChr = AreaSkillCheckAll(atkChr, skill, hateonly, ref targetlist);
            // A revive needs at least one listed character for whom isDead(false) is true.
            // Otherwise the skill is not used.
            if (SkillTargetChr != null)
            {
                bool isKitty = false;

                foreach (var res in targetlist)
                {
                    if (res.chr != null)
                    {
                        if (skill.NotParentTargetSkill && res.chr.Equals(atkChr))
                        {
                            continue;
                        }

                        if (res.chr.isDead(false))
                        {
                            isKitty = true;
                            break;
                        }
                    }
                }

                if (!isKitty)
                {
                    procAILogOutput("> 蘇生スキル発動可能でしたが、死亡していないため使いませんでした。");
                    return eEnemyAction.Invalid;
                }

                procAILogOutput("> 蘇生スキルを使用します。");
                return eEnemyAction.SkillUseBuildUp;
            }
            procAILogOutput("> 蘇生スキル発動可能でしたが、対象者が不在のため使いませんでした。");
            return eEnemyAction.Invalid; // 見当たらない

        }
        // 範囲攻撃スキル
        else if (skill.SkillType == ActiveSkill.eSkillType.AREA_ATTACK)
        {
            // 全体スキルの場合は攻撃意思で判断する。
            eEnemyAction act = AreaSkillCheck(atkChr, skill, hateonly, ref targetlist);
            // AreaSkillCheck decides for area attacks. Wait is returned on both paths, so the
            // caller sees Wait, Invalid or a use action unchanged.
            if (act == eEnemyAction.Wait)
            {
                return eEnemyAction.Wait;
            }

            return act;
        }
        // 通常の対象指定単体攻撃スキル
        else
        {
            // 自分の手番でないとだめ
            if (isMyTurn)
            {

                // Any other skill type is treated as a single-target attack. It needs the caster's
                // own turn and an attack target appended by EnemyAI_findAttackTarget.
                if (!EnemyAI_findAttackTarget(atkChr, ref targetlist, hateonly))
                {
                    procAILogOutput("> 近接スキル発動可能でしたが、効果が見込めない為使いませんでした。");
                    return eEnemyAction.Invalid;
                }

                procAILogOutput("> 近接スキルを使用します。");
                return eEnemyAction.SkillUseAtk;
            }
            else
            {
                procAILogOutput("> 近接スキルですが、自分の手番でないので待機します。");
                return eEnemyAction.Invalid;
            }
        }
    }
}
