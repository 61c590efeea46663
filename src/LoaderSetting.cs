/*
 * Holds the loader's configuration: serialized options, constants and lookup tables for building
 * resource paths, plus several serializable groups of settings. Awake stores the component in the
 * static instance field, and most static and forwarding properties read through that field, so
 * they can only be used after Awake has run. Forwarding properties read straight from the nested
 * Setting_* objects, which must be assigned in the inspector before use. The pathType tables pair
 * each kind of resource with a bundle name, a directory prefix and a format string, with separate
 * remote and local variants.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Main loader setting.
/// Ver.20130509
/// </summary>
public class LoaderSetting : LoaderSetting_Method 
{
	/// <summary>
	/// アセットバンドルリストのファイル種別
	/// </summary>
	public enum AssetBundleListNameType
	{
		Common,
		Debug1,
	}

	/// <summary>
	/// Chooses which asset bundle list variant is used; Common is both the enum's first member and
	/// the serialized default.
	/// </summary>
	public AssetBundleListNameType Current_AssetBundleList_Name = AssetBundleListNameType.Common;



	/// <summary>
	/// Set in Awake to the last instance that woke; every static forwarding property below
	/// dereferences it, so reading one earlier throws a NullReferenceException.
	/// </summary>
	public static LoaderSetting instance;

	public const float audio_fadeout_time = 60.0f; // 音声再生終了時、後ろにひっついて移動するオブジェクトのフェードアウトに要する時間.
	public const int android_tutorial_complete = 41842;
	public const int android_appid = 0;
	public const string android_appkey = "YOUR_ANDROID_APP_KEY";
	public const int ios_tutorial_complete = 41843;
	public const int ios_appid = 0;
	public const string ios_appkey = "YOUR_IOS_APP_KEY";

	// ノード情報使用設定.
	public bool USE_GARRIREX_KTID = false; // default false.
	public bool USE_ACCOUNT_MEMORY = false; // default false.
	public bool USE_KTID_CUSTOM_BACKUP_ID = false; // default false.
	public string KTID_CUSTOM_BACKUP_ID = "01234567890123456789"; // default 01234567890123456789.

	// バージョン.
	public static readonly string library_version = "1.0.3515";
	public string APP_ID;
	public string android_bundleIdentifier;
	public int targetFrameRate = 60;
	[SerializeField]
	public int	expirationDelay = -1;
	[SerializeField]
	public int maximumAvailableDiskSpace = -1;
	public float LOADING_DIALOG_TIME = 0.5f;
	public string LOG_DATA_VERSION = "1406100001";
	public string SAVEGAME_ACCOUNT = "1403190005";
	public string SAVEGAME_VERSION = "1403190005";
	public string CLIENT_VERSION = "1.01.00";
	[System.NonSerialized]
	public string COPYRIGHT_STRING = "2014 Evnodor Co., Ltd. All Rights reserved.";

	// グローバルフォント.
	public string DefaultFont = "UI/Fonts/FOT-MatissePro-EB";
	[SerializeField]
	UnityEngine.Font _getDefaultFont;
	/// <summary>
	/// Loads the font lazily on first read and caches it in the serialized field, so a font
	/// assigned in the inspector skips the load.
	/// </summary>
	public UnityEngine.Font getDefaultFont
	{
		get
		{
			// The Unity null check also treats a destroyed font as missing. If the load returns
			// null, the load is tried again on every read.
			if (_getDefaultFont == null)
			{
				// Reads DefaultFont through the static instance rather than this object, so with
				// several components the path comes from whichever one woke last.
				_getDefaultFont = FactoryPrefab.Load<UnityEngine.Font>(instance.DefaultFont);
			}
			return _getDefaultFont;
		}
	}

	// ローダーエラー表示関連.
	[SerializeField]
	float _screenfilter_time = 0.2f;
	/// <summary>
	/// Static wrapper so callers need no reference; reads the serialized field of the current
	/// instance.
	/// </summary>
	public static float screenfilter_time { get{return instance._screenfilter_time;} }
	[SerializeField]
	float _loader_remove_latetime = 0.2f;
	public static float loader_remove_latetime 	{ get{return instance._loader_remove_latetime;} }

	// USE_GROWTHPUSH
	public bool Use_GrowthPush = true;

	// デバッグ用ストリーミングロード.
	public bool Debug_LoadStreaming;
	public bool Debug_LoadStreaming_LargeString;

	public enum LoadStreaming_Exclusion_Type
	{
		None,
		FilterFile,
		FilterServer,
	}

	public LoadStreaming_Exclusion_Type Debug_LoadStreaming_Filter;

	public int Debug_LoadPrefab_Level;

	public IMainframeUpdateTaskSetting mIMainframeUpdateTask;

	//エクステンド用
	public IActionsOfVALVORIA ClassActioinsOfVALVORIA = new ActioinsOfVALVORIA_es1445();

	public enum XmlKeys{
		content,
		elements,
		databind,
		item,
		basedir,
		decorat,
		assetbundle,
		wavetype,
	}

	public bool Use_Offline_Quest;				// オフラインクエストテストならtrue.

	public bool Use_Local_PlayerSetting;		// アカウント情報をローカルに直がき出力. 下りはオフライン時のみ.

	public bool Alpha_Rom;

	public GameObject ApplicationAwakePrefab;


	// スクリーンサイズの設定.
	public bool screen_fit_height { get{return setting_ScreenSize.screen_fit_height;} }
	public bool screen_debuging { get{return setting_ScreenSize.screen_debuging;} }
	public UIRoot.Scaling screen_scalingStyle { get{return setting_ScreenSize.screen_scalingStyle;} }
	public int screen_manualHeight { get{return setting_ScreenSize.screen_manualHeight;} }
	public int screen_manualWidth { get{return setting_ScreenSize.screen_manualWidth;} }
	public static readonly float sync_screen_size_interval = 0.1f;
	
	public Setting_ScreenSize setting_ScreenSize;

	public AssetBundleContentsStrings assetBundleContentsStrings;


	// アセットバンドルのロードパラメータの設定.
	public static string assetbundle_content_major_version 	{ get{return instance.assetBundleContentsStrings.assetbundle_content_major_version;} }
	public static string assetbundle_content_cache_key 		{ get{return instance.assetBundleContentsStrings.assetbundle_content_cache_key;} }
	public static string assetbundle_content_preloadid		{ get{return instance.assetBundleContentsStrings.assetbundle_content_preloadid;} }
	public static string assetbundle_content_builtinid		{ get{return instance.assetBundleContentsStrings.assetbundle_content_builtinid;} }
	public static string assetbundle_content_tutorialid		{ get{return instance.assetBundleContentsStrings.assetbundle_content_tutorialid;} }
	public static string assetbundle_content_id		    	{ get{return instance.assetBundleContentsStrings.assetbundle_content_id;} }
	public static string assetbundle_content_charaid		{ get{return instance.assetBundleContentsStrings.assetbundle_content_charaid;} }

	public static string assetbundle_node					{ get{return instance.assetBundleContentsStrings.assetbundle_node;} }

	public Setting_AssetBundleLoad setting_AssetBundleLoad;

	public bool ASSETBUNDLE_KEEP_CACHEFILE				{ get{return setting_AssetBundleLoad.KEEP_CACHEFILE;} }
	public float ASSETBUNDLE_DELETE_TIME				{ get{return setting_AssetBundleLoad.ASSETBUNDLE_DELETE_TIME;} }
	public float ASSETBUNDLE_CHECK_INTERVALTIME			{ get{return setting_AssetBundleLoad.ASSETBUNDLE_CHECK_INTERVALTIME;} }
	public LoadAssetBundle.CreateFrom USING_ASSETBUNDLE_CREATEFROMTYPE
														{ get{return setting_AssetBundleLoad.USING_ASSETBUNDLE_CREATEFROMTYPE;} }
	public bool USING_ASSETBUNDLE_DLFROM_WWW			{ get{return setting_AssetBundleLoad.USING_DLFROM_WWW;} }
	public bool USING_ASSETBUNDLE_OPENFROM_WWW			{ get{return setting_AssetBundleLoad.USING_OPENFROM_WWW;} }

	public enum AssetBundleDownloadTiming
	{
		LoginAtReload,
		LoginAtReady,
	}

	public AssetBundleDownloadTiming ASSETBUNDLE_DOWNLOAD_TIMING
														{ get{return setting_AssetBundleLoad.ASSETBUNDLE_DOWNLOAD_TIMING;} }
	/// <summary>
	/// True only when the timing is LoginAtReady. With the default LoginAtReload it is false.
	/// </summary>
	public bool ASSETBUNDLE_isLoginAtReady				{ get{return setting_AssetBundleLoad.isLoginAtReady;} }

	public bool USE_HASH_OF_FILEPATH					{ get{return setting_AssetBundleLoad.USE_HASH_OF_FILEPATH;} }

	// アセットバンドル名の設定.
	public Setting_AssetBundleFilename setting_AssetBundleFilename;

	public static string collider_asset					{ get{return instance.setting_AssetBundleFilename.collider_asset;} }
	public static string cutin_0_asset					{ get{return instance.setting_AssetBundleFilename.cutin_0_asset;} }
	public static string effect_asset					{ get{return instance.setting_AssetBundleFilename.effect_asset;} }
	public static string sound_asset_preload			{ get{return instance.setting_AssetBundleFilename.sound_asset_preload;} }
	public static string sound_asset_se					{ get{return instance.setting_AssetBundleFilename.sound_asset_se;} }
	public static string sound_asset_bgm				{ get{return instance.setting_AssetBundleFilename.sound_asset_bgm;} }
	public static string sound_asset_voice				{ get{return instance.setting_AssetBundleFilename.sound_asset_voice;} }
	public static string sound_asset_se_defaultclip		{ get{return instance.setting_AssetBundleFilename.sound_asset_se_defaultclip;} }
	public static string quest_asset					{ get{return instance.setting_AssetBundleFilename.quest_asset;} }
	public static string battleicon_small_asset			{ get{return instance.setting_AssetBundleFilename.battleicon_small_asset;} }
	public static string menuicon_asset					{ get{return instance.setting_AssetBundleFilename.menuicon_asset;} }
	public static string character_asset				{ get{return instance.setting_AssetBundleFilename.character_asset;} }
	public static string gimmick_asset					{ get{return instance.setting_AssetBundleFilename.gimmick_asset;} }
	public static string ui_quest_asset					{ get{return instance.setting_AssetBundleFilename.ui_quest_asset;} }

	/// <summary>パスの種類</summary>
	public enum pathType
	{
		Prefab,
		Scene,
		Xml,
		Messages,
		AssetBundleFromLocal,
		AssetBundleFromWWW,
		AssetBundleList_Of_WWW,
		AssetBundleList_Of_Local,
		Json,
		www,
		VSequence,
		VSequenceMessage,
		Quest,
		PrefabParts,
		/// <summary>
		/// These aliases share the numeric value of the list entries they name. Dictionaries keyed
		/// by pathType therefore give them the same entry, and adding them as separate keys would
		/// throw a duplicate-key exception.
		/// </summary>
		urlServerBundle = AssetBundleList_Of_WWW,
		urlLocalBundle = AssetBundleList_Of_Local,
	}

	/// <summary>
	/// Path types whose text content is looked up inside a bundle; PrefabParts and the www and
	/// bundle-file types are not in this list.
	/// </summary>
	public static List<pathType> InAssetBundle = new List<pathType>(){
		pathType.Json,
		pathType.Messages,
		pathType.Prefab,
		pathType.Scene,
		pathType.Xml,
		pathType.Quest,
		pathType.VSequence,
		pathType.VSequenceMessage,
	};
	/// <summary>
	/// Bundles taken from local storage; UI_Preload is also the default of preload_asset and
	/// sound_asset_preload.
	/// </summary>
	public static readonly List<string> loadfromlocal_bundlename = new List<string>(){
		"UI_Preload",
	};
	/// <summary>
	/// Maps a text asset name to the bundle that holds it. The keys have the shape of the Messages
	/// and Prefab formats with an empty prefix: for example "{0}Message_{1}" with "" and
	/// "BootFrame" gives "Message_BootFrame", which maps to UI_Preload.
	/// </summary>
	public static readonly Dictionary<string,string> textasset_bundlename = new Dictionary<string,string>()
	{
		{ "Message_BackGroundFrame"				, "UI_Preload"},
		{ "Message_BootFrame"					, "UI_Preload"},
		{ "Message_AssetBundleLoading"			, "UI_Preload"},
		{ "Message_AssetBundlePreLoading"		, "UI_Preload"},
		{ "Message_AssetBundleTutorialLoading"	, "UI_Preload"},
		{ "Message_Takeover"	, "UI_Preload"},
		{ "Message_ServerMaintenance"		    , "UI_Preload"},
		{ "UriOfPrefab_BackGroundFrame"			, "UI_Preload"},
		{ "UriOfPrefab_BootFrame"				, "UI_Preload"},
		{ "UriOfPrefab_AssetBundleLoading"					, "UI_Preload"},
		{ "UriOfPrefab_AssetBundlePreLoading"				, "UI_Preload"},
		{ "UriOfPrefab_AssetBundleTutorialLoading"			, "UI_Preload"},
		{ "UriOfPrefab_Takeover"									, "UI_Preload"},
		{ "UriOfPrefab_ServerMaintenance"			    , "UI_Preload"},
	};

	/// <summary>wwwアクセスする系統のパスタイプ</summary>
	public static List<pathType> www_pathtype = new List<pathType>(){
		pathType.www,
		pathType.AssetBundleFromWWW,
		pathType.AssetBundleList_Of_WWW,
	};


	/// <summary>theStandardAssetsに存在する系統のパスタイプ</summary>
	public static List<pathType> local_pathtype = new List<pathType>(){
		pathType.AssetBundleList_Of_Local,
		pathType.AssetBundleFromLocal,
	};
	
	/// <summary>
	/// Bundle name per path type: the four asset bundle and bundle list types map to an empty
	/// string, and every other type maps to Text_Default.
	/// </summary>
	public static Dictionary<pathType,string> bundlename = new Dictionary<pathType, string>()
	{
		{pathType.Prefab						, "Text_Default"},
		{pathType.Scene							, "Text_Default"},
		{pathType.Xml							, "Text_Default"},
		{pathType.Messages						, "Text_Default"},
		{pathType.AssetBundleFromLocal			, string.Empty},
		{pathType.AssetBundleFromWWW			, string.Empty},
		{pathType.AssetBundleList_Of_WWW		, string.Empty},
		{pathType.AssetBundleList_Of_Local		, string.Empty},
		{pathType.Json							, "Text_Default"},
		{pathType.www							, "Text_Default"},
		{pathType.VSequence						, "Text_Default"},
		{pathType.VSequenceMessage				, "Text_Default"},
		{pathType.Quest							, "Text_Default"},
		{pathType.PrefabParts					, "Text_Default"},
	};
	
	/// <summary>
	/// Remote directory prefix per path type; only AssetBundleFromLocal has a non-empty prefix
	/// here.
	/// </summary>
	public static Dictionary<pathType,string> filepath = new Dictionary<pathType, string>()
	{
		{pathType.Prefab						, string.Empty},
		{pathType.Scene							, string.Empty},
		{pathType.Xml							, string.Empty},
		{pathType.Messages						, string.Empty},
		{pathType.AssetBundleFromLocal			, "AssetBundle/"},
		{pathType.AssetBundleFromWWW			, string.Empty},
		{pathType.AssetBundleList_Of_WWW		, string.Empty},
		{pathType.AssetBundleList_Of_Local		, string.Empty},
		{pathType.Json							, string.Empty},
		{pathType.www							, string.Empty},
		{pathType.VSequence						, string.Empty},
		{pathType.VSequenceMessage				, string.Empty},
		{pathType.Quest							, string.Empty},
		{pathType.PrefabParts					, string.Empty},
	};
	
	/// <summary>
	/// Format strings for remote names, passed to string.Format-style calls: {0} is a leading
	/// prefix and {1} a name. AssetBundleFromWWW also needs {2} and {3}, and fewer arguments would
	/// raise a FormatException. Example: "root/", "Effect_Default", "a", "b" give
	/// "root/a/b/Effect_Default.unity3d".
	/// </summary>
	public static Dictionary<pathType,string> apiname = new Dictionary<pathType, string>()
	{
		{pathType.Prefab						, "{0}UriOfPrefab_{1}"},
		{pathType.Scene							, "{0}UriOfScene"},
		{pathType.Xml							, "{0}UriOfXml_{1}"},
		{pathType.Messages						, "{0}Message_{1}"},
		{pathType.AssetBundleFromLocal			, "{0}{1}.unity3d"},
		{pathType.AssetBundleFromWWW			, "{0}{2}/{3}/{1}.unity3d"},
		{pathType.AssetBundleList_Of_WWW		, "{0}AssetBundleList_{1}.xml"},
		{pathType.AssetBundleList_Of_Local		, "{0}AssetBundleList_{1}.xml"},
		{pathType.Json							, "{0}LoadJsons_{1}"},
		{pathType.www							, "{0}index.php{1}"},
		{pathType.VSequence						, "{0}Adv_{1}"},
		{pathType.VSequenceMessage				, "{0}Txt_{1}"},
		{pathType.Quest							, "{0}UriOfPrefab_{1}"},
		{pathType.PrefabParts					, "{0}{1}"},
	};

	/// <summary>
	/// Local directory prefix per path type. Quest files sit under UriOfQuest/ even though their
	/// format string uses the UriOfPrefab_ prefix.
	/// </summary>
	public static Dictionary<pathType,string> filepath_local = new Dictionary<pathType, string>()
	{
		{pathType.Prefab						, "UriOfPrefab/"},
		{pathType.Scene							, "UriOfScene/"},
		{pathType.Xml							, "UriOfXml/"},
		{pathType.Messages						, "Message/"},
		{pathType.AssetBundleFromLocal			, "AssetBundle/"},
		{pathType.AssetBundleFromWWW			, string.Empty},
		{pathType.AssetBundleList_Of_WWW		, "AssetBundle/"},
		{pathType.AssetBundleList_Of_Local		, "AssetBundle/"},
		{pathType.Json							, "Json/"},
		{pathType.www							, string.Empty},
		{pathType.VSequence						, "AdvSequence/"},
		{pathType.VSequenceMessage				, "AdvText/"},
		{pathType.Quest							, "UriOfQuest/"},
		{pathType.PrefabParts					, "UriOfPrefab/"},
	};
	
	/// <summary>
	/// Local variants add file extensions (.xml, or .txt for Json), and AssetBundleFromWWW drops
	/// the two middle segments. Example: prefix "UriOfPrefab/" with name "Title" for Prefab gives
	/// "UriOfPrefab/UriOfPrefab_Title.xml".
	/// </summary>
	public static Dictionary<pathType,string> apiname_local = new Dictionary<pathType, string>()
	{
		{pathType.Prefab						, "{0}UriOfPrefab_{1}.xml"},
		{pathType.Scene							, "{0}UriOfScene.xml"},
		{pathType.Xml							, "{0}UriOfXml_{1}.xml"},
		{pathType.Messages						, "{0}Message_{1}.xml"},
		{pathType.AssetBundleFromLocal			, "{0}{1}.unity3d"},
		{pathType.AssetBundleFromWWW			, "{0}{1}.unity3d"},
		{pathType.AssetBundleList_Of_WWW		, "{0}AssetBundleList_{1}.xml"},
		{pathType.AssetBundleList_Of_Local		, "{0}AssetBundleList_{1}.xml"},
		{pathType.Json							, "{0}LoadJsons_{1}.txt"},
		{pathType.www							, "{0}index.php{1}"},
		{pathType.VSequence						, "{0}Adv_{1}.xml"},
		{pathType.VSequenceMessage				, "{0}Txt_{1}.xml"},
		{pathType.Quest							, "{0}UriOfPrefab_{1}.xml"},
		{pathType.PrefabParts					, "{0}{1}.xml"},
	};

	//
	// 雛形データ.
	//
	public static readonly string VALVORIAAttachEventName = "APEvent_{0}";
	/// <summary>
	/// Created once when the type is initialized and shared by every LoaderSetting; the array order
	/// is the order the tasks are listed in.
	/// </summary>
	public static IMainframeUpdateTask[] mainframe_update_task = new IMainframeUpdateTask[]
	{
		new MUTaskCheckState(),
		new MUTaskCheckQue(),
		new MUTaskCheckFps(),
	};
	// MFTASK
	public static readonly float check_fps_interval = 0.1f;
	public static readonly float check_state_interval = 0.1f;

	public static readonly int tryloop_max_try = 0;

	public static readonly float debug_load_streaming_sleeptime = 0.0f;
	public static readonly float load_streaming_sleeptime = 0.1f;

	/// <summary>
	/// Single placeholder for the percentage: 42 gives "Download ...42%".
	/// </summary>
	public static readonly string download_progress_format = "Download ...{0}%";

	/// <summary>
	/// Differs from effect_asset ("Effect_Default") in Setting_AssetBundleFilename, so the two
	/// names do not refer to the same bundle.
	/// </summary>
	public static readonly string defaultbundle_effect = "Prefabs_Effect_mm_Default";

	/// <summary>
	/// These three strings are the keys of AttatchActions below, so changing one changes which key
	/// maps to its type.
	/// </summary>
	public static readonly string 	scene = ":LoadScenes";
	public static readonly string 	prefab = ":LoadPrefabs";
	public static readonly string 	xml = ":LoadXMLs";
	public Setting_Debug_Flags setting_Debug_Flags;

	/// <summary>
	/// Although these are instance properties, they read through the static instance, not this
	/// object.
	/// </summary>
	public bool Debug_Api_Custom_Use						{ get{return instance.setting_Debug_Flags.Debug_Api_Custom_Use;} }
	public bool Debug_Excep_GetResourceDownloadSignedUrl	{ get{return instance.setting_Debug_Flags.Debug_Excep_GetResourceDownloadSignedUrl;} }
	public bool Debug_Excep_AssetBundleList					{ get{return instance.setting_Debug_Flags.Debug_Excep_AssetBundleList;} }
	public bool Debug_Accept_AssetBundle_Error				{ get{return instance.setting_Debug_Flags.Debug_Accept_AssetBundle_Error;} }

	public static readonly string panelname_common = "Common";
	public static readonly string locationroot = "/*";
	
	/// <summary>
	/// Defaults to false; the AttatchActions table is filled at type initialization whatever this
	/// flag holds.
	/// </summary>
	public static bool AttatchActionsUse = false;
	/// <summary>
	/// Maps each action key string to the component type for it: LoadScenes, LoadPrefabs or
	/// LoadXMLs.
	/// </summary>
	public static Dictionary<string, System.Type> AttatchActions = 
	new Dictionary<string, System.Type>()
	{
		{scene, typeof(LoadScenes) },
		{prefab, typeof(LoadPrefabs) },
		{xml, typeof(LoadXMLs) },
	};

	/// <summary>
	/// Works out to (-0.01, 0, 0): a small step along negative x each tick.
	/// </summary>
	public static readonly Vector3 ticker_speed = Vector3.right * 0.01f * -1.0f;
	public static readonly float ticker_time = 0.01f;
	public static readonly int ticker_repeat = 1;
	public static readonly float ticker_repeat_wait = 1.0f;
	public static readonly float ticker_start_wait = 0.75f;

	// 動作ログ採取の種類.
	public enum LoggerType{
		/// <summary>
		/// None is 0 and is therefore the default value of a LoggerType field. The remaining
		/// members count up from 1.
		/// </summary>
		None = 0,
		LOGIN,
		LOGOUT,
		QUIT,
		RESULTCODE,
		ERROR,
		WARNING,
		LOG,
		RECOVERACTION,
		ONCLICK,
		ONDOUBLECLICK,
		CHANGESTATE,
		TUTORIAL,
		BROKEN_SAVE,
		WS_NETWORK,
	}
	/// <summary>
	/// Chooses which LoggerType kinds are recorded; its default list holds every member except
	/// None.
	/// </summary>
	public Setting_LogActivity setting_LogActivity;

	/// <summary>
	/// Returns the list object itself, so a caller that adds or removes entries changes the setting
	/// for everyone.
	/// </summary>
	public static List<LoggerType> LogAvtivity { get{return instance.setting_LogActivity.LogAvtivity;} }

	// 各ローダーのシーケンス監視間隔（ちょっとでも効率化するために）.
	public static float loader_sequence_check_interval = 0.5f;

	// 最大アクセスキャッシュ使用数.
	public static int ACCESS_CACHE_USE_MAX = 2;
	public static readonly string UrlScheme = "breakgakuen";
	
	public Setting_NguiParameter setting_NguiParameter;

	/// <summary>
	/// Event interval defaults come from Setting_NguiParameter: only the OnClick and Long_OnClick
	/// intervals start at 5, all the others at 0.
	/// </summary>
	public bool NGUI_Default_WidgetAreStatic		{ get{return instance.setting_NguiParameter.NGUI_Default_WidgetAreStatic;} }
	public int Ngui_Interval_OnHover				{ get{return instance.setting_NguiParameter.Ngui_Interval_OnHover;} }
	public int Ngui_Interval_OnPress				{ get{return instance.setting_NguiParameter.Ngui_Interval_OnPress;} }
	public int Ngui_Interval_OnSelect				{ get{return instance.setting_NguiParameter.Ngui_Interval_OnSelect;} }
	public int Ngui_Interval_OnClick				{ get{return instance.setting_NguiParameter.Ngui_Interval_OnClick;} }
	public int Ngui_Interval_OnDoubleClick			{ get{return instance.setting_NguiParameter.Ngui_Interval_OnDoubleClick;} }
	public int Ngui_Interval_Long_OnHover			{ get{return instance.setting_NguiParameter.Ngui_Interval_Long_OnHover;} }
	public int Ngui_Interval_Long_OnClick			{ get{return instance.setting_NguiParameter.Ngui_Interval_Long_OnClick;} }
	public int Ngui_Interval_Long_OnLongPress		{ get{return instance.setting_NguiParameter.Ngui_Interval_Long_OnLongPress;} }
	public int Ngui_Interval_Long_OnDrag			{ get{return instance.setting_NguiParameter.Ngui_Interval_Long_OnDrag;} }


	/// <summary>
	/// Sets the shared instance. A second component waking later replaces it, and the statics then
	/// follow the newer one.
	/// </summary>
	void Awake()
	{
		instance = this;
	}

	// テスト実装.
	public bool PartyTrackTest;

	// ログインボーナステスト.
	public LoginBonusTest loginBonusTest;
	// 長期ログインボーナステスト.
	public LongLoginBonusTest longLoginBonusTest;
	public bool QuestMapIconPostest;

	/// <summary>
	/// Passes the Android app id and key constants to Partytrack.start; this method has no platform
	/// branch, so it uses the Android pair on every platform.
	/// </summary>
	void Start () {
		Partytrack.start (android_appid, android_appkey);
	}

	// クエストマップテスト.
	public QuestMapListTest questMapListTest;
	public HenseiTest henseiTest;

	public bool EveryTimeSequenceView;
	public bool CardLibraryFullOpen;

	public bool PvpHonorHaveAll;

	public bool QuestStartInstantlyResult;
}

/// <summary>
/// アセットバンドルその他の設定.
/// </summary>
[System.Serializable]
public class Setting_AssetBundleFilename
{
	/// <summary>
	/// Most of these are used as bundle names. preload_asset and sound_asset_preload share
	/// UI_Preload, and shadow_asset shares Effect_Default with effect_asset. Of these names,
	/// LoaderSetting exposes statics only for collider, cutin_0, effect, the sound names, quest,
	/// battle icon, menu icon, character, gimmick and ui_quest.
	/// </summary>
	[SerializeField]
	public string	preload_asset		= "UI_Preload";		// プリロード
	[SerializeField]
	public string	battleicon_small_asset = "BattleIconSmall";		// バトルアイコンスモール
	[SerializeField]
	public string	collider_asset		= "Collider_Default";		// コリジョン
	[SerializeField]
	public string	cutin_0_asset		= "Cutin_Anim";		// カットアニメ(enable Quality)
	[SerializeField]
	public string	cutin_1_asset		= "Cutin_Atlas_GHL";		// カットアニメ(interim Quality)
	[SerializeField]
	public string	cutin_2_asset		= "Cutin_Atlas_INV";		// カットアニメ(disable Quality)
	[SerializeField]
	public string	cutin_3_asset		= "Cutin_Atlas_QUK";		// カットアニメ(disable Quality)
	[SerializeField]
	public string	character_asset		= "Character_Default";		// キャラクター
	[SerializeField]
	public string	effect_asset		= "Effect_Default";		// エフェクト
	[SerializeField]
	public string	menuicon_asset		= "MenuIcon";		//メニューアイコン
	[SerializeField]
	public string	ui_asset			= "UI_Default";		// ＵＩ
	[SerializeField]
	public string 	sound_asset_preload	= "UI_Preload";		// 音声：プリロード.
	[SerializeField]
	public string 	sound_asset_se 		= "SE_Default";		// 音声：SE.
	[SerializeField]
	public string 	sound_asset_bgm 	= "BGM_Default";	// 音声：BGM.
	[SerializeField]
	public string 	sound_asset_voice	= "Voice_Default";	// 音声：Voice.
	[SerializeField]
	public string	sound_asset_se_defaultclip = "SE_itemwav";	// 音声：SEデフォルトClip格納BundleName.
	[SerializeField]
	public string	gimmick_asset		= "Gimmick_WallCollision";	// ギミック
	[SerializeField]
	public string	camera_asset		= "Camera_Default";	// カメラ
	[SerializeField]
	public string	shadow_asset		= "Effect_Default";	// 影
	/// <summary>
	/// Holds the prefab name to take out of the shadow_asset bundle, not a bundle name.
	/// </summary>
	[SerializeField]
	public string	shadow_prefab		= "eff_cm_0900_00";	// 影Prefab名
	[SerializeField]
	public string	ui_quest_asset		= "UI_Quest";		// UIクエスト
	[SerializeField]
	public string	banner_asset		= "BannerIcon";		// バナーアイコン用
	[SerializeField]
	public string	banner_title_asset	= "BannerIcon_Title";		// バナータイトル用
	[SerializeField]
	public string	quest_asset		= "Quest_Default";		// クエスト用
	[SerializeField]
	public string	sound_asset_bgm_story = "BGM_Story";	// 音声：BGMストーリー
}

/// <summary>
/// Ngui parameter
/// Ver.20131009
/// </summary>
[System.Serializable]
public class Setting_NguiParameter
{
	public bool NGUI_Default_WidgetAreStatic;

	/// <summary>
	/// Click and long-click intervals start at 5 while the rest stay at the int default of 0.
	/// </summary>
	public int Ngui_Interval_OnClick = 5;
	public int Ngui_Interval_OnHover;
	public int Ngui_Interval_OnPress;
	public int Ngui_Interval_OnSelect;
	public int Ngui_Interval_OnDoubleClick;

	public int Ngui_Interval_Long_OnClick = 5;
	public int Ngui_Interval_Long_OnHover;
	public int Ngui_Interval_Long_OnLongPress;
	public int Ngui_Interval_Long_OnDrag;

}

/// <summary>
/// デバッグ用のフラグリスト
/// </summary>
[System.Serializable]
public class Setting_Debug_Flags
{
	/// <summary>
	/// カスタムホストでのテスト用.
	/// </summary>
	public bool Debug_Api_Custom_Use;

	/// <summary>
	/// 敢えてのリソースアクセスエラー.
	/// </summary>
	public bool Debug_Excep_GetResourceDownloadSignedUrl;

	/// <summary>
	/// 敢えてのアセットバンドルリストエラー.
	/// </summary>
	public bool Debug_Excep_AssetBundleList;

	/// <summary>
	/// Debug_Excep_AssetBundle許容
	/// </summary>
	public bool Debug_Accept_AssetBundle_Error;

}

/// <summary>
/// アセットベースの読み込みの設定.
/// </summary>
[System.Serializable]
public class Setting_AssetBundleLoad
{
	/// <summary>
	/// The default LoginAtReload leaves isLoginAtReady false.
	/// </summary>
	public LoaderSetting.AssetBundleDownloadTiming ASSETBUNDLE_DOWNLOAD_TIMING = LoaderSetting.AssetBundleDownloadTiming.LoginAtReload;

	/// <summary>
	/// Derived on each read, so changing ASSETBUNDLE_DOWNLOAD_TIMING in the inspector updates it at
	/// once.
	/// </summary>
	public bool isLoginAtReady { get{return ASSETBUNDLE_DOWNLOAD_TIMING == LoaderSetting.AssetBundleDownloadTiming.LoginAtReady;} }


	public bool	FILE_SWITCH_AT_CHARA = false;

	/// <summary>
	/// DownLoad時の使い回すかの設定情報.
	/// </summary>
	public bool KEEP_CACHEFILE = true;
	/// <summary>
	///   DownLoadしファイル使用した後、アセット解除にかかる時間.
	/// </summary>
	public float ASSETBUNDLE_DELETE_TIME = 5f;// 解放にかかる時間.
	/// <summary>
	/// Assetを再取得するためにかかる時間.
	/// </summary>
	public float ASSETBUNDLE_CHECK_INTERVALTIME = 600f;// 再取得にかかる時間.
	/// <summary>
	/// Assetを作成する方法. 各々で利用データの質（[Quality]）が変わる(Streaming≦File＜LZ４)
	/// </summary>
	public LoadAssetBundle.CreateFrom USING_ASSETBUNDLE_CREATEFROMTYPE = LoadAssetBundle.CreateFrom.File;
	/// <summary>
	/// WWWによりAssetBundleをDownLoadするか否か.
	/// </summary>
	public bool USING_DLFROM_WWW = true;
	/// <summary>
	/// WWWによるAssetBundleへのOpenアクセスを行うか否か.
	/// </summary>
	public bool USING_OPENFROM_WWW = true;

	/// <summary>
	/// Exposed as LoaderSetting.USE_HASH_OF_FILEPATH; defaults to true.
	/// </summary>
	public bool USE_HASH_OF_FILEPATH = true;

	public bool KEEPLINK_NOTUNLOAD = true;// バンドルしたアセット自信が別のバンドルしたアセットに依存していた場合,アンロードしない.

}

/// <summary>
/// ログ採取のための設定.
/// Ver.20140108
/// </summary>
[System.Serializable]
public class Setting_LogActivity
{
	/// <summary>
	/// Lists all fourteen LoggerType members except None, in declaration order. Removing an entry
	/// stops that kind from being listed as active.
	/// </summary>
	public List<LoaderSetting.LoggerType> LogAvtivity = 
	new List<LoaderSetting.LoggerType>()
	{
		LoaderSetting.LoggerType.LOGIN,
		LoaderSetting.LoggerType.LOGOUT,
		LoaderSetting.LoggerType.QUIT,
		LoaderSetting.LoggerType.RESULTCODE,
		LoaderSetting.LoggerType.ERROR,
		LoaderSetting.LoggerType.WARNING,
		LoaderSetting.LoggerType.LOG,
		LoaderSetting.LoggerType.RECOVERACTION,
		LoaderSetting.LoggerType.ONCLICK,
		LoaderSetting.LoggerType.ONDOUBLECLICK,
		LoaderSetting.LoggerType.CHANGESTATE,
		LoaderSetting.LoggerType.TUTORIAL,
		LoaderSetting.LoggerType.BROKEN_SAVE,
		LoaderSetting.LoggerType.WS_NETWORK,
	};
}

// ログインボーナステスト.
[System.Serializable]
public class LoginBonusTest
{
	public bool enable;
	public int day = 0;
	/// <summary>
	/// Kept as text in this class; it is not parsed here.
	/// </summary>
	public string nextLoginBonusDateStr = "2014-11-07 00:00:00.000000";
}

// 長期ログインボーナステスト.
[System.Serializable]
public class LongLoginBonusTest
{
	public bool enable;
	public bool complete;
	public bool achive;
}

// クエストマップテスト.
[System.Serializable]
public class QuestMapListTest
{
	public bool ForceSubQuestListView;
	public bool ForceMapIDSet;
	public bool ForceQuestTypeSet;
	public int QuestType;
	/// <summary>
	/// The map id is a string rather than an int, with "1" as its default.
	/// </summary>
	public string MapID = "1";
}
