/*
 * Builds a character's skill objects from the skill tables. Passive skills come from the weapon's
 * sub-quinque when its level qualifies and from a ghoul's mask; leader skills come from the
 * monster master row or from an explicit ID. Both kinds pass through private setters that check
 * the name, store the display name and text, and create a PassiveSkill unless the ID is the none
 * marker. resetSkill re-runs this for player-tagged characters and, for bosses, takes skill IDs
 * from the enemy table with weapon or monster fallbacks.
 */
using UnityEngine;
using GameDataEnum = ChrDefine;
using System.Collections.Generic;

/// <summary>
/// 各キャラ（プレイヤー陣営、敵陣営共通のクラス）
/// </summary>
public partial class AppCharacter : MonoBehaviour
{
	/// <summary>
	/// スキルを設定する
	/// </summary>
	public void setPassiveSkill()
	{
		// 主人公だけは武器の設定
		if(isEquipable)
		{
			// 対応レベルに達していたら主人公の能力変更
			if( Weapon.mSubQuinque.mbHave &&
				UtilityGame.isSupportSkill( Weapon.mSubQuinque.mWeaponData,
											Weapon.mSubQuinque.mLimitLevel ))
			{
				// The weapon's passive ID is used only when a sub-quinque is owned and
				// isSupportSkill accepts its data and limit level; a null table result sets
				// nothing.
				PassiveSkillSetting skl = UtilityGame.getSkillSetting(this.Weapon.mPassiveSkillID);
				if( skl != null )	setPassiveSkillSetting(skl);
			}
		}

		// This check is separate from the weapon branch, so an equipable ghoul with a mask goes
		// through setPassiveSkillSetting twice, and the mask's name and text overwrite the
		// weapon's.
		if( RaceType == GameDataEnum.eRace.GHOUL && Kamen != null )
		{
			PassiveSkillSetting skl = UtilityGame.getSkillSetting(this.Kamen.mKamenSkillID);
			if( skl != null ) setPassiveSkillSetting(skl);
		}
	}

	/// <summary>
	/// スキル設定
	/// </summary>
	/// <param name="skill_id"></param>
	public void setPassiveSkillID(string skillid)
	{
		// 敵コンポーネントは、コンポーネントスキルを持っていないので返す
		if(!isEquipable)
			return;

		// ContainsKey guards the table lookup, so an unknown ID leaves the current passive skill
		// as it was.
		if(PassiveSkillSetting.GetAll().ContainsKey(skillid) == true)
		{
			PassiveSkillSetting skl = PassiveSkillSetting.table(skillid);
			setPassiveSkillSetting(skl);
		}
	}

	/// <summary>
	/// パッシブスキル設定
	/// </summary>
	private void setPassiveSkillSetting(PassiveSkillSetting skillSetting)
	{
		// A null setting is ignored. A setting with an empty name is logged and rejected before
		// any field changes, so the earlier skill stays in place.
		if(skillSetting != null)
		{
			// スキルデータチェック========================================
			if( string.IsNullOrEmpty( skillSetting.name ) )
			{
				Debug.LogError("PassiveSkill Error! (パッシブスキルが不正です) Name[ {0} ] / SkillID[ {1} ] / SkillName[ {2} ]",
					this.name, Weapon.mPassiveSkillID, skillSetting.name);
				return;
			}

			// Name and text are stored before the none checks, so a none skill still shows its
			// name and text even though no PassiveSkill object is built.
			mPassiveSkillName = skillSetting.name;
			mPassiveSkillText = skillSetting.explain_text;
			
			// 人間武器はスキルなしでも動作するようになりました
			if( RaceType == GameDataEnum.eRace.HUMAN && Weapon.mPassiveSkillID == "Pas_skl_None" )
				return;

			// A ghoul without a mask skips this check.
			if( RaceType == GameDataEnum.eRace.GHOUL && Kamen != null && Kamen.mKamenSkillID == "Pas_skl_None" )
				return;

			// スキルコンポーネント更新
			_passiveSkill = new PassiveSkill();
			mPassiveSkill.setParent( this );
			mPassiveSkill.setPrefix = PassiveSkill.PrefixWord[ 9 ];
			mPassiveSkill.setSkillData( skillSetting );
		}
	}

	
	/// <summary>
	/// リーダースキル設定
	/// </summary>
	public void setLeaderSkill()
	{
		// The master row is keyed by the index ID as a string. Unlike the ContainsKey-guarded ID
		// setters, this indexer throws KeyNotFoundException when the row is absent.
		Dictionary<string, MstMonster> dicMonster = MstMonster.GetAll();
		MstMonster mstMonster = dicMonster[this.mChrIndexID.ToString()];

		LeaderSkillSetting leaderSkillSetting = null;

		// リーダースキルの取得
		if( UtilityGame.getLeaderSkill( mstMonster, this.mLimitLevel, out leaderSkillSetting ) )
		{
			// This runs only when getLeaderSkill returns true, so the out value it filled is the
			// one applied.
			setLeaderSkillSetting( leaderSkillSetting );
		}
	}
	
	
	/// <summary>
	/// リーダースキル設定
	/// </summary>
	/// <param name="skill_id"></param>
	public void setLeaderSkillID(string skillid)
	{
		if( LeaderSkillSetting.GetAll().ContainsKey( skillid ) == true )
		{
			LeaderSkillSetting skl = LeaderSkillSetting.table( skillid );
			setLeaderSkillSetting( skl );
		}
	}

