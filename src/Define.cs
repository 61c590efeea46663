/*
 * Gathers game-wide fixed values in one static class. It has enums for game modes, tutorial ids
 * and steps, battle progress and results, win conditions and map ids. It also has numeric caps,
 * folder paths, tag names, layer numbers, dialog layout values and reload intervals. There is no
 * logic here; other code reads these members directly. The const caps are copied into calling code
 * at compile time, and most other fields are static readonly and read at run time. Tutorial_mapId,
 * Tutorial_partId, CameraVanishDistance and FRIEND_BATTLE_TITLE are plain statics that can be
 * reassigned.
 */
using UnityEngine;
using System.Collections.Generic;

// ============================================================ //
/// <summary>
/// 各種データ定義クラス。
/// ゲーム内の固定値はここで定義する。
/// </summary>
public static class Define
{
	//===========================================//
	/* 共通 */
	//===========================================//

	//ゲームのモード
	public enum eGameMode
	{
		/// <summary>
		/// Values count up from 0 in order, so Raid is 6.
		/// </summary>
		Normal,			///通常
		Pvp23Ghost,		///PVP23(亡霊)
		Pvp23Boss,		///PVP23(ボス)
		Pvp24Ghost,		///PVP24(亡霊)
		Pvp24Boss,		///PVP24(ボス)
		FriendBattle,	///友情バトル(模擬戦)
		Raid,			///レイド
		/// <summary>
		/// STORY equals Normal (0), so it compares equal to it and a switch cannot give it a case
		/// separate from Normal.
		/// </summary>
		STORY = Normal,	///通常(ストーリー)の別名
		/// <summary>
		/// QUEST is a second alias for 0, so parsing either alias name yields the same value as
		/// Normal.
		/// </summary>
		QUEST = Normal,	///通常(クエスト)の別名
	}
	///表示上の所持金最大値
	public const int MAX_DISP_MONEY = 999999;
	/// <summary>
	/// Unlike the static readonly fields below, these const values are compiled into each caller,
	/// so changing one needs those callers rebuilt.
	/// </summary>
	public const int MAX_DISP_BOX = 99;
	///最大ターン数
	public const int MAX_TURN_NUM = 999;
	///最大ウェーブ数
	public const int MAX_WAVE_NUM = 99;
	///スキルの最大所持数
	public const int MAX_SKILL_NUM = 99;
	///ステージの当たり判定用
	public const float STAGE_COLLISION_SIZE = 15.0f;

	//===========================================//
	/* DefaultID */
	//===========================================//

	/// デフォルトカテゴリID
	public static readonly int _default_categ_number = 1;
	/// デフォルトステージID
	public static readonly int _default_stage_number = 1;
	/// シーン遷移時の最小待機時間
	public static readonly float[] _boot_scene_time_collection = new float[] { 0.5f, 1.0f, 0.5f, 0.0f, 0.8f };

	//===========================================//
	/* フォルダ名等 */
	//===========================================//

	/// キャラフォルダ
	public static readonly string _folder_character = "Prefabs/Enemy";
	/// エフェクトフォルダ
	public static readonly string _folder_effect = "Prefabs/Effect/mm";
	/// サウンドフォルダ
	public static readonly string _folder_sound = "Sound/BGM";

	/// タグ名
	/// プレイヤー
	public static readonly string _tag_players = "Players";
	/// エネミー
	public static readonly string _tag_enemys = "Enemys";
	/// 基本ステータス設定ファイル名
	public static readonly string _setting_common = "common";

	/// レイヤー番号
	/// レイヤー1
	public static readonly int _layer_Layer3D = 9;
	/// レイヤー2
	public static readonly int _layer_UIBack = 10;
	/// レイヤー3
	public static readonly int _layer_Screen = 20;
	/// レイヤー4
	public static readonly int _layer_Map = 21;
	/// レイヤー5
	public static readonly int _layer_Field = 22;
	/// レイヤー6
	public static readonly int _layer_Cutin = 23;
	/// Canvasサイズ横
	public static readonly int screen_manualWidth = 600;
	/// Canvasサイズ縦
	public static readonly int screen_manualHeight = 800;

	/// 画面外透明度
	public static readonly float _telop_alpha_offscreen = 0.7f;

	//===========================================//
	/* バトル */
	//===========================================//

	/// バトル開始カウント
	public static readonly float[] _gamestart_timers = new float[] { 2.0f, 1.0f, 3.5f, 3.0f };

	//===========================================//
	/* ダイアログ　*/
	//===========================================//

