/*
 * Sets up and runs the state that enters a battle and, once the battle is ready, hands control to
 * the battle menu or straight to the result screen. The constructor makes the shared QuestManager
 * exist before anything else uses it. Execute loads the Quest location and, in the load callback,
 * points the Quest instance at the telegram. It then feeds the mode's player, enemy or rival and
 * battle-table JSON into the setting stores and writes a skip record to the save. On a resumed
 * quest it replays that record over what was just loaded. Only after that does onload_additive
 * load the optional tutorial or debug UI and the main menu, then start play; Close unloads those
 * same UI locations.
 */
using UnityEngine;
using System;


public class LLState_Quest : LLState_Base<Quest>
{
	/// <summary>
	/// Request and server-result data for this battle. The load callback hands this same object to
	/// the Quest instance, so later writes made through the instance, such as on a resumed quest,
	/// also change this field's object.
	/// </summary>
	public QuestCheckTelegram questtelegram;
	/// <summary>
	/// True when resuming from the saved ReturnQuestSaveData record. It keeps the saved matching
	/// settings from being overwritten and turns on the replay of the saved record in the load
	/// callback.
	/// </summary>
	public bool mIsReturnQuest;
	/// <summary>
	/// Both fields are assigned before createQuestManager, which copies the return flag into the
	/// manager. The manager has to exist by the time Execute's callbacks reach it through
	/// SystemBase&lt;QuestManager&gt;.Instance.
	/// </summary>
	public LLState_Quest( QuestCheckTelegram telegram , bool isReturnQuest = false )
	{
		Debug.Log( "call stage of   {0}-{1}-{2} isReturnQuest : {3} " , telegram.mapid , telegram.partid , telegram.questid , isReturnQuest );
		this.questtelegram = telegram;
		this.mIsReturnQuest = isReturnQuest;
		createQuestManager( telegram );
	}
	
	/// <summary>
	/// Undoes what Execute may have loaded. The tutorial location is cleared unconditionally; the
	/// debug UI is cleared only under the same flag that loaded it. The loader symbol goes back to
	/// NORMAL after Execute may have switched it to LONG.
	/// </summary>
	public override void Close(){
		base.Close();
		LocationEntityBase<QuestMainMenu>.ClearLocation();
		LocationEntityBase<TutorialBattleUI>.ClearLocation();
		if( MstDefinesGetter.GetCommon().debug_dip_enable )
		{
			LocationEntityBase<DebugBattleUI>.ClearLocation();
		}
		// The loader symbol controller may not exist, so every access to it is guarded, matching
		// the check in Execute.
		if( SystemBase<LoaderSymbolController>.Instance != null )
		{
			SystemBase<LoaderSymbolController>.Instance.UIType = LoaderSymbolController.eType.NORMAL;
		}
	}
	
