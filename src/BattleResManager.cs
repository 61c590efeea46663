/*
 * Battle resources are registered by asset bundle name and resource name, then loaded together by
 * coroutines once a load is requested. reqLoading only raises a flag, and the next Update turns it
 * into a running LoadingResource coroutine. That coroutine starts one LoadingResourceSub per
 * bundle and polls each frame until every registered entry is marked loaded, after which
 * IsFinishLoading reports true. AddFixStartLoad and AddFixWaveLoad fill the registry from player,
 * enemy or rival settings before a load. Wave entries carry a reset flag so ReleaseWaveNext can
 * drop them, while start entries stay until ReleaseAll.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleResManager : SystemBase<BattleResManager> {

	/// <summary>
	/// One registry entry. mIsLoad becomes true once its loader finishes, even when the result is
	/// null. mIsWaveReset marks the entry for removal by ReleaseWaveNext.
	/// </summary>
	class ResourceInfo {
		public bool mIsLoad;
		public GameObject mObject;
		public bool mIsWaveReset;
	}

	/// <summary>
	/// Between them, the two flags keep IsFinishLoading false from reqLoading through the frame
	/// Update runs in and until the polling coroutine ends. The request flag covers the gap before
	/// the next Update.
	/// </summary>
	bool mReqStartLoad;
	bool mIsStartLoading;

	/// <summary>
	/// Outer key is the bundle name, inner key the resource name; a bundle/resource pair exists at
	/// most once.
	/// </summary>
	Dictionary<string,Dictionary<string,ResourceInfo>> mResourceList = new Dictionary<string, Dictionary<string, ResourceInfo>>();

	public BattleResManager() {}

	public void reqLoading( bool unloadBundle = false )
	{
		mReqStartLoad = true;
	}

	/// <summary>
	/// True when no request is pending and no load is running, so it is also true before any load
	/// was ever requested.
	/// </summary>
	public bool IsFinishLoading {
		get {
			if(mReqStartLoad) return false;
			if(mIsStartLoading) return false;
			return true;
		}
	}

	/// <summary>
	/// A null or empty name is ignored, and an existing pair is left untouched. Adding
	/// ("a","x",true) after ("a","x",false) therefore keeps mIsWaveReset false.
	/// </summary>
	public void AddLoadResource( string assetbundle, string resource, bool wavereset = false ) {
		if (string.IsNullOrEmpty (assetbundle) || string.IsNullOrEmpty(resource))
			return;

		if(mResourceList.ContainsKey(assetbundle)) {
			Dictionary<string,ResourceInfo> tmp = mResourceList[assetbundle];
			if(tmp.ContainsKey(resource)) return ;
			tmp.Add( resource, new ResourceInfo(){ mIsWaveReset=wavereset } );
		}
		else {
			mResourceList.Add( assetbundle, new Dictionary<string, ResourceInfo>() );
			mResourceList[assetbundle].Add( resource, new ResourceInfo(){ mIsWaveReset=wavereset } );
		}
	}

	/// <summary>
	/// Needs both keys and mIsLoad. An entry whose loader returned null still counts as loaded
	/// here.
	/// </summary>
	public bool IsLoadedResource( string assetbundle, string resource ) {
		if( ! mResourceList.ContainsKey(assetbundle)) {
			return false;
		}
		Dictionary<string,ResourceInfo> tmp = mResourceList[assetbundle];
		if( ! tmp.ContainsKey(resource)) {
			return false;
		}
		if( ! tmp[resource].mIsLoad) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Runs the same three checks as IsLoadedResource but logs which one failed. A loaded entry can
	/// still yield null if its loader produced nothing.
	/// </summary>
	public GameObject GetLoadResource( string assetbundle, string resource ) {
		if( ! mResourceList.ContainsKey(assetbundle)) {
			Debug.LogWarning("assetbundle don't accord {0}:{1}",assetbundle,resource);
			return null;
		}
		Dictionary<string,ResourceInfo> tmp = mResourceList[assetbundle];
		if( ! tmp.ContainsKey(resource)) {
			Debug.LogWarning("resource don't accord {0}:{1}",assetbundle,resource);
			return null;
		}
		if( ! tmp[resource].mIsLoad) {
			Debug.LogWarning("resource not ready {0}:{1}",assetbundle,resource);
			return null;
		}
		return tmp[resource].mObject;
	}

	/// <summary>
	/// Only drops the registry entries; nothing here unloads the objects they referenced.
	/// </summary>
	public void ReleaseAll() {
		mResourceList.Clear();
	}

	/// <summary>
	/// Removals are collected into a list first, because removing from a Dictionary while
	/// enumerating its Keys throws InvalidOperationException. Bundle dictionaries emptied this way
	/// stay in the outer map.
	/// </summary>
	public void ReleaseWaveNext() {
		foreach(string assetbundle in mResourceList.Keys) {
			Dictionary<string,ResourceInfo> dic = mResourceList[assetbundle];
			List<string> deletelist = new List<string>();
			foreach(string resource in dic.Keys) {
				ResourceInfo r = dic[resource];
				if(r.mIsWaveReset) {
					deletelist.Add(resource);
				}
			}
			for(int i=0; i<deletelist.Count; i++) {
				dic.Remove(deletelist[i]);
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The request flag is cleared and the loading flag set in the same frame, so
		// IsFinishLoading never reads true in between. Each request starts one LoadingResource
		// coroutine.
		if(mReqStartLoad) {
			mReqStartLoad = false;
			mIsStartLoading = true;
			StartCoroutine(LoadingResource());
		}
	}

	IEnumerator LoadingResource() {

		Debug.Log("==================== LoadingResource Start ====================");
	
		// All bundles load concurrently; each StartCoroutine runs its sub-coroutine up to its
		// first yield before returning.
		foreach(KeyValuePair<string,Dictionary<string,ResourceInfo>> bundle in mResourceList) {
			StartCoroutine(LoadingResourceSub(bundle));
		}

		// The first completion check happens a frame after the sub-coroutines were started.
		yield return true;
		// Each frame scans the entries and stops at the first one not yet loaded. With an empty
		// registry isEndAll stays true and the loop ends on the first pass.
		while(true) {
			bool isEndAll = true;
			foreach(KeyValuePair<string,Dictionary<string,ResourceInfo>> bundle in mResourceList) {
				foreach(KeyValuePair<string,ResourceInfo> resource in bundle.Value) {
					if(! resource.Value.mIsLoad) { 
						isEndAll = false;
						break;
					}
				}
				if(! isEndAll) break;
			}
			if(isEndAll) break;
			yield return true;
		}
		mIsStartLoading = false;
		Debug.Log("==================== LoadingResource End ====================");
	}

	/// <summary>
	/// Within one bundle, resources load one after another; each waits for its loader before the
	/// next starts.
	/// </summary>
	IEnumerator LoadingResourceSub(KeyValuePair<string,Dictionary<string,ResourceInfo>> bundle) {
		Debug.Log("**************** LoadingResource Start Bundle {0} **********************",bundle.Key);
		foreach(KeyValuePair<string,ResourceInfo> resource in bundle.Value) {
			// Entries already holding an object are skipped. Entries marked loaded but holding
			// null are loaded again.
			if(resource.Value.mIsLoad && resource.Value.mObject != null) {
				Debug.Log("******** Still Loaded {0}",resource.Key);
			}
			else {
				// Clearing the flag keeps the polling loop in LoadingResource waiting until this
				// entry's load completes.
				resource.Value.mIsLoad = false;

				FactoryAssetFromAssetBundle<GameObject> loader = new FactoryAssetFromAssetBundle<GameObject>();

				Debug.Log("**************** LoadingResource Start ({0},{1})",bundle.Key,resource.Key);
				// The load coroutine runs on the BackGroundFrame instance rather than on this
				// component.
				LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync( bundle.Key, resource.Key ));

				// Yields one frame per pass for as long as loop.Next() returns true; the condition
				// given to it is that the loader has not finished.
				TryLoop loop = new TryLoop(0).setMethod(()=>{return ! loader.isLoaded;});
				while(loop.Next()) {
					yield return true;
				}
				// The result is stored and the entry marked loaded even when the result is null.
				resource.Value.mObject = loader.LoadAsyncResult;
				resource.Value.mIsLoad = true;
				Debug.Log("**************** {0}",resource.Value.mObject != null ? resource.Value.mObject.ToString() : "null" );
			}
		}
		Debug.Log("**************** LoadingResource End Bundle {0} **********************",bundle.Key);

		yield break;
	}

	/// <summary>
	/// None of these entries set the wave reset flag, so they survive ReleaseWaveNext.
	/// </summary>
	public void AddFixStartLoad() {
		Resources.UnloadUnusedAssets();
		AddLoadResource( LoaderSetting.ui_quest_asset, "HP_circle_player_ghoul00");
		AddLoadResource( LoaderSetting.ui_quest_asset, "HP_circle_player_inv00");
		AddLoadResource( LoaderSetting.ui_quest_asset, "HP_circle_enemy_ghoul00");
		AddLoadResource( LoaderSetting.ui_quest_asset, "HP_circle_enemy_inv00");
		AddLoadResource( LoaderSetting.ui_quest_asset, "HP_circle_friend_ghoul00");
		AddLoadResource( LoaderSetting.ui_quest_asset, "HP_circle_friend_inv00");
		AddLoadResource( LoaderSetting.ui_quest_asset, "HP_hit_announce");

		Dictionary<string, MstMonster> MonsterDataList = (Dictionary<string, MstMonster>)ISettingGetter<LitJson.JsonData, MstMonster>.GetAll ();

		//SaveData SetItem読み取り
		Dictionary<string, PlayerSetting> PlayerSetList = (Dictionary<string, PlayerSetting>)ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();

		string helperPlayerID = UtilityGame.HelperIDtoPlayerID ();
		
		// Names are tried by position: i=0 gives "Player01" and i=11 gives "Player12", or
		// "TutorialPlayer01" and so on during the first tutorial stage. A name equal to the helper
		// ID is replaced by "Helper01", and names missing from the settings are skipped.
		for(int i=0; i<PlayerSetList.Count; i++) 
		{
			string SetName = string.Format("Player{0:00}", i+1);

			if( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() )
			{
				SetName = string.Format("TutorialPlayer{0:00}", i+1);
			}

			if (SetName.Equals(helperPlayerID))
				SetName = "Helper01";

			if( ! PlayerSetList.ContainsKey(SetName) )
			{
				continue;
			}

			int chrMstID = PlayerSetList[SetName].chrMstID;

			// A plain indexer lookup, so an ID absent from the monster table throws
			// KeyNotFoundException.
			MstMonster mstMonster = MonsterDataList[chrMstID.ToString ()];

			AddLoadResource( LoaderSetting.battleicon_small_asset, mstMonster.chara_icon);

			string cutinAssetName = UtilityGame.GetCutinAsset ( chrMstID );
			AddLoadResource( cutinAssetName, UtilityGame.GetCutinAtlasResourceName(chrMstID) );


			// A qs_flag of 1 loads both the master weapon type and the player's weapon. Otherwise
			// race 1 loads only the master type, and any other race loads only the player's
			// weapon.
			if(mstMonster.qs_flag == 1)
			{
				CharacterWeapon.loadWeaponResource(chrMstID,mstMonster.weapon_type);
				CharacterWeapon.loadWeaponResource(chrMstID, PlayerSetList[SetName].weaponID);
			}
			else if(mstMonster.chara_race == 1)
			{
				CharacterWeapon.loadWeaponResource(chrMstID,mstMonster.weapon_type);
			}
			else
			{
				CharacterWeapon.loadWeaponResource(chrMstID, PlayerSetList[SetName].weaponID);
			}

			LoadVoiceData( mstMonster.card_id );

		}
		AddLoadResource(LoaderSetting.cutin_0_asset, "skill_chara_0001");
		AddLoadResource(LoaderSetting.cutin_0_asset, "skill_chara_0001_bg");
		AddLoadResource(LoaderSetting.cutin_0_asset, "skill_bosschara_0001");
		AddLoadResource(LoaderSetting.cutin_0_asset, "skill_bosschara_0001_bg");
		AddLoadResource(LoaderSetting.cutin_0_asset, "wall_action_chara_0001_new");
		AddLoadResource(LoaderSetting.cutin_0_asset, "wall_action_bosschara_0001_new");
		AddLoadResource(LoaderSetting.cutin_0_asset, "UI_dead_action_new");
	}

	/// <summary>
	/// Every resource registered here uses the wave reset flag, so ReleaseWaveNext can remove it
	/// before the next wave. Ghost mode reads rival settings instead of enemy settings.
	/// </summary>
	public void AddFixWaveLoad() {
		Dictionary<string, MstMonster> MonsterDataList = (Dictionary<string, MstMonster>)ISettingGetter<LitJson.JsonData, MstMonster>.GetAll ();

		if( ! LocationEntityBase<Quest>.getInstance().isGhostMode )
		{
			Dictionary<string, EnemySetting> EnemySetList = (Dictionary<string, EnemySetting>)ILoadJsonUserDefault<EnemySetting>.GetInstance().GetAll();
	
			int index = 0;
			// index advances for every enemy, so a name missing from the settings is skipped and
			// the next enemy is tried; the loop stops at the first null in EmList or at the end of the
			// list.
			for(int i=0; i<EnemySetList.Count; i++) 
			{
				// The loop runs at most EnemySetList.Count times. With five characters in EmList
				// but three setting entries, only the first three characters are examined.
				if (index >= BattleSystem.Instance.EmList.Count)
					break;
	
				AppCharacter appChara = BattleSystem.Instance.EmList[index]; 
	
				if (appChara == null)
					break;
	
				string name = appChara.name;
	
				if( ! EnemySetList.ContainsKey(name) )
				{
					index ++;
					continue;
				}
	
				int chrMstID = EnemySetList[name].mstId;
	
				MstMonster mstMonster = MonsterDataList[chrMstID.ToString()];
	
				AddLoadResource( LoaderSetting.battleicon_small_asset, mstMonster.chara_icon,true);
				string cutinAssetName = UtilityGame.GetCutinAsset ( chrMstID );
				AddLoadResource( cutinAssetName, UtilityGame.GetCutinAtlasResourceName(EnemySetList[name].mstId),true );
	
				// Race 1 loads the master weapon type, race 4 loads both it and the setting's
				// weapon, and any other race loads only the setting's weapon.
				if(mstMonster.chara_race == 1)
				{
					CharacterWeapon.loadWeaponResource(chrMstID,mstMonster.weapon_type,true);
				}
				else if (mstMonster.chara_race == 4) 
				{
					CharacterWeapon.loadWeaponResource(chrMstID,mstMonster.weapon_type,true);
					CharacterWeapon.loadWeaponResource(chrMstID, EnemySetList[name].weaponType,true);
				}
				else
				{
					CharacterWeapon.loadWeaponResource(chrMstID, EnemySetList[name].weaponType,true);
				}
	
				index ++;
			}
		}
		else
		{
			Dictionary<string, RivalSetting> RivalSetList = (Dictionary<string, RivalSetting>)ILoadJsonUserDefault<RivalSetting>.GetInstance().GetAll();
	
			int index = 0;
			// Mirrors the enemy branch, taking the master ID and weapon from the rival setting.
			for(int i=0; i<RivalSetList.Count; i++) {
				
				if(index >= BattleSystem.Instance.EmList.Count)
				{
					break;
				}
				
				AppCharacter appChara = BattleSystem.Instance.EmList[index];
	
				if(appChara == null)
				{
					break;
				}
	
				string name = appChara.name;
				
				if(! RivalSetList.ContainsKey(name) )
				{
					index ++;
					continue;
				}
	
				RivalSetting rivalSetting = RivalSetList[name];
	
				int chrMstID = rivalSetting.chrMstID;
				
				MstMonster mstMonster = MonsterDataList[chrMstID.ToString()];
				
				AddLoadResource( LoaderSetting.battleicon_small_asset, mstMonster.chara_icon,true);
				string cutinAssetName = UtilityGame.GetCutinAsset ( chrMstID );
				AddLoadResource( cutinAssetName, UtilityGame.GetCutinAtlasResourceName(rivalSetting.chrMstID),true );
				
				if(mstMonster.chara_race == 1)
				{
					CharacterWeapon.loadWeaponResource(chrMstID,mstMonster.weapon_type,true);
				}
				else if (mstMonster.chara_race == 4) 
				{
					CharacterWeapon.loadWeaponResource(chrMstID,mstMonster.weapon_type,true);
					CharacterWeapon.loadWeaponResource(chrMstID, rivalSetting.weaponType,true);
				}
				else
				{
					CharacterWeapon.loadWeaponResource(chrMstID, rivalSetting.weaponType,true);
				}
				
				index ++;
			}
		}
	}

	public void AddVoiceFromChrType(string chrType) {
	}

	/// <summary>
	/// IconType must parse as an integer and is padded to four digits after "10": "7" becomes
	/// "100007". A non-numeric value throws FormatException.
	/// </summary>
	public string GetCharaIconResource( string IconType)
	{
		string cardID = UtilityGame.GetCardId ( string.Format( "10{0:0000}" , int.Parse ( IconType) ) );

		return cardID;

	}

	/// <summary>
	/// "chara_12" is stripped to "12", formatted to "100012", and used as the monster table key.
	/// AtlasName takes the card id's first three characters, and IconResName drops its last two.
	/// The card id therefore needs at least three characters, or Substring throws.
	/// </summary>
	public void GetCutinResName( string chrType, out string AtlasName, out string IconResName )
	{
		int id = int.Parse( string.Format( "10{0:0000}" , int.Parse ( chrType.Replace( "chara_" , string.Empty ) ) ) );

		Dictionary<string, MstMonster> MonsterDataList = (Dictionary<string, MstMonster>)ISettingGetter<LitJson.JsonData, MstMonster>.GetAll ();

		MstMonster mstMonster = MonsterDataList [id.ToString()];

		string cardID = mstMonster.card_id;

		AtlasName = "Cutin_Atlas_" + cardID.Substring( 0, 3);

		IconResName = cardID.Substring( 0, cardID.Length - 2);

	}

	/// <summary>
	/// The lookup key is the card id without its last two characters. Since ContainsKey has
	/// confirmed at least one matching key, First cannot throw; it returns the first key in
	/// enumeration order that contains that text.
	/// </summary>
	private void LoadVoiceData( string cardID )
	{
		//ボイスデータ読み込み
		string cardid = cardID.Substring(0,cardID.Length-2);
		Dictionary<string,VoiceSetting> list = (Dictionary<string,VoiceSetting>)ILoadJsonUserDefault<VoiceSetting>.GetInstance().GetAll();
		if (list.ContainsKey(cardid))
		{
			KeyValuePair<string,VoiceSetting> target = list.Where( k => k.Key.Contains( cardid ) ).First();

			LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine( this.LoadVoiceAssetBundle( target.Value.assetbundle ) );
		}
	}

	/// <summary>
	/// Loading happens only when the table returns no bundle for this name. The loaded result is
	/// not stored here; the coroutine just waits until the loader reports done.
	/// </summary>
	private IEnumerator LoadVoiceAssetBundle( string bundle )
	{
		AssetBundle assetbundle = AssetBundleDLFromXML.instance.table(bundle);
		
		if (assetbundle == null)
		{

			FactoryAssetFromAssetBundle<GameObject> loader = new FactoryAssetFromAssetBundle<GameObject>();
			
			LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync( bundle, null, true));
			
			TryLoop loop = new TryLoop(0).setMethod(()=>{return ! loader.isLoaded;});
			while(loop.Next()) {
				yield return true;
			}
		}
		
		yield break;
	}

}