	/// ダイヤログ　ヘッダー
	public static readonly string _dialog_head_text = "Information";
	/// メッセージフォーマット
	public static readonly string _dialog_head_message_format = "{0}";
	/// ダイアログメッセージフォーマット
	public static readonly string _dialog_message_format = "{0}";
	/// ダイアログ枠高さ余白
	public static readonly int _dialog_margin_height = 50;
	/// ダイアログ枠幅余白
	public static readonly int _dialog_margin_width = 100;
	/// 改行最大量
	public static readonly int _dialog_maxLineCount = 10;
	/// ポップアップ用メッセージフォーマット
	public static readonly string _information_message_format = "[6d6d6d]{0}";
	/// インフォメーション枠高さ余白
	public static readonly int _information_margin_height = 0;
	/// インフォメーション枠幅余白
	public static readonly int _information_margin_width = 100;
	/// インフォメーション改行最大量
	public static readonly int _information_maxLineCount = 4;
	public static readonly float _information_message_closetime = 3.0f;
	/// <summary>
	/// The lobby popup has its own copies of the information layout values, so each can be changed
	/// without affecting the other.
	/// </summary>
	public static readonly string _lobby_information_message_format = "{0}";
	/// インフォメーション枠高さ余白
	public static readonly int _lobby_information_margin_height = 0;
	/// インフォメーション枠幅余白
	public static readonly int _lobby_information_margin_width = 100;
	/// インフォメーション改行最大量
	public static readonly int _lobby_information_maxLineCount = 4;
	public static readonly float _lobby_information_message_closetime = 3.0f;
	//===========================================//
	/* SNS機能　*/
	//===========================================//

	/// 　ツイートキー
	public static readonly string _twitter_key = "YOUR_TWITTER_CONSUMER_KEY";
	/// 　ツイートシークレット
	public static readonly string _twitter_secret = "YOUR_TWITTER_CONSUMER_SECRET";
	//===========================================//
	/* パラメータ上限 */
	//===========================================//

	///有償ポイント最大値
	public static readonly int _paid_point_max = int.MaxValue;
	///ゲーム内通貨最大値
	public static readonly int _money_max = 99999999;
	///フレンドポイント最大値
	public static readonly int _friend_point_max = 99999999;
	///デッキ化キャラの数
	public static readonly int _deck_unit_num = 3;
	///転生上限値
	public static readonly int _rebirth_max = 4;
	///進化素材上限値
	public static readonly int _evolution_material_max = 10;

	/// カード表示座標オフセット
	public static readonly int _card_list_offset_x = 5;

	///PVPスタミナ回復に必要なポイント
	public static readonly int _paid_point_needed_to_pvp_stamina_recover = 1;
	///PVP23に必要なスタミナ
	public static readonly int _pvp_stamina_needed_to_pvp23 = 1;
	///PVP24に必要なスタミナ
	public static readonly int _pvp_stamina_needed_to_pvp24 = 1;

	/// 強制リロード間隔(秒)
	public static readonly float _span_reload_pvpmenu = 60.0f;
	/// 強制リロード間隔(秒)
	public static readonly float _span_reload_bannerlist = 60.0f;
	/// 強制リロード間隔(秒)
	public static readonly float _span_reload_gachamenu = 60.0f;

	///チュートリアルに入ることができるMAP取得用
	public static int Tutorial_mapId = 1;
	///チュートリアルに配置できるキャラのID取得用
	public static int Tutorial_partId = 1044;

	/// キャラクターごとの視界範囲
	public static Dictionary<int, float> CameraVanishDistance = new Dictionary<int, float>()
	{
		{ 1, 12f},
		{ 2, 12f},
		{ 3,  8f},
		{ 4,  5f},
		{ 5, 11f},
	};
	/// タイトル
	public static string FRIEND_BATTLE_TITLE = "模擬戦";

	/// マスクパーツ達成タイプ
	public enum eMaskPartsSuccessType
	{
		/// <summary>
		/// Invalid is -1 and the rest count up from 0, so Normal is 0 and SuitUltraSuccess is 5.
		/// </summary>
		Invalid = -1, 	 /// 無効
		Normal,			 /// ノーマル
		Success,		 /// 達成した時
		UltraSuccess,	 /// ウルトラ達成した時	
		SuitNormal,		 /// スーツノーマル
		SuitSuccess,	 /// スーツ達成
		SuitUltraSuccess,/// スーツウルトラ達成
	};

	/// アイテムカテゴリ
	public enum eItemCategoryType
	{
		/// <summary>
		/// Numbering starts at 1, giving LimitBreak 2 through MaskParts 5, so a zero value matches
		/// no member.
		/// </summary>
		Strengthening = 1,	/// 強化アイテム
		LimitBreak,			/// 限界突破
		AwakeItem,			/// 覚醒アイテム
		TradeItem,			/// 交換アイテム
		MaskParts,			/// マスクパーツ
	};

	//============================================================//
	/*
	チュートリアルID
	*/
	//============================================================//

