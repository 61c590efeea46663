/*
 * Gathers the shared character definitions for a Unity game: tag and sentinel strings, tuning
 * numbers, colors, per-level range tables, 32-bit flag words and many enums. Range lookups clamp a
 * level and then index a table. GetRange picks its table through mRangeParam by attack type, and
 * GetSkillRange adds a character's range bonuses before reading the skill table. The nested flag
 * structs give one bit per name, most also define masks built by OR-ing those bits, and the
 * constants at the end rename bits of those same words. Static fields initialize in textual order,
 * so mRangeParam must stay below the five tables it captures.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//=============================================================================
/**
 *	キャラクター周りの定義
 */
//=============================================================================
public class ChrDefine {

	/** tagの定義 */
	public const string TAG_PLAYER	= "Players";
	/// <summary>
	/// Like every const here, the string is copied into each compiled use site, so code in another
	/// assembly keeps the old text until it is rebuilt against this class.
	/// </summary>
	public const string TAG_ENEMY	= "Enemys";
	public const string TAG_WALL	= "Wall";
	public const string TAG_GIMMICK	= "Gimmick";

	/** キャラクターの種別 */
	public enum eEnemyType {
		/// <summary>
		/// -1 marks an enemy type that has not been assigned yet.
		/// </summary>
		NONE = -1,	// データ未割り当て
		/// <summary>
		/// The implicit values after NONE are ZAKO 0, BOSS 1, LASTBOSS 2 and MID_BOSS 3.
		/// default(eEnemyType) is therefore ZAKO, not NONE, so a field nobody has set reads as a
		/// regular enemy rather than as unassigned.
		/// </summary>
		ZAKO,		// ザコ
		BOSS,		// ボス
		LASTBOSS,
		/// <summary>
		/// MID_BOSS (3) comes after LASTBOSS (2), so the numbers follow declaration order, not
		/// rank; a test such as type &gt;= BOSS matches BOSS, LASTBOSS and MID_BOSS alike.
		/// </summary>
		MID_BOSS,	// 中ボス
	}

	/** 種族の定義(敵、味方、自動) */
	public const string PLTYPE_PLAYER	= "player";
	/// <summary>
	/// These are lower-case identifiers, separate from the capitalized TAG_ strings above, so a tag
	/// value and a type value are never interchangeable even where the words look alike.
	/// </summary>
	public const string PLTYPE_SUPPORT	= "support";

	/** 各種定数群 */
	public const float	STARTDASH_BRAKE		= -5.0f;	// 突進終了時の減速度
	/// <summary>
	/// The brakes are negative because they act as decelerations. ZUSA_BRAKE (-50) is ten times
	/// STARTDASH_BRAKE (-5): at a constant rate, a speed of 10 falls to zero after 2 time units
	/// with -5 and after 0.2 with -50.
	/// </summary>
	public const float	ZUSA_BRAKE			= -50.0f;	// ずっ停止時の減速度
	/// <summary>
	/// A multiplier on a base speed rather than an offset, so a base of 4.0 is capped at 4.0 * 1.5
	/// = 6.0.
	/// </summary>
	public const float	MAX_SPEEDUP_RATE	= 1.5f;		// 突進時の最高速度率
	/// <summary>
	/// The gap left between a character that has stopped in front of an enemy and that enemy, in
	/// the same units as positions.
	/// </summary>
	public const float	PUSH_DISTANCE		= 2.0f;		// 敵の前で停止したときの距離
	/// <summary>
	/// A count of steps, 3; used as a zero-based index it covers steps 0, 1 and 2.
	/// </summary>
	public const int	MAX_EXTEND			= 3;		// 硬直時間しゅくしゅく段階数
	// ゲームと現実世界の行程速度比(IMDツール準拠値)
	public const float	SPEED_CAST_GAME_TO_REAL		= 3.33f;

	// 捕食によるハイブリット化最大回数
	public const int	MAX_AWAKE_COUNT		= 999;
	// リザーブキャラによって表示されるテキストの最大数
	public const int	RESERB_TEXT_EFFECT_NUM = 5;

	// ミニステータスの高さ(通常・リザーブ)
	public const float	MINISTATUS_DEFAULT_HEIGHT = 3.5f;
	/// <summary>
	/// 3.5 - 0.4 = 3.1, the lowered mini-status height.
	/// </summary>
	public const float	MINISTATUS_NEAR_DEFAULT_HEIGHT = MINISTATUS_DEFAULT_HEIGHT - 0.4f;
	//---------------------------------------------------------------------------------
	// 敵ＡＩ系
	public const string ACTIVE_SKILL_NONE	= "Act_skl_None";	// アクティブスキル空値
	/// <summary>
	/// Each slot kind has its own none id, so a check must compare against the one for that slot;
	/// PASSIVE_SKILL_NONE never equals ACTIVE_SKILL_NONE.
	/// </summary>
	public const string PASSIVE_SKILL_NONE	= "Pas_skl_None";	// パッシブスキル空値
	public const string LEADER_SKILL_NONE	= "Ldr_skl_None";	// リーダースキル空値
	/// <summary>
	/// These are real, non-null strings, so a test that only checks for null treats an empty slot
	/// as a skill id that is present.
	/// </summary>
	public const string SPECIAL_SKILL_NONE	= "Spc_skl_None";	// スペシャル空値

	/// <summary>
	/// Group id meaning the character belongs to no group.
	/// </summary>
	public const string GROUP_NONE			= "GRP_none";		// なんのグループにも属していない状態

	/// <summary>
	/// Sprite name used as a placeholder.
	/// </summary>
	public const string DUMMY_SPRITE_NAME	= "GHL_DUMMY_101";

	// ダメージ倍率
	public const float STRONG_DMG		= -0.25f;				//!< 弱点時
	/// <summary>
	/// NORMAL is 0.00 rather than 1.00, so these read as offsets from an unchanged rate: 1 +
	/// STRONG_DMG = 0.75 and 1 + WEAK_DMG = 1.5. On a base of 200 that gives 150, 200 and 300.
	/// </summary>
	public const float NORMAL_DMG		=  0.00f;				//!< 通常時
	public const float WEAK_DMG			=  0.50f;				//!< 有効時

	//---------------------------------------------------------------------------------
	public static readonly Color32	COLOR_PLAYER		= new Color32(110, 225, 255, 255);
	/// <summary>
	/// Color32 stores one byte per channel, 0 to 255; every color in this block has alpha 255 and
	/// is fully opaque.
	/// </summary>
	public static readonly Color32	COLOR_ENEMY			= new Color32(232,  15,  44, 255);
	public static readonly Color32	COLOR_AURA			= new Color32(255, 245,  80, 255);
	/// <summary>
	/// By channel values, BERSERK_IN (73, 0, 0) is a dark red and BERSERK_OUT (255, 0, 255) is
	/// magenta, so the pair differs in both hue and brightness.
	/// </summary>
	public static readonly Color32	COLOR_BERSERK_IN	= new Color32( 73,   0,   0, 255);
	public static readonly Color32	COLOR_BERSERK_OUT	= new Color32(255,   0, 255, 255);

	/// <summary>
	/// By channel values these are white for no weapon, green for a weapon that adds and red for
	/// one that subtracts.
	/// </summary>
	public static readonly Color32	COLOR_PARAM_NO_WEAPON	= new Color32(255, 255, 255, 255);
	public static readonly Color32	COLOR_PARAM_ADD_WEAPON	= new Color32(  0, 255,   0, 255);
	public static readonly Color32	COLOR_PARAM_SUB_WEAPON	= new Color32(255,   0,   0, 255);
	
	public static readonly Color32	COLOR_COMBINE_PARAM_NORMAL	= new Color32(  0,   0,   0, 255);		//!< 合成後のカラー(通常)
	public static readonly Color32	COLOR_COMBINE_PARAM_UP		= new Color32( 86, 234,   0, 255);		//!< 合成後のカラー(緑)
	public static readonly Color32	COLOR_COMBINE_PARAM_MAX		= new Color32(255, 215,   0, 255);		//!< 合成後のカラー(ゴールド)
	
	public static readonly Color32	COLOR_COMBINE_AROUSAL_UP	= new Color32(  0,  44, 255, 255);		//!< 合成後のカラー(青)
	/// <summary>
	/// Alpha 200 of 255 is about 78% opacity; this and COLOR_COMBINE_AROUSAL below are the only
	/// partly transparent colors among the constants of this class.
	/// </summary>
	public static readonly Color32	COLOR_COMBINE_STRENGTHENING	= new Color32(124, 248, 247, 200);		//!< 合成時の強化に使用するカラー
	public static readonly Color32	COLOR_COMBINE_AROUSAL		= new Color32(185, 255,  75, 200);		//!< 合成時の覚醒に使用するカラー

	private Color	color_black	= new Color(161f, 11f, 22f, 255f);
	private Color	color_red	= new Color(  0f, 44f, 255f, 255f);
	private Color	color_blue	= new Color(  0f,  0f,  0f, 255f);

	/// <summary>
	/// A property rather than a field, because Vector3 cannot be const. Each read builds a new
	/// struct, so changing the returned value never changes the offset that other callers see.
	/// </summary>
	public static Vector3 WALL_THROW_OFFSET {
		get { return new Vector3(-2f, 1f, -4f); }
	}

	//---------------------------------------------------------------------------------
	// 攻撃種別
	private static readonly Dictionary<ChrDefine.eAtkType, string> mAtkTypeName = new Dictionary<ChrDefine.eAtkType, string>	{
		{ ChrDefine.eAtkType.PIERCE, "貫通"},
		{ ChrDefine.eAtkType.RANGE, "範囲"},
		{ ChrDefine.eAtkType.REFLECT, "反射"},
		{ ChrDefine.eAtkType.SHOOT, "射撃"},
		{ ChrDefine.eAtkType.KNOCK, "格闘"},
		{ ChrDefine.eAtkType.INVALID, "不正値"},
	};

	/// <summary>
	/// Returns string.Empty both when the group id is missing and when its entry is null. Only a
	/// missing id logs a warning.
	/// </summary>
	public static string GetGroupName(string groupid) {
		// Fetches the whole group table on every call.
		Dictionary<string, GroupData> data = ISettingGetter<LitJson.JsonData, GroupData>.GetAll();
		// ContainsKey followed by the indexer looks the key up twice. A null groupid makes
		// ContainsKey throw ArgumentNullException before any warning can be logged.
		if (data.ContainsKey( groupid ) == true) {
			GroupData gdata = data[groupid];
			// A key that is present can still map to null, which is why the entry is checked
			// before its name is read.
			if (gdata != null) {
				return (gdata.name);
			}
		}else{
			Debug.LogWarning("グループ取得失敗 {0}", groupid);
		}
		return (string.Empty);
	}


	/// <summary>
	/// NONE and UNKNOWN share INVALID's value, so they return the INVALID entry instead of
	/// throwing, and RANGEBUF shares KNOCK's value and returns the KNOCK name.
	/// </summary>
	public static string GetAtkTypeName(eAtkType atktype) {
		// Throws KeyNotFoundException for eAtkType.NUM, the only enum member that has no entry.
		return mAtkTypeName[atktype];
	}

	/// <summary>
	/// Range is (level index + 1) * 0.5. For example, RANGE_LEVEL1 (index 0) gives 0.5 and
	/// RANGE_LEVEL99 gives 49.5. Each table must hold a key for every level the clamp can produce,
	/// 0..97.
	/// </summary>
	private static readonly Dictionary<eRangeLevel, float> mRangeParamShoot = new Dictionary<eRangeLevel, float> 
	{	//!< 射撃テーブル
		{eRangeLevel.RANGE_LEVEL1		,0.5f	},
		{eRangeLevel.RANGE_LEVEL2		,1.0f	},
		{eRangeLevel.RANGE_LEVEL3		,1.5f	},
		{eRangeLevel.RANGE_LEVEL4		,2.0f	},
		{eRangeLevel.RANGE_LEVEL5		,2.5f	},
		{eRangeLevel.RANGE_LEVEL6		,3.0f	},
		{eRangeLevel.RANGE_LEVEL7		,3.5f	},
		{eRangeLevel.RANGE_LEVEL8		,4.0f	},
		{eRangeLevel.RANGE_LEVEL9		,4.5f	},
		{eRangeLevel.RANGE_LEVEL10		,5.0f	},
		{eRangeLevel.RANGE_LEVEL11		,5.5f	},
		{eRangeLevel.RANGE_LEVEL12		,6.0f	},
		{eRangeLevel.RANGE_LEVEL13		,6.5f	},
		{eRangeLevel.RANGE_LEVEL14		,7.0f	},
		{eRangeLevel.RANGE_LEVEL15		,7.5f	},
		{eRangeLevel.RANGE_LEVEL16		,8.0f	},
		{eRangeLevel.RANGE_LEVEL17		,8.5f	},
		{eRangeLevel.RANGE_LEVEL18		,9.0f	},
		{eRangeLevel.RANGE_LEVEL19		,9.5f	},
		{eRangeLevel.RANGE_LEVEL20		,10.0f	},
		{eRangeLevel.RANGE_LEVEL21		,10.5f	},
		{eRangeLevel.RANGE_LEVEL22		,11.0f	},
		{eRangeLevel.RANGE_LEVEL23		,11.5f	},
		{eRangeLevel.RANGE_LEVEL24		,12.0f	},
		{eRangeLevel.RANGE_LEVEL25		,12.5f	},
		{eRangeLevel.RANGE_LEVEL26		,13.0f	},
		{eRangeLevel.RANGE_LEVEL27		,13.5f	},
		{eRangeLevel.RANGE_LEVEL28		,14.0f	},
		{eRangeLevel.RANGE_LEVEL29		,14.5f	},
		{eRangeLevel.RANGE_LEVEL30		,15.0f	},
		{eRangeLevel.RANGE_LEVEL31		,15.5f	},
		{eRangeLevel.RANGE_LEVEL32		,16.0f	},
		{eRangeLevel.RANGE_LEVEL33		,16.5f	},
		{eRangeLevel.RANGE_LEVEL34		,17.0f	},
		{eRangeLevel.RANGE_LEVEL35		,17.5f	},
		{eRangeLevel.RANGE_LEVEL36		,18.0f	},
		{eRangeLevel.RANGE_LEVEL37		,18.5f	},
		{eRangeLevel.RANGE_LEVEL38		,19.0f	},
		{eRangeLevel.RANGE_LEVEL39		,19.5f	},
		{eRangeLevel.RANGE_LEVEL40		,20.0f	},
		{eRangeLevel.RANGE_LEVEL41		,20.5f	},
		{eRangeLevel.RANGE_LEVEL42		,21.0f	},
		{eRangeLevel.RANGE_LEVEL43		,21.5f	},
		{eRangeLevel.RANGE_LEVEL44		,22.0f	},
		{eRangeLevel.RANGE_LEVEL45		,22.5f	},
		{eRangeLevel.RANGE_LEVEL46		,23.0f	},
		{eRangeLevel.RANGE_LEVEL47		,23.5f	},
		{eRangeLevel.RANGE_LEVEL48		,24.0f	},
		{eRangeLevel.RANGE_LEVEL49		,24.5f	},
		{eRangeLevel.RANGE_LEVEL50		,25.0f	},
		{eRangeLevel.RANGE_LEVEL51		,25.5f	},
		{eRangeLevel.RANGE_LEVEL52		,26.0f	},
		{eRangeLevel.RANGE_LEVEL53		,26.5f	},
		{eRangeLevel.RANGE_LEVEL54		,27.0f	},
		{eRangeLevel.RANGE_LEVEL55		,27.5f	},
		{eRangeLevel.RANGE_LEVEL56		,28.0f	},
		{eRangeLevel.RANGE_LEVEL57		,28.5f	},
		{eRangeLevel.RANGE_LEVEL58		,29.0f	},
		{eRangeLevel.RANGE_LEVEL59		,29.5f	},
		{eRangeLevel.RANGE_LEVEL60		,30.0f	},
		{eRangeLevel.RANGE_LEVEL61		,30.5f	},
		{eRangeLevel.RANGE_LEVEL62		,31.0f	},
		{eRangeLevel.RANGE_LEVEL63		,31.5f	},
		{eRangeLevel.RANGE_LEVEL64		,32.0f	},
		{eRangeLevel.RANGE_LEVEL65		,32.5f	},
		{eRangeLevel.RANGE_LEVEL66		,33.0f	},
		{eRangeLevel.RANGE_LEVEL67		,33.5f	},
		{eRangeLevel.RANGE_LEVEL68		,34.0f	},
		{eRangeLevel.RANGE_LEVEL69		,34.5f	},
		{eRangeLevel.RANGE_LEVEL70		,35.0f	},
		{eRangeLevel.RANGE_LEVEL71		,35.5f	},
		{eRangeLevel.RANGE_LEVEL72		,36.0f	},
		{eRangeLevel.RANGE_LEVEL73		,36.5f	},
		{eRangeLevel.RANGE_LEVEL74		,37.0f	},
		{eRangeLevel.RANGE_LEVEL75		,37.5f	},
		{eRangeLevel.RANGE_LEVEL76		,38.0f	},
		{eRangeLevel.RANGE_LEVEL77		,38.5f	},
		{eRangeLevel.RANGE_LEVEL78		,39.0f	},
		{eRangeLevel.RANGE_LEVEL79		,39.5f	},
		{eRangeLevel.RANGE_LEVEL80		,40.0f	},
		{eRangeLevel.RANGE_LEVEL81		,40.5f	},
		{eRangeLevel.RANGE_LEVEL82		,41.0f	},
		{eRangeLevel.RANGE_LEVEL83		,41.5f	},
		{eRangeLevel.RANGE_LEVEL84		,42.0f	},
		{eRangeLevel.RANGE_LEVEL85		,42.5f	},
		{eRangeLevel.RANGE_LEVEL86		,43.0f	},
		{eRangeLevel.RANGE_LEVEL87		,43.5f	},
		{eRangeLevel.RANGE_LEVEL88		,44.0f	},
		{eRangeLevel.RANGE_LEVEL89		,44.5f	},
		{eRangeLevel.RANGE_LEVEL90		,45.0f	},
		{eRangeLevel.RANGE_LEVEL91		,45.5f	},
		{eRangeLevel.RANGE_LEVEL92		,46.0f	},
		{eRangeLevel.RANGE_LEVEL93		,46.5f	},
		{eRangeLevel.RANGE_LEVEL94		,47.0f	},
		{eRangeLevel.RANGE_LEVEL95		,47.5f	},
		{eRangeLevel.RANGE_LEVEL96		,48.0f	},
		{eRangeLevel.RANGE_LEVEL97		,48.5f	},
		{eRangeLevel.RANGE_LEVEL98		,49.0f	},
		{eRangeLevel.RANGE_LEVEL99		,49.5f	},
	};