	/// <summary>
	/// Control runs from LoadLocation&lt;LoadXmls_Questsetting&gt;(callback) to callback (settings
	/// and skip save), then onload_additive (resources and UI choice), then main_menu
	/// (QuestMainMenu load), then execute (start or instant result). Each step is started from
	/// inside the previous step's completion action.
	/// </summary>
	public override void Execute(){
		if( SystemBase<LoaderSymbolController>.Instance != null )
		{
			// Only non-matching battles get the LONG loader symbol; matching battles keep whatever
			// type is already set.
			if( !questtelegram.matchingflg )
			{
				SystemBase<LoaderSymbolController>.Instance.UIType = LoaderSymbolController.eType.LONG;
			}
		}
		APEvent_QuestMainMenu.FadeStart(false);
		// Turns on the loading flag under the tag "LLState_Quest"; execute turns it off with the
		// same tag once both locations have progressed.
		LoadBase.isLoading( true , "LLState_Quest" );
		// Clears static event, character and labeling state left by any earlier battle before the
		// new locations load and register theirs.
		this.ResetGame();
		
		// Runs as the last step of callback, so the setting stores and the Quest instance's
		// telegram are already filled when resources start loading.
		Action onload_additive = () =>
		{
			Debug.Log("quest .OnLoaded  ...{0}-{1}-{2}" , this.questtelegram.mapid , this.questtelegram.partid , this.questtelegram.questid );
			
			// The component is added to the Quest game object first; the next two lines then reach
			// it through the SystemBase singleton accessor.
			LocationEntityBase<Quest>.getInstance().gameObject.AddComponent<BattleResManager>();
			SystemBase<BattleResManager>.Instance.AddFixStartLoad();
			SystemBase<BattleResManager>.Instance.reqLoading( false );
			
			//for pvp
			{
				// With no saved settings, a record is built with every toggle on, every volume 1.0
				// and the Quest instance's matching state. With an existing record, the matching
				// flag and id are refreshed only when this is not a resumed quest, so a resumed
				// quest keeps the saved matching state. The record is stored and then read back.
				SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance();
				Savedata_OtherSettings otherSettingSaveData = save.Read<Savedata_OtherSettings>();
				if( otherSettingSaveData == null )
				{
					otherSettingSaveData = new Savedata_OtherSettings()
					{
						on_se = true ,
						on_voice = true ,
						on_bgm = true ,
						on_effect = true ,
						on_push_event = true ,
						on_push_info = true ,
						on_push_lp = true ,
						bgm_volume = 1.0f ,
						voice_volume = 1.0f ,
						se_volume = 1.0f ,
						fix_camera = 1.0f ,
						is_matching = LocationEntityBase<Quest>.getInstance().matchingflg ,
						matching_id = LocationEntityBase<Quest>.getInstance().MatchingId,
					};
				}
				else if( !mIsReturnQuest )
				{
					otherSettingSaveData.is_matching = LocationEntityBase<Quest>.getInstance().matchingflg;
					otherSettingSaveData.matching_id = LocationEntityBase<Quest>.getInstance().MatchingId;
				}
				save.Store<Savedata_OtherSettings>( otherSettingSaveData );
				// mSavedataOther gets the value Read returns after the Store, not the local object
				// built or edited above.
				LocationEntityBase<Quest>.getInstance().mSavedataOther = save.Read<Savedata_OtherSettings>();//通信時のバックアップが古いことがあるので・ ←なんでかこれないとSaveDataVersionの移行に問題あることが判明一応残す
			}
			
			// Loads QuestMainMenu. Inside its completion action it sets the menu's stage and
			// passes the Quest and QuestMainMenu entities, together with execute, to
			// Utility.LocationProgressQue.
			Action main_menu = () =>
			{
				LocationEntityBase<QuestMainMenu>.LoadLocation(()=>
				{
					//Loadの終了イベント
					Action execute = ()=>{
						LoadBase.isLoading( false , "LLState_Quest" );
						
						// A matching battle gets a WSCoopBattle component on the Quest game object
						// before play starts.
						if( LocationEntityBase<Quest>.getInstance().matchingflg )
						{
							LocationEntityBase<Quest>.getInstance().gameObject.AddComponent<WSCoopBattle>();
						}
						// With QuestStartInstantlyResult set, no battle is played: the instance id
						// is taken from the start result that matches the mode, the result is
						// forced to WIN, and the next state becomes the result state. Example: a
						// ghost FriendBattle takes FrinedBattleStartResultData. A ghost battle of
						// any other mode takes PvpQuestStartResultData. A battle that is neither
						// STORY nor ghost takes PvpBossQuestStartResultData.
						if( LoaderSetting.instance.QuestStartInstantlyResult )
						{
							if( LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.STORY )
							{
								LocationEntityBase<Quest>.getInstance().QuestInstanceID = LocationEntityBase<Quest>.getInstance().questtelegram.QuestStartResultData.instanceId;
							}
							else
							if( LocationEntityBase<Quest>.getInstance().isGhostMode )
							{
								if( LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.FriendBattle )
								{
									LocationEntityBase<Quest>.getInstance().QuestInstanceID = LocationEntityBase<Quest>.getInstance().questtelegram.FrinedBattleStartResultData.instanceId;
								}
								else
								{
									LocationEntityBase<Quest>.getInstance().QuestInstanceID = LocationEntityBase<Quest>.getInstance().questtelegram.PvpQuestStartResultData.instanceId;
								}
							}
							else
							{
								LocationEntityBase<Quest>.getInstance().QuestInstanceID = LocationEntityBase<Quest>.getInstance().questtelegram.PvpBossQuestStartResultData.instanceId;
							}
							SystemBase<QuestManager>.Instance.battleResult = Define.eBattleResult.WIN;
							SystemBase<QuestManager>.Instance.setQuestResultInfo( LocationEntityBase<Quest>.getInstance() );
							BackGroundFrame.next_state = new LLState_QuestResult();
						}
						else
						{
							APEvent_QuestMainMenu.Game_Start();
						}
					};
					// The stage is assigned before the progress queue is started, so it is set
					// when execute runs.
					LocationEntityBase<QuestMainMenu>.getInstance().stage = new BattleStageParamsDefault( 1 );
					Utility.LocationProgressQue(new ILocationEntity[]{LocationEntityBase<Quest>.getInstance(),LocationEntityBase<QuestMainMenu>.getInstance()},execute);
				});
			};
			// On the first tutorial stage, TutorialBattleUI loads first; with the debug flag set,
			// DebugBattleUI loads instead; otherwise the menu loads at once. In the first two
			// cases main_menu is attached to that UI's OnLoaded event inside its load completion,
			// so the main menu waits for that UI to report it has loaded.
			if( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() )
			{
				LocationEntityBase<TutorialBattleUI>.LoadLocation(()=>{
					Action tutorial = ()=>{
						main_menu();
					};
					LocationEntityBase<TutorialBattleUI>.getInstance().OnLoaded += tutorial;
				});
			}
			else
			if( MstDefinesGetter.GetCommon().debug_dip_enable )
			{
				LocationEntityBase<DebugBattleUI>.LoadLocation(()=>{
					Action DipUI_Load = ()=>{
						main_menu();
					};
					LocationEntityBase<DebugBattleUI>.getInstance().OnLoaded += DipUI_Load;
				});
			}
			else
			{
				main_menu();
			}
		};
		
		
		// Appended to the inherited callback delegate, which is handed to the Quest location load
		// at the end of Execute.
		callback += () =>
		{
			Debug.Log("quest .callback");
			// Copies the reference rather than the telegram's contents, so the instance and this
			// state share one telegram object.
			LocationEntityBase<Quest>.getInstance().questtelegram = questtelegram;
			
			// Chooses one mode branch, and the first match wins: STORY, then FriendBattle, then
			// ghost, then PvpBoss. Each branch does nothing unless its start result and QuestData
			// are both non-null. STORY also skips the first tutorial stage. With
			// Use_Local_PlayerSetting, only the enemy or rival side is loaded, plus the battle
			// table in STORY, so a local player setting is kept. Otherwise everything is loaded
			// unless Use_Offline_Quest is set, in which case the store loads are skipped.
			if( LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.STORY )
			{
				if( questtelegram.QuestStartResultData != null )
				if( questtelegram.QuestStartResultData.QuestData != null )
				if( ! LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() )
				{
					Debug.Log("*********************************************** questData{0}" , questtelegram.QuestStartResultData.QuestData );
					if( LoaderSetting.instance.Use_Local_PlayerSetting )
					{
						ILoadJsonUserDefault<EnemySetting>.GetInstance().AddJsonData( questtelegram.QuestStartResultData.QuestData , "EnemySetting" );
						
						ILoadJsonUserDefault<battleTableSetting>.GetInstance().AddJsonData( questtelegram.QuestStartResultData.battleTableSetting.ToJson() );
					}
					else
					if( !LoaderSetting.instance.Use_Offline_Quest )
					{
						ILoadJsonUserDefault<PlayerSetting>.GetInstance().AddJsonData( questtelegram.QuestStartResultData.QuestData , "PlayerSetting" );
						ILoadJsonUserDefault<EnemySetting>.GetInstance().AddJsonData( questtelegram.QuestStartResultData.QuestData , "EnemySetting" );
						
						ILoadJsonUserDefault<battleTableSetting>.GetInstance().AddJsonData( questtelegram.QuestStartResultData.battleTableSetting.ToJson() );
					}
					
					//スキップ用セーブ
					{
						SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance();
						ReturnQuestSaveData returnquestdata = save.Read<ReturnQuestSaveData>();
						if( returnquestdata == null )
						{
							returnquestdata = new ReturnQuestSaveData()
							{
								version = QuestSaveUtil.current_version ,
								PlayerSetting = questtelegram.QuestStartResultData.QuestData["PlayerSetting"].ToJson() ,
								EnemySetting  = questtelegram.QuestStartResultData.QuestData["EnemySetting"].ToJson() ,
								battleTableSetting = questtelegram.QuestStartResultData.battleTableSetting.ToJson() ,
								StageName = questtelegram.questName ,
								gamemode = questtelegram.gamemode ,
							};
						}
						else
						{
							returnquestdata.PlayerSetting = questtelegram.QuestStartResultData.QuestData["PlayerSetting"].ToJson();
							returnquestdata.EnemySetting  = questtelegram.QuestStartResultData.QuestData["EnemySetting"].ToJson();
							returnquestdata.battleTableSetting = questtelegram.QuestStartResultData.battleTableSetting.ToJson();
							returnquestdata.StageName = questtelegram.questName;
							returnquestdata.gamemode = questtelegram.gamemode;
						}
						save.Store<ReturnQuestSaveData>( returnquestdata );
					}
				}
			}
			else
			if( LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.FriendBattle )
			{
				if( questtelegram.FrinedBattleStartResultData != null )
				if( questtelegram.FrinedBattleStartResultData.QuestData != null )
				{
					Debug.Log("*********************************************** questData{0}" , questtelegram.FrinedBattleStartResultData.QuestData );
					if( LoaderSetting.instance.Use_Local_PlayerSetting )
					{
						ILoadJsonUserDefault<RivalSetting>.GetInstance().AddJsonData( questtelegram.FrinedBattleStartResultData.QuestData , "RivalSetting" );
					}
					else
					if( !LoaderSetting.instance.Use_Offline_Quest )
					{
						ILoadJsonUserDefault<PlayerSetting>.GetInstance().AddJsonData( questtelegram.FrinedBattleStartResultData.QuestData , "PlayerSetting" );
						ILoadJsonUserDefault<RivalSetting>.GetInstance().AddJsonData( questtelegram.FrinedBattleStartResultData.QuestData , "RivalSetting" );
						
						ILoadJsonUserDefault<battleTableSetting>.GetInstance().AddJsonData( questtelegram.FrinedBattleStartResultData.battleTableSetting.ToJson() );
					}
					//スキップ用セーブ
					{
						SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance();
						ReturnQuestSaveData returnquestdata = save.Read<ReturnQuestSaveData>();
						// An empty id stands for no friend; the resume code below only rebuilds a
						// friend when the saved id differs from string.Empty.
						string friend_id = string.Empty;
						if( questtelegram.friend != null )
						{
							friend_id = questtelegram.friend.gameuserId;
						}
						if( returnquestdata == null )
						{
							returnquestdata = new ReturnQuestSaveData()
							{
								version = QuestSaveUtil.current_version ,
								PlayerSetting = questtelegram.FrinedBattleStartResultData.QuestData["PlayerSetting"].ToJson() ,
								EnemySetting  = questtelegram.FrinedBattleStartResultData.QuestData["RivalSetting"].ToJson() ,
								battleTableSetting = questtelegram.FrinedBattleStartResultData.battleTableSetting.ToJson() ,
								StageName = questtelegram.questName ,
								gamemode = questtelegram.gamemode ,
								selectDeck = questtelegram.selectDeck ,
								friend_id = friend_id ,
								rival_gameuser_id = questtelegram.rival_id ,
							};
							// Copies exactly three honor ids per side. The display info arrays
							// need at least three entries, and a null displayInfo throws here. The
							// same object is also published as the manager's pvpDisplayInfo.
							DisplayInfo displayinfo = questtelegram.FrinedBattleStartResultData.displayInfo;
							returnquestdata.playerNickName = displayinfo.playerNickName;
							returnquestdata.rivalNickName = displayinfo.rivalNickName;
							returnquestdata.playerHonorIdList = new int[3];
							returnquestdata.rivalHonorIdList = new int[3];
							for( int i = 0 ; i < 3 ; i++ )
							{
								returnquestdata.playerHonorIdList[i] = displayinfo.playerHonorIdList[i];
								returnquestdata.rivalHonorIdList[i] = displayinfo.rivalHonorIdList[i];
							}
							SystemBase<QuestManager>.Instance.pvpDisplayInfo = displayinfo;
							
						}
						else
						{
							// Updating an existing record rewrites the same fields as creating
							// one, so the stored record always reflects this battle apart from its
							// version.
							returnquestdata.PlayerSetting = questtelegram.FrinedBattleStartResultData.QuestData["PlayerSetting"].ToJson();
							returnquestdata.EnemySetting  = questtelegram.FrinedBattleStartResultData.QuestData["RivalSetting"].ToJson();
							returnquestdata.battleTableSetting = questtelegram.FrinedBattleStartResultData.battleTableSetting.ToJson();
							returnquestdata.StageName = questtelegram.questName;
							returnquestdata.gamemode = questtelegram.gamemode;
							returnquestdata.selectDeck = questtelegram.selectDeck;
							returnquestdata.friend_id = friend_id;
							returnquestdata.rival_gameuser_id = questtelegram.rival_id;
							
							DisplayInfo displayinfo = questtelegram.FrinedBattleStartResultData.displayInfo;
							returnquestdata.playerNickName = displayinfo.playerNickName;
							returnquestdata.rivalNickName = displayinfo.rivalNickName;
							returnquestdata.playerHonorIdList = new int[3];
							returnquestdata.rivalHonorIdList = new int[3];
							for( int i = 0 ; i < 3 ; i++ )
							{
								returnquestdata.playerHonorIdList[i] = displayinfo.playerHonorIdList[i];
								returnquestdata.rivalHonorIdList[i] = displayinfo.rivalHonorIdList[i];
							}
							SystemBase<QuestManager>.Instance.pvpDisplayInfo = displayinfo;
						}
						save.Store<ReturnQuestSaveData>( returnquestdata );
					}
				}
			}
			else
			if( LocationEntityBase<Quest>.getInstance().isGhostMode )
			{
				if( questtelegram.PvpQuestStartResultData != null )
				if( questtelegram.PvpQuestStartResultData.QuestData != null )
				{
					Debug.Log("*********************************************** questData{0}" , questtelegram.PvpQuestStartResultData.QuestData );
					if( LoaderSetting.instance.Use_Local_PlayerSetting )
					{
						ILoadJsonUserDefault<RivalSetting>.GetInstance().AddJsonData( questtelegram.PvpQuestStartResultData.QuestData , "RivalSetting" );
					}
					else
					if( !LoaderSetting.instance.Use_Offline_Quest )
					{
						ILoadJsonUserDefault<PlayerSetting>.GetInstance().AddJsonData( questtelegram.PvpQuestStartResultData.QuestData , "PlayerSetting" );
						ILoadJsonUserDefault<RivalSetting>.GetInstance().AddJsonData( questtelegram.PvpQuestStartResultData.QuestData , "RivalSetting" );
						
						ILoadJsonUserDefault<battleTableSetting>.GetInstance().AddJsonData( questtelegram.PvpQuestStartResultData.battleTableSetting.ToJson() );
					}
					//スキップ用セーブ
					{
						// Besides what the friend battle stores, the ghost record keeps the battle
						// count and ranking id. It also keeps the district and timer fields, but
						// only in 23 PvP mode.
						SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance();
						ReturnQuestSaveData returnquestdata = save.Read<ReturnQuestSaveData>();
						string friend_id = string.Empty;
						if( questtelegram.friend != null )
						{
							friend_id = questtelegram.friend.gameuserId;
						}
						if( returnquestdata == null )
						{
							returnquestdata = new ReturnQuestSaveData()
							{
								version = QuestSaveUtil.current_version ,
								PlayerSetting = questtelegram.PvpQuestStartResultData.QuestData["PlayerSetting"].ToJson() ,
								EnemySetting  = questtelegram.PvpQuestStartResultData.QuestData["RivalSetting"].ToJson() ,
								battleTableSetting = questtelegram.PvpQuestStartResultData.battleTableSetting.ToJson() ,
								StageName = questtelegram.questName ,
								gamemode = questtelegram.gamemode ,
								selectDeck = questtelegram.selectDeck ,
								friend_id = friend_id ,
								PvpBattleCount = SystemBase<QuestManager>.Instance.PvpBattleCount ,
								ranking_id = questtelegram.ranking_id ,
							};
							if( LocationEntityBase<Quest>.getInstance().is23PvpMode )
							{
								returnquestdata.district_id = questtelegram.district_id;
								returnquestdata.districtIndex = questtelegram.districtIndex;
								returnquestdata.timer_id = questtelegram.timer_id;
							}
							DisplayInfo displayinfo = questtelegram.PvpQuestStartResultData.displayInfo;
							returnquestdata.playerNickName = displayinfo.playerNickName;
							returnquestdata.rivalNickName = displayinfo.rivalNickName;
							returnquestdata.playerHonorIdList = new int[3];
							returnquestdata.rivalHonorIdList = new int[3];
							for( int i = 0 ; i < 3 ; i++ )
							{
								returnquestdata.playerHonorIdList[i] = displayinfo.playerHonorIdList[i];
								returnquestdata.rivalHonorIdList[i] = displayinfo.rivalHonorIdList[i];
							}
							SystemBase<QuestManager>.Instance.pvpDisplayInfo = displayinfo;
							
						}
						else
						{
							returnquestdata.PlayerSetting = questtelegram.PvpQuestStartResultData.QuestData["PlayerSetting"].ToJson();
							returnquestdata.EnemySetting  = questtelegram.PvpQuestStartResultData.QuestData["RivalSetting"].ToJson();
							returnquestdata.battleTableSetting = questtelegram.PvpQuestStartResultData.battleTableSetting.ToJson();
							returnquestdata.StageName = questtelegram.questName;
							returnquestdata.gamemode = questtelegram.gamemode;
							returnquestdata.selectDeck = questtelegram.selectDeck;
							returnquestdata.friend_id = friend_id;
							returnquestdata.PvpBattleCount = SystemBase<QuestManager>.Instance.PvpBattleCount;
							returnquestdata.ranking_id = questtelegram.ranking_id;
							
							if( LocationEntityBase<Quest>.getInstance().is23PvpMode )
							{
								returnquestdata.district_id = questtelegram.district_id;
								returnquestdata.districtIndex = questtelegram.districtIndex;
								returnquestdata.timer_id = questtelegram.timer_id;
							}
							DisplayInfo displayinfo = questtelegram.PvpQuestStartResultData.displayInfo;
							returnquestdata.playerNickName = displayinfo.playerNickName;
							returnquestdata.rivalNickName = displayinfo.rivalNickName;
							returnquestdata.playerHonorIdList = new int[3];
							returnquestdata.rivalHonorIdList = new int[3];
							for( int i = 0 ; i < 3 ; i++ )
							{
								returnquestdata.playerHonorIdList[i] = displayinfo.playerHonorIdList[i];
								returnquestdata.rivalHonorIdList[i] = displayinfo.rivalHonorIdList[i];
							}
							SystemBase<QuestManager>.Instance.pvpDisplayInfo = displayinfo;
						}
						save.Store<ReturnQuestSaveData>( returnquestdata );
					}
				}
			}
			else
			if( LocationEntityBase<Quest>.getInstance().isPvpBoss )
			{
				// The boss branch loads no battle table into the store. Its record never sets
				// battleTableSetting or display info, so a new record leaves them at their
				// defaults and an existing one keeps its earlier values.
				if( questtelegram.PvpBossQuestStartResultData != null )
				if( questtelegram.PvpBossQuestStartResultData.QuestData != null )
				{
					Debug.Log("*********************************************** questData{0}" , questtelegram.PvpBossQuestStartResultData.QuestData );
					if( LoaderSetting.instance.Use_Local_PlayerSetting )
					{
						ILoadJsonUserDefault<EnemySetting>.GetInstance().AddJsonData( questtelegram.PvpBossQuestStartResultData.QuestData , "EnemySetting" );
					}
					else
					if( !LoaderSetting.instance.Use_Offline_Quest )
					{
						ILoadJsonUserDefault<PlayerSetting>.GetInstance().AddJsonData( questtelegram.PvpBossQuestStartResultData.QuestData , "PlayerSetting" );
						ILoadJsonUserDefault<EnemySetting>.GetInstance().AddJsonData( questtelegram.PvpBossQuestStartResultData.QuestData , "EnemySetting" );
					}
					//スキップ用セーブ
					{
						SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance();
						ReturnQuestSaveData returnquestdata = save.Read<ReturnQuestSaveData>();
						string friend_id = string.Empty;
						if( questtelegram.friend != null )
						{
							friend_id = questtelegram.friend.gameuserId;
						}
						if( returnquestdata == null )
						{
							returnquestdata = new ReturnQuestSaveData()
							{
								version = QuestSaveUtil.current_version ,
								PlayerSetting = questtelegram.PvpBossQuestStartResultData.QuestData["PlayerSetting"].ToJson() ,
								EnemySetting  = questtelegram.PvpBossQuestStartResultData.QuestData["EnemySetting"].ToJson() ,
								StageName = questtelegram.questName ,
								gamemode = questtelegram.gamemode ,
								selectDeck = questtelegram.selectDeck ,
								friend_id = friend_id ,
								PvpBattleCount = SystemBase<QuestManager>.Instance.PvpBattleCount ,
								ranking_id = questtelegram.ranking_id ,
							};
							if( LocationEntityBase<Quest>.getInstance().is23PvpMode )
							{
								returnquestdata.district_id = questtelegram.district_id;
								returnquestdata.districtIndex = questtelegram.districtIndex;
								returnquestdata.timer_id = questtelegram.timer_id;
							}
						}
						else
						{
							returnquestdata.PlayerSetting = questtelegram.PvpBossQuestStartResultData.QuestData["PlayerSetting"].ToJson();
							returnquestdata.EnemySetting  = questtelegram.PvpBossQuestStartResultData.QuestData["EnemySetting"].ToJson();
							returnquestdata.StageName = questtelegram.questName;
							returnquestdata.gamemode = questtelegram.gamemode;
							returnquestdata.selectDeck = questtelegram.selectDeck;
							returnquestdata.friend_id = friend_id;
							returnquestdata.PvpBattleCount = SystemBase<QuestManager>.Instance.PvpBattleCount;
							returnquestdata.ranking_id = questtelegram.ranking_id;
							
							if( LocationEntityBase<Quest>.getInstance().is23PvpMode )
							{
								returnquestdata.district_id = questtelegram.district_id;
								returnquestdata.districtIndex = questtelegram.districtIndex;
								returnquestdata.timer_id = questtelegram.timer_id;
							}
						}
						save.Store<ReturnQuestSaveData>( returnquestdata );
					}
				}
			}
			
			// Runs after the mode branches, so on a resumed quest the saved record, possibly just
			// rewritten above, is loaded over whatever they put in the stores. Nothing happens on
			// the first tutorial stage or when no record exists.
			if( mIsReturnQuest )
			if( !LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() )
			{
				Debug.Log( "************************************************ Return Quest {0}-{1}-{2} " , LocationEntityBase<Quest>.getInstance().categ_number , LocationEntityBase<Quest>.getInstance().stage_number  , LocationEntityBase<Quest>.getInstance().stage_sub_number );
				SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance();
				ReturnQuestSaveData returnquestdata = save.Read<ReturnQuestSaveData>();
				if( returnquestdata != null )
				{
					{
						Debug.Log( "================ ReturnQuestSaveData Version : {0} =================" , returnquestdata.version );
						Debug.Log( "{0}" , returnquestdata.PlayerSetting );
						Debug.Log( "{0}" , returnquestdata.EnemySetting );
						// These writes go through the Quest instance to the shared telegram, so
						// the state's questtelegram field sees them too.
						LocationEntityBase<Quest>.getInstance().questtelegram.gamemode    = returnquestdata.gamemode;
						LocationEntityBase<Quest>.getInstance().questtelegram.questName   = returnquestdata.StageName;
						
						if( LocationEntityBase<Quest>.getInstance().is23PvpMode )
						{
							// The static result classes also take the saved game mode, so result
							// handling matches the mode the quest was saved with.
							PvpResult.gamemode = returnquestdata.gamemode;
						}
						if( LocationEntityBase<Quest>.getInstance().is24PvpMode )
						{
							Pvp24Result.gamemode = returnquestdata.gamemode;
						}
						// The saved strings are already single JSON values taken out by key at
						// save time, so the single-argument AddJsonData is used here. In STORY
						// mode a local player setting is not overwritten.
						if( LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.STORY )
						{
							if( !LoaderSetting.instance.Use_Local_PlayerSetting )
							{
								ILoadJsonUserDefault<PlayerSetting>.GetInstance().AddJsonData( returnquestdata.PlayerSetting );
							}
							ILoadJsonUserDefault<EnemySetting>.GetInstance().AddJsonData( returnquestdata.EnemySetting );
							
							ILoadJsonUserDefault<battleTableSetting>.GetInstance().AddJsonData( returnquestdata.battleTableSetting );
						}
						else
						if( LocationEntityBase<Quest>.getInstance().isGhostMode )
						{
							ILoadJsonUserDefault<PlayerSetting>.GetInstance().AddJsonData( returnquestdata.PlayerSetting );
							// The ghost record's EnemySetting field holds the rival JSON, so it
							// goes into the RivalSetting store.
							ILoadJsonUserDefault<RivalSetting>.GetInstance().AddJsonData(  returnquestdata.EnemySetting );
							
							ILoadJsonUserDefault<battleTableSetting>.GetInstance().AddJsonData( returnquestdata.battleTableSetting );
						}
						else
						{
							//boss pvp
							ILoadJsonUserDefault<PlayerSetting>.GetInstance().AddJsonData( returnquestdata.PlayerSetting );
							ILoadJsonUserDefault<EnemySetting>.GetInstance().AddJsonData(  returnquestdata.EnemySetting );
							ILoadJsonUserDefault<battleTableSetting>.GetInstance().AddJsonData( returnquestdata.battleTableSetting );
						}
						// The else-if chain gives at most one branch: 23 PvP restores district
						// fields, 24 PvP restores the battle count and ranking id, and
						// FriendBattle restores only display info. Each of the two PvP paths
						// rebuilds display info only for ghost battles.
						if( LocationEntityBase<Quest>.getInstance().is23PvpMode )
						{
							LocationEntityBase<Quest>.getInstance().questtelegram.district_id = returnquestdata.district_id;
							LocationEntityBase<Quest>.getInstance().questtelegram.districtIndex = returnquestdata.districtIndex;
							LocationEntityBase<Quest>.getInstance().questtelegram.timer_id = returnquestdata.timer_id;
							
							if( LocationEntityBase<Quest>.getInstance().isGhostMode )
							{
								DisplayInfo displayinfo = new DisplayInfo();
								displayinfo.playerNickName = returnquestdata.playerNickName;
								displayinfo.rivalNickName = returnquestdata.rivalNickName;
								displayinfo.playerHonorIdList = new int[3];
								displayinfo.rivalHonorIdList = new int[3];
								for( int i = 0 ; i < 3 ; i++ )
								{
									displayinfo.playerHonorIdList[i] = returnquestdata.playerHonorIdList[i];
									displayinfo.rivalHonorIdList[i] = returnquestdata.rivalHonorIdList[i];
								}
								SystemBase<QuestManager>.Instance.pvpDisplayInfo = displayinfo;
							}
						}
						else
						if( LocationEntityBase<Quest>.getInstance().is24PvpMode )
						{
							// Replaces the count that createQuestManager incremented in the
							// constructor with the saved value. Example: saved 3, incremented to 4
							// on entry, restored to 3 here.
							SystemBase<QuestManager>.Instance.PvpBattleCount = returnquestdata.PvpBattleCount;
							LocationEntityBase<Quest>.getInstance().questtelegram.ranking_id = returnquestdata.ranking_id;
							if( LocationEntityBase<Quest>.getInstance().isGhostMode )
							{
								DisplayInfo displayinfo = new DisplayInfo();
								displayinfo.playerNickName = returnquestdata.playerNickName;
								displayinfo.rivalNickName = returnquestdata.rivalNickName;
								displayinfo.playerHonorIdList = new int[3];
								displayinfo.rivalHonorIdList = new int[3];
								for( int i = 0 ; i < 3 ; i++ )
								{
									displayinfo.playerHonorIdList[i] = returnquestdata.playerHonorIdList[i];
									displayinfo.rivalHonorIdList[i] = returnquestdata.rivalHonorIdList[i];
								}
								SystemBase<QuestManager>.Instance.pvpDisplayInfo = displayinfo;
							}
						}
						else
						if( LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.FriendBattle )
						{
							DisplayInfo displayinfo = new DisplayInfo();
							displayinfo.playerNickName = returnquestdata.playerNickName;
							displayinfo.rivalNickName = returnquestdata.rivalNickName;
							displayinfo.playerHonorIdList = new int[3];
							displayinfo.rivalHonorIdList = new int[3];
							for( int i = 0 ; i < 3 ; i++ )
							{
								displayinfo.playerHonorIdList[i] = returnquestdata.playerHonorIdList[i];
								displayinfo.rivalHonorIdList[i] = returnquestdata.rivalHonorIdList[i];
							}
							SystemBase<QuestManager>.Instance.pvpDisplayInfo = displayinfo;
						}
						
						
						// Outside STORY mode the saved deck is restored. A friend is rebuilt only
						// when the telegram has none: a non-empty saved id gives a QuestCooper
						// that carries just that id, and an empty id leaves the friend null.
						if( LocationEntityBase<Quest>.getInstance().gameMode != Define.eGameMode.STORY )
						{
							LocationEntityBase<Quest>.getInstance().questtelegram.selectDeck  = returnquestdata.selectDeck;
							if( LocationEntityBase<Quest>.getInstance().questtelegram.friend == null )
							{
								if( returnquestdata.friend_id != string.Empty )
								{
									LocationEntityBase<Quest>.getInstance().questtelegram.friend  = new QuestCooper() { gameuserId = returnquestdata.friend_id };
								}
								else
								{
									LocationEntityBase<Quest>.getInstance().questtelegram.friend  = null;
								}
							}
						}
					}
				}
			}
			
			
			// Starts resource, UI and menu loading only after settings and the resume replay are
			// done.
			onload_additive();
		};
		// Loads the Quest location with LoadXmls_Questsetting and hands it callback as the
		// completion action.
		LocationEntityBase<Quest>.LoadLocation<LoadXmls_Questsetting>( callback );
	}
	
