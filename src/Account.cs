/*
 * Keeps the player's account and tutorial progress. The login session lives in memory on a single
 * Account component, while the account parameters and a TutorialLog sit in a SaveGame store. Every
 * tutorial setter reads the whole log, changes one or more fields and stores it again, so no
 * caller holds a copy between calls. The server's play-log flags are mirrored in mPlaylogData:
 * setState and initPlayLogData add a fresh loader component to the Account's GameObject, and that
 * loader's onFinish callback reloads the play log into the field. LoginSessionParams carries the
 * session fields that Param lays over the stored parameters.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Belrora.QueBox;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Holds the session fields that move to and from LoginCheckparams and LoginCheckresponse; each
/// string getter returns an empty string while unset, never null.
/// </summary>
public class LoginSessionParams
{
	private string _session_key;
	public string session_key
	{
		set{ _session_key = value; }
		get{ return _session_key ?? string.Empty; }
	}
	
	private string _sv_type;
	public string sv_type
	{
		set{ _sv_type = value; }
		get{ return _sv_type ?? string.Empty; }
	}
	
	private string _cpt_type;
	public string cpt_type
	{
		set{ _cpt_type = value; }
		get{ return _cpt_type ?? string.Empty; }
	}
	
	private int _receipt_verif_mode = 0;
	public int receipt_verif_mode
	{
		set{ _receipt_verif_mode = value; }
		get{ return _receipt_verif_mode; }
	}
	
	/// <summary>
	/// Each Set overload copies all four fields; a null argument leaves the current values as they
	/// are rather than clearing them.
	/// </summary>
	public void Set(LoginSessionParams param)
	{
		if(param == null) return;
		session_key = param.session_key;
		sv_type = param.sv_type;
		cpt_type = param.cpt_type;
		receipt_verif_mode = param.receipt_verif_mode;
	}
	
	public void Set(LoginCheckparams param)
	{
		if(param == null) return;
		session_key = param.session_key;
		sv_type = param.sv_type;
		cpt_type = param.cpt_type;
		receipt_verif_mode = param.receipt_verif_mode;
	}
	
	public void Set(LoginCheckresponse param)
	{
		if(param == null) return;

		session_key = param.session_key;
		sv_type = param.sv_type;
		cpt_type = param.cpt_type;
		receipt_verif_mode = param.receipt_verif_mode;
	}

	/// <summary>
	/// Writes this session's fields onto the given object and returns that same object, overwriting
	/// any session values it carried; unset strings arrive as empty strings, and null in gives null
	/// out.
	/// </summary>
	public LoginCheckparams JoinLoginCheckParams(LoginCheckparams param)
	{
		if(param == null) return null;
		param.session_key = this.session_key;
		param.sv_type = this.sv_type;
		param.cpt_type = this.cpt_type;
		param.receipt_verif_mode = this.receipt_verif_mode;
		return param;
	}

}

public class Account : MonoBehaviour
{
	private		static	Account			_instance;
	/// <summary>
	/// When no Account or session exists, a fresh empty LoginSessionParams is returned, and changes
	/// made to it are not kept anywhere.
	/// </summary>
	[SerializeField]	private	LoginSessionParams	session;	public	static	LoginSessionParams	GetSession(){ return (instance != null && instance.session != null) ? instance.session : new LoginSessionParams();	}
	[SerializeField]	private LoginCheckparams	savedatalog;																		// アカウント情報 セーブログ用
	
	public bool isTutorialQuestPlayed = false;					//	チュートリアルのクリアフラグ
	
	// -----------------------------------------------
	// singleton
	// -----------------------------------------------
	public static Account instance
	{
		get
		{
			// Unity's overloaded == treats a destroyed component as null, so a missing or
			// destroyed Account is replaced by one added to the BackGroundFrame object; with no
			// frame present the getter returns null.
			if (_instance == null || _instance.gameObject == null){
				if(LocationEntityBase<BackGroundFrame>.getInstance() != null){
					_instance = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<Account>();
				}
			}
			return _instance;
		}
	}
	
	void Awake( )
	{
		// The component added by the getter also runs Awake, so the most recently awoken Account
		// becomes the singleton.
		_instance = this;
	}
	
	void OnDestroy()
	{
		// Clearing the reference lets the next instance access create a new component.
		_instance = null;
	}
	// -----------------------------------------------
	// save
	// -----------------------------------------------
	private static SaveGame _saveInstance;
	private static SaveGame saveInstance
	{
		get {
			// Created once on first use, keyed by the frame object's name and the account save
			// slot; as a static it outlives any single Account component.
			if(_saveInstance == null){
				_saveInstance = new SaveGame(LocationEntityBase<BackGroundFrame>.getInstance().name, LoaderSetting.instance.SAVEGAME_ACCOUNT);
			}
			return _saveInstance;
		}
	}
	
	/// <summary>
	/// Empties the whole account store, including the TutorialLog and the stored LoginCheckparams.
	/// </summary>
	public static void DeleteAll() { saveInstance.DeleteAll(); }
	
	
	
	// -----------------------------------------------
	// tutorial
	// -----------------------------------------------
	public static bool IsTutorial { get{ return LoaderSetting.instance.Use_Offline_Quest ? false : !getTutorial.isFinish; } }
	
	/// <summary>
	/// Values of TutorialLog.Step at which the lobby holds the tutorial's windows (LLState_Lobby): 2 after the
	/// tutorial battle (the opening menu tutorial, TutorialWindowController category 7), 3 after it (the menu's end
	/// and the lobby screens' own tutorials, which ask the window from step 3 on) and 4, the step a skipped
	/// tutorial ends at (ForceEndTutorial). Steps 0 and 1 are the name entry and the tutorial battle.
	/// </summary>
	public static class TutorialStepType
	{
		public const int GirlSelect = 2;
		public const int TrainingBattle = 3;
		public const int FinalCamp = 4;
	}
	
	public static TutorialLog getTutorial{
		get{
			// The store is read on every access; a missing record yields a default TutorialLog,
			// which is not saved until some setter stores it.
			return saveInstance.Read<TutorialLog>() ?? new TutorialLog();
		}
	}
	
	public static void FinishTutorial() // チュートリアル完了
	{
		TutorialLog sav = getTutorial;
		sav.isFinish = true;
		saveInstance.Store(sav);
	}
	
	/// <summary>
	/// Each Finish method sets its local flag, stores the log, then has setState mark the matching
	/// play-log entry READED on the server; the callback runs only after the play log has been
	/// reloaded.
	/// </summary>
	public static void FinishMenu(Action callback = null) // チュートリアルメニュー完了
	{
		Debug.Log ("Debug : FinishMenu ---------------------");
		TutorialLog sav = getTutorial;
		sav.isMenu = true;
		saveInstance.Store(sav);
		setState (Define.eTutorialID.menu, Define.eTutorialState.READED, callback);
	}
	
	public static void FinishStory(Action callback = null) // チュートリアルストーリー完了
	{
		Debug.Log ("Debug : FinishStory ---------------------");
		TutorialLog sav = getTutorial;
		sav.isStory = true;
		saveInstance.Store(sav);
		setState (Define.eTutorialID.story, Define.eTutorialState.READED, callback);
	}
	
	public static void FinishHensei(Action callback = null) // チュートリアル編成完了
	{
		Debug.Log ("Debug : FinishHensei ---------------------");
		TutorialLog sav = getTutorial;
		sav.isHensei = true;
		saveInstance.Store(sav);
		setState (Define.eTutorialID.hensei, Define.eTutorialState.READED, callback);
	}
	
	public static void FinishShop(Action callback = null) // チュートリアル購入完了
	{
		Debug.Log ("Debug : FinishShop ---------------------");
		TutorialLog sav = getTutorial;
		sav.isShop = true;
		saveInstance.Store(sav);
		setState (Define.eTutorialID.shop, Define.eTutorialState.READED, callback);
	}
	
	public static void FinishGasha(Action callback = null) // チュートリアルガチャ完了
	{
		Debug.Log ("Debug : FinishGasha ---------------------");
		TutorialLog sav = getTutorial;
		sav.isGasha = true;
		saveInstance.Store(sav);
		setState (Define.eTutorialID.gasha, Define.eTutorialState.READED, callback);
	}
	
	public static void FinishPvp23(Action callback = null) // チュートリアルアリーナ対戦開始完了 初回
	{
		Debug.Log ("Debug : FinishPvp23 ---------------------");
		TutorialLog sav = getTutorial;
		sav.isPvp23 = true;
		saveInstance.Store(sav);
		setState (Define.eTutorialID.pvp23, Define.eTutorialState.READED, callback);
	}
	
	public static void FinishPvp24(Action callback = null) // チュートリアル対人戦2回目
	{
		Debug.Log ("Debug : FinishPvp24 ---------------------");
		TutorialLog sav = getTutorial;
		sav.isPvp24 = true;
		saveInstance.Store(sav);
		setState (Define.eTutorialID.pvp24, Define.eTutorialState.READED, callback);
	}
	
	/// <summary>
	/// Unlike the other Finish methods, this sets only the local flag and sends no play-log update.
	/// </summary>
	public static void FinishQuinque() //	クインクエンゲージシステム初回起動
	{
		Debug.Log("Debug : FinishQuinque ---------------------");
		TutorialLog sav = getTutorial;
		sav.isQuinque = true;
		saveInstance.Store(sav);
	}
	
	/// チュートリアル進捗を保存 exception数字
	public static void UpdateTutorial(int num)
	{
		// num is stored as lastId as given, without any range check.
		TutorialLog sav = getTutorial;
		sav.lastId = num;
		saveInstance.Store(sav);
	}

	/// チュートリアルステップを加算
	public static void AddTutorialStep()
	{
		TutorialLog sav = getTutorial;
		// The step is updated by reading, changing and storing; for example, a stored Step of 2
		// becomes 3, is saved, and 3 is written to the tutorial log.
		sav.Step ++;
		Debug.Log ("Save TutorialStep : {0}", sav.Step);
		saveInstance.Store(sav);
		AppLogger.Write(LoaderSetting.LoggerType.TUTORIAL, sav.Step);
		AppLogger.GetInstance().SendLog();

		// The part step is reset only when a TutorialWindowController instance exists.
		if (SystemBase<TutorialWindowController>.Instance) {
			SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 0;	//	チュートリアルパートに移行した際にステップ０に戻す
		}
	}
	
	/// デバック用チュートリアル強制終了
	public static void ForceEndTutorial()
	{
		Debug.Log ("Debug : EndTutorial ---------------------");
		TutorialLog sav = getTutorial;
		sav.isFinish = true;
		sav.isMenu = true;
		sav.isStory = true;
		sav.isHensei = true;
		sav.isShop = true;
		sav.isGasha = true;
		sav.isPvp23 = true;
		sav.isPvp24 = true;
		sav.isQuinque = true;
		// Every local flag is set and Step is moved to 4, the value of TutorialStepType.FinalCamp.
		sav.Step = 4;
		saveInstance.Store(sav);

		// The coop tutorial log is kept in the default save store, not in the account store, so it
		// is updated separately.
		SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance();
		QuestCoopTutorial.CoopTutorialLog	cLog = save.Read<QuestCoopTutorial.CoopTutorialLog>() ?? new QuestCoopTutorial.CoopTutorialLog();
		cLog.isTutorialStep 	= 6;			// チュートリアル終了ステップに飛ばす
		cLog.isTutorialGuest	= true;			// 交換無効化
		save.Store( cLog );
	}
	
	/// チュートリアルデータの復旧リクエスト
	public static void RequestRecoverTutorial()
	{
		TutorialLog sav = getTutorial;
		sav.DataRecovery = true;
		saveInstance.Store(sav);
	}

	/// チュートリアルデータの復旧リクエスト状態確認
	public static bool isRecoverTutorial()
	{
		TutorialLog sav = getTutorial;
		return sav.DataRecovery;
	}
	
	// インスタンス生成
	public static void SetInstantAccount()
	{
		TutorialLog sav = getTutorial;
		sav.instant = true;
		saveInstance.Store(sav);
	}
	
	// インスタンス解放
	public static void ClearInstantAccount()
	{
		TutorialLog sav = getTutorial;
		// Account creation is reset only while the instant flag is set, so a second call does
		// nothing.
		if(sav.instant)
		{
			LLState_CreateAccount.FuncReset();
			// The cleared flag is stored so the saved record no longer has instant set.
			sav.instant = false;
			saveInstance.Store(sav);
		}
	}
	
	// インスタンスアカウント作成中か
	public static bool isCreateInstantAccount()
	{
		TutorialLog sav = getTutorial;
		return (sav.instant);
	}
	
	public static void SetUserUid(string uid)
	{
		TutorialLog sav = getTutorial;
		sav.userUidD12 = uid;
		saveInstance.Store(sav);
	}
	
	public static void SetLoginInAWhile(bool flag)
	{
		// Only true is written; false leaves the stored value unchanged, and ResetLoginInAWhile is
		// the way to clear it.
		if (flag) {
			TutorialLog sav = getTutorial;
			sav.login_in_awhile = flag;
			saveInstance.Store(sav);
		}
	}
	
	public static void ResetLoginInAWhile()
	{
		TutorialLog sav = getTutorial;
		sav.login_in_awhile = false;
		saveInstance.Store(sav);
	}
	
	/// <summary>
	/// チュートリアルデータの引き継ぎ
	/// </summary>
	/// <param name="log">Log.</param>
	public static void TakeOverTutorial(PlayLogSetting log)
	{
		Debug.Log ("TakeOverTutorial ---------------------");
		if(log == null) return;
		// チュートリアルの実績を引き継ぐ
		TutorialLog sav = getTutorial;
		// Step starts at 0, and later checks override earlier ones. For example, TUTORIAL_01=1,
		// TUTORIAL_14=0 and TUTORIAL_16=1 give Step 3 with isMenu and isQuinque set, while
		// isFinish keeps its stored value.
		sav.Step = 0;
		if(log.TUTORIAL_01 > 0) {
			sav.Step = 1;		// チュートリアルタイトル
		}
		if(log.TUTORIAL_14 > 0) {
			sav.Step = 2;		// 対人戦終了
			sav.isFinish = true;
		}
		if(log.TUTORIAL_16 > 0) {
			sav.Step = 3;		// クインクエンゲージ
			sav.isMenu = true;
			sav.isQuinque  = true;
		}
		// These flags are set whatever the play log says, and any pending recovery request is
		// cleared.
		sav.isStory = true;
		sav.isHensei = true;
		sav.isShop = true;
		sav.isGasha = true;
		sav.isPvp23 = true;
		sav.isPvp24 = true;
		sav.DataRecovery = false;
		saveInstance.Store(sav);
		
		//	クエスト：コープチュートリアルの進捗も引き継ぐ
		SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance();
		QuestCoopTutorial.CoopTutorialLog	cLog = save.Read<QuestCoopTutorial.CoopTutorialLog>() ?? new QuestCoopTutorial.CoopTutorialLog();
		cLog.isTutorialStep 	= 6;			// チュートリアル終了ステップに飛ばす
		cLog.isTutorialGuest	= true;			// 交換無効化
		save.Store( cLog );
	}
	
	/// <summary>
	/// 決定したチュートリアルキャラID
	/// </summary>
	/// <param name="ID">I.</param>
	public static void SetDecideCharID(int ID){
		TutorialLog sav = getTutorial;
		sav.DecideCharID = ID;
		Debug.Log ("Save DecideCharID : {0}", sav.DecideCharID);
		saveInstance.Store(sav);
	}

	// -----------------------------------------------
	// param
	// -----------------------------------------------
	public static LoginCheckparams Param {
		get{
			// The stored parameters are read, then the in-memory session fields are laid over
			// them. As a result session_key always comes from the live session, and it is empty
			// when no Account exists.
			LoginCheckparams            param   = saveInstance.Read<LoginCheckparams>() ?? new LoginCheckparams();
			return GetSession().JoinLoginCheckParams( param );
		}
	}
	/// <summary>
	/// Updates the session.
	/// </summary>
	/// <param name="to">To.</param>
	public static void UpdateSession(LoginCheckparams to){
		if (instance != null){
			// A serialized session that is null is replaced before Set copies the session fields
			// from to.
			if (instance.session == null) instance.session = new LoginSessionParams();
			instance.session.Set( to );
		}
		LoginCheckparams            param   = Account.Param;
	}
	public static void clearSession(){
		if (instance != null){
			if (instance.session == null) instance.session = new LoginSessionParams();
			// Only the session key is emptied; sv_type, cpt_type and receipt_verif_mode stay as
			// they were.
			instance.session.session_key = string.Empty;
		}
		LoginCheckparams            param   = Account.Param;
	}
	
	/// SaveAccount() を使って下さい(方針によってオーバライド作ったせいでコードがゴミになってます)
	public static void SaveAccount(LoginCheckparams val){
		Debug.Log ("<b><color=#00FF1E>SaveAccount</color></b>\n{0}", val.ToString());	// Debug
		// Any session fields stored with val are overlaid by the in-memory session whenever Param
		// is read.
		saveInstance.Store(val);
		LoginCheckparams            param   = Account.Param;
	}
	
	/// <summary>
	/// Saves the account being created and then drops it, so isCreatedTmp is false afterwards.
	/// </summary>
	public static void SaveAccount(){ SaveAccount(createTmp); createTmp = null; }
	
	public static void Activate(LoginCheckparams to)
	{
		LoginCheckparams param = Account.Param;
		if(to != null)
		{
			// The stored identity fields are copied onto the caller's object, which is changed in
			// place; UpdateSession then takes only its four session fields.
			to.gameuser_id = param.gameuser_id;
			to.app_id = param.app_id;
			to.password = param.password;
			UpdateSession(to);
			SetLoginInAWhile( to.login_in_awhile );
		}
		// The login is logged even when to is null.
		AppLogger.Write(LoaderSetting.LoggerType.LOGIN);
	}
	
	private static LoginCheckparams _createTmp = null;
	
	/// 生成中のアカウント
	public static LoginCheckparams createTmp{
		set{ _createTmp = value; }
		get{ return _createTmp; }
	}
	
	/// 生成中のアカウントがあるかどうか
	public static bool isCreatedTmp{
		// An account being created counts only once it has a non-empty app_id.
		get{ return (createTmp != null && (!string.IsNullOrEmpty(createTmp.app_id))); }
	}
	
	public static bool isLogin
	{
		// Login is judged by the in-memory session key that Param lays over the stored data, while
		// isAccount is judged by the stored gameuser_id.
		get{ return Param != null && !string.IsNullOrEmpty(Param.session_key); }
	}
	
	public static bool isAccount
	{
		get{ return Param != null && !string.IsNullOrEmpty(Param.gameuser_id); }
	}
	
	private PlayLogSetting mPlaylogData = null; /// プレイログ
	public PlayLogSetting  PlayerLog { get { return this.mPlaylogData; } }
	
	public void updatePlayLogData( PlayLogSetting setplaylog )
	{
		// Later data is merged into the existing object, so other holders of the reference see the
		// update; the first call adopts the given object itself.
		if (this.mPlaylogData != null) {
			this.mPlaylogData.setUpdateParameter (setplaylog);
		} else {
			this.mPlaylogData = setplaylog;
		}
	}
	
	
	
	/// プレイログの状況に応じたステートの確認
	public static bool isReaded(Define.eTutorialID idx)
	{
		// Returns false until the play log has been loaded into mPlaylogData.
		if (instance.mPlaylogData == null){ return false; }
		
		Type classType = typeof(PlayLogSetting);
		// The property name is built from the enum's int value padded to two digits: 7 gives
		// "TUTORIAL_07", and 27 gives "TUTORIAL_27".
		PropertyInfo classPropInfo = classType.GetProperty(string.Format("TUTORIAL_{0:00}",(int)idx));
		int wkInt = 0;
		// The value is read by reflection and parsed from its text; the result is true only when
		// it equals READED's int value.
		if(int.TryParse (classPropInfo.GetValue(instance.mPlaylogData,null).ToString (),out wkInt)){
			if(wkInt == (int)Define.eTutorialState.READED){
				return true;
			}
		}
		return false;
	}
	
	/// ストーリーチュートリアルの終わり
	public static bool isAllStoryEndInit()
	{
		if (instance.PlayerLog == null){ return false; }
		// Compares TUTORIAL_27 directly with 1 rather than going through isReaded.
		if (instance.PlayerLog.TUTORIAL_27 == 1) {
			return true;
		}
		return false;
	}
	
	/// 自由コンバイン完了しているかどうか
	public static bool isFreeCombineEnd()
	{
		if (instance.mPlaylogData == null){ return false; }
		if (instance.mPlaylogData.EXEC_FREE_COMBINE == 1){
			return true;
		}
		return false;
	}
	
	/// 自由限界突破完了しているかどうか
	public static bool isFreeLimitbreakEnd()
	{
		if (instance.mPlaylogData == null){ return false; }
		if (instance.mPlaylogData.EXEC_FREE_LIMITBREAK == 1){
			return true;
		}
		return false;
	}
	
	/// プレイログの状況に応じたステート変化
	public static void setState(Define.eTutorialID idx , Define.eTutorialState state , System.Action callback = null)
	{
		// これが呼ばれたら、プレイログを再取得する(セパレータを使って複数同時に更新する)
		Action wkAct_update = delegate() {
			// After the server update the whole play log is fetched again and only key "0" is
			// merged. The callback still runs when that key is missing.
			var wkData_list = ISettingGetter<JsonData_PlayLogSetting,PlayLogSetting>.GetAll();
			if(wkData_list.ContainsKey("0")){
				instance.mPlaylogData.setUpdateParameter (wkData_list["0"]);
			}
			if(callback != null){
				callback();
			}
		};
		LoadJsons_SetPlaylog	loadJson	= instance.gameObject.GetComponent<LoadJsons_SetPlaylog>();
		// Any loader of this type already on the object is destroyed, so a second call replaces a
		// request that is still pending.
		if( loadJson != null) UnityEngine.Object.Destroy( loadJson );
		loadJson = instance.gameObject.AddComponent<LoadJsons_SetPlaylog>();
		// Sends one key and value; initPlayLogData sends several, joined with '*'.
		loadJson.playlog_keys = string.Format("TUTORIAL_{0:00}",(int)idx);
		loadJson.playlog_values = string.Format("{0}",(int)state);
		loadJson.onFinish = wkAct_update;
		return;
	}
	
	/// プレイログの情報を初期化する
	public void initPlayLogData()
	{
		// Fetches the play log first. If TUTORIAL_STATE is 0, it sends one request that sets that
		// state to 1 and marks READED each tutorial flagged in the local TutorialLog, then reloads
		// the log. For example, with only isMenu and isShop set, the keys are
		// "TUTORIAL_STATE*<menu key>*<shop key>" and the values are "1*R*R", where R is READED's
		// int.
		System.Action callback = delegate()
		{
			var wkData_list = ISettingGetter<JsonData_PlayLogSetting,PlayLogSetting>.GetAll();
			if(wkData_list.ContainsKey("0")){
				if(this.mPlaylogData != null){
					this.mPlaylogData.setUpdateParameter (wkData_list["0"]);
				} else {
					this.mPlaylogData = wkData_list["0"];
				}
				// ステートが0の場合には初期化処理を行う
				if(this.mPlaylogData.TUTORIAL_STATE == 0)
				{
					// 初期化リクエストデータ
					StringBuilder reqKeyStr = new StringBuilder (128);
					StringBuilder reqAduitStr = new StringBuilder (128);
					reqKeyStr.Append ("TUTORIAL_STATE");
					reqAduitStr.Append ("1");
					// 入力する正規の値をゲッターからもらう
					string wkKey,wkVal;
					// getTutorial reads the store again for each of these checks.
					if(getTutorial.isMenu){
						PlayLog.getTutorialProgress (Define.eTutorialID.menu , out wkKey , out wkVal);
						reqKeyStr.Append (string.Format ("*{0}", wkKey));
						reqAduitStr.Append (string.Format ("*{0}", (int)Define.eTutorialState.READED ));
					}
					if(getTutorial.isStory){
						PlayLog.getTutorialProgress (Define.eTutorialID.story , out wkKey , out wkVal);
						reqKeyStr.Append (string.Format ("*{0}", wkKey));
						reqAduitStr.Append (string.Format ("*{0}", (int)Define.eTutorialState.READED ));
					}
					if(getTutorial.isHensei){
						PlayLog.getTutorialProgress (Define.eTutorialID.hensei , out wkKey , out wkVal);
						reqKeyStr.Append (string.Format ("*{0}", wkKey));
						reqAduitStr.Append (string.Format ("*{0}", (int)Define.eTutorialState.READED ));
					}
					if(getTutorial.isShop){
						PlayLog.getTutorialProgress (Define.eTutorialID.shop , out wkKey , out wkVal);
						reqKeyStr.Append (string.Format ("*{0}", wkKey));
						reqAduitStr.Append (string.Format ("*{0}", (int)Define.eTutorialState.READED ));
					}
					if(getTutorial.isGasha){
						PlayLog.getTutorialProgress (Define.eTutorialID.gasha , out wkKey , out wkVal);
						reqKeyStr.Append (string.Format ("*{0}", wkKey));
						reqAduitStr.Append (string.Format ("*{0}", (int)Define.eTutorialState.READED ));
					}
					if(getTutorial.isPvp23){
						PlayLog.getTutorialProgress (Define.eTutorialID.pvp23 , out wkKey , out wkVal);
						reqKeyStr.Append (string.Format ("*{0}", wkKey));
						reqAduitStr.Append (string.Format ("*{0}", (int)Define.eTutorialState.READED ));
					}
					if(getTutorial.isPvp24){
						PlayLog.getTutorialProgress (Define.eTutorialID.pvp24 , out wkKey , out wkVal);
						reqKeyStr.Append (string.Format ("*{0}", wkKey));
						reqAduitStr.Append (string.Format ("*{0}", (int)Define.eTutorialState.READED ));
					}
					// 上記の値をセットすることでそのままコールバックで情報を再取得する
					Action wkAct_update = delegate() {
						var wkData_list2 = ISettingGetter<JsonData_PlayLogSetting,PlayLogSetting>.GetAll();
						if(wkData_list2.ContainsKey("0")){
							this.mPlaylogData.setUpdateParameter (wkData_list2["0"]);
						}
					};
					LoadJsons_SetPlaylog	loadJson1	= gameObject.GetComponent<LoadJsons_SetPlaylog>();
					if( loadJson1 != null) UnityEngine.Object.Destroy( loadJson1 );
					loadJson1 = gameObject.AddComponent<LoadJsons_SetPlaylog>();
					loadJson1.playlog_keys = reqKeyStr.ToString ();
					loadJson1.playlog_values = reqAduitStr.ToString ();
					loadJson1.onFinish = wkAct_update;
				}
			}
		};
		// Replaces any pending get-loader in the same way as setState, so only the newest fetch's
		// callback is attached.
		LoadJsons_GetPlaylog	loadJson	= gameObject.GetComponent<LoadJsons_GetPlaylog>();
		if( loadJson != null) UnityEngine.Object.Destroy( loadJson );
		loadJson = gameObject.AddComponent<LoadJsons_GetPlaylog>();
		loadJson.onFinish = callback;
	}
	
	/// コープチュートリアルの攻略済フラグ確認
	public void checkTutorialQuestProgress()
	{
		// Requests the coop quest list. The queued check reports whether the loader has finished,
		// and the success action then finds the quest with the tutorial's map and part ids.
		if( gameObject.GetComponent<LoadJsons_QuestListSubTrn>() != null) UnityEngine.Object.Destroy( gameObject.GetComponent<LoadJsons_QuestListSubTrn>() );
		LoadJsons_QuestListSubTrn	jsonGet	= gameObject.AddComponent<LoadJsons_QuestListSubTrn>();
		jsonGet.target_quest_data 			= new QuestDataCombine ();
		jsonGet.target_quest_data.categ 	= new QuestCategList ();
		jsonGet.target_quest_data.categ.type = (int)QuestCategList.eQUEST_TYPE.COOP;
		
		Action wkAct_success = delegate() {
			var dataList = ISettingGetter<JsonData_QuestListSubTrn,QuestListSubTrn>.GetAll();
			var tutoDataList = dataList.Where(t => (t.Value.mapId == Define.Tutorial_mapId.ToString() && t.Value.partId ==  Define.Tutorial_partId.ToString()));
			if (tutoDataList.Count() > 0) {
				// Only the first matching entry is checked, and isTutorialQuestPlayed is only ever
				// set to true here, never cleared.
				if (tutoDataList.First().Value.clear > 0)
				{
					isTutorialQuestPlayed = true;
				}
			}
		};
		
		// フラグだけ取得して終了
		Func<bool> 		wkFunc					= delegate()
		{
			return jsonGet.isLoaded();
		};
		
		// The queue is handed jsonGet.isLoaded as its check and wkAct_success as its action, under
		// the name checkTutorialQuestProgress.
		QueboxCollection.createQueboxAndAddQue( "checkTutorialQuestProgress", wkFunc, wkAct_success );
	}
}