	/// <summary>
	/// Same progression as the shooting table, kept separate so it can be tuned per attack type.
	/// </summary>
	private static readonly Dictionary<eRangeLevel, float> mRangeParamRange = new Dictionary<eRangeLevel, float> 
	{	//!< 範囲テーブル
		{eRangeLevel.RANGE_LEVEL1		,0.5f	},
		{eRangeLevel.RANGE_LEVEL2		,1.0f	},
		{eRangeLevel.RANGE_LEVEL3		,1.5f	},
		{eRangeLevel.RANGE_LEVEL4		,2.0f	},
		{eRangeLevel.RANGE_LEVEL5		,2.5f	},
		{eRangeLevel.RANGE_LEVEL6		,3.0f	},
		{eRangeLevel.RANGE_LEVEL7		,3.5f	},
		{eRangeLevel.RANGE_LEVEL8		,4.0f	},
		{eRangeLevel.RANGE_LEVEL9		,4.5f	},
		{eRangeLevel.RANGE_LEVEL10		,5.0f	},
		{eRangeLevel.RANGE_LEVEL11		,5.5f	},
		{eRangeLevel.RANGE_LEVEL12		,6.0f	},
		{eRangeLevel.RANGE_LEVEL13		,6.5f	},
		{eRangeLevel.RANGE_LEVEL14		,7.0f	},
		{eRangeLevel.RANGE_LEVEL15		,7.5f	},
		{eRangeLevel.RANGE_LEVEL16		,8.0f	},
		{eRangeLevel.RANGE_LEVEL17		,8.5f	},
		{eRangeLevel.RANGE_LEVEL18		,9.0f	},
		{eRangeLevel.RANGE_LEVEL19		,9.5f	},
		{eRangeLevel.RANGE_LEVEL20		,10.0f	},
		{eRangeLevel.RANGE_LEVEL21		,10.5f	},
		{eRangeLevel.RANGE_LEVEL22		,11.0f	},
		{eRangeLevel.RANGE_LEVEL23		,11.5f	},
		{eRangeLevel.RANGE_LEVEL24		,12.0f	},
		{eRangeLevel.RANGE_LEVEL25		,12.5f	},
		{eRangeLevel.RANGE_LEVEL26		,13.0f	},
		{eRangeLevel.RANGE_LEVEL27		,13.5f	},
		{eRangeLevel.RANGE_LEVEL28		,14.0f	},
		{eRangeLevel.RANGE_LEVEL29		,14.5f	},
		{eRangeLevel.RANGE_LEVEL30		,15.0f	},
		{eRangeLevel.RANGE_LEVEL31		,15.5f	},
		{eRangeLevel.RANGE_LEVEL32		,16.0f	},
		{eRangeLevel.RANGE_LEVEL33		,16.5f	},
		{eRangeLevel.RANGE_LEVEL34		,17.0f	},
		{eRangeLevel.RANGE_LEVEL35		,17.5f	},
		{eRangeLevel.RANGE_LEVEL36		,18.0f	},
		{eRangeLevel.RANGE_LEVEL37		,18.5f	},
		{eRangeLevel.RANGE_LEVEL38		,19.0f	},
		{eRangeLevel.RANGE_LEVEL39		,19.5f	},
		{eRangeLevel.RANGE_LEVEL40		,20.0f	},
		{eRangeLevel.RANGE_LEVEL41		,20.5f	},
		{eRangeLevel.RANGE_LEVEL42		,21.0f	},
		{eRangeLevel.RANGE_LEVEL43		,21.5f	},
		{eRangeLevel.RANGE_LEVEL44		,22.0f	},
		{eRangeLevel.RANGE_LEVEL45		,22.5f	},
		{eRangeLevel.RANGE_LEVEL46		,23.0f	},
		{eRangeLevel.RANGE_LEVEL47		,23.5f	},
		{eRangeLevel.RANGE_LEVEL48		,24.0f	},
		{eRangeLevel.RANGE_LEVEL49		,24.5f	},
		{eRangeLevel.RANGE_LEVEL50		,25.0f	},
		{eRangeLevel.RANGE_LEVEL51		,25.5f	},
		{eRangeLevel.RANGE_LEVEL52		,26.0f	},
		{eRangeLevel.RANGE_LEVEL53		,26.5f	},
		{eRangeLevel.RANGE_LEVEL54		,27.0f	},
		{eRangeLevel.RANGE_LEVEL55		,27.5f	},
		{eRangeLevel.RANGE_LEVEL56		,28.0f	},
		{eRangeLevel.RANGE_LEVEL57		,28.5f	},
		{eRangeLevel.RANGE_LEVEL58		,29.0f	},
		{eRangeLevel.RANGE_LEVEL59		,29.5f	},
		{eRangeLevel.RANGE_LEVEL60		,30.0f	},
		{eRangeLevel.RANGE_LEVEL61		,30.5f	},
		{eRangeLevel.RANGE_LEVEL62		,31.0f	},
		{eRangeLevel.RANGE_LEVEL63		,31.5f	},
		{eRangeLevel.RANGE_LEVEL64		,32.0f	},
		{eRangeLevel.RANGE_LEVEL65		,32.5f	},
		{eRangeLevel.RANGE_LEVEL66		,33.0f	},
		{eRangeLevel.RANGE_LEVEL67		,33.5f	},
		{eRangeLevel.RANGE_LEVEL68		,34.0f	},
		{eRangeLevel.RANGE_LEVEL69		,34.5f	},
		{eRangeLevel.RANGE_LEVEL70		,35.0f	},
		{eRangeLevel.RANGE_LEVEL71		,35.5f	},
		{eRangeLevel.RANGE_LEVEL72		,36.0f	},
		{eRangeLevel.RANGE_LEVEL73		,36.5f	},
		{eRangeLevel.RANGE_LEVEL74		,37.0f	},
		{eRangeLevel.RANGE_LEVEL75		,37.5f	},
		{eRangeLevel.RANGE_LEVEL76		,38.0f	},
		{eRangeLevel.RANGE_LEVEL77		,38.5f	},
		{eRangeLevel.RANGE_LEVEL78		,39.0f	},
		{eRangeLevel.RANGE_LEVEL79		,39.5f	},
		{eRangeLevel.RANGE_LEVEL80		,40.0f	},
		{eRangeLevel.RANGE_LEVEL81		,40.5f	},
		{eRangeLevel.RANGE_LEVEL82		,41.0f	},
		{eRangeLevel.RANGE_LEVEL83		,41.5f	},
		{eRangeLevel.RANGE_LEVEL84		,42.0f	},
		{eRangeLevel.RANGE_LEVEL85		,42.5f	},
		{eRangeLevel.RANGE_LEVEL86		,43.0f	},
		{eRangeLevel.RANGE_LEVEL87		,43.5f	},
		{eRangeLevel.RANGE_LEVEL88		,44.0f	},
		{eRangeLevel.RANGE_LEVEL89		,44.5f	},
		{eRangeLevel.RANGE_LEVEL90		,45.0f	},
		{eRangeLevel.RANGE_LEVEL91		,45.5f	},
		{eRangeLevel.RANGE_LEVEL92		,46.0f	},
		{eRangeLevel.RANGE_LEVEL93		,46.5f	},
		{eRangeLevel.RANGE_LEVEL94		,47.0f	},
		{eRangeLevel.RANGE_LEVEL95		,47.5f	},
		{eRangeLevel.RANGE_LEVEL96		,48.0f	},
		{eRangeLevel.RANGE_LEVEL97		,48.5f	},
		{eRangeLevel.RANGE_LEVEL98		,49.0f	},
		{eRangeLevel.RANGE_LEVEL99		,49.5f	},
	};

	/// <summary>
	/// Same progression, (index + 1) * 0.5, for the pierce type.
	/// </summary>
	private static readonly Dictionary<eRangeLevel, float> mRangeParamPierce = new Dictionary<eRangeLevel, float> 
	{	//!< 貫通テーブル
		{eRangeLevel.RANGE_LEVEL1		,0.5f	},
		{eRangeLevel.RANGE_LEVEL2		,1.0f	},
		{eRangeLevel.RANGE_LEVEL3		,1.5f	},
		{eRangeLevel.RANGE_LEVEL4		,2.0f	},
		{eRangeLevel.RANGE_LEVEL5		,2.5f	},
		{eRangeLevel.RANGE_LEVEL6		,3.0f	},
		{eRangeLevel.RANGE_LEVEL7		,3.5f	},
		{eRangeLevel.RANGE_LEVEL8		,4.0f	},
		{eRangeLevel.RANGE_LEVEL9		,4.5f	},
		{eRangeLevel.RANGE_LEVEL10		,5.0f	},
		{eRangeLevel.RANGE_LEVEL11		,5.5f	},
		{eRangeLevel.RANGE_LEVEL12		,6.0f	},
		{eRangeLevel.RANGE_LEVEL13		,6.5f	},
		{eRangeLevel.RANGE_LEVEL14		,7.0f	},
		{eRangeLevel.RANGE_LEVEL15		,7.5f	},
		{eRangeLevel.RANGE_LEVEL16		,8.0f	},
		{eRangeLevel.RANGE_LEVEL17		,8.5f	},
		{eRangeLevel.RANGE_LEVEL18		,9.0f	},
		{eRangeLevel.RANGE_LEVEL19		,9.5f	},
		{eRangeLevel.RANGE_LEVEL20		,10.0f	},
		{eRangeLevel.RANGE_LEVEL21		,10.5f	},
		{eRangeLevel.RANGE_LEVEL22		,11.0f	},
		{eRangeLevel.RANGE_LEVEL23		,11.5f	},
		{eRangeLevel.RANGE_LEVEL24		,12.0f	},
		{eRangeLevel.RANGE_LEVEL25		,12.5f	},
		{eRangeLevel.RANGE_LEVEL26		,13.0f	},
		{eRangeLevel.RANGE_LEVEL27		,13.5f	},
		{eRangeLevel.RANGE_LEVEL28		,14.0f	},
		{eRangeLevel.RANGE_LEVEL29		,14.5f	},
		{eRangeLevel.RANGE_LEVEL30		,15.0f	},
		{eRangeLevel.RANGE_LEVEL31		,15.5f	},
		{eRangeLevel.RANGE_LEVEL32		,16.0f	},
		{eRangeLevel.RANGE_LEVEL33		,16.5f	},
		{eRangeLevel.RANGE_LEVEL34		,17.0f	},
		{eRangeLevel.RANGE_LEVEL35		,17.5f	},
		{eRangeLevel.RANGE_LEVEL36		,18.0f	},
		{eRangeLevel.RANGE_LEVEL37		,18.5f	},
		{eRangeLevel.RANGE_LEVEL38		,19.0f	},
		{eRangeLevel.RANGE_LEVEL39		,19.5f	},
		{eRangeLevel.RANGE_LEVEL40		,20.0f	},
		{eRangeLevel.RANGE_LEVEL41		,20.5f	},
		{eRangeLevel.RANGE_LEVEL42		,21.0f	},
		{eRangeLevel.RANGE_LEVEL43		,21.5f	},
		{eRangeLevel.RANGE_LEVEL44		,22.0f	},
		{eRangeLevel.RANGE_LEVEL45		,22.5f	},
		{eRangeLevel.RANGE_LEVEL46		,23.0f	},
		{eRangeLevel.RANGE_LEVEL47		,23.5f	},
		{eRangeLevel.RANGE_LEVEL48		,24.0f	},
		{eRangeLevel.RANGE_LEVEL49		,24.5f	},
		{eRangeLevel.RANGE_LEVEL50		,25.0f	},
		{eRangeLevel.RANGE_LEVEL51		,25.5f	},
		{eRangeLevel.RANGE_LEVEL52		,26.0f	},
		{eRangeLevel.RANGE_LEVEL53		,26.5f	},
		{eRangeLevel.RANGE_LEVEL54		,27.0f	},
		{eRangeLevel.RANGE_LEVEL55		,27.5f	},
		{eRangeLevel.RANGE_LEVEL56		,28.0f	},
		{eRangeLevel.RANGE_LEVEL57		,28.5f	},
		{eRangeLevel.RANGE_LEVEL58		,29.0f	},
		{eRangeLevel.RANGE_LEVEL59		,29.5f	},
		{eRangeLevel.RANGE_LEVEL60		,30.0f	},
		{eRangeLevel.RANGE_LEVEL61		,30.5f	},
		{eRangeLevel.RANGE_LEVEL62		,31.0f	},
		{eRangeLevel.RANGE_LEVEL63		,31.5f	},
		{eRangeLevel.RANGE_LEVEL64		,32.0f	},
		{eRangeLevel.RANGE_LEVEL65		,32.5f	},
		{eRangeLevel.RANGE_LEVEL66		,33.0f	},
		{eRangeLevel.RANGE_LEVEL67		,33.5f	},
		{eRangeLevel.RANGE_LEVEL68		,34.0f	},
		{eRangeLevel.RANGE_LEVEL69		,34.5f	},
		{eRangeLevel.RANGE_LEVEL70		,35.0f	},
		{eRangeLevel.RANGE_LEVEL71		,35.5f	},
		{eRangeLevel.RANGE_LEVEL72		,36.0f	},
		{eRangeLevel.RANGE_LEVEL73		,36.5f	},
		{eRangeLevel.RANGE_LEVEL74		,37.0f	},
		{eRangeLevel.RANGE_LEVEL75		,37.5f	},
		{eRangeLevel.RANGE_LEVEL76		,38.0f	},
		{eRangeLevel.RANGE_LEVEL77		,38.5f	},
		{eRangeLevel.RANGE_LEVEL78		,39.0f	},
		{eRangeLevel.RANGE_LEVEL79		,39.5f	},
		{eRangeLevel.RANGE_LEVEL80		,40.0f	},
		{eRangeLevel.RANGE_LEVEL81		,40.5f	},
		{eRangeLevel.RANGE_LEVEL82		,41.0f	},
		{eRangeLevel.RANGE_LEVEL83		,41.5f	},
		{eRangeLevel.RANGE_LEVEL84		,42.0f	},
		{eRangeLevel.RANGE_LEVEL85		,42.5f	},
		{eRangeLevel.RANGE_LEVEL86		,43.0f	},
		{eRangeLevel.RANGE_LEVEL87		,43.5f	},
		{eRangeLevel.RANGE_LEVEL88		,44.0f	},
		{eRangeLevel.RANGE_LEVEL89		,44.5f	},
		{eRangeLevel.RANGE_LEVEL90		,45.0f	},
		{eRangeLevel.RANGE_LEVEL91		,45.5f	},
		{eRangeLevel.RANGE_LEVEL92		,46.0f	},
		{eRangeLevel.RANGE_LEVEL93		,46.5f	},
		{eRangeLevel.RANGE_LEVEL94		,47.0f	},
		{eRangeLevel.RANGE_LEVEL95		,47.5f	},
		{eRangeLevel.RANGE_LEVEL96		,48.0f	},
		{eRangeLevel.RANGE_LEVEL97		,48.5f	},
		{eRangeLevel.RANGE_LEVEL98		,49.0f	},
		{eRangeLevel.RANGE_LEVEL99		,49.5f	},
	};

	/// <summary>
	/// Same progression, (index + 1) * 0.5, for the reflect type.
	/// </summary>
	private static readonly Dictionary<eRangeLevel, float> mRangeParamReflect = new Dictionary<eRangeLevel, float> 
	{	//!< 反射テーブル
		{eRangeLevel.RANGE_LEVEL1		,0.5f	},
		{eRangeLevel.RANGE_LEVEL2		,1.0f	},
		{eRangeLevel.RANGE_LEVEL3		,1.5f	},
		{eRangeLevel.RANGE_LEVEL4		,2.0f	},
		{eRangeLevel.RANGE_LEVEL5		,2.5f	},
		{eRangeLevel.RANGE_LEVEL6		,3.0f	},
		{eRangeLevel.RANGE_LEVEL7		,3.5f	},
		{eRangeLevel.RANGE_LEVEL8		,4.0f	},
		{eRangeLevel.RANGE_LEVEL9		,4.5f	},
		{eRangeLevel.RANGE_LEVEL10		,5.0f	},
		{eRangeLevel.RANGE_LEVEL11		,5.5f	},
		{eRangeLevel.RANGE_LEVEL12		,6.0f	},
		{eRangeLevel.RANGE_LEVEL13		,6.5f	},
		{eRangeLevel.RANGE_LEVEL14		,7.0f	},
		{eRangeLevel.RANGE_LEVEL15		,7.5f	},
		{eRangeLevel.RANGE_LEVEL16		,8.0f	},
		{eRangeLevel.RANGE_LEVEL17		,8.5f	},
		{eRangeLevel.RANGE_LEVEL18		,9.0f	},
		{eRangeLevel.RANGE_LEVEL19		,9.5f	},
		{eRangeLevel.RANGE_LEVEL20		,10.0f	},
		{eRangeLevel.RANGE_LEVEL21		,10.5f	},
		{eRangeLevel.RANGE_LEVEL22		,11.0f	},
		{eRangeLevel.RANGE_LEVEL23		,11.5f	},
		{eRangeLevel.RANGE_LEVEL24		,12.0f	},
		{eRangeLevel.RANGE_LEVEL25		,12.5f	},
		{eRangeLevel.RANGE_LEVEL26		,13.0f	},
		{eRangeLevel.RANGE_LEVEL27		,13.5f	},
		{eRangeLevel.RANGE_LEVEL28		,14.0f	},
		{eRangeLevel.RANGE_LEVEL29		,14.5f	},
		{eRangeLevel.RANGE_LEVEL30		,15.0f	},
		{eRangeLevel.RANGE_LEVEL31		,15.5f	},
		{eRangeLevel.RANGE_LEVEL32		,16.0f	},
		{eRangeLevel.RANGE_LEVEL33		,16.5f	},
		{eRangeLevel.RANGE_LEVEL34		,17.0f	},
		{eRangeLevel.RANGE_LEVEL35		,17.5f	},
		{eRangeLevel.RANGE_LEVEL36		,18.0f	},
		{eRangeLevel.RANGE_LEVEL37		,18.5f	},
		{eRangeLevel.RANGE_LEVEL38		,19.0f	},
		{eRangeLevel.RANGE_LEVEL39		,19.5f	},
		{eRangeLevel.RANGE_LEVEL40		,20.0f	},
		{eRangeLevel.RANGE_LEVEL41		,20.5f	},
		{eRangeLevel.RANGE_LEVEL42		,21.0f	},
		{eRangeLevel.RANGE_LEVEL43		,21.5f	},
		{eRangeLevel.RANGE_LEVEL44		,22.0f	},
		{eRangeLevel.RANGE_LEVEL45		,22.5f	},
		{eRangeLevel.RANGE_LEVEL46		,23.0f	},
		{eRangeLevel.RANGE_LEVEL47		,23.5f	},
		{eRangeLevel.RANGE_LEVEL48		,24.0f	},
		{eRangeLevel.RANGE_LEVEL49		,24.5f	},
		{eRangeLevel.RANGE_LEVEL50		,25.0f	},
		{eRangeLevel.RANGE_LEVEL51		,25.5f	},
		{eRangeLevel.RANGE_LEVEL52		,26.0f	},
		{eRangeLevel.RANGE_LEVEL53		,26.5f	},
		{eRangeLevel.RANGE_LEVEL54		,27.0f	},
		{eRangeLevel.RANGE_LEVEL55		,27.5f	},
		{eRangeLevel.RANGE_LEVEL56		,28.0f	},
		{eRangeLevel.RANGE_LEVEL57		,28.5f	},
		{eRangeLevel.RANGE_LEVEL58		,29.0f	},
		{eRangeLevel.RANGE_LEVEL59		,29.5f	},
		{eRangeLevel.RANGE_LEVEL60		,30.0f	},
		{eRangeLevel.RANGE_LEVEL61		,30.5f	},
		{eRangeLevel.RANGE_LEVEL62		,31.0f	},
		{eRangeLevel.RANGE_LEVEL63		,31.5f	},
		{eRangeLevel.RANGE_LEVEL64		,32.0f	},
		{eRangeLevel.RANGE_LEVEL65		,32.5f	},
		{eRangeLevel.RANGE_LEVEL66		,33.0f	},
		{eRangeLevel.RANGE_LEVEL67		,33.5f	},
		{eRangeLevel.RANGE_LEVEL68		,34.0f	},
		{eRangeLevel.RANGE_LEVEL69		,34.5f	},
		{eRangeLevel.RANGE_LEVEL70		,35.0f	},
		{eRangeLevel.RANGE_LEVEL71		,35.5f	},
		{eRangeLevel.RANGE_LEVEL72		,36.0f	},
		{eRangeLevel.RANGE_LEVEL73		,36.5f	},
		{eRangeLevel.RANGE_LEVEL74		,37.0f	},
		{eRangeLevel.RANGE_LEVEL75		,37.5f	},
		{eRangeLevel.RANGE_LEVEL76		,38.0f	},
		{eRangeLevel.RANGE_LEVEL77		,38.5f	},
		{eRangeLevel.RANGE_LEVEL78		,39.0f	},
		{eRangeLevel.RANGE_LEVEL79		,39.5f	},
		{eRangeLevel.RANGE_LEVEL80		,40.0f	},
		{eRangeLevel.RANGE_LEVEL81		,40.5f	},
		{eRangeLevel.RANGE_LEVEL82		,41.0f	},
		{eRangeLevel.RANGE_LEVEL83		,41.5f	},
		{eRangeLevel.RANGE_LEVEL84		,42.0f	},
		{eRangeLevel.RANGE_LEVEL85		,42.5f	},
		{eRangeLevel.RANGE_LEVEL86		,43.0f	},
		{eRangeLevel.RANGE_LEVEL87		,43.5f	},
		{eRangeLevel.RANGE_LEVEL88		,44.0f	},
		{eRangeLevel.RANGE_LEVEL89		,44.5f	},
		{eRangeLevel.RANGE_LEVEL90		,45.0f	},
		{eRangeLevel.RANGE_LEVEL91		,45.5f	},
		{eRangeLevel.RANGE_LEVEL92		,46.0f	},
		{eRangeLevel.RANGE_LEVEL93		,46.5f	},
		{eRangeLevel.RANGE_LEVEL94		,47.0f	},
		{eRangeLevel.RANGE_LEVEL95		,47.5f	},
		{eRangeLevel.RANGE_LEVEL96		,48.0f	},
		{eRangeLevel.RANGE_LEVEL97		,48.5f	},
		{eRangeLevel.RANGE_LEVEL98		,49.0f	},
		{eRangeLevel.RANGE_LEVEL99		,49.5f	},
	};