	/// <summary>
	/// リーダースキル設定
	/// </summary>
	private void setLeaderSkillSetting( LeaderSkillSetting skillSetting )
	{
		// Unlike the passive setter, an empty name is only logged, so the empty name and text are
		// still stored and a skill can still be built.
		if( skillSetting != null )
		{
			// リーダースキル名の取得
			if( string.IsNullOrEmpty( skillSetting.name ) )
			{
				Debug.LogError("LeaderSkill Error! (リーダースキルが不正です) Name[ {0} ] / SkillID[ {1} ] / SkillName[ {2} ]",
					this.name, skillSetting.index, skillSetting.name);
			}

			mLeaderSkillName = skillSetting.name;
			mLeaderSkillText = skillSetting.explain_text;

			// リーダースキルは無い
			if( skillSetting.index == "Ldr_skl_None" )
				return;

			// Leader skills reuse the PassiveSkill class. The Ldr_skl_None return above leaves any
			// earlier mLeaderSkill in place.
			mLeaderSkill = new PassiveSkill();
			mLeaderSkill.setParent( this );

			// 設定
			mLeaderSkill.setSkillData( skillSetting );
		}
	}

	/// <summary>
	/// のキル解除
	/// </summary>
	private void resetSkill()
	{
		// プレイヤー
		if( this.tag == "Players" )
		{
			// Player-tagged characters rebuild from their own data in this order:
			// setActiveSkill(0, false), then passive skills, then the leader skill.
			setActiveSkill (0, false);
			// ゲームのプレイイン
			setPassiveSkill();
			setLeaderSkill();
		}

		// 敵キャラクター（リセットしないが戦闘開始時に設定しなおす）
		else if( this.IsBoss )
		{
			// Bosses find their enemy row by GameObject name, and a missing key throws. Characters
			// that are neither player-tagged nor bosses keep their skills.
			Dictionary<string, EnemySetting> dicEnemy = EnemySetting.GetAll();
			EnemySetting enemySetting = dicEnemy[ this.name ];
			MstMonster  mstMonster = MstMonster.table( this.mChrIndexID.ToString() );

			// An explicit activeSkillId in the enemy row wins. Otherwise humans use the weapon's
			// active skill and other races use chara_sp_s_id; for example, an empty activeSkillId
			// with race HUMAN gives Weapon.mActiveSkillID.
			string skillId = string.Empty;

			// アクティブスキルの取得
			if( enemySetting.activeSkillId != string.Empty )
			{
				skillId = enemySetting.activeSkillId;
			}
			// プレイヤーキャラクターは武器にセットされたアクティブスキルを使用する
			else if( mRace == GameDataEnum.eRace.HUMAN )
			{
				skillId = Weapon.mActiveSkillID;
			}
			else
			{
				skillId = mstMonster.chara_sp_s_id;
			}

			setActiveSkillID( skillId, false );

			// The leader skill follows the same override rule without a race branch: the enemy
			// row's ID first, else chara_leader_s_id.
			string ldSkllId = string.Empty;

			if( enemySetting.leaderSkillId != string.Empty )
			{
				ldSkllId = enemySetting.leaderSkillId; 
			}
			else
			{
				ldSkllId = mstMonster.chara_leader_s_id;
			}

			setLeaderSkillID( ldSkllId );
		}
	}

	#region PushChara
	/// <summary>
	/// 押し出しアクションデータ
	/// </summary>
	public class PushData
	{
		public AppCharacter target;						// 押されているキャラ	
		public Vector3 prePushdir;						// 元の押した方向
		public Vector3 postPos;							// ずらした後の座標
		public bool hitWall;							// 壁に当たったかどうか
		public bool hold;								// 移動できなかったか
		public int nestLevel;							// 再帰レベル
	}
	#endregion

	#region WallDash
	/*** 壁択 ***/
	public enum WallSlideDirInfo
	{
		NONE = 0,
		LEFT_LEFT,
		LEFT_RIGHT,
		RIGHT_LEFT,
		RIGHT_RIGHT,
	}

	/// <summary>
	/// 壁キックしたときの情報
	/// </summary>
	public struct WallDash
	{
		public Vector3 slideDir;					//! スライド方向
		public Vector3 wallNormal;					//! 壁法線方向
		public Vector3 endPoint;					//! 移動先座標
		public Vector3 intoDir;						//! 入ってきた方向
		public bool rightdir;							//! 右から
		/// <summary>
		/// Because this is a struct method, it clears only the variable it is called on and not
		/// copies taken earlier.
		/// </summary>
		public void clear()
		{
			slideDir	= Vector3.zero;
			wallNormal	= Vector3.zero;
			endPoint	= Vector3.zero;
			intoDir		= Vector3.zero;
			rightdir	= false;
		}
	}
	#endregion

	#region FlowManage

	//! 演出用フロー定義
	private struct ActionFlowManage
	{
		public int mStep;										//! 経過時間
		public float mValue;									//! 行動に用いる値
		public FlowFunc mFlowFunc;
		public AppCharacter mTarget;
		public Vector3 mVector;								//! 吸い込みの座標に用いる予定
	}
	#endregion

	#region CHARACTER_MARKER
	private enum eChrMarker
	{
		NONE = 0,
		PLAYER,
		ENEMY,
		SELECT,
		TREASURE,
	}
	#endregion

	#region HITSCAN
	/// <summary>属性相性の有利不利</summary>
	public enum eElementAtkInfo
	{
		NONE = 0,
		STRONG,
		WEAK,
	}
	/// <summary>バフ効果の有無</summary>
	delegate bool procBuffEffective( Buff buff, AppCharacter chr, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int myselfHeal );
	#endregion

	#region Flow_Func
	/// <summary>各処理ステップ</summary>
	delegate int FlowFunc();
	#endregion
}
