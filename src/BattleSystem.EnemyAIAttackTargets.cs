/*
 * Picks an action and a target for a computer-controlled battle character, mainly through a hard
 * boss routine and two skill-only routines. The boss routine may run a first pass that considers
 * only units carrying the TARGET_ANGERS state flag, then an unrestricted pass. Each pass tries, in
 * order, a skill check, wall-action targets, assist-follow-up targets and direct or bounced attack
 * targets, and stops at the first search that leaves candidates. Those candidates are then
 * narrowed step by step. The search helpers add AITarget entries to a list owned by the caller,
 * using sphere casts against the Layer3D and Map layers.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//---------------------------------------------
// バトル本体の管理

public partial class BattleSystem : SystemBase<BattleSystem>
{
    //====================================================
    // バトル思考 [ボス HARD]
    // ボスHARD用の思考ルーチンです。
    //
    // 基本的にボスHARDは妥協しません。
    // 一部AIを除き、基本的に強い攻撃の機会を探り、
    // 逃さない意図で作られています。

	/// <summary>
	/// [ボス HARD] エネミー思考ルーチンです。.
	/// </summary>
	/// <returns>起こすアクションを返します。</returns>
	/// <param name="atkchr">行動キャラクター</param>
	/// <param name="target">対象を格納する変数</param>
	private eEnemyAction EnemyAI_BossHardProc( AppCharacter atkchr, out AITarget target )
    {
		// The out parameter has to be assigned on every path, so it starts as null; the Wait
		// returns leave it null.
		target = null;
		var TargetList = new List<AITarget>( );
		procAILogOutput( "> 思考レベル : BOSS Hard" );
        // ヘイトユニットの検知
        // 1セット目でターゲットに比較だすべきものがあるか調べる+ズラす
        eEnemyAction act = eEnemyAction.NormalAtk;
		// The first pass (i == 0) runs only when some unit carries the hate flag, and then every
		// search is restricted to those units. The second pass (i == 1) searches without
		// restriction. A break at any point leaves the loop with TargetList holding the
		// candidates.
		for(int i = 0; i < 2; i++)
		{
			// Stays false on the second pass because it is re-declared each time round, so only
			// the hate pass passes true to the searches.
			bool bIsHate = false;
			if(i == 0)
			{
				var hateList = new List<AppCharacter>( );
				// A fresh list is passed because EnemyAI_hateTarget only appends and reports
				// whether the list ends up non-empty.
				if(EnemyAI_hateTarget( atkchr, ref hateList ))
				{
					procAILogOutput( "> ヘイト効果が付いたユニットがいます。" );
				}
				else continue;

				// 2セット目
				bIsHate = true;
			}

			// Candidates left over from a failed hate pass must not carry into the next pass.
			TargetList.Clear( );

			// 妨害スキル発動チェック
			if(atkchr.tag == "Enemys" || (atkchr.tag == "Players" && mAutoSkillSetup))
			{
				// Enemies always run the skill check, and player-side units run it only when
				// mAutoSkillSetup is set. The result in act survives the target searches below and
				// is what the routine finally returns.
				act = EnemyAI_skillCheck( atkchr, ChrDefine.eEnemyAIType.Boss_AI_hard, ref TargetList, bIsHate );
				switch(act)
				{
				// When no skill fires, the search continues for a normal attack.
				case eEnemyAction.Wait:
					act = eEnemyAction.NormalAtk;
					break;

				case eEnemyAction.NormalAtk:
					break;

				// Area skills need no narrowing, so the first candidate from the skill check is
				// used at once. An empty list here would throw.
				case eEnemyAction.SkillUseAtkArea:
				case eEnemyAction.SkillUseAreaBuildUp:
				case eEnemyAction.SkillUseAreaBuildUp_Wait:
					target = TargetList[0];
					return act;

				default:
					break;
				}

				// 単体スキル攻撃は対象の絞り込みへ
				if(act == eEnemyAction.SkillUseAtk) break;
			}

			// An SkillUseAtk result has already broken out of the loop above with the skill-check
			// candidates kept. Every other result reaches this line, and the skill candidates are
			// dropped before the searches below rebuild the list.
			TargetList.Clear( );

			// 壁出現時は最優先
			if(EnemyAI_findWallAttackTarget( atkchr, ref TargetList, bIsHate ))
			{
				// A successful wall search ends the loop with act unchanged, so act may still be
				// NormalAtk or a build-up skill.
				break;
			}

			// サブキャラ、喰種連携後の攻撃が出来るユニットは優先
			if(atkchr.RaceType == ChrDefine.eRace.GHOUL)
			{
				// Ghoul attackers check follow-up attacks after an ally's assist, and every other
				// race uses the investigator variant.
				procAILogOutput( "> 思考AIキャラクターは喰種です。" );
				if(EnemyAI_findGhoulAssistAfterAttackTarget( atkchr, ref TargetList, bIsHate ))
				{
					break;
				}
			}
			else
			{
				procAILogOutput( "> 思考AIキャラクターは捜査官です。" );
				// 連携ユニットを参照して行きます。
				if(EnemyAI_findAssistAfterAttackTarget( atkchr, ref TargetList, bIsHate ))
				{
					break;
				}
			}

			// Direct and bounced shots are tried last; any success ends the loop.
			if(EnemyAI_findAttackTarget( atkchr, ref TargetList, bIsHate ))
			{
				break;
			}

			// A hate pass that found nothing falls through to the unrestricted pass instead of
			// giving up.
			if(bIsHate)
			{
				continue;
			}

			// With no reachable target, a pending build-up skill is turned into its _Wait form so
			// that it is still charged. Otherwise the unit simply waits.
			if(act == eEnemyAction.SkillUseBuildUp)
			{
				return eEnemyAction.SkillUseBuildUp_Wait;
			}
			if(act == eEnemyAction.SkillUseAreaBuildUp)
			{
				return eEnemyAction.SkillUseAreaBuildUp_Wait;
			}

			return eEnemyAction.Wait;
		}

		// 一つに絞られたか判定
		if(TargetList.Count == 1)
		{
			// A single candidate needs no narrowing.
			target = TargetList[0];
			return act;
		}
		else if(TargetList.Count < 1)
		{
			// The routine continues after logging, so the narrowing steps below receive an empty
			// list.
			Debug.LogError( "EnemyAI_ZakoEasyProc : 想定外のエラー." );
		}

		// とどめを刺せるユニットを探します。
		procAILogOutput( "> とどめを刺せるユニットを探します。" );
		List<AITarget> _finalAtkList;
		// Each narrowing step follows the same rule. One result is chosen outright, several
		// results replace TargetList, and no result leaves TargetList as it was. Element advantage
		// is tried only when no finishing blow is found.
		if(EnemyAI_findFinalAttackTarget( atkchr, TargetList, out _finalAtkList ))
		{
			if(_finalAtkList.Count == 1)
			{
				target = _finalAtkList[0];
				return act;
			}
			else
			{
				TargetList.Clear( );
				TargetList = _finalAtkList;
			}
		}
		else
		{
			// For example, if three units remain and none can be finished, element advantage might
			// leave two. Those two then go on to the chain check.
			procAILogOutput( "> とどめを刺せるユニットが見つからなかったので、属性判定を行います。" );
			// 属性で有利なユニットを探します。
			List<AITarget> _elementAtkList;
			if(EnemyAI_findElementAdvantageTarget( atkchr, TargetList, out _elementAtkList ))
			{
				if(_elementAtkList.Count == 1)
				{
					target = _elementAtkList[0];
					return act;
				}
				else
				{
					TargetList.Clear( );
					TargetList = _elementAtkList;
				}
			}
		}

		// 対象がまだ複数いるので、、、
		// 巻き込みを判定しましょう。
		procAILogOutput( "> 対象が複数存在するため、より多くのユニットを巻き込める候補を探します。" );
		List<AITarget> _chainAtkList;
		// Prefers candidates that would catch more units in the same attack.
		if(EnemyAI_findChainTarget( atkchr, TargetList, out _chainAtkList ))
		{
			if(_chainAtkList.Count == 1)
			{
				target = _chainAtkList[0];
				return act;
			}
			else
			{
				TargetList.Clear( );
				TargetList = _chainAtkList;
			}
		}

		// 次攻撃時、スキルがオンになるユニットを判定しましょう。
		procAILogOutput( "> 対象が複数存在するため、残スキル発動ターンが少ない候補を探します。" );
		List<AITarget> _skillFastList;
		// Prefers candidates whose remaining skill turns are fewest.
		if(EnemyAI_findSkillReadyFastTarget( atkchr, TargetList, out _skillFastList ))
		{
			if(_skillFastList.Count == 1)
			{
				target = _skillFastList[0];
				return act;
			}
			else
			{
				TargetList.Clear( );
				TargetList = _skillFastList;
			}
		}

		// 対象がまだ複数いるので、、、
		target = EnemyAI_extractTarget( atkchr, TargetList );
		// Whatever is still tied is settled by EnemyAI_extractTarget, and act is returned
		// unchanged.
		return act;
	}

	//-----------------------------------------------------
	// バトル思考 [スキルのみ]
	// いつも考えているように、出来る最上級のスキル発動を行います。
	private eEnemyAction EnemyAI_SkillOnlyProc( AppCharacter atkchr, out AITarget target )
    {
        // Runs the skill check without hate restriction and never falls back to a normal attack. A
        // unit tagged neither Enemys nor Players gets the initial Wait.
        target = null;
        var TargetList = new List<AITarget>( );
        procAILogOutput( "> 思考レベル : Skill Only" );
		eEnemyAction act = eEnemyAction.Wait;
		bool bIsHate = false;
		TargetList.Clear( );
        if(atkchr.tag == "Enemys" || atkchr.tag == "Players")
        {
            // Non-skill results and unlisted results all collapse to Wait, so the unit only acts
            // when a skill fires.
            act = PlayerAI_PlayerSkillOnlyCheck( atkchr, ref TargetList, bIsHate );
            switch(act)
            {
                case eEnemyAction.Wait:   //待機
                case eEnemyAction.NormalAtk: //通常攻撃
                default:
                    return eEnemyAction.Wait;

                case eEnemyAction.SkillUseBuildUp:		 //構え
                case eEnemyAction.SkillUseBuildUp_Wait:	 //構え、構え後待つ
                case eEnemyAction.SkillUseAtkArea:		 //エリア攻撃
                case eEnemyAction.SkillUseAtk:			 //単体攻撃
                case eEnemyAction.SkillUseAreaBuildUp:	 //エリア攻撃(構え)
                case eEnemyAction.SkillUseAreaBuildUp_Wait://エリア攻撃(構え)、構え後待つ
                    // A skill result without candidates is treated as Wait instead of acting on a
                    // null target.
                    if(TargetList.Count > 0)
                        target = TargetList[0];
                    else return eEnemyAction.Wait;
                    return act;
            }
        }
        return act;
	}

	//-----------------------------------------------------
	// バトル思考 [スキル発動で終了]
	// スキル発動を優先。スキルが無ければ待機。
	private eEnemyAction EnemyAI_SkillAttackProc( AppCharacter atkchr, out AITarget target )
    {
		target = null;
		var TargetList = new List<AITarget>( );
		procAILogOutput( "> 思考レベル : Skill Only" );
		eEnemyAction act = eEnemyAction.Wait;
		bool bIsHate = false;
		TargetList.Clear( );
		if(atkchr.tag == "Enemys" || atkchr.tag == "Players")
		{
			// Same flow as EnemyAI_SkillOnlyProc, but it consults PlayerAI_PlayerSkillAttackCheck
			// instead.
			act = PlayerAI_PlayerSkillAttackCheck( atkchr, ref TargetList, bIsHate );
			switch(act)
			{
				case eEnemyAction.Wait:   //待機
				case eEnemyAction.NormalAtk: //通常攻撃
				default:
					return eEnemyAction.Wait;

				case eEnemyAction.SkillUseBuildUp:		 //構え
				case eEnemyAction.SkillUseBuildUp_Wait:	 //構え、構え後待つ
				case eEnemyAction.SkillUseAtkArea:		 //エリア攻撃
				case eEnemyAction.SkillUseAtk:			 //単体攻撃
				case eEnemyAction.SkillUseAreaBuildUp:	 //エリア攻撃(構え)
				case eEnemyAction.SkillUseAreaBuildUp_Wait://エリア攻撃(構え)、構え後待つ
					if(TargetList.Count > 0)
						target = TargetList[0];
					else return eEnemyAction.Wait;
					return act;
			}
		}
		return act;
	}

	//====================================================
	//[AI子ルーチン]ヘイトの判定

	private bool EnemyAI_hateTarget( AppCharacter AtkChr, ref List<AppCharacter> HateChrList )
    {
		// Scans the attacker's target list and appends every unit whose state flags include
		// TARGET_ANGERS.
		var charList = AtkChr.getTargetList( );
		foreach(var chr in charList)
		{
			if(Utility.tstFLAG( chr.mStateF, (uint)AppCharacter.eState.TARGET_ANGERS ))
			{
				HateChrList.Add( chr );
			}
		}
		// Entries already in the caller's list also count toward the true result.
		if(HateChrList.Count > 0) return true;
		else return false;
	}

    //====================================================
    //[AI子ルーチン]攻撃対象の判定

    //-------------------------------------------
    //[すぐに攻撃する]
    private bool EnemyAI_findAttackTarget( AppCharacter AtkChr, ref List<AITarget> TargetList, bool hateonly=false )
    {
        //タゲ候補をリストアップ
        float _hitR = calcHitSphereRad(AtkChr.gameObject);
        // In hate mode only flagged units are examined in the direct pass, and the whole search
        // fails early when none exist.
        var HateChrList = new List<AppCharacter>();
        if(hateonly)
        {
            //ヘイトだけでやる場合なら先に取る。
            if(!EnemyAI_hateTarget( AtkChr, ref HateChrList))
            {
                procAILogOutput( "> ヘイト効果が付いたユニットは見つかりませんでした。" );
                return false;
            }
        }

        // The same mask of the Layer3D and Map layers is used for every sweep here, so only
        // colliders on those layers can block or be found.
        var wall_AIRayMask = 1 << LayerMask.NameToLayer( "Layer3D" ) | 1 << LayerMask.NameToLayer( "Map" );
        var _atkttg_list = AtkChr.getTargetList( );
        if(hateonly) _atkttg_list = HateChrList;
        foreach(AppCharacter charcheck in _atkttg_list)
        {
            if(!charcheck.isActive( )) continue;
            if(charcheck.isDead( )) continue;

            //ターゲットを狙う場合の取るべき角度
            Vector3 _chk_pos = charcheck.transform.position - AtkChr.transform.position;
            RaycastHit[] _hit_temp;
            // More than one collider overlapping the attacker's hit sphere means something besides
            // the attacker may touch it. In that case the sweep starts one radius behind the
            // attacker along the aim direction, keeps the full target distance as its length, and
            // so ends one radius short of the target's position.
            var hitList = Physics.OverlapSphere( AtkChr.transform.position, _hitR );
			if(hitList.Length > 1)
			{
				Vector3 _bak = _chk_pos;
				_bak.Normalize( );
				Vector3 _now_pos = AtkChr.transform.position + (-_bak * _hitR);
				_hit_temp = Physics.SphereCastAll( _now_pos, _hitR, _bak, _chk_pos.magnitude, wall_AIRayMask );
			}
			else
			_hit_temp = Physics.SphereCastAll( AtkChr.transform.position, _hitR,
				_chk_pos, _chk_pos.magnitude, wall_AIRayMask );

            // A sweep that hits nothing, not even the target, is not treated as a clear shot.
            if(_hit_temp.Length == 0) continue;

            // The shot counts as clear only if every hit is the attacker or the target; any other
            // unit or obstacle on the path rejects it.
            bool bIsHitChara = true;
            foreach(var _chk_chr in _hit_temp)
            {
                if(_chk_chr.collider.gameObject == AtkChr.gameObject) continue; //自分はヒット無視
                if(_chk_chr.collider.gameObject == charcheck.gameObject) continue; //相手もヒット無視
                //あとはオブジェクトにヒット済みであれば
                bIsHitChara = false; //その座標は取れないのでアウト。
            }

            if(bIsHitChara)
            {
                //該当ユニットへターゲットをそのまま向ける場合のベクトル
                var _addtg_temp = new AITarget( );
                _addtg_temp.chr = charcheck;
                _addtg_temp.point = charcheck.transform.position;
                // The direction is stored unnormalized, so its length is the distance to the
                // target.
                _addtg_temp.shotdir = _chk_pos;
                _addtg_temp.isBound = false;
                _addtg_temp.isWallAction = false;
                _addtg_temp.chainNum = 0;
                TargetList.Add( _addtg_temp );
            }
		}

        //障害物を介して届くユニットを探す。
        //一度上に持ち上げて球体ヒット判定を取る
        Vector3 _tryTgVec = new Vector3( 0, 2.0f, 0 );
        RaycastHit _hitCharaCatch = new RaycastHit( );
        // Sweeps 180 headings around the vertical axis. Euler(0, 2i, 0) rotates the facing by 2
        // degrees per step, so i = 45 aims 90 degrees from the facing and the last step aims 358
        // degrees from it.
        for(int i = 0; i < 180; i++)
        {
            //角度を使って探索
            Vector3 _nposTg = Utility.RealisticVector( AtkChr.transform.position );
            Vector3 _calcTgVec = Quaternion.Euler( _tryTgVec * (float)i ) * AtkChr.GetDir( );
            _calcTgVec = ClampDirAng( _calcTgVec );

            RaycastHit _hitWall = new RaycastHit( );
            RaycastHit[] _hitArray = Physics.SphereCastAll( _nposTg,
                calcHitSphereRad( AtkChr.gameObject ),
                _calcTgVec,
                50f,
                wall_AIRayMask
            );

            if(_hitArray.Length == 0) continue;

            //レイが当たった一番近い障害物を調べる(敵ユニットは除く)
            bool _isWall = false;
            // Finds the nearest hit that is neither the attacker nor a hostile-tagged unit, i.e.
            // the first obstacle the shot would bounce off.
            float _wall_dist = Mathf.Infinity;
            foreach(var _tgc in _hitArray)
                if((_tgc.collider.gameObject != AtkChr.gameObject)
                    && (_tgc.collider.transform.tag != AtkChr.HostileTag)
                    && (_wall_dist > _tgc.distance))
                {
                    _hitWall = _tgc;
                    _isWall = true;
                    _wall_dist = _tgc.distance;
                }

            if(!_isWall) continue;

            //既にターゲットとして存在する対象なら次の探索へ移す。
            bool _isEps = false;
            // Skips headings whose first obstacle is already a listed candidate's object.
            foreach(var _chc in TargetList)
                if(_chc.chr.gameObject == _hitWall.collider.gameObject)
                {
                    _isEps = true;
                    break;
                }

            if(_isEps) continue;

            //障害物に当たった後の進行方向と開始位置
            Vector3 _check_point = _calcTgVec;
            // The bounce start is derived from the obstacle hit point pushed out along its normal
            // by the sphere radius.
            Vector3 _startPos = calcWallCorrect( _nposTg, _hitWall.point - _nposTg + _hitWall.normal * _hitR, _hitR, wall_AIRayMask );
            // Only Wall-tagged obstacles can trigger gimmick moves or a mirror reflection. Any
            // other obstacle sends the shot along the negated result of CalcPushDir.
            if(_hitWall.collider.transform.tag == "Wall")
            {
                bool _isGimmickMove = false;
                // Gimmick moves are considered only for bosses and player-side units; others
                // always reflect.
                if(AtkChr.IsBoss || AtkChr.tag == "Players")
                {
                    GameObject _hitReflectionObj;
                    if(Instance.checkGimmickAction( _hitWall.point, _hitWall.normal, calcHitSphereRad( AtkChr.gameObject ), out _hitReflectionObj ))
                    {
                        switch(AtkChr.AttackType)
                        {
                            case ChrDefine.eAtkType.RANGE:
                            case ChrDefine.eAtkType.PIERCE:
                            // For these types, a wall hit that WallAttackCalc already turns into a
                            // target is skipped here, since the wall-attack search handles it. The
                            // continue moves on to the next heading.
                            case ChrDefine.eAtkType.REFLECT:
                                //壁攻撃で届く対象は壁攻撃の判定に任せる
                                if(AtkChr.WallAttackCalc( _hitWall, _hitReflectionObj ) != null) continue;
                                break;

                            case ChrDefine.eAtkType.SHOOT:
                            case ChrDefine.eAtkType.KNOCK:
                            {
                                //乗り越えられるギミックか調べる
                                bool _isGetOver = false;
                                // A wall counts as climbable only when a gimmick marked isGetOver
                                // has this collider's object as its getChild.
                                foreach(var _gimmick in Instance.GimmickList)
                                {
                                    if(_gimmick.isGetOver && _gimmick.getChild == _hitWall.transform.gameObject)
                                    {
                                        _isGetOver = true;
                                        break;
                                    }
                                }

                                var _wallDash = new AppCharacter.WallDash( );
                                _wallDash.clear( );
                                // A climbable wall leads to a wall jump and any other wall to a
                                // wall dash. On success, the start point and the heading are
                                // replaced by where the move ends.
                                if(_isGetOver)
                                {
                                    //壁ジャンプ
                                    if(AtkChr.WallJumpCalcCheck( ref _wallDash, _calcTgVec, _hitWall ))
                                    {
                                        _startPos = _wallDash.endPoint;
                                        _check_point = _wallDash.intoDir;
                                        _isGimmickMove = true;
                                    }
                                }
                                else
                                {
                                    //壁ダッシュ
                                    bool _isDashEnd;
                                    if(AtkChr.WallDashCalcCheck( ref _wallDash, _calcTgVec, _hitWall, out _isDashEnd ))
                                    {
                                        _startPos = _wallDash.endPoint;
                                        // After a dash the heading is the entry direction mirrored
                                        // on the wall normal.
                                        _check_point = Vector3.Reflect( _wallDash.intoDir, _wallDash.wallNormal );
                                        _isGimmickMove = true;
                                    }
                                }
                            }
                                break;

                            default:
                                break;
                        }
                    }
                }

                //ギミックで移動しないなら壁で反射させる
                if(!_isGimmickMove) AppCharacter.DirReflect( ref _check_point, _hitWall.normal );
            }
            else
            {
                _check_point = AppCharacter.CalcPushDir( _hitWall.collider.transform.position, _hitWall.point );
                _check_point = -_check_point;
            }

            //反射後の方向で一番近い対象を調べる
            RaycastHit _hitWallCatch = new RaycastHit( );
            // The second sweep uses a radius 1 percent larger than the first.
            RaycastHit[] _hitHitWallArray = Physics.SphereCastAll(
                _startPos,
                calcHitSphereRad( AtkChr.gameObject ) * 1.01f,
                _check_point,
                50f,
                wall_AIRayMask
            );
            float _dist = Mathf.Infinity;
            foreach(var _chc in _hitHitWallArray)
            {
                // Keeps the hit with the smallest distance, whatever its tag.
                if(_dist < _chc.distance) continue;
                _hitWallCatch = _chc;
                _dist = _chc.distance;
            }

            if(_dist == Mathf.Infinity) continue;

            // The nearest thing after the bounce must be a hostile unit that is active and alive,
            // and in hate mode it must also carry the hate flag.
            if(_hitWallCatch.collider.transform.tag != AtkChr.HostileTag) continue;
            var _temp_chara = _hitWallCatch.collider.gameObject.GetComponent<AppCharacter>( );
            if(!_temp_chara.isActive( )) continue;	//キャラがまだ実体を持っていないなら無視
            if(_temp_chara.isDead( )) continue;		//キャラがもう死んでいるなら無視
            if(hateonly)
            {
                if(!Utility.tstFLAG( _temp_chara.mStateF, (uint)AppCharacter.eState.TARGET_ANGERS )) continue;
            }

            //重複判定
            bool _isDup = false;
            AITarget _dupAI = null;
            foreach(var _chc in TargetList)
            {
                if(_chc.chr.gameObject == _hitWallCatch.collider.gameObject)
                {
                    // A unit that can already be hit directly keeps its direct entry.
                    if(!_chc.isBound)
                    {
                        //直接狙えるターゲットを持ってるならスルー
                        _isDup = true;
                        break;
                    }
                    // An existing bounced entry is replaced when its getTargetDist exceeds the sum
                    // of the magnitudes of the two direction vectors. Otherwise the new bounce is
                    // dropped.
                    if(_chc.getTargetDist( AtkChr ) > _calcTgVec.magnitude + _check_point.magnitude)
                    {
                        //既にあるターゲットの方が分が悪い場合置き換え
                        _dupAI = _chc;
                    }
                    else
                    {
                        _isDup = true;
                    }
                    break;
                }
            }

            if(_isDup) continue;
            // The old entry is removed only after the new path is confirmed to be usable up to
            // this point.
            if(_dupAI != null) TargetList.Remove( _dupAI );

            //細い判定でも同じ対象に届くか調べる
            RaycastHit[] _MdArray = Physics.SphereCastAll(
                _startPos,
                0.8f,
                _check_point,
                50f,
                wall_AIRayMask
            );
            // A second sweep with the fixed radius 0.8 must reach the same unit first, otherwise
            // this heading is dropped.
            _dist = Mathf.Infinity;
            foreach(var _chc in _MdArray)
            {
                if(_dist < _chc.distance) continue;
                _hitCharaCatch = _chc;
                _dist = _chc.distance;
            }
            if(_dist == Mathf.Infinity || _hitCharaCatch.collider.gameObject != _hitWallCatch.collider.gameObject) continue;

            //対象にして
            var _addtg_temp = new AITarget( );
            _addtg_temp.chr = _temp_chara;
            // Bounced entries record the first obstacle's hit point and the initial heading, and
            // are marked isBound.
            _addtg_temp.point = _hitWall.point;
            _addtg_temp.shotdir = _calcTgVec.normalized;
            _addtg_temp.isBound = true;
            _addtg_temp.isWallAction = false;
            _addtg_temp.chainNum = 0;
            TargetList.Add( _addtg_temp );
        }

        // The count includes entries that were in the list before the call.
        if(TargetList.Count > 0) return true;
        //ターゲットが見つからない為 / ヘイト効果もない。
        if(hateonly)
		{
            procAILogOutput( "> ヘイト効果が付いた攻撃可能なユニットは見つかりませんでした。" );
        }
		else
		{
            procAILogOutput( "> 攻撃可能なユニットは見つかりませんでした。" );
        }
        return false;
    }

    //-------------------------------------------
    //[すぐに壁越し攻撃する]
    private bool EnemyAI_findWallAttackTarget( AppCharacter AtkChr, ref List<AITarget> TargetList, bool hateonly=false )
    {
		//壁から撃てない場合は回帰しない
		if( AtkChr.AttackType == ChrDefine.eAtkType.KNOCK
			||AtkChr.AttackType == ChrDefine.eAtkType.SHOOT
		)
		{
			procAILogOutput( "> 壁攻撃するタイプではないので壁アクションのチェックは行いません。" );
			return false;
		}

		// Wall actions happen only by chance. If ZakoEasy_WallActRate were 0.3, a roll of 0.25
		// would proceed and a roll of 0.7 would return false.
		float _rate = UnityEngine.Random.Range( 0f, 1f );
		if(_rate > (ZakoEasy_WallActRate))
		{
			procAILogOutput( "> 壁アクション抽選の結果、壁アクションは行いませんでした。" );
			return false;
		}

		procAILogOutput( "> 壁アクションが出来るか試みます。" );

		var wall_AIRayMask = 1 << LayerMask.NameToLayer( "Layer3D" ) | 1 << LayerMask.NameToLayer( "Map" );

        //一度上に持ち上げて球体ヒット判定を取る。
        Vector3 _tryTgVec = new Vector3(0,2.0f,0);
		// Uses the same 180 headings at 2 degree steps as the bounce search, but casts from the
		// attacker's raw position.
		for(int i = 0; i < 180; i++)
		{
			//角度を使って探索
			Vector3 _calcTgVec = Quaternion.Euler( _tryTgVec * (float)i ) * AtkChr.GetDir( );
			RaycastHit _hitWord = new RaycastHit( );
			RaycastHit[] _hit_temp = Physics.SphereCastAll( AtkChr.transform.position,
				calcHitSphereRad( AtkChr.gameObject ),
				_calcTgVec,
				50f,
				wall_AIRayMask
			);

			if(_hit_temp.Length == 0) continue;

			bool _isWall = false;
			float _wall_dist = Mathf.Infinity;
			// Unlike the bounce search, hostile units are not excluded here, so the nearest hit of
			// any kind other than the attacker is used.
			foreach(var _tgc in _hit_temp)
				if(_tgc.collider.gameObject != AtkChr.gameObject && (_wall_dist > _tgc.distance))
				{
					_hitWord = _tgc;
					_isWall = true;
					_wall_dist = _tgc.distance;
				}

			if(!_isWall) continue;

			//壁判定
			{
				GameObject _hitReflectionObj = null;
				// Headings whose hit point checkGimmickAction rejects are skipped.
				if(!Instance.checkGimmickAction( _hitWord.point, _hitWord.normal, calcHitSphereRad(AtkChr.gameObject), out _hitReflectionObj ))
					continue;

				switch(AtkChr.AttackType)
				{
					case ChrDefine.eAtkType.RANGE:
					{
						//射程攻撃
						AppCharacter _wallchr = AtkChr.WallAttackCalc( _hitWord, _hitReflectionObj );
						if(_wallchr != null)
						{
							if(hateonly)
							{
								if(!Utility.tstFLAG( _wallchr.mStateF, (uint)AppCharacter.eState.TARGET_ANGERS )) continue;
							}

							// Chain count for ranged attacks is the number of units in the
							// attacker's target list that isRangeTargetHit reports within Range of
							// the reached unit's position.
							int _chainm = 0;
							var _ttg = AtkChr.getTargetList( );
							foreach(AppCharacter _ttc in _ttg)
							{
								if(AtkChr.isRangeTargetHit( _ttc, _wallchr.transform.position, AtkChr.Range ))
								{
									_chainm++;
								}
							}

							//重複判定
							bool _isDup = false;
							// A duplicate entry is replaced when it chains fewer units, or chains
							// the same number and getTargetDist is larger than the distance to
							// this hit point. Otherwise the new find is skipped with continue,
							// which moves to the next heading.
							AITarget _dupAI = null;
							foreach(AITarget _chk in TargetList)
							{
								if(_chk.chr == _wallchr)
								{
									if(_chk.chainNum < _chainm)
									{
										_dupAI = _chk;
									}
									else if(_chk.chainNum == _chainm
										&& _chk.getTargetDist( AtkChr ) > (_hitWord.point - AtkChr.transform.position).magnitude
									)
									{
										_dupAI = _chk;
									}
									else
									{
										_isDup = true;
									}
									break;
								}
							}

							if(_isDup)
							{
								continue;
							}
							else if(_dupAI != null)
							{
								TargetList.Remove( _dupAI );
							}

							//対象にして
							var _addtg_temp = new AITarget( );
							_addtg_temp.chr = _wallchr;
							_addtg_temp.point = _hitWord.point;
							_addtg_temp.shotdir = _calcTgVec.normalized;
							_addtg_temp.isBound =false;
							_addtg_temp.isWallAction = true;
							_addtg_temp.chainNum = _chainm;
							TargetList.Add( _addtg_temp );
						}
					}
						break;

					case ChrDefine.eAtkType.PIERCE: //貫通
						{
						AppCharacter _wallchr = AtkChr.WallAttackCalc( _hitWord, _hitReflectionObj );
						if(_wallchr != null)
						{
							if(hateonly)
							{
								if(!Utility.tstFLAG( _wallchr.mStateF, (uint)AppCharacter.eState.TARGET_ANGERS )) continue;
							}

							int _chainm = 0;

							// For piercing, the sweep starts from the attacker but runs parallel
							// to the line from the hit point to the reached unit.
							Vector3 _chain_point = _wallchr.transform.position - _hitWord.point;
							var _chain_AIRayMask = 1 << LayerMask.NameToLayer( "Layer3D" ) | 1 << LayerMask.NameToLayer( "Map" );

							var _hit_attr_temp = Physics.SphereCastAll( AtkChr.transform.position,
								calcHitSphereRad( AtkChr.gameObject ),
								_chain_point,
								50f,
								_chain_AIRayMask
							);
							if(_hit_attr_temp.Length > 0)
							{
								//貫通は始めに囲いの壁にぶつかるので
								//そこが来るまでを調査し、接敵するのかしないのか判定します。
								float _dist = Mathf.Infinity;
								// Finds the nearest hit tagged Wall or sharing the attacker's tag,
								// where the pierce is treated as stopping.
								for(int j = 0; j < _hit_attr_temp.Length; j++)
								{
									if(_hit_attr_temp[j].collider.gameObject.tag != "Wall" &&
										_hit_attr_temp[j].collider.gameObject.tag != AtkChr.tag
									)
									{
										continue;
									}

									if(_dist > _hit_attr_temp[j].distance)
									{
										_dist= _hit_attr_temp[j].distance;
									}
								}

								// Counts the hits nearer than that stop. With hits at 3, 5 and 8
								// and a Wall at 8, the chain count is 2. With no such stop, every
								// hit counts.
								for(int j = 0; j < _hit_attr_temp.Length; j++)
								{
									if(_hit_attr_temp[j].distance < _dist)
									{
										_chainm++;
									}
								}
							}

							//重複判定
							bool _isDup = false;
							AITarget _dupAI = null;
							foreach(AITarget _chk in TargetList)
							{
								if(_chk.chr == _wallchr)
								{
									if(_chk.chainNum < _chainm)
									{
										_dupAI = _chk;
									}
									else if(_chk.chainNum == _chainm
										&& _chk.getTargetDist( AtkChr ) > (_hitWord.point - AtkChr.transform.position).magnitude
									)
									{
										_dupAI = _chk;
									}
									else
									{
										_isDup = true;
									}
									break;
								}
							}

							if(_isDup)
							{
								continue;
							}
							else if(_dupAI != null)
							{
								TargetList.Remove( _dupAI );
							}

							//対象にして
							var _addtg_temp = new AITarget( );
							_addtg_temp.chr = _wallchr;
							_addtg_temp.point = _hitWord.point;
							_addtg_temp.shotdir = _calcTgVec.normalized;
							_addtg_temp.isBound = false;
							_addtg_temp.isWallAction = true;
							_addtg_temp.chainNum = _chainm;
							TargetList.Add( _addtg_temp );
						}
					}
						break;

					case ChrDefine.eAtkType.REFLECT: //反射
						{
						AppCharacter _wallchr = AtkChr.WallAttackCalc( _hitWord, _hitReflectionObj );
						if(_wallchr != null)
						{
							if(hateonly)
							{
								if(!Utility.tstFLAG( _wallchr.mStateF, (uint)AppCharacter.eState.TARGET_ANGERS )) continue;
							}

							//重複判定
							bool _isDup = false;
							// Reflected shots carry no chain count, so duplicates are decided by
							// distance alone.
							AITarget _dupAI = null;
							foreach(AITarget _chk in TargetList)
							{
								if(_chk.chr == _wallchr)
								{
									if(_chk.getTargetDist( AtkChr ) > (_hitWord.point - AtkChr.transform.position).magnitude)
									{
										_dupAI = _chk;
									}
									else
									{
										_isDup = true;
									}
									break;
								}
							}

							if(_isDup)
							{
								continue;
							}
							else if(_dupAI != null)
							{
								TargetList.Remove( _dupAI );
							}

							//対象にして
							var _addtg_temp = new AITarget( );
							_addtg_temp.chr = _wallchr;
							_addtg_temp.point = _hitWord.point;
							_addtg_temp.shotdir = _calcTgVec.normalized;
							_addtg_temp.isBound = false;
							_addtg_temp.isWallAction = true;
							_addtg_temp.chainNum = 0;
							TargetList.Add( _addtg_temp );
						}
					}
						break;

					default:
						break;
				}
			}
		}

		// As in the other searches, entries that were present before the call also count.
		if(TargetList.Count > 0) return true;
		//ターゲットが見つからない為
		if(hateonly)
		{
			procAILogOutput( "> ヘイト効果が付いた壁攻撃可能なユニットは見つかりませんでした。" );
		}
		else
		{
			procAILogOutput( "> 壁攻撃可能なユニットは見つかりませんでした。" );
		}
		return false;
	}

	//-------------------------------------------
	//[サブキャラ連携後攻撃する。喰種]
	private bool EnemyAI_findGhoulAssistAfterAttackTarget( AppCharacter AtkChr, ref List<AITarget> TargetList, bool hateonly=false )
    {
		// A unit that is already at its maximum extension skips the ghoul assist check.
		if(AtkChr.isExtendMax)
		{
			procAILogOutput("> 赫子強化しているので喰種連携のチェックは行いません。");
			return false;
		}

		//まず近くに生存している味方を割り出す
		List<AppCharacter> _alivelist;
		// Without living teammates there is no one to assist, so the check ends here.
		if(!AtkChr.getAliveTeamMateList(out _alivelist))
		{
			procAILogOutput("> 味方が見つからないため、喰種連携のチェックは行いません。");
			return false;
		}

		//味方をチェック
		if(EnemyAI_findAssistAfterAttackTarget(AtkChr, _alivelist, ref TargetList, hateonly))
		{
			return true;
		}

		if(hateonly)
		{
			procAILogOutput("> ヘイト効果が付いた連携後攻撃可能なユニットは見つかりませんでした。");
		}
		else
		{
			procAILogOutput("> 連携後攻撃可能なユニットは見つかりませんでした。");
		}
		return false;
	}

	//-------------------------------------------
	//[サブキャラ連携後攻撃する。捜査官]
	private bool EnemyAI_findAssistAfterAttackTarget( AppCharacter AtkChr, ref List<AITarget> TargetList, bool hateonly=false )
    {
		//まず近くに生存している味方を割り出す
		List<AppCharacter> _alivelist;
		// The investigator variant also needs living teammates and delegates to the four-argument
		// overload, then filters what it returns.
		if(!AtkChr.getAliveTeamMateList(out _alivelist))
		{
			procAILogOutput("> 味方が見つからないため、捜査官連携のチェックは行いません。");
			return false;
		}

		//味方をチェック
		if(EnemyAI_findAssistAfterAttackTarget(AtkChr, _alivelist, ref TargetList, hateonly))
		{
			//連携元が攻撃する位置に連携先がいなければ除外
			for(int i = TargetList.Count-1; i >= 0; i--)
			{
				// Walks backwards so that removing an entry does not shift entries not yet
				// visited.
				var _chk = TargetList[i];
				bool _isAssist = false;

				// Keeps an entry only if its assisting character could reach at least one of its
				// own targets from where it stands now, using its AssistRange.
				var _achr = _chk.assistChr;

				var _ttg = _achr.getTargetList();
				Vector3 _pos = _achr.transform.position;
				Vector3 _eulerAngle = _achr.transform.eulerAngles;
                switch(_achr.AttackType)
				{
					case ChrDefine.eAtkType.RANGE:
						//射程攻撃
						foreach(AppCharacter _ttc in _ttg)
						{
							//今いる座標から範囲を求める
							if(_achr.isRangeTargetHit(_ttc, _pos, _achr.AssistRange))
							{
								_isAssist = true;
							}
						}
						break;
					// Scatter shots test a cone of half the ShotTypeOutDeg angle around the
					// assister's facing.
					case ChrDefine.eAtkType.SHOOT:
						//散撃
						foreach(AppCharacter _ttc in _ttg)
						{
							//今いる座標から範囲を求める
							if(_achr.isShotTargetHit(_ttc, _pos, _achr.GetDir(), Instance.ShotTypeOutDeg/2.0f, _achr.AssistRange))
							{
								_isAssist = true;
							}
						}
						break;
					// Piercing, reflecting and striking assisters all use the same area test with
					// a width of 1.
					case ChrDefine.eAtkType.PIERCE:
						//貫通
						foreach(AppCharacter _ttc in _ttg)
						{
							//今いる座標から範囲を求める
							if(_achr.isAreaTargetHit(_ttc, _pos, _achr.GetDir(), _achr.AssistRange, 1f))
							{
								_isAssist = true;
							}
						}
						break;
					case ChrDefine.eAtkType.REFLECT:
						//反射
						foreach(AppCharacter _ttc in _ttg)
						{
							//今いる座標から範囲を求める
							if(_achr.isAreaTargetHit(_ttc, _pos, _achr.GetDir(), _achr.AssistRange, 1f))
							{
								_isAssist = true;
							}
						}
						break;
					case ChrDefine.eAtkType.KNOCK:
						//打撃
						foreach(AppCharacter _ttc in _ttg)
						{
							//今いる座標から範囲を求める
							if(_achr.isAreaTargetHit(_ttc, _pos, _achr.GetDir(), _achr.AssistRange, 1f))
							{
								_isAssist = true;
							}
						}
						break;
				}

				// Assisters with an attack type not listed above never set the flag, so their
				// entries are always removed.
				if(_isAssist == false) TargetList.Remove(_chk);
			}

			// If the filtering empties the list, the search reports failure even though the
			// overload found candidates.
			if(TargetList.Count > 0)
			{
				return true;
			}
		}

		if(hateonly)
		{
			procAILogOutput("> ヘイト効果が付いた連携後攻撃可能なユニットは見つかりませんでした。");
		}
		else
		{
			procAILogOutput("> 連携後攻撃可能なユニットは見つかりませんでした。");
		}
		return false;
	}
}