	/// <summary>
	/// Same progression, (index + 1) * 0.5, for the melee type.
	/// </summary>
	private static readonly Dictionary<eRangeLevel, float> mRangeParamKnock = new Dictionary<eRangeLevel, float> 
	{	//!< 格闘テーブル
		{eRangeLevel.RANGE_LEVEL1		,0.5f	},
		{eRangeLevel.RANGE_LEVEL2		,1.0f	},
		{eRangeLevel.RANGE_LEVEL3		,1.5f	},
		{eRangeLevel.RANGE_LEVEL4		,2.0f	},
		{eRangeLevel.RANGE_LEVEL5		,2.5f	},
		{eRangeLevel.RANGE_LEVEL6		,3.0f	},
		{eRangeLevel.RANGE_LEVEL7		,3.5f	},
		{eRangeLevel.RANGE_LEVEL8		,4.0f	},
		{eRangeLevel.RANGE_LEVEL9		,4.5f	},
		{eRangeLevel.RANGE_LEVEL10		,5.0f	},
		{eRangeLevel.RANGE_LEVEL11		,5.5f	},
		{eRangeLevel.RANGE_LEVEL12		,6.0f	},
		{eRangeLevel.RANGE_LEVEL13		,6.5f	},
		{eRangeLevel.RANGE_LEVEL14		,7.0f	},
		{eRangeLevel.RANGE_LEVEL15		,7.5f	},
		{eRangeLevel.RANGE_LEVEL16		,8.0f	},
		{eRangeLevel.RANGE_LEVEL17		,8.5f	},
		{eRangeLevel.RANGE_LEVEL18		,9.0f	},
		{eRangeLevel.RANGE_LEVEL19		,9.5f	},
		{eRangeLevel.RANGE_LEVEL20		,10.0f	},
		{eRangeLevel.RANGE_LEVEL21		,10.5f	},
		{eRangeLevel.RANGE_LEVEL22		,11.0f	},
		{eRangeLevel.RANGE_LEVEL23		,11.5f	},
		{eRangeLevel.RANGE_LEVEL24		,12.0f	},
		{eRangeLevel.RANGE_LEVEL25		,12.5f	},
		{eRangeLevel.RANGE_LEVEL26		,13.0f	},
		{eRangeLevel.RANGE_LEVEL27		,13.5f	},
		{eRangeLevel.RANGE_LEVEL28		,14.0f	},
		{eRangeLevel.RANGE_LEVEL29		,14.5f	},
		{eRangeLevel.RANGE_LEVEL30		,15.0f	},
		{eRangeLevel.RANGE_LEVEL31		,15.5f	},
		{eRangeLevel.RANGE_LEVEL32		,16.0f	},
		{eRangeLevel.RANGE_LEVEL33		,16.5f	},
		{eRangeLevel.RANGE_LEVEL34		,17.0f	},
		{eRangeLevel.RANGE_LEVEL35		,17.5f	},
		{eRangeLevel.RANGE_LEVEL36		,18.0f	},
		{eRangeLevel.RANGE_LEVEL37		,18.5f	},
		{eRangeLevel.RANGE_LEVEL38		,19.0f	},
		{eRangeLevel.RANGE_LEVEL39		,19.5f	},
		{eRangeLevel.RANGE_LEVEL40		,20.0f	},
		{eRangeLevel.RANGE_LEVEL41		,20.5f	},
		{eRangeLevel.RANGE_LEVEL42		,21.0f	},
		{eRangeLevel.RANGE_LEVEL43		,21.5f	},
		{eRangeLevel.RANGE_LEVEL44		,22.0f	},
		{eRangeLevel.RANGE_LEVEL45		,22.5f	},
		{eRangeLevel.RANGE_LEVEL46		,23.0f	},
		{eRangeLevel.RANGE_LEVEL47		,23.5f	},
		{eRangeLevel.RANGE_LEVEL48		,24.0f	},
		{eRangeLevel.RANGE_LEVEL49		,24.5f	},
		{eRangeLevel.RANGE_LEVEL50		,25.0f	},
		{eRangeLevel.RANGE_LEVEL51		,25.5f	},
		{eRangeLevel.RANGE_LEVEL52		,26.0f	},
		{eRangeLevel.RANGE_LEVEL53		,26.5f	},
		{eRangeLevel.RANGE_LEVEL54		,27.0f	},
		{eRangeLevel.RANGE_LEVEL55		,27.5f	},
		{eRangeLevel.RANGE_LEVEL56		,28.0f	},
		{eRangeLevel.RANGE_LEVEL57		,28.5f	},
		{eRangeLevel.RANGE_LEVEL58		,29.0f	},
		{eRangeLevel.RANGE_LEVEL59		,29.5f	},
		{eRangeLevel.RANGE_LEVEL60		,30.0f	},
		{eRangeLevel.RANGE_LEVEL61		,30.5f	},
		{eRangeLevel.RANGE_LEVEL62		,31.0f	},
		{eRangeLevel.RANGE_LEVEL63		,31.5f	},
		{eRangeLevel.RANGE_LEVEL64		,32.0f	},
		{eRangeLevel.RANGE_LEVEL65		,32.5f	},
		{eRangeLevel.RANGE_LEVEL66		,33.0f	},
		{eRangeLevel.RANGE_LEVEL67		,33.5f	},
		{eRangeLevel.RANGE_LEVEL68		,34.0f	},
		{eRangeLevel.RANGE_LEVEL69		,34.5f	},
		{eRangeLevel.RANGE_LEVEL70		,35.0f	},
		{eRangeLevel.RANGE_LEVEL71		,35.5f	},
		{eRangeLevel.RANGE_LEVEL72		,36.0f	},
		{eRangeLevel.RANGE_LEVEL73		,36.5f	},
		{eRangeLevel.RANGE_LEVEL74		,37.0f	},
		{eRangeLevel.RANGE_LEVEL75		,37.5f	},
		{eRangeLevel.RANGE_LEVEL76		,38.0f	},
		{eRangeLevel.RANGE_LEVEL77		,38.5f	},
		{eRangeLevel.RANGE_LEVEL78		,39.0f	},
		{eRangeLevel.RANGE_LEVEL79		,39.5f	},
		{eRangeLevel.RANGE_LEVEL80		,40.0f	},
		{eRangeLevel.RANGE_LEVEL81		,40.5f	},
		{eRangeLevel.RANGE_LEVEL82		,41.0f	},
		{eRangeLevel.RANGE_LEVEL83		,41.5f	},
		{eRangeLevel.RANGE_LEVEL84		,42.0f	},
		{eRangeLevel.RANGE_LEVEL85		,42.5f	},
		{eRangeLevel.RANGE_LEVEL86		,43.0f	},
		{eRangeLevel.RANGE_LEVEL87		,43.5f	},
		{eRangeLevel.RANGE_LEVEL88		,44.0f	},
		{eRangeLevel.RANGE_LEVEL89		,44.5f	},
		{eRangeLevel.RANGE_LEVEL90		,45.0f	},
		{eRangeLevel.RANGE_LEVEL91		,45.5f	},
		{eRangeLevel.RANGE_LEVEL92		,46.0f	},
		{eRangeLevel.RANGE_LEVEL93		,46.5f	},
		{eRangeLevel.RANGE_LEVEL94		,47.0f	},
		{eRangeLevel.RANGE_LEVEL95		,47.5f	},
		{eRangeLevel.RANGE_LEVEL96		,48.0f	},
		{eRangeLevel.RANGE_LEVEL97		,48.5f	},
		{eRangeLevel.RANGE_LEVEL98		,49.0f	},
		{eRangeLevel.RANGE_LEVEL99		,49.5f	},
	};

	/// <summary>
	/// Read only by GetSkillRange, not through mRangeParam.
	/// </summary>
	private static readonly Dictionary<eRangeLevel, float> mRangeParamSkill = new Dictionary<eRangeLevel, float> 
	{	//!< スキルテーブル
		{eRangeLevel.RANGE_LEVEL1		,0.5f	},
		{eRangeLevel.RANGE_LEVEL2		,1.0f	},
		{eRangeLevel.RANGE_LEVEL3		,1.5f	},
		{eRangeLevel.RANGE_LEVEL4		,2.0f	},
		{eRangeLevel.RANGE_LEVEL5		,2.5f	},
		{eRangeLevel.RANGE_LEVEL6		,3.0f	},
		{eRangeLevel.RANGE_LEVEL7		,3.5f	},
		{eRangeLevel.RANGE_LEVEL8		,4.0f	},
		{eRangeLevel.RANGE_LEVEL9		,4.5f	},
		{eRangeLevel.RANGE_LEVEL10		,5.0f	},
		{eRangeLevel.RANGE_LEVEL11		,5.5f	},
		{eRangeLevel.RANGE_LEVEL12		,6.0f	},
		{eRangeLevel.RANGE_LEVEL13		,6.5f	},
		{eRangeLevel.RANGE_LEVEL14		,7.0f	},
		{eRangeLevel.RANGE_LEVEL15		,7.5f	},
		{eRangeLevel.RANGE_LEVEL16		,8.0f	},
		{eRangeLevel.RANGE_LEVEL17		,8.5f	},
		{eRangeLevel.RANGE_LEVEL18		,9.0f	},
		{eRangeLevel.RANGE_LEVEL19		,9.5f	},
		{eRangeLevel.RANGE_LEVEL20		,10.0f	},
		{eRangeLevel.RANGE_LEVEL21		,10.5f	},
		{eRangeLevel.RANGE_LEVEL22		,11.0f	},
		{eRangeLevel.RANGE_LEVEL23		,11.5f	},
		{eRangeLevel.RANGE_LEVEL24		,12.0f	},
		{eRangeLevel.RANGE_LEVEL25		,12.5f	},
		{eRangeLevel.RANGE_LEVEL26		,13.0f	},
		{eRangeLevel.RANGE_LEVEL27		,13.5f	},
		{eRangeLevel.RANGE_LEVEL28		,14.0f	},
		{eRangeLevel.RANGE_LEVEL29		,14.5f	},
		{eRangeLevel.RANGE_LEVEL30		,15.0f	},
		{eRangeLevel.RANGE_LEVEL31		,15.5f	},
		{eRangeLevel.RANGE_LEVEL32		,16.0f	},
		{eRangeLevel.RANGE_LEVEL33		,16.5f	},
		{eRangeLevel.RANGE_LEVEL34		,17.0f	},
		{eRangeLevel.RANGE_LEVEL35		,17.5f	},
		{eRangeLevel.RANGE_LEVEL36		,18.0f	},
		{eRangeLevel.RANGE_LEVEL37		,18.5f	},
		{eRangeLevel.RANGE_LEVEL38		,19.0f	},
		{eRangeLevel.RANGE_LEVEL39		,19.5f	},
		{eRangeLevel.RANGE_LEVEL40		,20.0f	},
		{eRangeLevel.RANGE_LEVEL41		,20.5f	},
		{eRangeLevel.RANGE_LEVEL42		,21.0f	},
		{eRangeLevel.RANGE_LEVEL43		,21.5f	},
		{eRangeLevel.RANGE_LEVEL44		,22.0f	},
		{eRangeLevel.RANGE_LEVEL45		,22.5f	},
		{eRangeLevel.RANGE_LEVEL46		,23.0f	},
		{eRangeLevel.RANGE_LEVEL47		,23.5f	},
		{eRangeLevel.RANGE_LEVEL48		,24.0f	},
		{eRangeLevel.RANGE_LEVEL49		,24.5f	},
		{eRangeLevel.RANGE_LEVEL50		,25.0f	},
		{eRangeLevel.RANGE_LEVEL51		,25.5f	},
		{eRangeLevel.RANGE_LEVEL52		,26.0f	},
		{eRangeLevel.RANGE_LEVEL53		,26.5f	},
		{eRangeLevel.RANGE_LEVEL54		,27.0f	},
		{eRangeLevel.RANGE_LEVEL55		,27.5f	},
		{eRangeLevel.RANGE_LEVEL56		,28.0f	},
		{eRangeLevel.RANGE_LEVEL57		,28.5f	},
		{eRangeLevel.RANGE_LEVEL58		,29.0f	},
		{eRangeLevel.RANGE_LEVEL59		,29.5f	},
		{eRangeLevel.RANGE_LEVEL60		,30.0f	},
		{eRangeLevel.RANGE_LEVEL61		,30.5f	},
		{eRangeLevel.RANGE_LEVEL62		,31.0f	},
		{eRangeLevel.RANGE_LEVEL63		,31.5f	},
		{eRangeLevel.RANGE_LEVEL64		,32.0f	},
		{eRangeLevel.RANGE_LEVEL65		,32.5f	},
		{eRangeLevel.RANGE_LEVEL66		,33.0f	},
		{eRangeLevel.RANGE_LEVEL67		,33.5f	},
		{eRangeLevel.RANGE_LEVEL68		,34.0f	},
		{eRangeLevel.RANGE_LEVEL69		,34.5f	},
		{eRangeLevel.RANGE_LEVEL70		,35.0f	},
		{eRangeLevel.RANGE_LEVEL71		,35.5f	},
		{eRangeLevel.RANGE_LEVEL72		,36.0f	},
		{eRangeLevel.RANGE_LEVEL73		,36.5f	},
		{eRangeLevel.RANGE_LEVEL74		,37.0f	},
		{eRangeLevel.RANGE_LEVEL75		,37.5f	},
		{eRangeLevel.RANGE_LEVEL76		,38.0f	},
		{eRangeLevel.RANGE_LEVEL77		,38.5f	},
		{eRangeLevel.RANGE_LEVEL78		,39.0f	},
		{eRangeLevel.RANGE_LEVEL79		,39.5f	},
		{eRangeLevel.RANGE_LEVEL80		,40.0f	},
		{eRangeLevel.RANGE_LEVEL81		,40.5f	},
		{eRangeLevel.RANGE_LEVEL82		,41.0f	},
		{eRangeLevel.RANGE_LEVEL83		,41.5f	},
		{eRangeLevel.RANGE_LEVEL84		,42.0f	},
		{eRangeLevel.RANGE_LEVEL85		,42.5f	},
		{eRangeLevel.RANGE_LEVEL86		,43.0f	},
		{eRangeLevel.RANGE_LEVEL87		,43.5f	},
		{eRangeLevel.RANGE_LEVEL88		,44.0f	},
		{eRangeLevel.RANGE_LEVEL89		,44.5f	},
		{eRangeLevel.RANGE_LEVEL90		,45.0f	},
		{eRangeLevel.RANGE_LEVEL91		,45.5f	},
		{eRangeLevel.RANGE_LEVEL92		,46.0f	},
		{eRangeLevel.RANGE_LEVEL93		,46.5f	},
		{eRangeLevel.RANGE_LEVEL94		,47.0f	},
		{eRangeLevel.RANGE_LEVEL95		,47.5f	},
		{eRangeLevel.RANGE_LEVEL96		,48.0f	},
		{eRangeLevel.RANGE_LEVEL97		,48.5f	},
		{eRangeLevel.RANGE_LEVEL98		,49.0f	},
		{eRangeLevel.RANGE_LEVEL99		,49.5f	},
	};

	/// <summary>
	/// A mutable static field, shared by every caller.
	/// </summary>
	public static float AreaAssistWideRange = 3.0f;

	/**
	 * 攻撃種別ごとのレンジテーブル
	 */
	private static readonly Dictionary<eAtkType, Dictionary<eRangeLevel, float>> mRangeParam = new Dictionary<eAtkType, Dictionary<eRangeLevel, float>> {
		{ eAtkType.SHOOT, mRangeParamShoot },
		{ eAtkType.RANGE, mRangeParamRange },
		{ eAtkType.PIERCE, mRangeParamPierce },
		{ eAtkType.REFLECT, mRangeParamReflect },
		{ eAtkType.KNOCK, mRangeParamKnock },
	};

	/**
	 * @brief 攻撃射程の取得
	 * @param[in] 攻撃種別(貫通、反射)に対する射程
	 */
	public static float GetRange(eAtkType atktype, eRangeLevel rangelevel) {
		// Clamps the level to RANGE_LEVEL1..RANGE_LEVEL_MAX-1 before the lookup, so an
		// out-of-range value never reaches the dictionary. RANGE_LEVEL_MAX equals RANGE_LEVEL99
		// (value 98), so the upper bound is index 97, which is RANGE_LEVEL98. For example, level
		// 150 gives 97 and 49.0f, and level -3 gives 0 and 0.5f.
		rangelevel = (eRangeLevel)Math.Min( Math.Max( (int)rangelevel, (int)eRangeLevel.RANGE_LEVEL1 ), (int)eRangeLevel.RANGE_LEVEL_MAX - 1 );
		// Only SHOOT, RANGE, PIERCE, REFLECT and KNOCK have tables. Passing INVALID or NUM throws
		// KeyNotFoundException.
		return mRangeParam[atktype][rangelevel];
	}

	/// <summary>
	/// atktype is not checked, so INVALID, NONE, UNKNOWN and NUM throw KeyNotFoundException from
	/// mRangeParam. RANGEBUF reads the KNOCK table because the two share a value.
	/// </summary>
	public static float GetRange(eAtkType atktype, int rangelevel) {
		// The same clamp as the enum overload, applied to a raw int. For example, 0 gives 0.5f, 5
		// gives 3.0f, and 200 clamps to 97 and gives 49.0f.
		rangelevel = Math.Min( Math.Max( rangelevel, (int)eRangeLevel.RANGE_LEVEL1 ), (int)eRangeLevel.RANGE_LEVEL_MAX - 1 );
		// After the clamp, every int from 0 to 97 names a declared level, and each of the five
		// tables has keys 0 through 98, so the lookup finds an entry.
		return mRangeParam[atktype][(eRangeLevel)rangelevel];
	}


	/**
	 * スキルデータにプラスされるスキル射程の取得
	 */
	public static float GetSkillRange(AppCharacter parent, int rangelevel) {
		// The skill level is the data level plus both of the character's range bonuses. For
		// example, level 4 with mAddRange 2 and mAddSkillRange 1 gives 7, which is RANGE_LEVEL8
		// and 4.0f. parent must not be null.
		int	aRangeLv = rangelevel + parent.mAddRange + parent.mAddSkillRange;
		// Clamps to 0..SKILL_RANGE_LEVEL_MAX-1, which is 0..97. A negative total from negative
		// bonuses becomes 0.5f rather than failing.
		aRangeLv = Math.Min( Math.Max( aRangeLv, (int)eRangeLevel.RANGE_LEVEL1 ), (int)eRangeLevel.SKILL_RANGE_LEVEL_MAX - 1 );
		// With 96 from data and bonuses of 5 and 0, the sum 101 clamps to 97 and returns 49.0f.
		// With a data level of 1 and bonuses of -3 and -2, the sum -4 clamps to 0 and returns
		// 0.5f.
		return mRangeParamSkill[(eRangeLevel)aRangeLv];
	}

	/**
	 * スキルデータにプラスされるスキル射程の取得
	 */
	public static float GetSkillRange(int rangelevel) {
		// The same clamp as the overload that takes a character, without adding any bonus.
		return mRangeParamSkill[(eRangeLevel)Math.Min( Math.Max( rangelevel, (int)eRangeLevel.RANGE_LEVEL1 ), (int)eRangeLevel.SKILL_RANGE_LEVEL_MAX - 1 )];
	}

	//	扇形の角度.
	public static readonly float	FAN_90_HIT_DEG = (90.0f * 0.5f);
	/// <summary>
	/// Each value is half the named sector angle, the spread on one side of the center line: 90
	/// gives 45, 135 gives 67.5 and 180 gives 90. They are static readonly, not const, so they are
	/// computed when the class initializes and are not copied into other assemblies.
	/// </summary>
	public static readonly float	FAN_135_HIT_DEG = (135.0f * 0.5f);
	public static readonly float	FAN_180_HIT_DEG = (180.0f * 0.5f);