	/// <summary>
	/// Clears static state shared across battles: menu events, the character temp data and
	/// labeling. Execute calls it before any location loads.
	/// </summary>
	private void ResetGame()
	{
		//イベント系
		APEvent_QuestMainMenu.Reset();
		ObjectCharacterTemp.Reset();
		Labeling.Reset();
	}
	/// <summary>
	/// Pauses the battle first, then passes the back press to one open shop or purchase overlay
	/// state, in this priority: Contract, ASCT, Law, History, Purchase. Only the first one found
	/// gets it; with none open, only the pause happens.
	/// </summary>
	public override void OnBackButton()
	{
		APEvent_QuestMainMenu.StaticEvent_Button_Pause();
		ILocationLoaderOnState Contract = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( typeof(LLState_Lobby_ShopContract) );
		ILocationLoaderOnState ASCT     = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( typeof(LLState_Lobby_ShopASCT) );
		ILocationLoaderOnState Law      = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( typeof(LLState_Lobby_ShopLaw) );
		ILocationLoaderOnState History  = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( typeof(LLState_PurchaseHistory) );
		ILocationLoaderOnState Purchase = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( typeof(LLState_Purchase) );
		if( Contract != null )
		{
			Contract.OnBackButton();
		}
		else
		if( ASCT != null )
		{
			ASCT.OnBackButton();
		}
		else
		if( Law != null )
		{
			Law.OnBackButton();
		}
		else
		if( History != null )
		{
			History.OnBackButton();		
		}
		else
		if( Purchase != null )
		{
			Purchase.OnBackButton();
		}
	}
	
	
	/// <summary>
	/// Looks for a child named QuestManager under the BackGroundFrame and creates it with a
	/// QuestManager component when missing. When it exists, the child is reused and its quest BGM
	/// is stopped with 0.0f. Either way, the lines after this reach it through
	/// SystemBase&lt;QuestManager&gt;.Instance.
	/// </summary>
	private void createQuestManager( QuestCheckTelegram telegram )
	{
		Transform questManagerTrans = LocationEntityBase<BackGroundFrame>.getInstance().transform.Find("QuestManager");
		if(questManagerTrans == null)
		{
			GameObject questManagerObject = new GameObject("QuestManager");
			questManagerObject.AddComponent<QuestManager>();
			questManagerObject.transform.localPosition = Vector3.zero;
			questManagerObject.transform.localScale = Vector3.one;
			questManagerObject.transform.parent = LocationEntityBase<BackGroundFrame>.getInstance().transform;
		}
		else
		{
			SystemBase<QuestManager>.Instance.stopQuestBgm( 0.0f );
		}
		
		// Counts Pvp24 battles on the shared manager, so the count carries across states. Example:
		// 0 before the first Pvp24Ghost or Pvp24Boss entry, 1 after it.
		if( telegram.gamemode == Define.eGameMode.Pvp24Ghost ||
		    telegram.gamemode == Define.eGameMode.Pvp24Boss )
		{
			SystemBase<QuestManager>.Instance.PvpBattleCount ++;
		}
		
		// The manager gets this telegram and a STARTUP progress for every new quest state, whether
		// or not the manager was just created.
		SystemBase<QuestManager>.Instance.mQuestCheckTelegram = telegram;
		SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.STARTUP;
		// This runs inside the constructor after mIsReturnQuest is assigned, so a resumed quest
		// (the login's, from its saved record) marks the manager's break quest.
		SystemBase<QuestManager>.Instance.isBreakQuest = mIsReturnQuest;
	}
}

