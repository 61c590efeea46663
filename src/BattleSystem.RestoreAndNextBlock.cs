/*
 * Rebuilds battle state from saved data and runs the per-frame state machine that carries the
 * party from one wave block to the next. ReflectionBreakGameParam and ReflectionSyncParam copy the
 * arrays in mBreakSaveData onto the player, enemy and gimmick lists by index. The sync path is
 * armed by ReqReflectionSyncParam and tracked through mIsSync. MoveNextBlockStep applies any step
 * queued in mNextBlockStepOrder, runs that step's entry work once in InitNextBlockStep, then calls
 * the step's per-frame handler. On entering INIT the party is copied into mNextBlockTakeoverData,
 * and during SETUP it is written back onto the reloaded player list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

//--------------------------------------------------------------------------------
//    ゲームシステム
//--------------------------------------------------------------------------------
public partial class BattleSystem : SystemBase<BattleSystem>
{
    /// 復元時にだけ使用
    public void ReflectionBreakGameParam()
    {
        // キャラクター(プレイヤー)
        for (int i = 0; i < mPlList1.Count; ++i)
        {
            // Save arrays are read with the same index i as mPlList1, so the save must list
            // players in the same order and with at least as many entries as the live list. A null
            // slot skips its saved values.
            AppCharacter ctrl = mPlList1[i];
            if (ctrl == null)
            {
                continue;
            }
            // Position and rotation are written first because SetDir and SetFront below take their
            // vector from the rotation just restored.
            ctrl.transform.position = mBreakSaveData.PlayerPos[i];
            ctrl.transform.rotation = mBreakSaveData.PlayerDir[i];
            // The facing vector is the restored rotation applied to forward, and both direction
            // and front get it. For example, a rotation of 90 degrees about y gives (1,0,0).
            ctrl.SetDir(ctrl.transform.rotation * Vector3.forward);
            ctrl.SetFront(ctrl.transform.rotation * Vector3.forward);

            // The saved buff list becomes the character's list, and takeoverBuffLifeSet runs on it
            // before HP is taken from the save.
            ctrl.BuffList = mBreakSaveData.PlayerBuffList[i];
            ctrl.takeoverBuffLifeSet();
            ctrl.Status.HitPoint = mBreakSaveData.PlayerLife[i];
            // IsHitChange is cleared after HitPoint is written directly, as
            // QuestFirstHealPassiveAddLife and the block takeover also do.
            ctrl.Status.IsHitChange = false;
            ctrl.Status.SkillCount = mBreakSaveData.PlayerUseSPSkillCount[i];
            ctrl.SPSkillKeepTurn = mBreakSaveData.PlayerSPSkillKeepTurn[i];
            ctrl.mIsUseSPSkill = mBreakSaveData.PlayerIsUseSPSkill[i];
            ctrl.mExtendLevel = mBreakSaveData.PlayerExtendLevel[i];
            ctrl.mExtendKeepTurn = mBreakSaveData.PlayerExtendKeepTurn[i];
            ctrl.mBleedTurn = mBreakSaveData.PlayerBleedTurn[i];

            ctrl.mCombination = mBreakSaveData.PlayerCombination[i];

            // These four arrays may be null in the save. When one is null, every character keeps
            // its current value for that field instead of being reset.
            if (mBreakSaveData.PlayerBreakBoxCount != null)
            {
                ctrl.mBreakBoxCount = mBreakSaveData.PlayerBreakBoxCount[i];
            }

            if (mBreakSaveData.PlayerBreakQuinqueCount != null)
            {
                ctrl.mBreakQuinqueCount = mBreakSaveData.PlayerBreakQuinqueCount[i];
            }

            if (mBreakSaveData.PlayerRCPower != null)
            {
                ctrl.RCPower = mBreakSaveData.PlayerRCPower[i];
            }

            if (mBreakSaveData.PlayerQsMode != null)
            {
                ctrl.mQsBase = (ChrDefine.eQsBase)mBreakSaveData.PlayerQsMode[i];
            }

            ctrl.Weapon.mbBrokenQuinke = mBreakSaveData.PlayerWeaponBroken[i];

            // setFLAG replaces the state flags with the saved value first, so ONEMORE must be
            // OR-ed in afterwards or it would be overwritten.
            Utility.setFLAG(ref ctrl.mStateF, mBreakSaveData.PlayerStateFlag[i]);
            // ONEMORE is set when the save says so or when extend level is 3, so extend level 3
            // always brings the flag back even if the save lacked it.
            if (mBreakSaveData.PlayerOneMore[i] || ctrl.mExtendLevel == 3)
            {
                Utility.orFLAG(ref ctrl.mStateF, ChrDefine.STATEF.ONEMORE);
            }

            // A character with zero or less HP is marked with CHRF.DEAD and shown as its treasure
            // model, so the dead look survives the restore.
            if (ctrl.Status.HitPoint <= 0)
            {
                Utility.orFLAG(ref ctrl.mChrF, ChrDefine.CHRF.DEAD);
                //宝箱を反映
                ctrl.ChangeTreasureModel();
            }

            // Hybrid characters are set up again with setupQuinqus only after all their fields,
            // mQsBase included, are restored.
            if (ChrDefine.eRace.HYBRID == ctrl.RaceType) {
                ctrl.setupQuinqus();
            }
        }

        // The current-turn character is restored only when the saved turn count is above zero. At
        // zero, mPlChr1 and the related fields keep whatever they already held.
        mPlTurnNum = mBreakSaveData.PlTurnNum;
        if (mPlTurnNum > 0)
        {
            UpdateAlivePlList();

            // 現在のキャラクター(プレイヤー)設定
            mPlChr1Name = mBreakSaveData.PlCtrlName;
            // Looks for the player whose GameObject name equals the saved name. If two matched,
            // the later index would win; if none matches, the current-character fields are left
            // unchanged.
            for (int i = 0; i < mPlList1.Count; ++i)
            {
                if (mPlList1[i] != null && mPlList1[i].gameObject.name == mPlChr1Name)
                {
                    mPlChr1Index = i;
                    mPlChr1_Ctrl = mPlList1[i];
                    mPlChr1 = mPlChr1_Ctrl.gameObject;
                    TurnStartChr = mPlChr1_Ctrl;
                }
            }
        }

        // キャラクター(敵)
        for (int i = 0; i < mEmList.Count; ++i)
        {
            // Enemies are restored like players, except that AtkCount is also restored, while
            // ONEMORE, takeoverBuffLifeSet, IsHitChange and mIsUseSPSkill are not touched.
            AppCharacter ctrl = mEmList[i];
            if (ctrl == null)
            {
                continue;
            }
            ctrl.transform.position = mBreakSaveData.EnemyPos[i];
            ctrl.transform.rotation = mBreakSaveData.EnemyDir[i];
            ctrl.SetDir(ctrl.transform.rotation * Vector3.forward);
            ctrl.SetFront(ctrl.transform.rotation * Vector3.forward);

            ctrl.Status.HitPoint = mBreakSaveData.EnemyLife[i];
            ctrl.Status.AtkCount = mBreakSaveData.EnemyAtkCount[i];
            ctrl.Status.SkillCount = mBreakSaveData.EnemyUseSPSkillCount[i];
            ctrl.SPSkillKeepTurn = mBreakSaveData.EnemySPSkillKeepTurn[i];
            ctrl.BuffList = mBreakSaveData.EnemyBuffList[i];
            ctrl.mExtendLevel = mBreakSaveData.EnemyExtendLevel[i];
            ctrl.mExtendKeepTurn = mBreakSaveData.EnemyExtendKeepTurn[i];
            ctrl.mBleedTurn = mBreakSaveData.EnemyBleedTurn[i];

            ctrl.mCombination = mBreakSaveData.EnemyCombination[i];

            if (mBreakSaveData.EnemyBreakBoxCount != null)
            {
                ctrl.mBreakBoxCount = mBreakSaveData.EnemyBreakBoxCount[i];
            }

            if (mBreakSaveData.EnemyBreakQuinqueCount != null)
            {
                ctrl.mBreakQuinqueCount = mBreakSaveData.EnemyBreakQuinqueCount[i];
            }

            if (mBreakSaveData.EnemyRCPower != null)
            {
                ctrl.RCPower = mBreakSaveData.EnemyRCPower[i];
            }

            if (mBreakSaveData.EnemyQsMode != null)
            {
                ctrl.mQsBase = (ChrDefine.eQsBase)mBreakSaveData.EnemyQsMode[i];
            }

            ctrl.Weapon.mbBrokenQuinke = mBreakSaveData.EnemyWeaponBroken[i];

            // Enemy state flags are replaced by the saved value with no ONEMORE adjustment.
            Utility.setFLAG(ref ctrl.mStateF, mBreakSaveData.EnemyStateFlag[i]);

            if (ctrl.Status.HitPoint <= 0)
            {
                Utility.orFLAG(ref ctrl.mChrF, ChrDefine.CHRF.DEAD);
                //宝箱を反映
                ctrl.ChangeTreasureModel();
            }

            if (ChrDefine.eRace.HYBRID == ctrl.RaceType)
            {
                ctrl.setupQuinqus();
            }
        }

        // 撃破記録(プレイヤー)
        for (int i = 0; i < mBreakSaveData.KillEmDataNameList.Length; ++i)
        {
            // The four kill-record arrays are read in parallel by index, and KillEmDataNameList
            // sets the count, so the other three must be at least as long.
            string emName = mBreakSaveData.KillEmDataNameList[i];
            int money = mBreakSaveData.KillEmDataMoneyList[i];
            int kind = mBreakSaveData.KillEmDataTreasureKindList[i];
            int deadWave = mBreakSaveData.KillEmDataDeadWaveList[i];

            // Every record is re-added to the kill list, but only records whose deadWave is at or
            // before the current wave also count toward the collected money and treasure totals.
            // With current wave 2, a record from wave 2 adds its rewards, while one from wave 3 is
            // only listed.
            AddKillEmData(emName, money, kind, deadWave);

            if (deadWave <= StepLoaderController.instance.dataclass.current) {
                // A kind of 3 adds the record's money. The same kind is then also checked against
                // the three treasure values below, and a kind matching none of them adds no
                // treasure.
                if (kind == 3) {
                    SystemBase<BattleSystem>.Instance.AddGetMoney(money);
                }
                switch ((ChrDefine.eTreasure)kind) {
                case ChrDefine.eTreasure.SUPER_RARE:
                    SystemBase<BattleSystem>.Instance.AddGetTreasureGold();
                    break;
                case ChrDefine.eTreasure.RARE:
                    SystemBase<BattleSystem>.Instance.AddGetTreasureSilver();
                    break;
                case ChrDefine.eTreasure.NORMAL:
                    SystemBase<BattleSystem>.Instance.AddGetTreasureBronze();
                    break;
                }
            }
        }


        // ギミック
        for (int i = 0; i < mGimmickList.Count; ++i)
        {
            // Gimmick durability is matched by index to GimmickDurability, in the same way as the
            // characters.
            StageGimmick ctrl = mGimmickList[i];
            if (ctrl == null)
            {
                continue;
            }
            ctrl.Durability = mBreakSaveData.GimmickDurability[i];
        }

        // ターン情報
        WaveBattleElapsedTurn = mBreakSaveData.WaveBattleElapsedTurn;
        WaveBattleCondTurn = mBreakSaveData.WaveBattleCondTurn;
        WaveContinueNum = mBreakSaveData.WaveContinueNum;
        // After a restore the battle always resumes with mIsPlayerAtk set to true.
        mIsPlayerAtk = true;

        // ReturnToOriginParam and setCharacterEftApply run last, after every character, gimmick
        // and turn value has been written.
        ReturnToOriginParam();
        setCharacterEftApply();
    }

    /// 同期時に使用
    public void ReflectionSyncParam()
    {
        // キャラクター(プレイヤー)
        for (int i = 0; i < mPlList1.Count; ++i)
        {
            // Sync writes most of the restore's fields, but leaves the facing vectors,
            // takeoverBuffLifeSet, IsHitChange, mIsUseSPSkill and the current-turn character
            // alone.
            AppCharacter ctrl = mPlList1[i];
            if (ctrl == null)
            {
                continue;
            }
            // ExecDead runs before HitPoint is overwritten, because the test needs the old HP. A
            // character is killed only when the saved life is zero or less and differs from its
            // current HP, so one already holding that value is not killed twice. For example,
            // current 40 and saved 0 calls ExecDead, while current 0 and saved 0 does not.
            if (mBreakSaveData.PlayerLife[i] <= 0
                && ctrl.Status.HitPoint != mBreakSaveData.PlayerLife[i]) {
                ctrl.ExecDead();
            }
            ctrl.transform.position = mBreakSaveData.PlayerPos[i];
            ctrl.transform.rotation = mBreakSaveData.PlayerDir[i];

            ctrl.Status.HitPoint = mBreakSaveData.PlayerLife[i];
            ctrl.Status.SkillCount = mBreakSaveData.PlayerUseSPSkillCount[i];
            ctrl.SPSkillKeepTurn = mBreakSaveData.PlayerSPSkillKeepTurn[i];

            ctrl.BuffList = mBreakSaveData.PlayerBuffList[i];

            ctrl.mExtendLevel = mBreakSaveData.PlayerExtendLevel[i];
            ctrl.mExtendKeepTurn = mBreakSaveData.PlayerExtendKeepTurn[i];
            ctrl.mBleedTurn = mBreakSaveData.PlayerBleedTurn[i];

            ctrl.mCombination = mBreakSaveData.PlayerCombination[i];

            if (mBreakSaveData.PlayerBreakBoxCount != null)
            {
                ctrl.mBreakBoxCount = mBreakSaveData.PlayerBreakBoxCount[i];
            }

            if (mBreakSaveData.PlayerBreakQuinqueCount != null)
            {
                ctrl.mBreakQuinqueCount = mBreakSaveData.PlayerBreakQuinqueCount[i];
            }

            if (mBreakSaveData.PlayerRCPower != null)
            {
                ctrl.RCPower = mBreakSaveData.PlayerRCPower[i];
            }

            if (mBreakSaveData.PlayerQsMode != null)
            {
                ctrl.mQsBase = (ChrDefine.eQsBase)mBreakSaveData.PlayerQsMode[i];
            }

            ctrl.Weapon.mbBrokenQuinke = mBreakSaveData.PlayerWeaponBroken[i];

            Utility.setFLAG(ref ctrl.mStateF, mBreakSaveData.PlayerStateFlag[i]);
            if (mBreakSaveData.PlayerOneMore[i] || ctrl.mExtendLevel == 3)
            {
                Utility.orFLAG(ref ctrl.mStateF, ChrDefine.STATEF.ONEMORE);
            }
        }

        // キャラクター(敵)
        for (int i = 0; i < mEmList.Count; ++i)
        {
            AppCharacter ctrl = mEmList[i];
            if (ctrl == null)
            {
                continue;
            }
            // Enemies get the same kill test as players, checked before their life is overwritten.
            if (mBreakSaveData.EnemyLife[i] <= 0
                && ctrl.Status.HitPoint != mBreakSaveData.EnemyLife[i]) {
                ctrl.ExecDead();
            }
            ctrl.transform.position = mBreakSaveData.EnemyPos[i];
            ctrl.transform.rotation = mBreakSaveData.EnemyDir[i];

            // Unlike the restore path, the enemy sync does not write SkillCount or
            // SPSkillKeepTurn.
            ctrl.Status.HitPoint = mBreakSaveData.EnemyLife[i];
            ctrl.Status.AtkCount = mBreakSaveData.EnemyAtkCount[i];
            ctrl.BuffList = mBreakSaveData.EnemyBuffList[i];

            ctrl.mExtendLevel = mBreakSaveData.EnemyExtendLevel[i];
            ctrl.mExtendKeepTurn = mBreakSaveData.EnemyExtendKeepTurn[i];
            ctrl.mBleedTurn = mBreakSaveData.EnemyBleedTurn[i];

            ctrl.mCombination = mBreakSaveData.EnemyCombination[i];

            if (mBreakSaveData.EnemyBreakBoxCount != null)
            {
                ctrl.mBreakBoxCount = mBreakSaveData.EnemyBreakBoxCount[i];
            }

            if (mBreakSaveData.EnemyBreakQuinqueCount != null)
            {
                ctrl.mBreakQuinqueCount = mBreakSaveData.EnemyBreakQuinqueCount[i];
            }

            if (mBreakSaveData.EnemyRCPower != null)
            {
                ctrl.RCPower = mBreakSaveData.EnemyRCPower[i];
            }

            if (mBreakSaveData.EnemyQsMode != null)
            {
                ctrl.mQsBase = (ChrDefine.eQsBase)mBreakSaveData.EnemyQsMode[i];
            }

            ctrl.Weapon.mbBrokenQuinke = mBreakSaveData.EnemyWeaponBroken[i];

            Utility.setFLAG(ref ctrl.mStateF, mBreakSaveData.EnemyStateFlag[i]);
        }

        //ギミック
        for (int i = 0; i < mGimmickList.Count; ++i)
        {
            StageGimmick ctrl = mGimmickList[i];
            if (ctrl == null)
            {
                continue;
            }
            ctrl.Durability = mBreakSaveData.GimmickDurability[i];
        }

        // ターン情報
        WaveBattleElapsedTurn = mBreakSaveData.WaveBattleElapsedTurn;
        WaveBattleCondTurn = mBreakSaveData.WaveBattleCondTurn;
        WaveContinueNum = mBreakSaveData.WaveContinueNum;

        ReturnToOriginParam();
        setCharacterEftApply();
        // mIsSync is cleared once the sync data has been applied; ReqReflectionSyncParam is what
        // sets it.
        mIsSync = false;
    }

    /// 同期データを更新
    public void ReqReflectionSyncParam()
    {
        // The sync data takes the place of mBreakSaveData, so ReflectionSyncParam reads it through
        // the same arrays the restore path uses.
        mBreakSaveData = mSyncParamData.Clone();
        mIsSync = true;
    }

    // ------------------------
    //       便利メソッド
    // ------------------------
    // 角度制限計算
    public static Vector3 ClampDirAng( Vector3 dir )
    {
        // Takes the yaw from x and z and converts it to degrees. For example, dir (1,0,0) gives
        // atan2(1,0), which is 90 degrees.
        float ang = Mathf.Atan2( dir.x, dir.z );
        float ang2 = ang * Mathf.Rad2Deg;
        // The angle is pushed 0.0001 away from zero, and 0.0001 is added again before rounding to
        // whole degrees. So 90 becomes 90.0001, rounds to 90, and the integer is stored back into
        // ang as degrees.
        ang2 = ang2 > 0 ? ang2 + 0.0001f : ang2 - 0.0001f;
        ang = Mathf.RoundToInt( ang2 + 0.0001f );

        // The rotation is built from the whole-degree yaw only, so a flat direction comes back as
        // a unit vector snapped to the nearest degree.
        Quaternion rot = Quaternion.Euler( 0 , ang , 0 );
        // If the direction has a vertical part above 0.0001, the snapped yaw is discarded and
        // LookRotation keeps the full direction, so only its length is normalized.
        if( Mathf.Abs( dir.y ) > 0.0001f )
        {
            rot = Quaternion.LookRotation( dir );
        }
        dir = rot * Vector3.forward;

        return dir;
    }
    // 位置ベクトルを0.001以下切り捨て(カメラの軸ぶれがひどかった為、0.001切り捨て)
    public static Vector3 ClampPos( Vector3 pos )
    {
        // Each axis is cut to three decimals with RoundDown. For example, (1.23456, 0, -2.71828)
        // becomes (1.234, 0, -2.718).
        pos.x = RoundDown( pos.x );
        pos.y = RoundDown( pos.y );
        pos.z = RoundDown( pos.z );
        return pos;
    }
    // 小数点以下は切り捨て
    public static float RoundDown( float fvalue )
    {
        // The value is first pushed 0.0001 away from zero, then truncated toward zero at three
        // decimals, with Floor for positives and Ceil for the rest. For example, 1.23456 becomes
        // 1.23466; times 1000 that is 1234.66, floored to 1234, giving 1.234. -1.23456 gives
        // -1.234 the same way.
        fvalue = fvalue > 0 ? fvalue + 0.0001f : fvalue - 0.0001f;
        float temp = Mathf.Pow(10,3);
        return fvalue > 0 ? Mathf.Floor(fvalue * temp) / temp : Mathf.Ceil(fvalue * temp) / temp;
    }


    #region NextBlock


    /// NextBlockのプロパティ
    public eNBSTEP NextBlockStep
    {
        // NextBlockStep is read-only; other code changes the step only through OrderNextBlockStep.
        get { return mNextBlockStep; }
    }
    public eNBSTEP OrderNextBlockStep
    {
        // A value set here is applied at the start of the next MoveNextBlockStep call, which then
        // resets it to UNKNOWN.
        get { return mNextBlockStepOrder; }
        set { mNextBlockStepOrder = value; }
    }
    public float NextBlockStepTime
    {
        // Seconds accumulated since the current step was entered; the count restarts at 0 on every
        // step change.
        get { return mNextBlockStepTime; }
    }

    /// Block間の引き継ぎデータを生成
    private void CreateNextBlockTakeoverData()
    {
        // Every array is sized to the current player count. Entries for null slots keep their
        // defaults: 0, false, or a null buff list.
        mNextBlockTakeoverData.PlayerUseSPSkillCount = new int[mPlList1.Count];
        mNextBlockTakeoverData.PlayerSPSkillKeepTurn = new int[mPlList1.Count];
        mNextBlockTakeoverData.PlayerLife = new int[mPlList1.Count];
        mNextBlockTakeoverData.PlayerIsUseSPSkill = new bool[mPlList1.Count];
        mNextBlockTakeoverData.PlayerBuffList = new List<Buff>[mPlList1.Count];
        mNextBlockTakeoverData.PlayerExtendLevel = new int[mPlList1.Count];
        mNextBlockTakeoverData.PlayerExtendKeepTurn = new int[mPlList1.Count];
        mNextBlockTakeoverData.PlayerRCPower = new int[mPlList1.Count];
        mNextBlockTakeoverData.PlayerQsMode = new int[mPlList1.Count];
        mNextBlockTakeoverData.PlayerWeaponBroken = new bool[mPlList1.Count];
        mNextBlockTakeoverData.PlayerOneMore = new bool[mPlList1.Count];

        // キャラクター(プレイヤー)
        for (int i = 0; i < mPlList1.Count; ++i)
        {
            AppCharacter ctrl = mPlList1[i];
            if (ctrl == null)
            {
                continue;
            }
            mNextBlockTakeoverData.PlayerLife[i] = ctrl.Status.HitPoint;
            mNextBlockTakeoverData.PlayerIsUseSPSkill[i] = ctrl.mIsUseSPSkill;
            mNextBlockTakeoverData.PlayerUseSPSkillCount[i] = ctrl.Status.SkillCount;
            mNextBlockTakeoverData.PlayerSPSkillKeepTurn[i] = ctrl.SPSkillKeepTurn;
            // CleanBuffNextBlock runs before the list is stored, and the array holds a reference
            // to the character's own list object rather than a copy.
            ctrl.CleanBuffNextBlock();
            mNextBlockTakeoverData.PlayerBuffList[i] = ctrl.BuffList;
            mNextBlockTakeoverData.PlayerExtendLevel[i] = ctrl.mExtendLevel;
            mNextBlockTakeoverData.PlayerExtendKeepTurn[i] = ctrl.mExtendKeepTurn;
            mNextBlockTakeoverData.PlayerWeaponBroken[i] = ctrl.Weapon.mbBrokenQuinke;
            // ONEMORE is kept as a separate bool taken from the state flags, since the flags
            // themselves are not stored.
            mNextBlockTakeoverData.PlayerOneMore[i] = Utility.tstFLAG(ctrl.mStateF, ChrDefine.STATEF.ONEMORE);
            mNextBlockTakeoverData.PlayerRCPower[i] = ctrl.RCPower;
            mNextBlockTakeoverData.PlayerQsMode[i] = (int)ctrl.mQsBase;
        }
    }

    // クエストのパッシブ効果を加算させる
    public void QuestFirstHealPassiveAddLife()
    {
        // For each player, the AddLife value from their buffs is added both to Status.AddLife and
        // to current HitPoint.
        int buff_heal = 0;
        foreach (AppCharacter ctrl in mPlList1) {
            buff_heal = ctrl.getBuffInfoAddLife( false );
            ctrl.Status.AddLife += buff_heal ;
            ctrl.Status.HitPoint += buff_heal ;
            ctrl.Status.IsHitChange = false;
        }
    }

    /// Block間の引き継ぎデータを反映
    private void ReflectionNextBlockTakeoverData()
    {
        // キャラクター(プレイヤー)
        for (int i = 0; i < mPlList1.Count; ++i)
        {
            // Takeover arrays are indexed by the position each character had when they were
            // created, so the reloaded mPlList1 must keep the same order and have no more entries.
            AppCharacter ctrl = mPlList1[i];
            if (ctrl == null)
            {
                continue;
            }

            // 生存確認と消す

            Utility.clrFLAG(ref ctrl.mStateF, 8200u);

            for (int j = 0; j < mNextBlockTakeoverData.PlayerBuffList[i].Count; j++) {
                var bf = mNextBlockTakeoverData.PlayerBuffList[i][j];
                // Buffs with PASSIVE_SKILL are never carried. Bleed damage and bleed speed-down
                // are also dropped here.
                if (!Utility.tstFLAG(bf.mParamFlag, Buff.ParamFlag.PASSIVE_SKILL)) { //引き継がない設定のものは引き継がない
                    //引き継ぐ出血以外のバフは引き継ぐ
                    if (bf.mName.Contains(Buff.mBuffNameList[Buff.BuffName.BleedState_Damage])) { continue; }
                    //出血による速度ダウンは状態異常ではなく、ステータスの変更によるタイプの弱体なので、別途計算する。
                    if (bf.mName.Contains(Buff.mBuffNameList[Buff.BuffName.BleedState_SpeedDown])) { continue; }
                    // A WAVE_END buff loses one count for the block change and is dropped when
                    // that leaves zero or less. A count of 2 carries over as 1, while a count of 1
                    // is not carried. The decrement changes the stored Buff object itself.
                    if (bf.mCountTiming == Buff.eCountTiming.WAVE_END) { //ウェーブ終了タイミングのバフは減らして終了バフが残るように
                        bf.mCount--;
                        if (bf.mCount <= 0) { //1周使い切る。
                            continue;
                        }
                    }
                    ctrl.addBuff(bf, true, false, true);
                }
            }
            // takeoverBuffLifeSet runs after all carried buffs are added and before HP is
            // restored.
            ctrl.takeoverBuffLifeSet();

            // HP is taken from the snapshot and then raised by AddLife when that is positive. For
            // example, saved 120 with AddLife 30 gives 150 before WaveBeginLifeupHealCorrect runs.
            ctrl.Status.HitPoint = mNextBlockTakeoverData.PlayerLife[i];
            if (ctrl.Status.AddLife > 0) {
                //HPは1固定ではないとバフのライフ+Xが乗らないので、最後に乗せる。
                //ただしSctの計算と違い、HPは100%以上の回復を考慮しているので、比較等は要らない。
                ctrl.Status.HitPoint += ctrl.Status.AddLife ;
            }
            ctrl.WaveBeginLifeupHealCorrect();
            ctrl.Status.IsHitChange = false;

            ctrl.Status.SkillCount = mNextBlockTakeoverData.PlayerUseSPSkillCount[i];
            ctrl.SPSkillKeepTurn = mNextBlockTakeoverData.PlayerSPSkillKeepTurn[i];
            ctrl.mIsUseSPSkill = mNextBlockTakeoverData.PlayerIsUseSPSkill[i];
            ctrl.mExtendLevel = mNextBlockTakeoverData.PlayerExtendLevel[i];
            ctrl.mExtendKeepTurn = mNextBlockTakeoverData.PlayerExtendKeepTurn[i];

            // As on restore, extend level 3 always brings back ONEMORE.
            if (mNextBlockTakeoverData.PlayerOneMore[i] || ctrl.mExtendLevel == 3)
            {
                Utility.orFLAG(ref ctrl.mStateF, ChrDefine.STATEF.ONEMORE);
            }

            ctrl.RCPower = mNextBlockTakeoverData.PlayerRCPower[i];

            // A character still at zero or less HP after these steps enters the next block with 1
            // HP. So a player saved with 0 life and no AddLife comes back at 1.
            if (ctrl.Status.HitPoint <= 0) {
                ctrl.Status.HitPoint = 1;
            }

            if (ChrDefine.eRace.HYBRID == ctrl.RaceType) {
                ctrl.setupQuinqus();
            }
        }

        // 生存リスト更新
        UpdateAlivePlList();

        // 現在のキャラクター(プレイヤー)設定
        int playerIndex = 0;
        // The current character is found from the digits after "Player" in its name, read as a
        // 1-based index. A helper's name is first mapped with HelperIDtoPlayerID, and a failed
        // parse falls back to 1.
        if (mPlChr1Name.Contains("Helper"))
        {
            if (int.TryParse(UtilityGame.HelperIDtoPlayerID().Replace("Player", string.Empty), out playerIndex) == false)
            {
                Debug.LogError("Current Chr Parse Error!! : {0} ", UtilityGame.HelperIDtoPlayerID().Replace("Player", string.Empty));
                playerIndex = 1;
            }
        }
        else if (int.TryParse(mPlChr1Name.Replace("Player", string.Empty), out playerIndex) == false)
        {
            Debug.LogError("Current Chr Parse Error!! : {0} ", mPlChr1Name.Replace("Player", string.Empty));
            playerIndex = 1;
        }
        // The second character is the entry after the current one, wrapping to the first. With 3
        // players, Player3 makes index 2 current and index 0 second, while Player1 makes index 0
        // current and index 1 second.
        mPlChr1_Ctrl = mPlList1[playerIndex - 1];
        mPlChr1 = mPlChr1_Ctrl.gameObject;
        if (playerIndex == mPlList1.Count)
        {
            mPlChr2_Ctrl = mPlList1[0];
        }
        else
        {
            mPlChr2_Ctrl = mPlList1[playerIndex];
        }
        TurnStartChr = mPlChr1_Ctrl;
    }

    /// Block間の引き継ぎデータを反映
    private void PreReflectionNextBlockTakeoverData()
    {
        // キャラクター(プレイヤー)
        for (int i = 0; i < mPlList1.Count; ++i)
        {
            AppCharacter ctrl = mPlList1[i];
            if (ctrl == null)
            {
                continue;
            }

            // Hybrid characters get mQsBase from the snapshot and copy their attack type and
            // property from the weapon. This runs in SETUP before passive skills and the main
            // takeover are applied.
            if (ctrl.RaceType == ChrDefine.eRace.HYBRID)
            {
                ctrl.mQsBase = (ChrDefine.eQsBase)mNextBlockTakeoverData.PlayerQsMode[i];
                ctrl.mAttackType = ctrl.Weapon.mAtkType;
                ctrl.mAttackProperty = ctrl.Weapon.mAttackProperty;
            }

            // The broken-weapon flag is restored for every non-null player, not only hybrids.
            ctrl.Weapon.mbBrokenQuinke = mNextBlockTakeoverData.PlayerWeaponBroken[i];

        }
    }

    #region BlockProc

    /// NextBlockステップ移行
    private void MoveNextBlockStep()
    {
        // NextBlockステップ 移行
        if (mNextBlockStepOrder >= 0)
        {
            // A queued order switches the step and clears both the order and the step timer. It
            // then runs the new step's entry work once, before that step's per-frame handler runs
            // in this same call.
            mNextBlockStep = mNextBlockStepOrder;
            mNextBlockStepOrder = eNBSTEP.UNKNOWN;
            mNextBlockStepTime = 0f;
            InitNextBlockStep();
        }

        // Per-frame handlers run on every call, and most advance by writing mNextBlockStepOrder,
        // which takes effect on the following call. The code here moves INIT to TAP_WAIT, TAP_WAIT
        // to GET_WAIT, FADEOUT to SET, and SETUP to FADEIN.
        switch (mNextBlockStep)
        {
        case eNBSTEP.INIT:
            NBstepInit();
            break;
        case eNBSTEP.TAP_WAIT:
            NBstepTapWait();
            break;
        case eNBSTEP.GET_WAIT:
            NBstepGetWait();
            break;
        case eNBSTEP.FADEOUT:
            //移し替えロードの為に変更
            NBstepFadeOut();
            break;
        case eNBSTEP.SET://移し替えロードの為に変更
            NBstepSet();
            break;
        case eNBSTEP.LOAD://移し替えロードの為に変更
            NBstepLoad();
            break;
        case eNBSTEP.SETUP:
            NBstepSetup();
            break;
        case eNBSTEP.WAIT:
            NBstepWait();
            break;
        case eNBSTEP.FADEIN:
            NBstepFadeIn();
            break;
        case eNBSTEP.END:
            NBstepEnd();
            break;
        default:
            Debug.LogError("MoveNextBlockStep : Unknown Step {0}", mNextBlockStep);
            break;
        }

        // NextBlockステップ時間
        if (mNextBlockStep != eNBSTEP.UNKNOWN) {
            mNextBlockStepTime += Time.deltaTime;
            if (mNextBlockStepTime > 3.4028235e+37f) {
                mNextBlockStepTime = 3.4028235e+37f;
            }
        }
    }

    /// <summary>
    /// Called from MoveNextBlockStep once per step change, to start the work of the step just
    /// entered.
    /// </summary>
    private void InitNextBlockStep()
    {
        switch (mNextBlockStep)
        {
        case eNBSTEP.INIT:
            Debug.Log("NextBlock step: 初期化 開始");
            // The party snapshot is taken here, on entering INIT, before the SET step empties
            // mPlList1 for the reload.
            CreateNextBlockTakeoverData();
            SystemBase<QuestManager>.Instance.resetReserbBgm();

            //待機モーションに強制変更
            for (int i = 0; i < mAlivePlList1.Count; ++i)
            {
                // Only living members of the alive list are switched to the KAMAE animation.
                AppCharacter ch = mAlivePlList1[i];
                if (ch == null
                    || ch.isDead(false) == true) continue;

                ch.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
            }

            //ウェーブクリア用カットインの非表示オン
            WaveClearDialogController.getInstance().ReqInAnim();

            //NBstepFadeInでReqPlayCameraしていたが、NBstepInitで見えるとおかしいメッセージ等が表示されるため
            float duration;
            SystemBase<BattleCameraSystem>.Instance.PlayDemoCamera(DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.WaveEnd), out duration, null, false, true);
          
            //マルチの下画面更新要求
            if(LocationEntityBase<Quest>.getInstance().matchingflg == true){
                SystemBase<WSMatchingBattleUI>.Instance.UI_OFF_FLG = true;
            }

            //最終ウェーブの直前ならボイスを要求する。
            if(StepLoaderController.instance.dataclass.current == StepLoaderController.instance.dataclass.max-1){
                SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.last_voice, mLeaderCharacter);
            }

            // TAP_WAIT is queued on entry, so NBstepInit still runs once in this same call, and
            // the switch happens on the next call.
            mNextBlockStepOrder = eNBSTEP.TAP_WAIT;

            //チュートリアル進捗更新
            if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) {
                // The tutorial step is read from playlog_success at the category step minus one,
                // with 2 added when the category step is 4. Any existing LoadJsons_SetPlaylog
                // component is replaced by a fresh one that receives the keys and values for that
                // step.
                int tutorial_step = SystemBase<TutorialWindowController>.Instance.playlog_success[SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep - 1];
                if (SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 4) {
                    tutorial_step += 2;
                }
                LoadJsons_SetPlaylog play_set = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.GetComponent<LoadJsons_SetPlaylog>();
                if (play_set != null) {
                    Destroy(play_set);
                }
                play_set = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<LoadJsons_SetPlaylog>();
                PlayLog.getTutorialProgress(tutorial_step, out play_set.playlog_keys, out play_set.playlog_values);
            }

            break;

        case eNBSTEP.TAP_WAIT:
            Debug.Log("NextBlock step: タップ待ち 開始");
            break;

        case eNBSTEP.GET_WAIT:
            Debug.Log("NextBlock step: トレジャー回収、プレイヤー復活待ち 開始");
            // The GET_WAIT sub-steps start at REVIVE through OrderGetWaitStep, and MoveGetWaitStep
            // drives them each frame.
            OrderGetWaitStep = eGWSTEP.REVIVE;
            break;

        case eNBSTEP.FADEOUT:
            Debug.Log("NextBlock step: フェードアウト(演出) 開始");
            //演出用に一時的にリクエスト
            Camera nowcam = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
            // ChangeIn starts the screen transition; NBstepFadeOut waits for it to finish before
            // ordering SET.
            SystemBase<SceneChangeController>.Instance.ChangeIn();
            break;

        case eNBSTEP.SET:
            Debug.Log("NextBlock step: 配置 開始");
            // The character and gimmick lists and their counters are emptied before
            // Event_Load_Next_Wave, which is why the snapshot had to be taken in INIT.
            mPlList1.Clear();
            mEmList.Clear();
            mGimmickList.Clear();
            mAlivePlayerNum = 0;
            mCutinIndexNum = 0;
            WaveClearDialogController.getInstance().ReqOutAnim();
            APEvent_QuestMainMenu.Event_Load_Next_Wave();
            break;

        case eNBSTEP.LOAD:
            Debug.Log("call Wave load");
            SystemBase<BattleResManager>.Instance.ReleaseWaveNext();
            SystemBase<BattleResManager>.Instance.AddFixWaveLoad();
            SystemBase<BattleResManager>.Instance.reqLoading(false);
            break;

        case eNBSTEP.SETUP:
            // The setup work is wrapped in an action and handed to Utility.LocationProgressQue
            // with the Quest and QuestMainMenu entities, rather than being run directly on entry.
            Action SetupAct = () =>
            {
                Debug.Log("******************************************************UnloadAssets");
                LocationEntityBase<QuestMainMenu>.getInstance().UnloadAssets();
                SetupGaugeSet();
                SystemBase<BattleSystem>.Instance.SetLeaderAndFriend();
                if (SystemBase<QuestManager>.Instance.isGhostMode)
                {
                    SystemBase<BattleSystem>.Instance.SetRivalLeader();
                }
                else
                {
                    SystemBase<BattleSystem>.Instance.SetUpBossChr();
                }

                // Order matters here: hybrid mode and broken weapons are restored first, then
                // passive skills, and only then the carried buffs, HP and current character.
                PreReflectionNextBlockTakeoverData();
                ReflectionPassiveSkill(true);
                ReflectionNextBlockTakeoverData();

                // ターン情報
                WaveBattleElapsedTurn = 1;
                WaveBattleCondTurn = 1;
                WaveContinueNum = 0;

                SystemBase<QuestManager>.Instance.ReloadWinCondition();
                setWallColorAnim();
                setCharacterEftApply();
                SystemBase<BattleSystem>.Instance.SetUIEnable(eSituation.eBossDrecting, false);

                // With a boss outside ghost mode, the warning is shown and FADEIN is ordered only
                // from the action queued with 0.5f. Otherwise FADEIN is ordered at once.
                if (SystemBase<BattleSystem>.Instance.BossChr != null && !SystemBase<QuestManager>.Instance.isGhostMode)
                {
                    SystemBase<SceneChangeController>.Instance.SetWarningEnable(true);
                    Action FinishWarningAct = () =>
                    {
                        SystemBase<AudioManager2>.Instance.StopSELoop();
                        SystemBase<SceneChangeController>.Instance.SetWarningEnable(false);
                        OrderNextBlockStep = eNBSTEP.FADEIN;
                    };
                    QueboxCollection.Que.Add(new QueEntity_Default(FinishWarningAct), 0.5f, true);
                }
                else
                {
                    OrderNextBlockStep = eNBSTEP.FADEIN;
                }
            };
            Utility.LocationProgressQue(new ILocationEntity[] { LocationEntityBase<Quest>.getInstance(), LocationEntityBase<QuestMainMenu>.getInstance() }, SetupAct);
            break;

        case eNBSTEP.WAIT:
            Debug.Log("NextBlock step: 待ち 開始");
            break;

        case eNBSTEP.FADEIN:
            Debug.Log("NextBlock step: フェードイン(演出) 開始");
            // Gauges are hidden and every character is put in KAMAE before ChangeOut is queued
            // with 0.6f.
            SetAllChrGaugeVisible(false);
            ReqAllChrKamae();

            SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP, null, null);

            //勝試合終了後にbgmが止まってしまうので、bgmの復活を願う...
            SystemBase<QuestManager>.Instance.playQuestBgm();
            Action FinishFadeInAct = () =>
            {
                SystemBase<SceneChangeController>.Instance.ChangeOut();
            };

            QueboxCollection.Que.Add(new QueEntity_Default(FinishFadeInAct), 0.6f, true);
            break;

        //次のWAVEへ
        case eNBSTEP.END:
            Debug.Log("NextBlock step: 終了(メインへ) 開始");
            break;

        }
    }

    /// <summary>
    /// Runs during INIT, which lasts one call because TAP_WAIT is already ordered on entry. It
    /// removes every player's cut-ins and resets the cut-in index.
    /// </summary>
    private void NBstepInit()
    {
        // カットイン削除
        for (int i = 0; i < mPlList1.Count; i++)
        {
            AppCharacter ctrl = mPlList1[i];
            if (ctrl == null)
            {
                continue;
            }
            DestroySPSkillCutin(ctrl);
            DestroyWallActionCutin(ctrl);
            DestroyDeadCutin(ctrl);
        }
        // Like the player loop above, this loop skips null entries. Only bosses have
        // enemy cut-ins removed.
        foreach(AppCharacter ctrl in mEmList) {
            if (ctrl != null && ctrl.IsBoss) {
                DestroySPSkillCutinEnemy(ctrl);
                DestroyWallActionCutinEnemy(ctrl);
            }
        }

        mCutinIndexNum = 0;
    }

    /// <summary>
    /// Polls the wave-clear dialog each frame and orders GET_WAIT once the dialog reports its wait
    /// state.
    /// </summary>
    private void NBstepTapWait()
    {
        if (WaveClearDialogController.getInstance().IsWaitState())
        {
            mNextBlockStepOrder = eNBSTEP.GET_WAIT;
        }
    }

    private void NBstepGetWait()
    {
        MoveGetWaitStep();
    }

    /// <summary>
    /// SET is ordered only when the scene change has finished, the loader symbol is hidden, and any
    /// network loader present has finished loading. Otherwise this returns and tries again next
    /// frame.
    /// </summary>
    private void NBstepFadeOut()
    {
        //画面が見えてからリクエスト
        if (SystemBase<SceneChangeController>.Instance.IsChangeEnd() && !SystemBase<LoaderSymbolController>.Instance.isLoadObjectEnable)
        {
            //読み込みが終わっていなかったら待つ
            if (LocationEntityBase<LoadingOfNetwork>.getInstance() != null) {
                if (LocationEntityBase<LoadingOfNetwork>.getInstance().loader != null) {
                    if (LocationEntityBase<LoadingOfNetwork>.getInstance().loader.isLoaded() == false) {
                        return;
                    }
                }
            }
            this.mNextBlockStepOrder = eNBSTEP.SET;
        }
    }

    /// <summary>
    /// The SET step does its work on entry in InitNextBlockStep, so its per-frame handler has
    /// nothing to do.
    /// </summary>
    private void NBstepSet()
    {
    }
    #endregion

    #endregion

}