	// ドーナツの範囲
	public static readonly float	TORUS_120_HIT_DEG = (120.0f * 0.5f);
	/// <summary>
	/// Half angles again: a 120-degree ring gives 60 and a 180-degree ring gives 90.
	/// </summary>
	public static readonly float	TORUS_180_HIT_DEG = (180.0f * 0.5f);
	/// <summary>
	/// Inner and outer radii of the ring. Both ring shapes currently use 6.195 and 10.5.
	/// </summary>
	public static readonly float	TORUS_120_SHORT_DIST = 6.195f;
	/// <summary>
	/// For both ring shapes, the band between the radii is 10.5 - 6.195 = 4.305 units wide.
	/// </summary>
	public static readonly float	TORUS_120_LONG_DIST = 10.5f;
	public static readonly float	TORUS_180_SHORT_DIST = 6.195f;
	public static readonly float	TORUS_180_LONG_DIST = 10.5f;

	/**
	 * @brief プレイヤー入力定数の定義
	 */
	public struct USRF {
		/// <summary>
		/// Each name is one bit of a 32-bit input word. Values combine with | and are tested with
		/// &amp;; for example _00 | _03 is 0x9, and (word &amp; _03) != 0 checks the second of the
		/// two.
		/// </summary>
		public const uint _00		 = (1U <<  0);
		public const uint _01		 = (1U <<  1);
		public const uint _02		 = (1U <<  2);
		public const uint _03		 = (1U <<  3);
		public const uint _04		 = (1U <<  4);
		public const uint _05		 = (1U <<  5);
		public const uint _06		 = (1U <<  6);
		public const uint _07		 = (1U <<  7);

		/// <summary>
		/// Bits 8 to 15; _08 is 0x100 and _15 is 0x8000.
		/// </summary>
		public const uint _08		 = (1U <<  8);
		public const uint _09		 = (1U <<  9);
		public const uint _10		 = (1U << 10);
		public const uint _11		 = (1U << 11);
		public const uint _12		 = (1U << 12);
		public const uint _13		 = (1U << 13);
		public const uint _14		 = (1U << 14);
		public const uint _15		 = (1U << 15);

		/// <summary>
		/// Bits 16 to 23; _16 is 0x10000 and _23 is 0x800000.
		/// </summary>
		public const uint _16		 = (1U << 16);
		public const uint _17		 = (1U << 17);
		public const uint _18		 = (1U << 18);
		public const uint _19		 = (1U << 19);
		public const uint _20		 = (1U << 20);
		public const uint _21		 = (1U << 21);
		public const uint _22		 = (1U << 22);
		public const uint _23		 = (1U << 23);

		/// <summary>
		/// Bits 24 to 31; _24 is 0x1000000.
		/// </summary>
		public const uint _24		 = (1U << 24);
		public const uint _25		 = (1U << 25);
		public const uint _26		 = (1U << 26);
		public const uint _27		 = (1U << 27);
		public const uint _28		 = (1U << 28);
		public const uint _29		 = (1U << 29);
		public const uint _30		 = (1U << 30);
		/// <summary>
		/// The unsigned 1U lets bit 31 be a plain positive constant, 0x80000000 or 2147483648; the
		/// same shift on a signed int would give a negative number.
		/// </summary>
		public const uint _31		 = (1U << 31);
	}

	/**
	 * @brief 攻撃判定定数の定義(1)
	 */
	public struct AB2F {
		/// <summary>
		/// AB2F bits belong to their own 32-bit word. NDEFPIERCE here is bit 0, while
		/// ABLF.NDEFPIERCE is bit 28, so the struct name must always be written out.
		/// </summary>
		public const uint NDEFPIERCE		 = (1U <<  0);	//!< 適用しない(相手の貫通を)
		/// <summary>
		/// Numbered names such as _01 carry no meaning beyond their bit position.
		/// </summary>
		public const uint _01				 = (1U <<  1);
		/// <summary>
		/// Bit 2 here; DMGF.NADVGBACK uses the same name at bit 19 in another word.
		/// </summary>
		public const uint NADVGBACK			 = (1U <<  2);	//!< アドバンス後ろ入力解除を適用しない
		public const uint NOTUKEMI			 = (1U <<  3);	//!< 受け身を取らせない

		/// <summary>
		/// AIRMOVE, NKNOCKBACK, PADREV and NGAUGEADD fill bits 4 to 7, together 0xF0.
		/// </summary>
		public const uint AIRMOVE			 = (1U <<  4);	//!< 空中移動ができる(跳ね上がらない攻撃)
		public const uint NKNOCKBACK		 = (1U <<  5);	//!< ノックバックをしない
		/// <summary>
		/// AB2F.PADREV is bit 6, PRGF.PADREV is bit 21 and AB2F.PADREVYOU is bit 16; all three are
		/// separate flags.
		/// </summary>
		public const uint PADREV			 = (1U <<  6);	//!< 方向反転を行う
		public const uint NGAUGEADD			 = (1U <<  7);	//!< DMGパターンのゲージ加算しない

		public const uint NGAUGESUB			 = (1U <<  8);	//!< DMGパターンのゲージ減算しない
		public const uint _09				 = (1U <<  9);
		/// <summary>
		/// NOCALL is bit 10 in this word and bit 21 in PROF.
		/// </summary>
		public const uint NOCALL			 = (1U << 10);	//!< 残心で落下に遷移しない
		public const uint PADDIR			 = (1U << 11);	//!< 攻撃方向へ向く

		public const uint _12				 = (1U << 12);
		public const uint _13				 = (1U << 13);
		public const uint _14				 = (1U << 14);
		public const uint _15				 = (1U << 15);

		public const uint PADREVYOU			 = (1U << 16);	//!< 方向反転を行う(残心中は停止)
		public const uint _17				 = (1U << 17);
		/// <summary>
		/// RLIFEZEROYOU (bit 18) is a different flag from ABLF.RLIFEZERO (bit 13), and each lives
		/// only in its own word.
		/// </summary>
		public const uint RLIFEZEROYOU		 = (1U << 18);	//!< 死亡する場合でも復活する
		public const uint _19				 = (1U << 19);

		public const uint _20				 = (1U << 20);
		public const uint _21				 = (1U << 21);
		public const uint _22				 = (1U << 22);
		/// <summary>
		/// Bit 23, 0x800000; ET2F.GUARDCLASH at bit 12 is a separate setting with the opposite
		/// name.
		/// </summary>
		public const uint NGUARDCLASH		 = (1U << 23);	//!< ガードクラッシュ無効化

		public const uint _24				 = (1U << 24);
		public const uint _25				 = (1U << 25);
		public const uint _26				 = (1U << 26);
		public const uint _27				 = (1U << 27);

		public const uint _28				 = (1U << 28);
		public const uint _29				 = (1U << 29);
		public const uint _30				 = (1U << 30);
		public const uint _31				 = (1U << 31);
	}

	/**
	 * @brief 攻撃判定定数の定義(2)
	 */
	public struct ABLF {
		/// <summary>
		/// ABLF gives every bit from 0 to 31 a named flag except _19 and _25.
		/// </summary>
		public const uint UNDEAD			 = (1U <<  0);	//!< 生死
		public const uint LIFERECOVER		 = (1U <<  1);	//!< ライフ回復
		public const uint GAUGERECOVER		 = (1U <<  2);	//!< ゲージ回復
		/// <summary>
		/// LIFERECOVER, GAUGERECOVER and GAUGEFREE are bits 1 to 3, so all three together are 0xE.
		/// </summary>
		public const uint GAUGEFREE			 = (1U <<  3);	//!< ゲージ使い放題

		public const uint LIFEREMAIN		 = (1U <<  4);	//!< ライフが残る
		public const uint NDMG				 = (1U <<  5);	//!< ダメージを食らわせない
		/// <summary>
		/// NUKEMI (bit 6) is a different flag from AB2F.NOTUKEMI (bit 3) and DMGF.NOUKEMI (bit 15).
		/// </summary>
		public const uint NUKEMI			 = (1U <<  6);	//!< 受け身を取らせない(かばう瀕死時)
		public const uint NSIT				 = (1U <<  7);	//!< しゃがませない

		public const uint NFLOATDMG			 = (1U <<  8);	//!< 浮遊させない
		public const uint FLOATDMG			 = (1U <<  9);	//!< 瀕死自動カバー時の浮遊させない
		public const uint NTDOWN			 = (1U << 10);	//!< 吹っ飛ばし禁止
		public const uint NGUARD			 = (1U << 11);	//!< ガードさせない

		public const uint RLIFEALL			 = (1U << 12);	//!< 残っているライフ全評価
		/// <summary>
		/// RLIFEALL and RLIFEZERO are neighbouring bits 12 and 13, 0x1000 and 0x2000, and are
		/// tested independently.
		/// </summary>
		public const uint RLIFEZERO			 = (1U << 13);	//!< ライフがゼロでも攻撃する
		public const uint NJUMP				 = (1U << 14);	//!< ジャンプできない
		public const uint NORMALDMG			 = (1U << 15);	//!< 普通のダメージ

		public const uint ARMORINF			 = (1U << 16);	//!< スーパーアーマー
		/// <summary>
		/// DEFPIERCE here is bit 17; NDEFPIERCE in the same word is bit 28, so both can be set in
		/// one value.
		/// </summary>
		public const uint DEFPIERCE			 = (1U << 17);	//!< 貫通アーマー
		public const uint EVLIFEADD			 = (1U << 18);	//!< ライフ評価のときにライフ加算できる
		public const uint _19				 = (1U << 19);

		public const uint NVISIBLE			 = (1U << 20);	//!< 視野判定を行わない
		/// <summary>
		/// HCDEATH and HCDMG are separate bits 21 and 23, so one word can carry both.
		/// </summary>
		public const uint HCDEATH			 = (1U << 21);	//!< 高確率で死亡
		public const uint NEXATK			 = (1U << 22);	//!< 覚醒攻撃
		public const uint HCDMG				 = (1U << 23);	//!< 高確率でダメージ
		
		public const uint NSPATK			 = (1U << 24);	//!< 必殺派生禁止
		public const uint _25				 = (1U << 25);
		public const uint ALWAYSWEAKDMG		 = (1U << 26);	//!< 常に弱点ダメージに
		public const uint TIMELIMITSTOP		 = (1U << 27);	//!< 制限時間停止

		/// <summary>
		/// Bit 28 is 0x10000000; AB2F.NDEFPIERCE, with the same name, is 0x1.
		/// </summary>
		public const uint NDEFPIERCE		 = (1U << 28);	//!< 受け手側で防御値を透過させない
		public const uint AIRDASHGUARD		 = (1U << 29);	//!< 空中ダッシュカウンターが出来る
		public const uint AUTOGUARD			 = (1U << 30);	//!< オートガードが出来る
		/// <summary>
		/// The top bit, 0x80000000; like every bit-31 flag it reads as a large unsigned value.
		/// </summary>
		public const uint ATKJUMPCANCEL		 = (1U << 31);	//!< 攻撃時ジャンプキャンセルを行う
	}

	/**
	 * @brief 条件ビット定数の定義
	 */
	public struct ANMF {
		/// <summary>
		/// ANMF records posture and action as a set, so one word can hold several at once; STAND |
		/// GUARD is 0x4001.
		/// </summary>
		public const uint STAND				 = (1U <<  0);	//!< 立っている
		public const uint SIT				 = (1U <<  1);	//!< しゃがんでいる
		public const uint LOW				 = (1U <<  2);	//!< 低空
		/// <summary>
		/// JUMP (bit 3) is the one posture bit left out of NORMAL, while LOW and HIJUMP are in it.
		/// </summary>
		public const uint JUMP				 = (1U <<  3);	//!< ジャンプ
		public const uint HIJUMP			 = (1U <<  4);	//!< 中高空
		public const uint FLOAT				 = (1U <<  5);	//!< フロート中
		public const uint FORWARD			 = (1U <<  6);	//!< 前歩き
		public const uint BACK				 = (1U <<  7);	//!< 後歩き

		public const uint STEP				 = (1U <<  8);	//!< ステップ
		public const uint DASH				 = (1U <<  9);	//!< ダッシュ
		public const uint TURN				 = (1U << 10);	//!< 振り向き
		public const uint ATTACK			 = (1U << 11);	//!< 通常攻撃

		/// <summary>
		/// SPATK and EXATK, bits 12 and 13, are combined by eANM_isspatk_any near the end of the
		/// class.
		/// </summary>
		public const uint SPATK				 = (1U << 12);	//!< 必殺攻撃
		public const uint EXATK				 = (1U << 13);	//!< 覚醒攻撃
		public const uint GUARD				 = (1U << 14);	//!< ガードしている
		/// <summary>
		/// AGUARDH and AGUARDL are two separate bits, 15 and 16, each tested on its own.
		/// </summary>
		public const uint AGUARDH			 = (1U << 15);	//!< 空中ガード

		public const uint AGUARDL			 = (1U << 16);	//!< 空中ガード
		public const uint DAMAGE			 = (1U << 17);	//!< ダメージ
		public const uint DOWN				 = (1U << 18);	//!< ダウン
		public const uint BUTT				 = (1U << 19);	//!< ぶっとばし

		/// <summary>
		/// ANMF.THROW is bit 20; ETCF.THROW is bit 2 of another word.
		/// </summary>
		public const uint THROW				 = (1U << 20);	//!< 投げ
		public const uint TDOWN				 = (1U << 21);	//!< 吹っ飛ばしダウン
		/// <summary>
		/// DEFAULT is part of NORMAL and is renamed eANM_loop near the end of the class.
		/// </summary>
		public const uint DEFAULT			 = (1U << 22);	//!< デフォルトアニメ(優先全停止)
		public const uint DMGBOUND			 = (1U << 23);	//!< ダメージ中に跳ねている

		public const uint DOWNBOUND			 = (1U << 24);	//!< ダウン中に跳ねている
		public const uint WALLCRASH			 = (1U << 25);	//!< 壁激突
		/// <summary>
		/// SHOT is renamed eANM_qui_now below; DMGF.SHOT is bit 0 of a different word.
		/// </summary>
		public const uint SHOT				 = (1U << 26);	//!< 射撃
		public const uint CHANGE			 = (1U << 27);	//!< チェンジ

		public const uint THROWSYNC			 = (1U << 28);	//!< 投げコスチューム入れ替え
		public const uint WALL_ATTACK		 = (1U << 29);	//!< 壁ドンアタック
		public const uint ATTACK_ARMOR		 = (1U << 30);	//!< 攻撃中アーマー
		/// <summary>
		/// Bit 31 has only a numbered name here and is reached through the eANM_qui_pend alias
		/// below.
		/// </summary>
		public const uint _31				 = (1U << 31);

		/// <summary>
		/// Zero, so word &amp; ~ANMCLEAR leaves every ANMF bit unchanged. NORMAL, just below, works
		/// out to 0x084007F7.
		/// </summary>
		public const uint ANMCLEAR			 = (	       0);
		/// <summary>
		/// The states treated as normal movement. JUMP and the attack, guard, damage and throw bits
		/// are not part of it.
		/// </summary>
		public const uint NORMAL			 = (ANMF.STAND | ANMF.SIT   | ANMF.LOW    | ANMF.HIJUMP   |
												ANMF.FLOAT | ANMF.FORWARD | ANMF.BACK | ANMF.STEP    | ANMF.DASH    |
												ANMF.TURN  | ANMF.DEFAULT | ANMF.CHANGE);
	}

	/**
	 * @brief 条件ビット定数の定義
	 */
	public struct STATEF {
		/// <summary>
		/// Bit 0 has no name beyond _00 and is outside every clear mask in this struct.
		/// </summary>
		public const uint _00					= (1U << 0);
		public const uint EATED					= (1U << 1);							//!< 食事されたか
		public const uint ONEMORE				= (1U << 2);							//!< 再行動したか
		public const uint CONFUSION				= (1U << 3);							//!< 混乱
		public const uint WALLATKED				= (1U << 4);							//!< 壁ドンに割り込みされたか
		public const uint BROKEWEAPON			= (1U << 5);							//!< 癖武器を破壊してきたか
		public const uint GHOULDOWN				= (1U << 6);							//!< ダウン中の喰種アシスト
		public const uint GHOULASSIST			= (1U << 7);							//!< 喰種アシストのフラグ
		/// <summary>
		/// ONEMORE, BROKEWEAPON, GHOULASSIST, BOSS_SKILL_REARY and several later bits, the shot
		/// bits among them, appear in none of the clear masks below, so no turn, death or wave
		/// clear resets them.
		/// </summary>
		public const uint BOSS_SKILL_REARY		= (1U << 8);							//	ボス必殺技Readyフラグ
		public const uint HIT_SKILL_USE			= (1U << 9);							//	被ダメージ時に必殺技を打てるか
		public const uint HATE_EFFECTIVE		= (1U << 10);							//	ターゲット変更補正を効かせるか(発動するスキルが使用)
		/// <summary>
		/// WALLJUMP_OVER is the only bit in STATEF.ANMCLEAR, 0x800.
		/// </summary>
		public const uint WALLJUMP_OVER			= (1U << 11);							//	壁ジャンプを行ったかどうか
		public const uint WALLACTION_AURA		= (1U << 12);							//	壁アクション中もオーラが残るかどうか
		public const uint BLEEDING				= (1U << 13);							//	出血確認フラグ
		public const uint INVALID_PIERCE		= (1U << 14);							//	貫通弱点のやられ状態維持フラグ
		public const uint CRUCIFIXION			= (1U << 15);							//	磔死スキルを発動したか
		public const uint RESERB_AURA_END		= (1U << 16);							//	リザーブ発動ターンにオーラを切ったかどうか
		public const uint FINISHING_BROW		= (1U << 17);							//!< 息切れ状態
		public const uint BERSERK_EFFECT		= (1U << 18);							//!< 墜落エフェクト発動したか
		/// <summary>
		/// FREEZE is in both TURNENDCLEAR and DEADCLEAR, so either clear removes it.
		/// </summary>
		public const uint FREEZE				= (1U << 19);							//!< 氷結状態にしたかどうか
		public const uint SKILL_SEAL			= (1U << 20);							//!< 必殺封印の有効状態であるか
		/// <summary>
		/// EXTEND_UPHOLD and EXTEND_DOWNHOLD are in no clear mask, so turn end, death and wave end
		/// all leave them set.
		/// </summary>
		public const uint EXTEND_UPHOLD			= (1U << 21);							//!< ターン保持アクティブ
		public const uint EXTEND_DOWNHOLD		= (1U << 22);							//!< ターン保持ダウン中
		public const uint ONEMORE_TURN			= (1U << 23);							//!< 追加行動のターン中判定
		/// <summary>
		/// These are three separate bits, 0x1000000, 0x2000000 and 0x4000000, rather than a two-bit
		/// count, so finding which shot it is means testing each one.
		/// </summary>
		public const uint SHOOT_1ST				= (1U << 24);							//!< 射撃攻撃の1発目であるか
		public const uint SHOOT_2ND				= (1U << 25);							//!< 射撃攻撃の2発目であるか
		public const uint SHOOT_3RD				= (1U << 26);							//!< 射撃攻撃の3発目であるか
		/// <summary>
		/// Bits 27 to 30 are given names near the end of the class, eSTAT_SSCNGING through
		/// eSTAT_PASSSKLLOCK.
		/// </summary>
		public const uint _27					= (1U << 27);							//!< 未使用
		public const uint _28					= (1U << 28);							//!< 未使用
		public const uint _29					= (1U << 29);							//!< 未使用
		public const uint _30					= (1U << 30);							//!< 未使用
		public const uint _31					= (1U << 31);							//!< 未使用

		/// <summary>
		/// Nothing is cleared at turn start.
		/// </summary>
		public const uint TURNBEGINCLEAR	= (			    0);
		/// <summary>
		/// Per-turn state bits cleared at turn end. CONFUSION and BLEEDING survive the turn and are
		/// cleared only on death or wave end.
		/// </summary>
		public const uint TURNENDCLEAR		= (STATEF.EATED | STATEF.WALLATKED | STATEF.GHOULDOWN |
												STATEF.HIT_SKILL_USE | STATEF.HATE_EFFECTIVE | STATEF.WALLACTION_AURA |
												STATEF.CRUCIFIXION | STATEF.FINISHING_BROW | STATEF.FREEZE);
		/// <summary>
		/// Cleared on death. EATED, WALLACTION_AURA, FINISHING_BROW and similar bits are left as
		/// they are.
		/// </summary>
		public const uint DEADCLEAR			= (STATEF.CONFUSION | STATEF.WALLATKED | STATEF.HIT_SKILL_USE |
												STATEF.HATE_EFFECTIVE | STATEF.BLEEDING | STATEF.CRUCIFIXION | STATEF.FREEZE);
		/// <summary>
		/// 0x2008: CONFUSION (0x8) and BLEEDING (0x2000). TURNENDCLEAR works out to 0x000A9652 and
		/// contains neither bit, while DEADCLEAR works out to 0x0008A618 and contains both, so this
		/// mask is a subset of DEADCLEAR.
		/// </summary>
		public const uint WAVEENDCLEAR		= (STATEF.CONFUSION | STATEF.BLEEDING);
		/// <summary>
		/// Only WALLJUMP_OVER, 0x800, is reset by an animation clear of this word.
		/// </summary>
		public const uint ANMCLEAR			= (STATEF.WALLJUMP_OVER);
	}