/// <summary>
/// Mutable carrier filled by the caller and read by the quest state. On a resumed quest, its mode,
/// name, deck, friend, district, timer and ranking fields are overwritten from the saved record.
/// Only the start result that matches the game mode is read in each branch.
/// </summary>
public class QuestCheckTelegram
{
	public QuestCheckTelegram(){
	}
	public int mapid{get;set;}
	public int partid{get;set;}
	public int questid{get;set;}
	public bool onclear{get;set;}
	/// <summary>
	/// Read for STORY battles, both to fill the setting stores and to pick the instant-result
	/// instance id.
	/// </summary>
	public QuestStartResult QuestStartResultData{get;set;}
	public TreasureBox TreasureBoxList{get;set;}
	public ChallengeQuest ChallengeQuestData{get;set;}
	/// <summary>
	/// May be null; its gameuserId is the only part saved for resume, and a resumed quest rebuilds
	/// it from that id alone.
	/// </summary>
	public QuestCooper friend{get;set;}
	public string questName{get;set;}
	public UserProfile profile{get;set;}
	public int selectDeck{get;set;}
	public bool matchingflg{get;set;}
	public string vsid{get;set;}
	public bool host{get;set;}
	public string roomid{get;set;}
	public uint MatchingId{get;set;}
	public Room wsClient{get;set;}
	