	public enum eTutorialID
	{
		/// <summary>
		/// Every member has an explicit value, from 1 to 27 with no gaps.
		/// </summary>
		name = 1,				/// 名前設定
		op_beginadv = 2,		/// 序文	
		/// <summary>
		/// Failed and success entries alternate per area, with each failed entry on an odd id and
		/// its success entry on the next even one.
		/// </summary>
		area01_failed = 3,
		area01_success = 4,
		area02_om_failed = 5,
		area02_om_success = 6,
		area02_failed = 7,
		area02_success = 8,
		area03_failed = 9,
		area03_success = 10,
		area04_failed = 11,
		area04_success = 12,
		area05_failed = 13,
		area05_success = 14,
		op_endadv = 15,			/// ラスト
		menu = 16,				///メニューシーン
		story = 17,				///ストーリー
		hensei = 18,			///編成
		strengthing = 19,		///強化
		evolution = 20,			///進化
		arousal = 21,			///覚醒
		subquinque = 22,
		shop = 23,				///ショップ
		gasha = 24,				///ガシャ
		pvp23 = 25,
		pvp24 = 26,
		allstoryend = 27,
	}

	/// チュートリアル進捗状態
	public enum eTutorialState
	{
		/// <summary>
		/// NONE is 0, so an unset value reads as NONE; INIT is 1 and READED is 2.
		/// </summary>
		NONE = 0,
		INIT,
		READED
	};

	/// チュートリアルステップ
	public enum eTutorialStep
	{
		/// <summary>
		/// Members without a value follow the one before. That gives First_Game 1, WaveClear1st 2,
		/// Assist 4, Skill 5 and Quinque 7. After Story = 91, the run Hensei, Shop, Gasha, Pvp23,
		/// Pvp24 takes 92 to 96. Event, Evolution, SubQuinque, Strength and Arousal are set
		/// explicitly.
		/// </summary>
		None = 0,
		First_Game,
		WaveClear1st,
		Extend = 3,
		Assist,
		Skill,
		Boss = 6,
		Quinque,
		Menu = 8,
		Story = 91,
		Hensei,
		Shop,
		Gasha,
		Pvp23,
		Pvp24,
		Event = 12,
		Evolution = 10,
		SubQuinque = 13,
		Strength = 14,
		Arousal = 15,
	}

	/// バトル進行定義
	public enum eBattleProgress
	{
		/// <summary>
		/// INVALID is -1, so default(eBattleProgress) is STARTUP (0), not INVALID.
		/// </summary>
		INVALID				= -1,			///< 無効値
		STARTUP				= 0,			///< バトル用データ準備中
		INGAME				= 1,			///< ゲーム中
		LOSE				= 2,			///< 敗北
		GAMEOVER			= 3,			///< 終了状態
		CONTINUE_WAIT		= 4,			///< コンティニュー待ち
		START_ID_PUBLISH	= 5,
		STAMINA_USE			= 6,			///< スタミナ使用
	};
	
	/// バトル結果定義
	public enum eBattleResult
	{
		/// <summary>
		/// LOSE is 0 and WIN is 1, so an unset eBattleResult reads as LOSE rather than INVALID.
		/// </summary>
		INVALID			= -1,	///< 無効値
		LOSE,				///< 負け
		WIN,				///< 勝利
	};
	
	/// キャンペーン種類定義
	public enum eCampaignType
	{
		/// <summary>
		/// Only 2 and 3 are defined, so casting any other number gives a value that matches no
		/// member.
		/// </summary>
		EXP = 2,				///< 経験値
		COIN = 3,				///< コイン
	};

	/// 勝利条件定義
	public enum eWinCondition
	{
		/// <summary>
		/// Here INVALID is 0, so an unset value reads as INVALID.
		/// </summary>
		INVALID				= 0,			///< 無効値
		ALL_KILL			= 1,			///< 全滅:全てのキャラクターを倒す
		TARGET_KILL			= 2,			///< 特定のキャラクターを倒す
		ALL_KILL_INTIME		= 3,			///< 時間指定全滅
		TARGET_KILL_INTIME	= 4,			///< 時間指定特定撃破
		TIMEOVER			= 5,			///< 時間切れ
	};

	/// バトル開始タイプ
	public enum eStartType
	{
		INVALID				= 0,			///< 無効値
		SINGLE_FLOW			= 1,			///< 通常時
		STARTID_FLOW		= 2,			///< StartID時
	};

	/// マップID定義
	public enum eMapID
	{
		/// <summary>
		/// Ids 6 to 9 are not defined, so SideStory at 10 does not follow on from FriendBattle.
		/// </summary>
		Invalid				=  0,		/// 無効
		Normal				=  1,		/// 通常クエスト
		Event				=  2,		/// イベントクエスト
		Pvp23				=  3,		/// PVP23
		Pvp24				=  4,		/// PVP24
		FriendBattle		=  5,		/// 友情バトル（模擬戦）
		SideStory			= 10,		/// サイドストーリー
	};
}