	/**
	 * @brief 状態フラグ定義(0)
	 */
	public struct CHRF {
		/// <summary>
		/// NOACTIVE, DEAD and DEADPASS are renamed eCHR_noard, eCHR_isdead and eCHR_nolife below,
		/// and all three are in INITCLEAR.
		/// </summary>
		public const uint NOACTIVE			 = (1U <<  0);	//!< アクション停止中
		/// <summary>
		/// ANMNO and ANMNOSTD are outside both masks below, so neither an animation clear nor an
		/// initial clear resets them.
		/// </summary>
		public const uint ANMNO				 = (1U <<  1);	//!< 制御アニメ変更不許可
		public const uint ANMNOSTD			 = (1U <<  2);	//!< アイドルへ変更不許可
		/// <summary>
		/// ANMCHG is in ANMCLEAR, and therefore in INITCLEAR as well.
		/// </summary>
		public const uint ANMCHG			 = (1U <<  3);	//!< アニメ変更された
		/// <summary>
		/// DEAD and DEADPASS are separate bits 4 and 5, so a character can carry either one or
		/// both.
		/// </summary>
		public const uint DEAD				 = (1U <<  4);	//!< 死亡した
		public const uint DEADPASS			 = (1U <<  5);	//!< 死亡したが表示されている(カバー中の死亡)
		public const uint ONLYSELF			 = (1U <<  6);	//!< キャラごとの個別設定が発動する
		public const uint CHILD				 = (1U <<  7);	//!< 味方の子キャラ
		/// <summary>
		/// SETUP is not part of INITCLEAR, so an initial clear leaves it set.
		/// </summary>
		public const uint SETUP				 = (1U <<  8);	//!< 初期化済み
		public const uint NOBONUS			 = (1U <<  9);	//!< ボーナスダメージ判定無効
		public const uint RESUME			 = (1U << 10);	//!< 攻撃再開
		public const uint CHAINSETUP		 = (1U << 11);	//!< 連携処理実行
		public const uint IMDINPUT			 = (1U << 12);	//!< IMDファイルの入力を行っている
		public const uint ANMNOFINISH		 = (1U << 13);	//!< フィニッシュへ変更不許可
		public const uint RESETCHAIN		 = (1U << 14);	//!< チェーンをリセット
		public const uint DANGER			 = (1U << 15);	//!< 危険行動モードに入る
		public const uint NOSOUND			 = (1U << 16);	//!< 音声をつけられない
		/// <summary>
		/// ANMSTARTORDER is the second bit of ANMCLEAR; with ANMCHG it gives 0x20008.
		/// </summary>
		public const uint ANMSTARTORDER		 = (1U << 17);	//!< アニメーション開始命令中
		public const uint SUPPORT			 = (1U << 18);	//!< サポートキャラはいるか
		public const uint DEADORDER			 = (1U << 19);	//!< 死亡命令をうける
		/// <summary>
		/// DEADPASS2 (bit 20) is a separate bit from DEADPASS (bit 5); INITCLEAR resets both.
		/// </summary>
		public const uint DEADPASS2			 = (1U << 20);	//!< シーン終了時の死亡パス
		public const uint ANMNOALIVE		 = (1U << 21);	//!< 死亡位置へ変更不許可
		public const uint DMGDEADEXEC		 = (1U << 22);	//!< ダメージによる死亡維持命令
		public const uint READYORDER		 = (1U << 23);	//!< 登場命令
		public const uint NVISMAYAMOT		 = (1U << 24);	//!< 可視判定無効
		public const uint STOPCHAIN			 = (1U << 25);	//!< 連鎖を停止させる
		/// <summary>
		/// NUPDATECC, bit 26, belongs to neither clear mask.
		/// </summary>
		public const uint NUPDATECC			 = (1U << 26);
		/// <summary>
		/// _27 to _29 are named in eChrState and _30 in eCHR_TreasureLife; none of them is in
		/// INITCLEAR or ANMCLEAR.
		/// </summary>
		public const uint _27				 = (1U << 27);
		public const uint _28				 = (1U << 28);
		public const uint _29				 = (1U << 29);
		public const uint _30				 = (1U << 30);
		/// <summary>
		/// INITCLEAR below works out to 0x025AE039 and ANMCLEAR to 0x20008.
		/// </summary>
		public const uint _31				 = (1U << 31);

		/// <summary>
		/// Flags that are reset whenever the animation changes.
		/// </summary>
		public const uint ANMCLEAR			 = (CHRF.ANMCHG | CHRF.ANMSTARTORDER);
		/// <summary>
		/// Includes ANMCLEAR, so an initial clear also performs an animation clear. It also resets
		/// the death, chain and danger state.
		/// </summary>
		public const uint INITCLEAR			 = (CHRF.ANMCLEAR | CHRF.NOACTIVE | CHRF.DEAD | CHRF.DEADPASS | CHRF.ANMNOFINISH |
												CHRF.RESETCHAIN | CHRF.DANGER | CHRF.DEADORDER | CHRF.DEADPASS2 | CHRF.DMGDEADEXEC | CHRF.STOPCHAIN);
	}

	/**
	 * @brief 行動プログラムフラグ定義(0)
	 */
	public struct PRGF {
		/// <summary>
		/// DEFAULT and ACTIVE are renamed ePRG_pass and ePRG_nownow below; neither is in ANMCLEAR
		/// or DMGNOCLEAR.
		/// </summary>
		public const uint DEFAULT			 = (1U <<  0);	//!< デフォルト
		public const uint ACTIVE			 = (1U <<  1);	//!< 初期化直後
		public const uint FLOAT				 = (1U <<  2);	//!< 敵対象浮遊処理
		/// <summary>
		/// TAKEON is in DMGNOCLEAR, as are FLOAT and the hit and damage bits.
		/// </summary>
		public const uint TAKEON				= (1U <<  3);	//!< 敵対象取り込み処理
		public const uint HIT				 = (1U <<  4);	//!< 攻撃を当てた
		public const uint HITFRM			 = (1U <<  5);	//!< ひたすら攻撃を当てている
		public const uint GHIT				 = (1U <<  6);	//!< ガードで返された
		public const uint DAMAGE			 = (1U <<  7);	//!< ダメージ食らい
		public const uint DMGFRM			 = (1U <<  8);	//!< ダメージ中
		public const uint GUARD				 = (1U <<  9);	//!< ガード中
		public const uint AERIALRAVE		 = (1U << 10);	//!< 空中コンボ始動
		public const uint JCANCEL			 = (1U << 11);	//!< ジャンプキャンセル状態
		public const uint FALL				 = (1U << 12);	//!< 落下中
		public const uint KABE				 = (1U << 13);	//!< 壁判定中
		public const uint BODY				 = (1U << 14);	//!< 体当たり判定中
		/// <summary>
		/// BACK is bit 15 here; ANMF.BACK (bit 7) and DMGF.BACK (bit 8) share the name in other
		/// words.
		/// </summary>
		public const uint BACK				 = (1U << 15);	//!< 弱点状態
		/// <summary>
		/// COMBO, COMBO2, CMBINVALID and CANCELATK are all outside DMGNOCLEAR.
		/// </summary>
		public const uint COMBO				 = (1U << 16);	//!< コンボ入力出来る
		public const uint COMBO2			 = (1U << 17);	//!< 通常攻撃からコンボ入力出来る
		public const uint CMBINVALID		 = (1U << 18);	//!< コンボを確定させない
		public const uint CANCELATK			 = (1U << 19);	//!< 攻撃キャンセル状態
		public const uint JUMPCAN			 = (1U << 20);	//!< ジャンプキャンセル可能状態
		/// <summary>
		/// PADREV (bit 21) and DIRREV (bit 31) are distinct bits: DIRREV is in ANMCLEAR and PADREV
		/// is not, and both are in DMGNOCLEAR.
		/// </summary>
		public const uint PADREV			 = (1U << 21);	//!< 方向反転
		/// <summary>
		/// PRGF.YREV is bit 22, NO2F.YREV is bit 20.
		/// </summary>
		public const uint YREV				 = (1U << 22);	//!< Y方向反転
		public const uint SCREENOUT			 = (1U << 23);	//!< 画外
		public const uint DMGRECOVER		 = (1U << 24);	//!< ダメージ時回復
		/// <summary>
		/// ANMCHGFRM is in neither mask below, and it is the bit behind both ePRG_next and
		/// ePRG_nxt.
		/// </summary>
		public const uint ANMCHGFRM			 = (1U << 25);	//!< 動作変更中
		public const uint SCREENOUT_V		 = (1U << 26);	//!< 敵対象画外(縦)
		public const uint HITOLDANMCHG		 = (1U << 27);	//!< 攻撃を当てた時の動作切替え(SPATK中も)
		public const uint AERIALCHASE		 = (1U << 28);	//!< 空中追撃
		/// <summary>
		/// GAUGEUSE, NODIRFLW and DIRREV, bits 29 to 31, are the high part of ANMCLEAR, which works
		/// out to 0xE00000D0.
		/// </summary>
		public const uint GAUGEUSE			 = (1U << 29);	//!< ゲージ使用
		public const uint NODIRFLW			 = (1U << 30);	//!< 向き補正なし
		public const uint DIRREV			 = (1U << 31);	//!< 方向反転

		/// <summary>
		/// Hit, guard-hit and damage results, plus the per-animation direction bits, reset with
		/// each animation.
		/// </summary>
		public const uint ANMCLEAR			 = (PRGF.HIT | PRGF.GHIT | PRGF.DAMAGE |
												PRGF.GAUGEUSE | PRGF.NODIRFLW | PRGF.DIRREV);

		/// <summary>
		/// The set of program bits, including HIT and DAMAGE, that a damage transition does not
		/// clear.
		/// </summary>
		public const uint DMGNOCLEAR		 = (PRGF.FLOAT | PRGF.TAKEON | PRGF.HIT | PRGF.HITFRM | PRGF.GHIT | PRGF.DAMAGE | PRGF.DMGFRM |
												PRGF.FALL | PRGF.KABE | PRGF.BODY | PRGF.BACK | PRGF.PADREV | PRGF.YREV |
												PRGF.SCREENOUT | PRGF.DMGRECOVER | PRGF.SCREENOUT_V | PRGF.DIRREV);
	}

	/**
	 * @brief 行動プログラムフラグ定義(1)
	 */
	public struct NOTF {
		/// <summary>
		/// NOTF.ANMCLEAR works out to 0x3FFC7EFF, so DISP, VISIBLE and DMG at bits 0 to 2 are among
		/// the bits it resets.
		/// </summary>
		public const uint DISP				 = (1U <<  0);	//!< 表示されている
		public const uint VISIBLE			 = (1U <<  1);	//!< 視野に入っている
		public const uint DMG				 = (1U <<  2);	//!< ダメージ判定を受ける
		public const uint TDOWN				 = (1U <<  3);	//!< 吹っ飛ばし可能
		public const uint TDOWNGRAP			 = (1U <<  4);	//!< 吹っ飛ばし投げ可能
		public const uint HDMG				 = (1U <<  5);	//!< 高さ攻撃指定を受ける(1)
		public const uint MDMG				 = (1U <<  6);	//!< 高さ攻撃指定を受ける(2)
		public const uint LDMG				 = (1U <<  7);	//!< 高さ攻撃指定を受ける(3)

		/// <summary>
		/// CHASE (0x100) is one of the four bits removed from ANMCLEAR.
		/// </summary>
		public const uint CHASE				 = (1U <<  8);	//!< 自動追尾できる
		public const uint GUARD				 = (1U <<  9);	//!< ガードできる
		public const uint DISTLIMIT			 = (1U << 10);	//!< 横幅限界値参照
		public const uint BODYTOUCH			 = (1U << 11);	//!< 体当たり判定を設定する
		public const uint PUSHBACK			 = (1U << 12);	//!< 押しモーション実行
		public const uint KABE				 = (1U << 13);	//!< 奥行きの限界値を迎えた
		public const uint NECK				 = (1U << 14);	//!< 首絞め中
		/// <summary>
		/// LEVER is renamed eNOT_ENABLE_PAD below and is kept by ANMCLEAR.
		/// </summary>
		public const uint LEVER				 = (1U << 15);	//!< レバー方向
		
		public const uint BUTTON			 = (1U << 16);	//!< ボタン情報
		/// <summary>
		/// ACT is renamed eNOT_qui below and is also kept by ANMCLEAR.
		/// </summary>
		public const uint ACT				 = (1U << 17);	//!< 行動した
		public const uint MOVE				 = (1U << 18);	//!< 移動した
		public const uint JUMP				 = (1U << 19);	//!< ジャンプした
		
		public const uint SPATK				 = (1U << 20);	//!< 必殺した
		public const uint BTNSAMESPATK		 = (1U << 21);	//!< ボタンが必殺を押される原因になった
		public const uint DOWNESC			 = (1U << 22);	//!< 起き上がった
		public const uint UKEMI				 = (1U << 23);	//!< 受け身をとった

		public const uint KAMAE				 = (1U << 24);	//!< 構えた
		public const uint DEFAULT			 = (1U << 25);	//!< 初期の向いている方向
		public const uint CAMERAIN			 = (1U << 26);	//!< 画外にいる
		/// <summary>
		/// NOTF.FALL is bit 27 and PRGF.FALL is bit 12; the names match but the words differ.
		/// </summary>
		public const uint FALL				 = (1U << 27);	//!< 落下中

		public const uint GUARDFRM			 = (1U << 28);	//!< ガード連続実行中
		public const uint COMBO				 = (1U << 29);	//!< コンボ入力受付
		public const uint CHASETAKEON		 = (1U << 30);	//!< 追跡を一時停止していたが解除された
		/// <summary>
		/// TDOWNALL below is 0x18, bits 3 and 4; (word &amp; TDOWNALL) == TDOWNALL requires both
		/// bits, unlike the either-bit test.
		/// </summary>
		public const uint MOVEUPDATE		 = (1U << 31);	//!< 移動値数値更新乱発行動を許可した

		/// <summary>
		/// True when either blow-away flag is set.
		/// </summary>
		public const uint TDOWNALL			 = (NOTF.TDOWN | NOTF.TDOWNGRAP);	//!< 吹っ飛ばし

		/// <summary>
		/// (1U &lt;&lt; 30) - 1 covers bits 0..29 only. This clears every bit in that range except
		/// CHASE, LEVER, BUTTON and ACT, and bits 30 and 31 (CHASETAKEON, MOVEUPDATE) are also
		/// kept. Adding a flag at bit 30 or 31 leaves it outside this clear.
		/// </summary>
		public const uint ANMCLEAR			 = (((1U << 30) - 1) & ~(NOTF.CHASE | NOTF.LEVER | NOTF.BUTTON | NOTF.ACT));	//!< CHASE,LEVER,BUTTON,ACT,CHASETAKEON,MOVEUPDATE以外をクリア
	}
	
	/**
	 * @brief 敵対象ターゲットに対する設定シンボル定義(0)
	 */
	public struct ET2F {
		/// <summary>
		/// ET2F.ANMCLEAR works out to 0x2A400293.
		/// </summary>
		public const uint AERIALCHASE		 = (1U <<  0);	//!< 空中追尾を優先する
		public const uint ABSCANCELACT		 = (1U <<  1);
		public const uint LOOKER			 = (1U <<  2);	//!< ターゲットを真下に置く
		public const uint THROWORDER		 = (1U <<  3);	//!< つかみ行動失敗でも続行する
		public const uint ENABLEASSIST		 = (1U <<  4);	//!< アシスト強制許可(アシスト転向動作セット)
		public const uint DMGRECOVER		 = (1U <<  5);	//!< 被つかみ時アイテム回復
		/// <summary>
		/// STIFFKEEP is outside ANMCLEAR and is renamed eET2_HITSTOP below.
		/// </summary>
		public const uint STIFFKEEP			 = (1U <<  6);	//!< ダメージ維持中(SPダメージ中にダメージを受ける)
		public const uint STIFFENDSTAND		 = (1U <<  7);	//!< SPダメージ後に棒立ちにする
		public const uint HVRDMG			 = (1U <<  8);	//!< 体格差ダメージを含める
		/// <summary>
		/// WALLSTICK is in ANMCLEAR, so its alias eET2_PUSH_OTHERCHR also resets on an animation
		/// change.
		/// </summary>
		public const uint WALLSTICK			 = (1U <<  9);	//!< 障害物めり込みを拒否する
		public const uint THROWHEIGHT		 = (1U << 10);	//!< 相手の体格高さを優先して投げ打点に反映させる
		public const uint NOUPDATEHITSLOW	 = (1U << 11);	//!< 消耗スローを発動させない
		/// <summary>
		/// GUARDCLASH (bit 12) is separate from AB2F.NGUARDCLASH (bit 23).
		/// </summary>
		public const uint GUARDCLASH		 = (1U << 12);	//!< 受け側のガードクラッシュを有効にする
		public const uint PAIR				 = (1U << 13);	//!< 高さ込みの誤射判定を行う
		/// <summary>
		/// TREASURE is outside ANMCLEAR and is renamed eET2_TreasureMonster.
		/// </summary>
		public const uint TREASURE			 = (1U << 14);	//!< 宝箱ダメージ
		public const uint THROWDMGFRM		 = (1U << 15);	//!< 投げをくらい続ける
		public const uint STUNCONTINUE		 = (1U << 16);	//!< スタン継続判定
		public const uint SPSTUNORDER		 = (1U << 17);	//!< 必殺スタン強制実行
		public const uint DAERIALCHASE		 = (1U << 18);	//!< 吹っ飛ばし追尾
		public const uint DAERIALCHASEFB	 = (1U << 19);
		public const uint JOINCUTINCHILD	 = (1U << 20);	//!< 必殺技カットイン表示設定(子)
		public const uint METEORHIT			 = (1U << 21);	//!< メテオ打ち落としOK
		public const uint NOACTIVEALLOPTION	 = (1U << 22);	//!< 操作不能中や連携中でも特殊効果設定を有効にする
		public const uint AERIALCONTINUE	 = (1U << 23);	//!< 空中アクションを継続する
		public const uint BREAKSHOT_BALL	 = (1U << 24);	//!< ブレイクショットの攻撃が着弾したか
		public const uint ATKXFACTORDMG		 = (1U << 25);	//!< 怒りの強化補正を逆転させる
		public const uint XFACTORORDERFIX	 = (1U << 26);	//!< 怒りロスト親アシストの固定
		/// <summary>
		/// REVERSALACCEPT is in ANMCLEAR; its alias is eET2_REPRISE_ATK.
		/// </summary>
		public const uint REVERSALACCEPT	 = (1U << 27);	//!< 起き攻め受付
		/// <summary>
		/// Of the four action bits 28 to 31, only ASSIST_ACTION is in ANMCLEAR.
		/// </summary>
		public const uint SKILL_DEMO_ACTION	 = (1U << 28);
		public const uint ASSIST_ACTION		 = (1U << 29);
		public const uint DEMO_ACTION		 = (1U << 30);
		public const uint WALL_ACTION		 = (1U << 31);

		/// <summary>
		/// Target-setting bits reset on an animation change. The remaining ET2F bits persist across
		/// animations.
		/// </summary>
		public const uint ANMCLEAR			 = (ET2F.AERIALCHASE | ET2F.ABSCANCELACT | ET2F.ENABLEASSIST |
												ET2F.STIFFENDSTAND | ET2F.WALLSTICK | ET2F.NOACTIVEALLOPTION |
												ET2F.ATKXFACTORDMG | ET2F.REVERSALACCEPT | ET2F.ASSIST_ACTION);
	}