	public string partner_ids{get;set;}
	
	/// <summary>
	/// The district and timer fields are saved and restored only in 23 PvP mode.
	/// </summary>
	public string districtIndex{get;set;}
	public int district_id{get;set;}
	public string timer_id{get;set;}
	public string rival_id{get;set;}
	public string rivalFriend_id{get;set;}
	/// <summary>
	/// The ghost branch reads this start result, the boss branch reads the next one, and the friend
	/// battle branch reads the last.
	/// </summary>
	public PvPQuestStartResult       PvpQuestStartResultData{get;set;}
	public PvPBossQuestStartResult   PvpBossQuestStartResultData{get;set;}
	public FriendBattleStartResult FrinedBattleStartResultData{get;set;}
	
	public Define.eGameMode gamemode{get;set;}
	
	public string start_id{get;set;}//イベント用
	public int error_status{get;set;}
	public int friend_point{get;set;}
	
	/// <summary>
	/// The ranking id is saved with the ghost and boss records and is restored only in 24 PvP mode.
	/// </summary>
	public int ranking_id{get;set;}
}
/// <summary>
/// Plain holder of stage numbers, treasure and challenge data, matching details and game mode, with
/// public fields and no behavior.
/// </summary>
public class QuestResultTelegram
{
	public int stage_sub_number;
	public int stage_number;
	public int categ_number;
	public TreasureBox treasureBoxList;
	public ChallengeQuest ChallengeQuestData;
	
	public bool matchingflg;
	public string vsid;
	public bool host;
	public string roomid;
	public UInt32 MatchingId;
	public Room wsClient;
	
	public Define.eGameMode gamemode;
}