	/**
	 * @brief 敵対象ターゲットに対する設定シンボル定義(1)
	 */
	public struct ETCF {
		/// <summary>
		/// ETCF.ANMCLEAR works out to 0xD1EC90A0. AOMUKE and UTUBUSE, bits 0 and 1, are outside it
		/// and are renamed eETC_UD and eETC_DU below.
		/// </summary>
		public const uint AOMUKE			 = (1U << 0);	//!< あおり受かる(off:落ちる)
		public const uint UTUBUSE			 = (1U << 1);	//!< 仰向けに浮かんで落下できる
		/// <summary>
		/// THROW is bit 2 here and is renamed eETC_ENABLE_GUARD.
		/// </summary>
		public const uint THROW				 = (1U << 2);	//!< 投げられない(つかみ中は子を無念化)
		public const uint TDOWN				 = (1U << 3);	//!< ダウン状態にさせない
		public const uint HIJUMP			 = (1U << 4);	//!< 高さのあるジャンプに追尾できる
		/// <summary>
		/// CANCEL and MOREJUMP are in ANMCLEAR, so their aliases eETC_ENABLE_TURN and eETC_NEXTANIM
		/// reset with each animation.
		/// </summary>
		public const uint CANCEL			 = (1U << 5);	//!< キャンセル許諾
		public const uint FALLACL			 = (1U << 6);	//!< 落下追撃を受ける
		public const uint MOREJUMP			 = (1U << 7);	//!< 追加ジャンプを許諾
		
		public const uint THROWFLOAT		 = (1U << 8);	//!< 投げKO時に必ず浮かせる
		public const uint THROWCOMBO		 = (1U << 9);	//!< つかみKO失敗時コンボ継続
		public const uint AERIALDMG			 = (1U << 10);	//!< 低空浮遊を道連れダメージに含める
		/// <summary>
		/// HVR here is bit 11, while DMGF.HVR is bit 22; this one is renamed eETC_PUSH_MUSKLE.
		/// </summary>
		public const uint HVR				 = (1U << 11);	//!< 影接地を無視したヒット許可
		public const uint THROWESC			 = (1U << 12);	//!< 投げ抜け処理有効(引っ張られる前にレバー入力)
		public const uint TAKEONFRAME		 = (1U << 13);	//!< 強制取り込み遷移中は全てのダメージを無視する
		public const uint ASSIST			 = (1U << 14);	//!< かばう実行(権限者がチェンジに移った時)
		public const uint FOOTTAKEON		 = (1U << 15);	//!< 足場判定をする
		
		/// <summary>
		/// FLOOR and BOUND are renamed eETC_ENABLE_GAME and eETC_PUSH_ON below.
		/// </summary>
		public const uint FLOOR				 = (1U << 16);	//!< 地形に足場判定する
		public const uint BOUND				 = (1U << 17);	//!< 地形に跳ね返す
		public const uint EXATKSPACE		 = (1U << 18);	//!< 覚醒空間
		public const uint WALLOVER			 = (1U << 19);	//!< 壁超え判定を行う
		public const uint FLY				 = (1U << 20);	//!< 飛行(攻撃中に動き回る)
		public const uint LIMITHEIGHT		 = (1U << 21);	//!< 移動に高さ制限をかける
		public const uint ALWAYSJUMP		 = (1U << 22);	//!< 空中ダメージ中に自動でジャンプを行う
		/// <summary>
		/// ETCF.DHC (bit 23) and NO2F.DHC (bit 17) are separate flags in separate words.
		/// </summary>
		public const uint DHC				 = (1U << 23);	//!< 悪性の憑依判定
		
		public const uint REFLECTSHOT		 = (1U << 24);	//!< 反射射を受ける
		public const uint WALLHIT			 = (1U << 25);	//!< 壁ドン条件
		/// <summary>
		/// ETCF.DCOUNTER is bit 26 and NO2F.DCOUNTER is bit 7.
		/// </summary>
		public const uint DCOUNTER			 = (1U << 26);	//!< 空中ダッシュカウンター受付
		public const uint VCOMBO				 = (1U << 27);	//!< 縦追撃許可
		public const uint EXATKSPACEKILLPRE	 = (1U << 28);	//!< 特殊覚醒空間条件
		public const uint REVERSAL			 = (1U << 29);	//!< 縦追撃条件
		public const uint SAMEACT			 = (1U << 30);	//!< 通常攻撃の同一処理挿入
		public const uint DMGRECOVER_UKEMI	 = (1U << 31);	//!< 受け身を取る敵対象にダメージ回復

		/// <summary>
		/// Per-animation target bits. FLOOR, BOUND, FLY and the other terrain bits are not reset.
		/// </summary>
		public const uint ANMCLEAR			 = (	   ETCF.CANCEL | ETCF.MOREJUMP | ETCF.THROWESC | ETCF.FOOTTAKEON |
												ETCF.EXATKSPACE | ETCF.WALLOVER | ETCF.LIMITHEIGHT | ETCF.ALWAYSJUMP | ETCF.DHC |
												ETCF.REFLECTSHOT | ETCF.EXATKSPACEKILLPRE | ETCF.SAMEACT |
												ETCF.DMGRECOVER_UKEMI);
	}

	/**
	 * @brief 敵対象ターゲットに対する設定シンボル定義(2)
	 * 消耗値は毎バトル共通じゃないので消さない
	 */
	public struct NO2F {
		/// <summary>
		/// NO2F.ANMCLEAR works out to 0x77AFCDFF: bits 0 to 30, minus the six listed bits, which
		/// total 0x08503200.
		/// </summary>
		public const uint VCOMBOSTOP		 = (1U <<  0);	//!< 縦追撃ストップ
		public const uint RESULT			 = (1U <<  1);	//!< 処理結果(勝負処理 0:勝ち,1:負け,2:同一,3:重複)
		public const uint ENTRYEND	 		 = (1U <<  2);	//!< エントリーポイント探索済み
		public const uint SAMEINPUT	 		 = (1U <<  3);	//!< 相手と同じバトラーからの入力
		
		public const uint THROWNCHKSELF		 = (1U <<  4);	//!< 投げチェックをパッドで区別するかどうか
		public const uint AERIALSPD			 = (1U <<  5);	//!< 空中移動有効中
		/// <summary>
		/// NO2F.CHAIN, bit 6, is distinct from the chain bits of CHRF.
		/// </summary>
		public const uint CHAIN				 = (1U <<  6);	//!< 連鎖状態
		public const uint DCOUNTER			 = (1U <<  7);	//!< 空中ダッシュカウンター判定確定

		public const uint ADVGBACK			 = (1U <<  8);	//!< アドバンス後ろ入力
		/// <summary>
		/// TDOWNDEAD is one of the bits that ANMCLEAR keeps.
		/// </summary>
		public const uint TDOWNDEAD			 = (1U <<  9);	//!< 吹っ飛ばしダウンで死亡するか
		public const uint UNDERFLOOR		 = (1U << 10);	//!< 足場判定内的に敵対象と接触している
		public const uint DMGRECOVER		 = (1U << 11);	//!< ダメージ時の回復実行後のパスフラグ
		
		public const uint LOCKFINISH		 = (1U << 12);	//!< 相手とフィニッシュロックの時
		/// <summary>
		/// NO2F.NOBONUS is bit 13 and is kept by ANMCLEAR; CHRF.NOBONUS is bit 9 of another word.
		/// </summary>
		public const uint NOBONUS			 = (1U << 13);	//!< ボーナスダメージが入ったかどうか
		public const uint FOOTTAKEON		 = (1U << 14);	//!< 足根接触
		public const uint THROWHITAFTER		 = (1U << 15);	//!< 投げヒット後に遷移する先を決定
		
		public const uint PADREVUPDATE		 = (1U << 16);	//!< オープニング動作の反転制御
		public const uint DHC				 = (1U << 17);	//!< 憑依判定
		public const uint XFACTOR			 = (1U << 18);	//!< 怒りシステム強化制御
		public const uint EXATKSTGGIMMICK	 = (1U << 19);	//!< 覚醒空間弾き飛ばされギミック
		
		/// <summary>
		/// NO2F.YREV is kept by ANMCLEAR; PRGF.YREV, at bit 22, is a different flag.
		/// </summary>
		public const uint YREV				 = (1U << 20);	//!< 空中スパアタの地面衝突時に逆走しないようにする
		public const uint SHOTBODYTOUCH		 = (1U << 21);	//!< ショットが相手に当たっているか
		public const uint ASSISTBACK		 = (1U << 22);	//!< かばう前条件フラグ
		public const uint UPDATEJOINT		 = (1U << 23);	//!< 捕食中に時間経過する
		
		public const uint UPDATECHAIN		 = (1U << 24);	//!< 連鎖タイムを経過させるかどうか
		public const uint DISTLIMITMOVE		 = (1U << 25);	//!< イケメン補正を行うかどうか
		public const uint VCOMBO			 = (1U << 26);	//!< 縦追撃で使用するフラグ
		public const uint VJOBCLRANMCNG		 = (1U << 27);	//!< 縦追撃ループ中のアニメ終了後処理クリア
		
		public const uint ATKXFACTOR		 = (1U << 28);	//!< 怒りの強化補正を有効にする
		public const uint TURN				 = (1U << 29);	//!< ターン挿入
		public const uint SIT				 = (1U << 30);	//!< しゃがみフラグON
		public const uint _31				 = (1U << 31);

		/// <summary>
		/// (1U &lt;&lt; 31) - 1 covers bits 0..30, so bit 31 is never cleared here. The flags
		/// listed in ~(...) also survive an animation clear.
		/// </summary>
		public const uint ANMCLEAR			 = (((1U << 31) - 1) & ~(NO2F.TDOWNDEAD | NO2F.LOCKFINISH | NO2F.NOBONUS |
																	NO2F.YREV | NO2F.ASSISTBACK | NO2F.VJOBCLRANMCNG));
	}

	/**
	 * @brief キャラクター特性フラグ定義
	 */
	public struct PROF {
		/// <summary>
		/// PROF describes fixed traits and defines no clear mask. MALE and FEMALE are two bits, so
		/// as far as this type goes a word can hold both or neither.
		/// </summary>
		public const uint MALE				 = (1U <<  0);
		public const uint FEMALE			 = (1U <<  1);
		public const uint CREEP				 = (1U <<  2);
		public const uint ALWAYSFLOAT		 = (1U <<  3);
		public const uint GHOST				 = (1U <<  4);
		public const uint JOINTTAKEON		 = (1U <<  5);
		public const uint NOGAUGE			 = (1U <<  6);
		public const uint NOHITSLOW			 = (1U <<  7);
		public const uint NOMOUTH			 = (1U <<  8);
		public const uint UVEYE				 = (1U <<  9);
		public const uint NOLOCKHEAD		 = (1U << 10);
		public const uint NOLOCKEYE			 = (1U << 11);
		public const uint PARENTPAD			 = (1U << 12);
		/// <summary>
		/// NTHROW is bit 13; NOTHROW-like names in other words use other bits.
		/// </summary>
		public const uint NTHROW			 = (1U << 13);
		public const uint OTHERNAME_EN		 = (1U << 14);
		public const uint PARASITE			 = (1U << 15);
		public const uint ALLENEMY			 = (1U << 16);
		public const uint NOTAKEON			 = (1U << 17);
		public const uint NOAIRJUMP			 = (1U << 18);
		public const uint PARENTTIME		 = (1U << 19);
		public const uint NOUI				 = (1U << 20);
		/// <summary>
		/// PROF.NOCALL is bit 21; AB2F.NOCALL is bit 10.
		/// </summary>
		public const uint NOCALL			 = (1U << 21);
		public const uint ABSSPARMOR		 = (1U << 22);
		public const uint PARENTADV			 = (1U << 23);
		public const uint NOFINISHSLOW		 = (1U << 24);
		public const uint SUPERJUMP			 = (1U << 25);
		public const uint SLOWLYSUBLIFE		 = (1U << 26);
		public const uint NOTGUARD			 = (1U << 27);
		/// <summary>
		/// Bits 28 to 31 carry only numbered names.
		/// </summary>
		public const uint _28				 = (1U << 28);
		public const uint _29				 = (1U << 29);
		public const uint _30				 = (1U << 30);
		public const uint _31				 = (1U << 31);
	}

	/** 汎用攻撃ダメージフラグ定義 */
	public struct DMGF {
		/// <summary>
		/// DMGF describes one hit; SHOT here is bit 0, while ANMF.SHOT is bit 26.
		/// </summary>
		public const uint SHOT				 = (1U << 0);	//!< 射撃
		public const uint DMGREV			 = (1U << 1);	//!< 攻撃を当てたときにダメージ方向反転
		public const uint COUNTER			 = (1U << 2);	//!< カウンターヒット
		/// <summary>
		/// DOWN, bit 3, is renamed eDMG_down below.
		/// </summary>
		public const uint DOWN				 = (1U << 3);	//!< 吹っ飛ばさない
		public const uint NODOWNESC			 = (1U << 4);	//!< ダウン中の逃げを入力不可にする
		public const uint NCMBAERIALSPD		 = (1U << 5);	//!< 空中移動速度質量補正をしない
		public const uint NSPARMOR			 = (1U << 6);	//!< スーパーアーマー防御
		public const uint FINISH			 = (1U << 7);	//!< フィニッシュ
		
		public const uint BACK				 = (1U << 8);	//!< 背面
		public const uint SPATK				 = (1U << 9);	//!< 必殺攻撃(連鎖条件)
		public const uint EXATK				 = (1U << 10);	//!< 覚醒攻撃(連鎖条件)
		public const uint THROW				 = (1U << 11);	//!< つかみ攻撃(連鎖条件)

		public const uint NADVG				 = (1U << 12);	//!< アドバンスガード(向き合い状態無視)
		/// <summary>
		/// FLOAT (bit 13) is renamed eDMG_butsdn and STUN (bit 17) eDMG_longstiff below.
		/// </summary>
		public const uint FLOAT				 = (1U << 13);	//!< 浮かせてダメージ
		public const uint WALLHIT			 = (1U << 14);	//!< 壁衝突ダメージ
		public const uint NOUKEMI			 = (1U << 15);	//!< 受け身をとらせない
		
		public const uint NOTHROWESC		 = (1U << 16);	//!< 投げ抜けを行わない
		public const uint STUN				 = (1U << 17);	//!< スタンをする
		/// <summary>
		/// STUN and SHOCK are adjacent bits 17 and 18 and can be set together.
		/// </summary>
		public const uint SHOCK				 = (1U << 18);	//!< 電撃スタン
		public const uint NADVGBACK			 = (1U << 19);	//!< アドバンス後ろ入力解除を適用しない
		
		public const uint NVCOUNTER			 = (1U << 20);	//!< ベクトルカウンター判定を適応しない
		public const uint FLOATCOND			 = (1U << 21);	//!< 浮かせることを条件に含める
		public const uint HVR				 = (1U << 22);	//!< 体格差ダメージを含める
		public const uint SPARMOR			 = (1U << 23);	//!< スーパーアーマー攻撃

		public const uint TGRAP				 = (1U << 24);	//!< 吹っ飛ばし投げ失敗
		public const uint SNAPBACK			 = (1U << 25);	//!< くらいすてポーズをしない
		public const uint WEAKHIT			 = (1U << 26);	//!< 弱点有効追加ビット
		/// <summary>
		/// _27 is renamed eDMG_recover below.
		/// </summary>
		public const uint _27				 = (1U << 27);
			
		public const uint _28				 = (1U << 28);
		public const uint _29				 = (1U << 29);
		public const uint _30				 = (1U << 30);
		/// <summary>
		/// GENERAL0 is bit 31, 0x80000000.
		/// </summary>
		public const uint GENERAL0			 = (1U << 31);	//!< ﾍｯﾄﾞｸﾗｯｼｭｽﾀﾝ

		/// <summary>
		/// DMGF bits are not cleared on an animation change.
		/// </summary>
		public const uint ANMCLEAR			 = (0);
	}

	// しびれ属性の定義
	public enum eWeight {
		/// <summary>
		/// NONE is -1 so that LIGHT starts at 0.
		/// </summary>
		NONE = -1,
		/// <summary>
		/// LIGHT 0, MIDDLE 1, HEAVY 2, so the value grows from LIGHT to HEAVY and default(eWeight)
		/// is LIGHT.
		/// </summary>
		LIGHT = 0,
		MIDDLE,
		HEAVY,
	}


	/*
	 * 追加データ
	 */
	public readonly static int	RareThreshold = 3;			//!< レア度閾値

	/// <summary>
	/// eTextEft.NONE and eTextEft.FINISH have no entry, so indexing with either throws. Use
	/// TryGetValue when the text effect may be unset.
	/// </summary>
	public static Dictionary<ChrDefine.eTextEft, ChrDefine.eHitSE>		mHitSeTextLink = new Dictionary<ChrDefine.eTextEft, ChrDefine.eHitSE>{
		{ ChrDefine.eTextEft.BULLET,		ChrDefine.eHitSE.GUN		},
		{ ChrDefine.eTextEft.WING,			ChrDefine.eHitSE.SHOT		},
		{ ChrDefine.eTextEft.SHELL,			ChrDefine.eHitSE.BASH		},
		{ ChrDefine.eTextEft.SCALES,		ChrDefine.eHitSE.SLASH		},
		{ ChrDefine.eTextEft.TALE,			ChrDefine.eHitSE.SLASH		},
		{ ChrDefine.eTextEft.UNARMED,		ChrDefine.eHitSE.BASH		},
		{ ChrDefine.eTextEft.WALLBASH,		ChrDefine.eHitSE.BASH		},
		{ ChrDefine.eTextEft.BITE,			ChrDefine.eHitSE.SLASH		},
		{ ChrDefine.eTextEft.BULLET_FINISH,	ChrDefine.eHitSE.GUN		},
		{ ChrDefine.eTextEft.WING_FINISH,	ChrDefine.eHitSE.SHOT		},
		{ ChrDefine.eTextEft.SHELL_FINISH,	ChrDefine.eHitSE.BASH_FINISH	},
		{ ChrDefine.eTextEft.SCALES_FINISH,	ChrDefine.eHitSE.SLASH_FINISH},
		{ ChrDefine.eTextEft.TALE_FINISH,	ChrDefine.eHitSE.SLASH_FINISH},
		{ ChrDefine.eTextEft.UNARMED_FINISH,	ChrDefine.eHitSE.BASH_FINISH},
		{ ChrDefine.eTextEft.WALLBASH_FINISH,	ChrDefine.eHitSE.BASH_FINISH},
		{ ChrDefine.eTextEft.BITE_FINISH,	ChrDefine.eHitSE.SLASH_FINISH},
		{ ChrDefine.eTextEft.WALLRUN,		ChrDefine.eHitSE.NONE		},
		{ ChrDefine.eTextEft.GRAP,			ChrDefine.eHitSE.NONE		},
	};


	/**
	 * @brief 攻撃エフェクトの発生方法
	 */
	public static Dictionary<eAtkType, int>	mEftCast = new Dictionary<eAtkType, int> {
		{ eAtkType.KNOCK,	0 },
		{ eAtkType.SHOOT,	1 },
		{ eAtkType.RANGE,	2 },
		{ eAtkType.REFLECT,	3 },
		{ eAtkType.PIERCE,	4 },
	};

	/*
	 * ターンベース
	 */
	public readonly static Color32		TurnColNormal		= new Color32(255, 255,   0, 255);		//!< ターン色(ライン|通常)
	/// <summary>
	/// By channel values the ring colors are yellow for a normal turn and red for the last turn.
	/// </summary>
	public readonly static Color32		TurnColLast			= new Color32(240,   0,   0, 255);		//!< ターン色(ライン|ラスト)

	/// <summary>
	/// The background colors come in four: player normal and last, and enemy normal and last.
	/// </summary>
	public readonly static Color32		TurnBaseColNormal	= new Color32(255, 255, 255, 255);		//!< ターン色(背景|通常)
	public readonly static Color32		TurnBaseColLast		= new Color32(  0, 200, 255, 255);		//!< ターン色(背景|ラスト)
	public readonly static Color32		TurnBaseEnemyColNormal	= new Color32(255, 210,   0, 255);		//!< ターン色(背景|通常|敵)
	public readonly static Color32		TurnBaseEnemyColLast	= new Color32(255,   0,   0, 255);		//!< ターン色(背景|ラスト|敵)

	//! 接合部名テーブル定義

	private static Dictionary<string, string> mJointTblDict = new Dictionary<string, string>{
		{  "Y_null",					"Y_null"										},		//!< 座標系制御フラグ
		{  "hip_j1",					"Y_null/hip_j1"									},		//!< 腰
		{  "breast_j2",					"Y_null/hip_j1/breast_j2"						},		//!< 胸
		{  "L_collar_j5",				"Y_null/hip_j1/breast_j2/L_collar_j5"			},		//!< 左鎖骨
		{  "L_harm_j6",					"Y_null/hip_j1/breast_j2/L_collar_j5/L_harm_j6"	},		//!< 左上腕
		{  "L_larm_j7",					"Y_null/hip_j1/breast_j2/L_collar_j5/L_harm_j6/L_larm_j7"},//!< 左下腕
		{  "L_hand_j8",					"Y_null/hip_j1/breast_j2/L_collar_j5/L_harm_j6/L_larm_j7/L_hand_j8"},//!< 左手
		{  "neck_j3",					"Y_null/hip_j1/breast_j2/neck_j3"				},		//!< 首
		{  "head_j4",					"Y_null/hip_j1/breast_j2/neck_j3/head_j4"		},		//!< 頭
		{  "R_collar_j9",				"Y_null/hip_j1/breast_j2/R_collar_j9"			},		//!< 右鎖骨
		{  "R_harm_j10",				"Y_null/hip_j1/breast_j2/R_collar_j9/R_harm_j10"},		//!< 右上腕
		{  "R_larm_j11",				"Y_null/hip_j1/breast_j2/R_collar_j9/R_harm_j10/R_larm_j11"},//!< 右下腕
		{  "R_hand_j12",				"Y_null/hip_j1/breast_j2/R_collar_j9/R_harm_j10/R_larm_j11/R_hand_j12"},//!< 右
		{  "L_hleg_j13",				"Y_null/hip_j1/L_hleg_j13"						},		//!< 左太腿
		{  "L_lleg_j14",				"Y_null/hip_j1/L_hleg_j13/L_lleg_j14"			},		//!< 左下腿
		{  "L_foot_j15",				"Y_null/hip_j1/L_hleg_j13/L_lleg_j14/L_foot_j15"},		//!< 左足首
		{  "R_hleg_j16",				"Y_null/hip_j1/R_hleg_j16"						},		//!< 右太腿
		{  "R_lleg_j17",				"Y_null/hip_j1/R_hleg_j16/R_lleg_j17"			},		//!< 右下腿
		{  "R_foot_j18",				"Y_null/hip_j1/R_hleg_j16/R_lleg_j17/R_foot_j18"},		//!< 右足首
		{  "w_j150",					"Y_null/hip_j1/w_j150"							},		//!< 武器
	};

	/// <summary>
	/// A table row pairing an eJoint with its path. Its fields are public and mutable, and JointTbl
	/// hands out the shared row, so an assignment through a returned object changes the table for
	/// every later caller.
	/// </summary>
	public class JointInfo {
		/// <summary>
		/// joint repeats the row's position in mJointTbl so that JointTbl can check that the two
		/// agree.
		/// </summary>
		public eJoint	joint;		//!< IDX
		public string		jpath;		//!< ジョイントパス
		/// <summary>
		/// Stores both values as given, without any check; the J_BASEMAX row passes string.Empty.
		/// </summary>
		public JointInfo( eJoint idx, string path ) {
			joint = idx;
			jpath = path;
		}
	}

	//! ボーン名テーブル
	private static readonly JointInfo[]	mJointTbl = {
		new JointInfo( eJoint.J_Y,		"Y" ),
		new JointInfo( eJoint.J_X,		"Y/X" ),
		new JointInfo( eJoint.J_Z,		"Y/X/Z" ),
		new JointInfo( eJoint.J_HIP,	"Y/X/Z/hip" ),
		new JointInfo( eJoint.J_WAIST,	"Y/X/Z/hip/waist" ),
		new JointInfo( eJoint.J_BREAST,	"Y/X/Z/hip/waist/breast" ),
		new JointInfo( eJoint.J_NECT,	"Y/X/Z/hip/waist/breast/neck" ),
		new JointInfo( eJoint.J_HEAD,	"Y/X/Z/hip/waist/breast/neck/head" ),
		new JointInfo( eJoint.J_SHOULL,	"Y/X/Z/hip/waist/breast/L_collar" ),
		new JointInfo( eJoint.J_HARML,	"Y/X/Z/hip/waist/breast/L_collar/L_harm" ),
		new JointInfo( eJoint.J_LARML,	"Y/X/Z/hip/waist/breast/L_collar/L_harm/L_larm" ),
		new JointInfo( eJoint.J_HANDL,	"Y/X/Z/hip/waist/breast/L_collar/L_harm/L_larm/L_hand" ),
		new JointInfo( eJoint.J_SHOULR,	"Y/X/Z/hip/waist/breast/R_collar" ),
		new JointInfo( eJoint.J_HARMR,	"Y/X/Z/hip/waist/breast/R_collar/R_harm" ),
		new JointInfo( eJoint.J_LARMR,	"Y/X/Z/hip/waist/breast/R_collar/R_harm/R_larm" ),
		new JointInfo( eJoint.J_HANDR,	"Y/X/Z/hip/waist/breast/R_collar/R_harm/R_larm/R_hand" ),
		new JointInfo( eJoint.J_HLEGL,	"Y/X/Z/hip/L_hleg" ),
		new JointInfo( eJoint.J_LLEGL,	"Y/X/Z/hip/L_hleg/L_lleg" ),
		new JointInfo( eJoint.J_FOOTL,	"Y/X/Z/hip/L_hleg/L_lleg/L_foot" ),
		new JointInfo( eJoint.J_HLEGR,	"Y/X/Z/hip/R_hleg" ),
		new JointInfo( eJoint.J_LLEGR,	"Y/X/Z/hip/R_hleg/R_lleg" ),
		new JointInfo( eJoint.J_FOOTR,	"Y/X/Z/hip/R_hleg/R_lleg/R_foot" ),
		new JointInfo( eJoint.J_BASEMAX,	string.Empty ),
		new JointInfo( eJoint.J_WEAPON_0,	"Y/X/Z/hip/waist/breast/R_collar/R_harm/R_larm/R_hand/w_150" ),
	};


	/// <summary>
	/// Looks up by the short joint name. An unknown name throws KeyNotFoundException instead of
	/// returning null.
	/// </summary>
	public static string GetJointPath (string joint)		{ return( mJointTblDict[ joint ] );	}
	/// <summary>
	/// For J_HEAD (7), the row at index 7 holds J_HEAD, so the path
	/// Y/X/Z/hip/waist/breast/neck/head is returned. These paths start at Y/X/Z, a different
	/// hierarchy from the Y_null paths that GetJointPath returns.
	/// </summary>
	public static JointInfo JointTbl (eJoint idx) {
		// The table is indexed by the enum's int value, so mJointTbl must stay in the same order
		// as eJoint. A reordered entry logs an error and returns null. J_NULL (-1), or any value
		// past the table's end, throws IndexOutOfRangeException before this check runs.
		if (idx != mJointTbl[ (int)idx ].joint) {
			// The mismatch is logged as an error and null is returned, so a caller must allow for
			// null when the row order no longer matches the enum.
			Debug.LogError("JointTbl Error!!");
			return (null);
		}
		return( mJointTbl[ (int)idx ] );
	}

	//! 射撃攻撃で使用する位置(骨IDX)
	public enum eJoint {
		/// <summary>
		/// The -1 value is not a valid index into mJointTbl.
		/// </summary>
		J_NULL = -1,
		/// <summary>
		/// J_Y is 0 and each later joint counts up by one, which is exactly the index of its row in
		/// mJointTbl; J_FOOTR is 21 and J_BASEMAX 22.
		/// </summary>
		J_Y = 0,
		J_X,
		J_Z,
		J_HIP,
		J_WAIST,
		J_BREAST,
		J_NECT,
		J_HEAD,
		J_SHOULL,
		J_HARML,
		J_LARML,
		J_HANDL,
		J_SHOULR,
		J_HARMR,
		J_LARMR,
		J_HANDR,
		J_HLEGL,
		J_LLEGL,
		J_FOOTL,
		J_HLEGR,
		J_LLEGR,
		J_FOOTR,
		/// <summary>
		/// A separator with an empty path. It has to remain in mJointTbl so that J_WEAPON_0 keeps
		/// index 23.
		/// </summary>
		J_BASEMAX,
		/// <summary>
		/// J_WEAPON_0 is 23, the last row; its path ends in w_150 under R_hand.
		/// </summary>
		J_WEAPON_0,
	};

	//! ダメージカットの種類.
	public enum eSTIFF {
		/// <summary>
		/// DMG 0 through NONE 4, with MAX 5 counting every member including NONE.
		/// </summary>
		DMG,
		GUARD,
		UKEMI,	//!< 受け身
		DOWN,
		NONE,
		MAX,
	}

	// ガードタイプ.
	public enum eGUARDTYPE {
		/// <summary>
		/// MANUAL 0 through HI_LOW 9, in declaration order.
		/// </summary>
		MANUAL = 0,		//!< 手動ガード
		AUTO,			//!< 自動ガード
		HI_MID,			//!< 上中段自動ガード
		LOW,			//!< 下段自動ガード
		CONTINUE,		//!< ガード連続
		RANDOM,			//!< ランダム
		AUTOABS,		//!< 自動ガード吸収
		DISABLE,		//!< ガード不可
		GPNTONLY,		//!< ガードポイント当たりでしか受け付けない
		HI_LOW,			//!< 上下段自動ガード
	}

	//	構えモーション終了後の移動.
	public enum eEND_ANIM {
		/// <summary>
		/// STAND 0, SIT 1, FLOAT 2.
		/// </summary>
		STAND = 0,
		SIT,
		FLOAT,
	}

	//! エフェクトパーツIDX(搭乗中、ガード時のエフェクトは個別の番号が必要)
	public enum eEftHitType {
		/// <summary>
		/// Four hit kinds, 0 to 3, so Eft_Max is 4 and can size an array.
		/// </summary>
		Eft_CmnHitBite = 0,		//!< かみつき噛み傷
		Eft_CmnHitBrow,			//!< 打撃     青アザ
		Eft_CmnHitSlash,		//!< 斬撃     赤色線
		Eft_CmnHitShot,			//!< 弾丸突き 穴
		/// <summary>
		/// Count of the hit effect kinds.
		/// </summary>
		Eft_Max,
	}

	/// <summary>
	/// 発射系攻撃の種別
	/// </summary>
	public	enum eAtkProperty {
		/// <summary>
		/// INVALID 0, then BULLET 1 through STRIKE 9.
		/// </summary>
		INVALID = 0,		//!< --
		BULLET,				//!< 弾丸
		SHOT,				//!< 散弾
		BROW,				//!< 衝撃
		SLASH,				//!< 斬撃
		BEAT,				//!< 打撃
		KNIFE,				//!< 刺突
		BITE,				//!< 噛り付き
		GRAP,				//!< 吸収
		STRIKE,				//!< 激突
	}
	
	/// <summary>
	/// 弱点属性
	/// </summary>
	public	enum eAtkType {
		/// <summary>
		/// The real attack types run from SHOOT 1 to KNOCK 5. NUM is 6 because INVALID is counted
		/// too.
		/// </summary>
		INVALID = 0,
		SHOOT,		//!< 射撃
		RANGE,		//!< 範囲
		PIERCE,		//!< 貫通
		REFLECT,	//!< 反射
		KNOCK,		//!< 格闘
		/// <summary>
		/// NUM is a count, not an attack type, and has no range table or name.
		/// </summary>
		NUM,
		/// <summary>
		/// Aliases share values: RANGEBUF is 5 like KNOCK, and NONE and UNKNOWN are 0 like INVALID.
		/// Enum.ToString on a shared value may print any of the names, and a switch cannot list
		/// RANGEBUF and KNOCK as separate cases.
		/// </summary>
		RANGEBUF = KNOCK,	//!< 範囲バフ(誘導線の5本目)
		NONE = INVALID,		//!< 変更なし
		UNKNOWN = INVALID,	//!< 未設定
	}

	/// <summary>
	/// 属性の強弱関係
	/// </summary>
	public	enum eAffinity {
		/// <summary>
		/// NORMAL equals NONE, 0, so STRONG continues at 1 and WEAK at 2, and default(eAffinity) is
		/// the no-affinity case.
		/// </summary>
		NONE = 0,
		NORMAL = NONE,	//!< 強弱なし
		STRONG,
		WEAK,
	}

	/// <summary>
	/// NONE 0, then each wait kind counts up to VJOBEND 22.
	/// </summary>
	public enum eAnmWait {
		NONE = 0,
		STOP,
		MOTEND,
		TAKEON,
		FALL,
		ATKEND,
		ATKHIT,
		STIFFDMG,
		STIFFGUARD,
		STIFFUKEMI,
		STIFFDOWN,
		SCREENOUT,
		WALL,
		JOSTLE1,
		JOSTLE2,
		CHRJOSTLE,
		SCREENOUT2,
		VCOMBOSYNC,
		PADHOLD,
		HOMINGARRIVAL,
		HOMINGPADHOLD,
		HOMINGBEZIER,
		VJOBEND,
	}

	/// <summary>
	/// NONE 0 and nine awake kinds, HPUp 1 through HealUp 9.
	/// </summary>
	public enum eAwakeType {
		NONE = 0,
		HPUp,
		AttackUp,
		SpeedUp,
		CostDown,
		SkillLevelUp,
		Skill1Get,
		Skill2Get,
		Skill3Get,
		HealUp,
	}

	/// <summary>
	/// Eleven entries, FIRST_ATTACK 0 through BREAK_DMG_RATE 10.
	/// </summary>
	public enum eBreakInfo {
		FIRST_ATTACK = 0,
		BACK_ATTACK,
		BANKSHOT_ATTACK,
		WEAK_POINT,
		OVER_KILL,
		INSTANT_DEATH,
		FRIEND_ATTACK,
		COMBO_RATE,
		FIRST_ATTACK_RATE,
		BREAK_GAUGE_MAX,
		BREAK_DMG_RATE,
	}

	/// <summary>
	/// NONE -1 keeps L at 0, so L to D are 0 to 3 and NUM is 4, the button count.
	/// </summary>
	public enum eButton {
		NONE = -1,
		L = 0,
		M,
		S,
		D,
		NUM,
	}

	/// <summary>
	/// NONE 0, CHARACTER 1, STRENGTH 2, EVOLUTION 3, SELL 4, WEAPON 5.
	/// </summary>
	public enum eCardType {
		NONE = 0,
		CHARACTER,
		STRENGTH,
		EVOLUTION,
		SELL,
		WEAPON,
		/// <summary>
		/// Aliases of CHARACTER, not separate values, so CHARACTER is the only normal card type.
		/// </summary>
		NORMAL_MIN = CHARACTER,
		NORMAL_MAX = CHARACTER,
		ONE = CHARACTER,	//!< 通常カード(1枚もの)
		/// <summary>
		/// An implicit value counts on from the member before it, even an alias: after ONE (1),
		/// SKILL_1 is 2, HP_ATK 3 and AWAKEN 4. They therefore equal STRENGTH, EVOLUTION and SELL,
		/// and a value of 2 compares equal to both SKILL_1 and STRENGTH.
		/// </summary>
		SKILL_1,			//!< スキル強化素材
		HP_ATK,				//!< HP・攻撃強化素材
		AWAKEN,				//!< 覚醒素材(進化できる)
	}

	/// <summary>
	/// Every value is implicit, from NONE 0 to BREAK_QUK_COUNT 124. Inserting a member anywhere but
	/// at the end renumbers every later one, so any number stored elsewhere would then name a
	/// different condition.
	/// </summary>
	public enum eCondition {
		NONE = 0,
		GHOUL,
		HUMAN,
		GROUP,
		NAME,
		WEAPON,
		RARE,
		OVER_RARE,
		UNDER_RARE,
		AGREE_ELEMENT,
		AGREE_ATKTYPE,
		NUMBER_OF_CHR,
		HAVE_QUINQUE,
		FINE_QUINQUE,
		NUM_OF_QUINQUE,
		HPDOWNRATE_DOWN,
		HPDOWNRATE_UP,
		HP_DOWN,
		HP_UP,
		ALL_PLAYER,
		ALL_ENEMY,
		FEW_MEMBER_NUM,
		FINISHING_BROW,
		BOSS,
		ONEMORE,
		BITE_COUNT,
		COOP_COUNT,
		BREAK_QUINQUE,
		SEX,
		COND_PTM_FULFIL,
		COND_NOTWATHING,
		COND_EITHER,
		NOT_COND,
		TAKE_DEBUFF,
		STRONG_ELEMENT,
		WEAK_ELEMENT,
		SAME_ELEMENT,
		BACK_ATTACK,
		WALL_ATTACK,
		HIT_COUNT_OVER,
		HIT_COUNT_UNDER,
		NUM_OF_HITCOUNT,
		EXTEND,
		OVER_EXTEND,
		UNDER_EXTEND,
		DAMAGE_BUTT,
		DAMAGE,
		CONFUSE,
		BLEED,
		BOSS_SKILLREADY,
		BUFF_ON,
		NUMPER_OF_HPDOWN,
		NUMPER_OF_DAMAGE,
		TURN_OVER,
		MAINQUK_RARE,
		MAINQUK_OVER_RARE,
		MAINQUK_UNDER_RARE,
		SUBQUK_RARE,
		SUBQUK_OVER_RARE,
		SUBQUK_UNDER_RARE,
		SKILL_CHARGE,
		ASSIST_ATTACK,
		LEADER,
		AREA,
		OVER_SPEED,
		UNDER_SPEED,
		NUMBER_OF_PLAYER,
		NUMBER_OF_ENEMY,
		COUNT_OF_OVER_CHR,
		COUNT_OF_UNDER_CHR,
		COUNT_OF_OVER_PL,
		COUNT_OF_UNDER_PL,
		COUNT_OF_OVER_EM,
		COUNT_OF_UNDER_EM,
		OVER_ATTACK,
		UNDER_ATTACK,
		OVER_SKILLTURN,
		UNDER_SKILLTURN,
		SAME_SKILLTURN,
		NUMPER_OF_HPFINE,
		NUM_OF_BREAK_BOX,
		BREAK_BOX_NUM,
		FLAG_A_CHECK,
		FLAG_B_CHECK,
		HYBRID,
		QSMODE,
		RCGAUGE,
		OVER_RCGAUGE,
		UNDER_RCGAUGE,
		PARENT_COND,
		PARENT,
		NEAR_ENEMY,
		NEAR_PLAYER,
		FAR_ENEMY,
		FAR_PLAYER,
		NEAR_PARENT,
		FAR_PARENT,
		NUM_OF_NEAR_ENEMY,
		NUM_OF_NEAR_PLAYER,
		NUM_OF_SOME_PLAYER,
		NUM_OF_SOME_ENEMY,
		NUM_OF_TURN,
		SHOOT_1ST,
		SHOOT_2ND,
		SHOOT_3RD,
		SHOOT_JUMPSHOT,
		NOT_WALL_ATTACK,
		NUM_OF_DEBUFF,
		NUM_OF_BUFF,
		NUM_OF_EMALL_DEBUFF,
		NUM_OF_PLALL_EXTEND,
		NUM_OF_SKILLCOST,
		NUM_OF_BITE,
		NUM_OF_ASSIST,
		NUM_OF_BITE_TURN,
		NUM_OF_ASSIST_TURN,
		TURN_BITE_COUNT,
		TURN_ASSIST_COUNT,
		OVER_SKILLLV,
		UNDER_SKILLLV,
		SKILLLV,
		MAIN_QUINQUE_ID,
		SUB_QUINQUE_ID,
		NUM_OF_BREAK_QUK,
		BREAK_QUK_COUNT,
	}

	public enum eCutinType {
		/// <summary>
		/// NONE -1, then SPSkill 0 through Dead_Final 3.
		/// </summary>
		NONE = -1,
		SPSkill = 0,
		WallAction,
		Dead,
		Dead_Final,
	}

	public enum eDmgLabelEft {
		/// <summary>
		/// BACK_ATTACK 4 and its STRONG and WEAK variants, 5 and 6, repeat the plain STRONG 1 and
		/// WEAK 2 pattern.
		/// </summary>
		NONE = 0,
		STRONG,
		WEAK,
		HEAL,
		BACK_ATTACK,
		BACK_ATTACK_STRONG,
		BACK_ATTACK_WEAK,
	}

	public enum eElement {
		/// <summary>
		/// NONE is 4, not 0; default(eElement) is INVALID.
		/// </summary>
		INVALID = 0,
		SHARP,
		HARD,
		GALE,
		NONE,
	}

	public enum eEnemyAIType {
		/// <summary>
		/// Mob kinds are 0 to 3, boss kinds 4 to 6 and player kinds 7 and 8; the names are used
		/// exactly as spelled.
		/// </summary>
		Mob_AI_fool = 0,
		Mob_AI_easy,
		Mob_AI_nomal,
		Mob_AI_hard,
		Boss_AI_easy,
		Boss_AI_nomal,
		Boss_AI_hard,
		Player_AI_skill,
		Player_AI_skillattack,
	}

	public enum eEyeType {
		/// <summary>
		/// INVALID -1 keeps BOTH_EYES at 0.
		/// </summary>
		INVALID = -1,
		BOTH_EYES = 0,
		ONE_EYED_LEFT,
		ONE_EYED_RIGHT,
	}

	public enum eFilterType {
		/// <summary>
		/// Pierce 8, Reflect 9, Range 10, Shoot 11 and Knock 12 come in a different order from
		/// eAtkType, so a cast between the two enums does not line up.
		/// </summary>
		NONE = 0,
		Ghoul,
		Investigator,
		Quinque,
		Mask,
		Sharp,
		Hard,
		Gale,
		Pierce,
		Reflect,
		Range,
		Shoot,
		Knock,
		Combine,
		Evolution,
		AwakeItem,
		TradeItem,
		MaskParts,
	}

	public enum eFlickButton {
		/// <summary>
		/// FL_L2M 0 through FL_D_LEFT 12, so FL_NUM is 13.
		/// </summary>
		NONE = -1,
		FL_L2M = 0,
		FL_M2L,
		FL_M2S,
		FL_S2M,
		FL_L2S,
		FL_S2L,
		FL_L_UP,
		FL_L_DOWN,
		FL_L_LEFT,
		FL_L_RIGHT,
		FL_S_UP,
		FL_S_DOWN,
		FL_D_LEFT,
		FL_NUM,
	}

	public enum eFrameLevel {
		/// <summary>
		/// Lv0 equals NONE, 0, so F1 is 1, F5 is 5 and MAX is 6.
		/// </summary>
		NONE = 0,
		Lv0 = NONE,
		F1,
		F2,
		F3,
		F4,
		F5,
		MAX,
	}

	public enum eHitSE {
		/// <summary>
		/// NONE -1 keeps BASH at 0. mHitSeTextLink maps text effects onto these values, with
		/// WALLRUN and GRAP mapped to NONE.
		/// </summary>
		NONE = -1,
		BASH = 0,
		SLASH,
		GUN,
		SHOT,
		BASH_FINISH,
		SLASH_FINISH,
	}

	public enum eKamenConditions {
		/// <summary>
		/// Numbering starts at 1, not 0, so a default-initialised field holds no valid member.
		/// </summary>
		None = 1,
		/// <summary>
		/// AttackType 2 through Rare 9.
		/// </summary>
		AttackType,
		GroupId,
		Attribute,
		SexId,
		CharaId,
		OverRare,
		UnderRare,
		Rare,
	}

	public enum eLimitBreakEffect {
		/// <summary>
		/// NONE -1, then SelfHealing 0 through SupportAdd 8.
		/// </summary>
		NONE = -1,
		SelfHealing = 0,
		AttackTypeUp,
		LeaderSkillUp,
		MainSlotOpen,
		SubSlotOpen,
		EquipCostAdd,
		EquipCostAdd2,
		EquipCostAdd3,
		SupportAdd,
	}

	public enum eLimitLevel {
		/// <summary>
		/// Level0 to Level4 are 0 to 4, and every later name is an alias of one of them; for
		/// example ATTACK_EXTEND is 3 and QUINQUE_ACTIVESKILL_LV1 is 2.
		/// </summary>
		Level0 = 0,
		Level1,
		Level2,
		Level3,
		Level4,
		/// <summary>
		/// Most names below are aliases of Level0..Level4 giving the unlock level of a feature.
		/// Several share a value, so a switch on this enum cannot list them separately.
		/// </summary>
		LevelMax = Level4,
		GHOUL_REGENE = Level1,
		MAINSLOT_OPEN = Level1,
		PASSIVE_SKILL_OPEN = Level1,
		QUINQUE_CONTROL_UP = Level2,
		ATTACK_EXTEND = Level3,
		LEADERSKILL_EX = Level4,
		GHOUL_ACTIVESKILL_LV1 = Level1,
		GHOUL_ACTIVESKILL_LV2 = Level2,
		GHOUL_ACTIVESKILL_LV3 = Level3,
		GHOUL_ACTIVESKILL_LV4 = Level4,
		/// <summary>
		/// The quinque skill levels sit one step above the ghoul ones: QUINQUE_ACTIVESKILL_LV1
		/// equals Level2, while GHOUL_ACTIVESKILL_LV1 equals Level1.
		/// </summary>
		QUINQUE_ACTIVESKILL_LV1 = Level2,
		QUINQUE_ACTIVESKILL_LV2 = Level3,
		QUINQUE_ACTIVESKILL_LV3 = Level4,
	}

	public enum eMaterialType {
		/// <summary>
		/// DEFAULT 0, WALLACT_AURA 1, BERSERK 2.
		/// </summary>
		DEFAULT = 0,
		WALLACT_AURA,
		BERSERK,
	}

	public enum ePersonality {
		INVALID = 0,
		TOUGH,
		NORMAL,
		CUTE,
	}

	public enum ePriorityCoef {
		/// <summary>
		/// The names are lower case with underscores and run from hp_priority_coef 0 to
		/// element_priority_coef 3.
		/// </summary>
		hp_priority_coef = 0,
		atk_priority_coef,
		friend_priority_coef,
		element_priority_coef,
	}

	public enum eQsBase {
		INVALID = 0,
		GHOUL_BASE,
		HUMAN_BASE,
	}

	public enum eRace {
		/// <summary>
		/// UNKNOWN and None both equal INVALID, 0, so GHOUL continues at 1, HUMAN 2, QUINQUE 3,
		/// HYBRID 4 and MASK 5.
		/// </summary>
		INVALID = 0,
		UNKNOWN = INVALID,
		None = INVALID,
		GHOUL,
		HUMAN,
		QUINQUE,
		HYBRID,
		MASK,
		/// <summary>
		/// Ghoul and Investigator are aliases, 1 and 2.
		/// </summary>
		Ghoul = GHOUL,			//!< 喰種
		Investigator = HUMAN,	//!< 捜査官
	}

	public enum eRangeLevel {
		/// <summary>
		/// Each RANGE_LEVELn has the value n - 1, so RANGE_LEVEL1 is 0 and RANGE_LEVEL99 is 98; the
		/// range tables are keyed on these values.
		/// </summary>
		RANGE_LEVEL1 = 0,
		RANGE_LEVEL2,
		RANGE_LEVEL3,
		RANGE_LEVEL4,
		RANGE_LEVEL5,
		RANGE_LEVEL6,
		RANGE_LEVEL7,
		RANGE_LEVEL8,
		RANGE_LEVEL9,
		RANGE_LEVEL10,
		RANGE_LEVEL11,
		RANGE_LEVEL12,
		RANGE_LEVEL13,
		RANGE_LEVEL14,
		RANGE_LEVEL15,
		RANGE_LEVEL16,
		RANGE_LEVEL17,
		RANGE_LEVEL18,
		RANGE_LEVEL19,
		RANGE_LEVEL20,
		RANGE_LEVEL21,
		RANGE_LEVEL22,
		RANGE_LEVEL23,
		RANGE_LEVEL24,
		RANGE_LEVEL25,
		RANGE_LEVEL26,
		RANGE_LEVEL27,
		RANGE_LEVEL28,
		RANGE_LEVEL29,
		RANGE_LEVEL30,
		RANGE_LEVEL31,
		RANGE_LEVEL32,
		RANGE_LEVEL33,
		RANGE_LEVEL34,
		RANGE_LEVEL35,
		RANGE_LEVEL36,
		RANGE_LEVEL37,
		RANGE_LEVEL38,
		RANGE_LEVEL39,
		RANGE_LEVEL40,
		RANGE_LEVEL41,
		RANGE_LEVEL42,
		RANGE_LEVEL43,
		RANGE_LEVEL44,
		RANGE_LEVEL45,
		RANGE_LEVEL46,
		RANGE_LEVEL47,
		RANGE_LEVEL48,
		RANGE_LEVEL49,
		RANGE_LEVEL50,
		RANGE_LEVEL51,
		RANGE_LEVEL52,
		RANGE_LEVEL53,
		RANGE_LEVEL54,
		RANGE_LEVEL55,
		RANGE_LEVEL56,
		RANGE_LEVEL57,
		RANGE_LEVEL58,
		RANGE_LEVEL59,
		RANGE_LEVEL60,
		RANGE_LEVEL61,
		RANGE_LEVEL62,
		RANGE_LEVEL63,
		RANGE_LEVEL64,
		RANGE_LEVEL65,
		RANGE_LEVEL66,
		RANGE_LEVEL67,
		RANGE_LEVEL68,
		RANGE_LEVEL69,
		RANGE_LEVEL70,
		RANGE_LEVEL71,
		RANGE_LEVEL72,
		RANGE_LEVEL73,
		RANGE_LEVEL74,
		RANGE_LEVEL75,
		RANGE_LEVEL76,
		RANGE_LEVEL77,
		RANGE_LEVEL78,
		RANGE_LEVEL79,
		RANGE_LEVEL80,
		RANGE_LEVEL81,
		RANGE_LEVEL82,
		RANGE_LEVEL83,
		RANGE_LEVEL84,
		RANGE_LEVEL85,
		RANGE_LEVEL86,
		RANGE_LEVEL87,
		RANGE_LEVEL88,
		RANGE_LEVEL89,
		RANGE_LEVEL90,
		RANGE_LEVEL91,
		RANGE_LEVEL92,
		RANGE_LEVEL93,
		RANGE_LEVEL94,
		RANGE_LEVEL95,
		RANGE_LEVEL96,
		RANGE_LEVEL97,
		RANGE_LEVEL98,
		RANGE_LEVEL99,
		/// <summary>
		/// Both MAX names alias RANGE_LEVEL99 (98) rather than a count. The clamps use MAX-1.
		/// </summary>
		RANGE_LEVEL_MAX = RANGE_LEVEL99,
		SKILL_RANGE_LEVEL_MAX = RANGE_LEVEL99,
	}

	public enum eSPATKCHK {
		/// <summary>
		/// BASIC 0 through NODEFAULT 5.
		/// </summary>
		BASIC = 0,
		NORSAME,
		NORMAL,
		ATTACK,
		DAMAGE,
		NODEFAULT,
	}

	public enum eSex {
		/// <summary>
		/// NONE -1 keeps MAN at 0 and WOMAN at 1.
		/// </summary>
		NONE = -1,
		MAN = 0,
		WOMAN,
	}

	public enum eSortType {
		/// <summary>
		/// NONE 0 through ItemNum 17.
		/// </summary>
		NONE = 0,
		Rare,
		Level,
		Attribute,
		AttackType,
		Evolution,
		Awake,
		QuinqueCost,
		CreateDate,
		HP,
		Attack,
		Speed,
		Race,
		Price,
		CardNo,
		Cost,
		ItemType,
		ItemNum,
	}

	public enum eSupportSkill {
		/// <summary>
		/// NONE -1, then SPEEDUP 0 through DELAY 6.
		/// </summary>
		NONE = -1,
		SPEEDUP = 0,
		ATKUP,
		ATKUP_SLOW,
		RECOVERY,
		DAMAGE,
		REDUCTION,
		DELAY,
	}

	public enum eTAKEON {
		/// <summary>
		/// All values are negative, presumably so they cannot collide with non-negative values used
		/// in the same field.
		/// </summary>
		DEFAULT = -1,
		/// <summary>
		/// The values count down from DEFAULT -1 to DISABLE -4.
		/// </summary>
		NONE = -2,
		FLOATOFF = -3,
		DISABLE = -4,
	}

	public enum eTeam {
		/// <summary>
		/// _1P 0, _2P 1 and NUM 2, the team count.
		/// </summary>
		_1P = 0,
		_2P,
		NUM,
	}

	public enum eTextEft {
		/// <summary>
		/// Each X_FINISH is X + 11: BULLET 0 gives BULLET_FINISH 11 and BITE 7 gives BITE_FINISH
		/// 18. WALLRUN 8 and GRAP 9 have no finish twin, and FINISH itself is 10.
		/// </summary>
		NONE = -1,
		BULLET = 0,
		WING,
		SCALES,
		SHELL,
		TALE,
		UNARMED,
		WALLBASH,
		BITE,
		WALLRUN,
		GRAP,
		FINISH,
		BULLET_FINISH,
		WING_FINISH,
		SCALES_FINISH,
		SHELL_FINISH,
		TALE_FINISH,
		UNARMED_FINISH,
		WALLBASH_FINISH,
		BITE_FINISH,
	}

	public enum eTreasure {
		/// <summary>
		/// NONE -1, then SUPER_RARE 0 through PLAYER_CAGE 4.
		/// </summary>
		NONE = -1,
		SUPER_RARE = 0,
		RARE,
		NORMAL,
		COIN,
		PLAYER_CAGE,
	}


	/// <summary>攻撃タイプの別名(eAtkType の値)</summary>
	public static class eAttackType {
		/// <summary>
		/// eAttackType.NONE is an eAtkType constant equal to INVALID, 0, and not a value of a
		/// separate enum.
		/// </summary>
		public const eAtkType NONE = eAtkType.NONE;
	}

	/// <summary>ゲームモードの別名(ストーリー = 通常クエスト)</summary>
	public static class eGameMode {
		/// <summary>
		/// STORY is the same constant as Define.eGameMode.Normal, so comparing a mode against
		/// either name gives the same result.
		/// </summary>
		public const Define.eGameMode STORY = Define.eGameMode.Normal;
	}

	/// <summary>キャラクタ状態(mChrF)の状態ビット</summary>
	public enum eChrState : uint {
		/// <summary>
		/// The enum uses uint so its values match CHRF bits 27 to 29, 0x08000000, 0x10000000 and
		/// 0x20000000; combining one with a uint flag word still needs an explicit cast.
		/// </summary>
		BEGIN_SP	= CHRF._27,	//!< 必殺技開始
		CAN_ATK		= CHRF._28,	//!< 攻撃可能
		RESET_FLAG	= CHRF._29,	//!< フラグリセット要求
	}

	// 行動コードが使うフラグビットの別名(各フラグワードの定義ビットに対応)
	// mAnmF
	public const uint eANM_idle			= ANMF.STAND;			//!< 待機
	/// <summary>
	/// eANM_dmg_normal and eANM_dmg are both ANMF.DAMAGE, 0x20000, so either name tests the same
	/// bit.
	/// </summary>
	public const uint eANM_dmg_normal	= ANMF.DAMAGE;			//!< 通常ダメージ
	public const uint eANM_dmg			= ANMF.DAMAGE;			//!< ダメージ
	public const uint eANM_dmg_down		= ANMF.DOWN;			//!< ダウンダメージ
	public const uint eANM_dmg_shock	= ANMF.BUTT;			//!< 吹っ飛びダメージ
	public const uint eANM_grd			= ANMF.GUARD;			//!< ガード
	public const uint eANM_skill		= ANMF.SPATK;			//!< スキル
	/// <summary>
	/// Two bits, 0x3000. (word &amp; eANM_isspatk_any) != 0 is true for either SPATK or EXATK,
	/// while == eANM_isspatk_any needs both.
	/// </summary>
	public const uint eANM_isspatk_any	= ANMF.SPATK | ANMF.EXATK;	//!< 必殺/覚醒攻撃のどれか
	public const uint eANM_nxt			= ANMF.CHANGE;			//!< 次のアニメへ
	/// <summary>
	/// eANM_loop, eANM_nlp_now and eANM_nxt map to DEFAULT, TURN and CHANGE, all three of which are
	/// in ANMF.NORMAL.
	/// </summary>
	public const uint eANM_loop			= ANMF.DEFAULT;			//!< ループアニメ
	public const uint eANM_nlp_now		= ANMF.TURN;			//!< 非ループ再生中
	public const uint eANM_qui_now		= ANMF.SHOT;			//!< 武器アクション中
	/// <summary>
	/// ANMF._31 is not in NORMAL, and ANMF.ANMCLEAR is 0, so neither ANMF mask contains it.
	/// </summary>
	public const uint eANM_qui_pend		= ANMF._31;				//!< 武器アクション保留
	// mChrF
	public const uint eCHR_isdead		= CHRF.DEAD;			//!< 死亡
	public const uint eCHR_nolife		= CHRF.DEADPASS;		//!< 体力なし
	public const uint eCHR_noard		= CHRF.NOACTIVE;		//!< 行動不可
	/// <summary>
	/// CHRF._30 is outside both INITCLEAR and ANMCLEAR.
	/// </summary>
	public const uint eCHR_TreasureLife	= CHRF._30;				//!< 宝箱の体力
	// mDmgF
	public const uint eDMG_down			= DMGF.DOWN;			//!< ダウン
	public const uint eDMG_butsdn		= DMGF.FLOAT;			//!< 吹っ飛びダウン
	public const uint eDMG_longstiff	= DMGF.STUN;			//!< 長い硬直
	/// <summary>
	/// DMGF._27 is 0x08000000; DMGF.ANMCLEAR is 0, so animation clears never touch any of these.
	/// </summary>
	public const uint eDMG_recover		= DMGF._27;				//!< 回復
	// mEt2F
	public const uint eET2_HITSTOP		= ET2F.STIFFKEEP;		//!< ヒットストップ
	public const uint eET2_PUSH_OTHERCHR	= ET2F.WALLSTICK;	//!< 他キャラを押す
	public const uint eET2_REPRISE_ATK	= ET2F.REVERSALACCEPT;	//!< 再攻撃
	public const uint eET2_TreasureMonster	= ET2F.TREASURE;	//!< 宝箱モンスター
	// mEtcF
	public const uint eETC_UD			= ETCF.AOMUKE;			//!< 上下(あおむけ)
	public const uint eETC_DU			= ETCF.UTUBUSE;			//!< 下上(うつぶせ)
	public const uint eETC_ENABLE_GAME	= ETCF.FLOOR;			//!< ゲーム有効
	public const uint eETC_ENABLE_TURN	= ETCF.CANCEL;			//!< ターン有効
	public const uint eETC_ENABLE_GUARD	= ETCF.THROW;			//!< ガード有効
	public const uint eETC_NEXTANIM		= ETCF.MOREJUMP;		//!< 次のアニメ
	public const uint eETC_PUSH_ON		= ETCF.BOUND;			//!< 押し判定あり
	public const uint eETC_PUSH_MUSKLE	= ETCF.HVR;				//!< 押し強度
	// mNotF
	public const uint eNOT_ENABLE_PAD	= NOTF.LEVER;			//!< 入力有効
	public const uint eNOT_qui			= NOTF.ACT;				//!< 武器行動済み
	// mPrgF
	public const uint ePRG_next			= PRGF.ANMCHGFRM;		//!< 次の動作へ
	public const uint ePRG_nxt			= PRGF.ANMCHGFRM;		//!< 次の動作へ
	public const uint ePRG_nownow		= PRGF.ACTIVE;			//!< 開始直後
	public const uint ePRG_pass			= PRGF.DEFAULT;			//!< 通過
	/// <summary>
	/// PADREV and DMGRECOVER are kept by PRGF.DMGNOCLEAR, as are DMGFRM, KABE, BODY and FALL.
	/// </summary>
	public const uint ePRG_padrev		= PRGF.PADREV;			//!< 方向反転
	public const uint ePRG_dmgr			= PRGF.DMGRECOVER;		//!< ダメージ回復
	public const uint ePRG_dmstop		= PRGF.DMGFRM;			//!< ダメージ停止
	public const uint ePRG_bstop		= PRGF.KABE;			//!< 壁で停止
	public const uint ePRG_btrans		= PRGF.BODY;			//!< 体当たり移行
	public const uint ePRG_bcnato		= PRGF.FALL;			//!< 落下後
	/// <summary>
	/// CANCELATK and CMBINVALID are in neither DMGNOCLEAR nor ANMCLEAR.
	/// </summary>
	public const uint ePRG_cnr			= PRGF.CANCELATK;		//!< キャンセル
	public const uint ePRG_cnr_skl		= PRGF.CMBINVALID;		//!< スキルキャンセル
	// mStateF
	public const uint eSTAT_SSCNGING	= STATEF._27;			//!< 形態変化中
	public const uint eSTAT_SSCNGLOCK	= STATEF._28;			//!< 形態変化ロック
	public const uint eSTAT_SSFAIL		= STATEF._29;			//!< 形態変化失敗
	public const uint eSTAT_PASSSKLLOCK	= STATEF._30;			//!< パッシブスキルロック
}
