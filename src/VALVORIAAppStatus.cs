/*
 * Specializes the spawn hooks of VALVORIADefault for each kind of scene content: preAction
 * rewrites fields of element, and PostAction attaches components to newpref or registers it with
 * battle singletons. Every override except the enemy PostAction calls its base hook first. The
 * enemy class builds on the character class, so an enemy first receives AppCharacter and
 * StatusController and is then filled from its EnemySetting row, its MstMonster master row and
 * limit-break data.
 */
using System;
using UnityEngine;
using LitJson;

public class VALVORIAAppBackAttack : VALVORIADefault
{

	public override void PostAction()
	{
		base.PostAction();
		// The controller goes on the parent of newpref, not on newpref itself; without a parent
		// transform this line throws.
		newpref.transform.parent.gameObject.AddComponent<BackAttackController>();
	}
}







public class VALVORIAAppBattleInfo : VALVORIADefault
{
	public override void preAction()
	{
		base.preAction();
	}

	public override void PostAction()
	{
		base.PostAction();
		//土台の更新記録
		System.Action que_of_parenter = delegate
		{
			// The assignment is not run here; it is handed to Utility.LocationProgressQue together
			// with the Quest and QuestMainMenu location entities.
			SystemBase<BattleInfoManager>.Instance.OriginalParent = newpref;
		};
		
		Utility.LocationProgressQue(
			new ILocationEntity[]{
				LocationEntityBase<Quest>.getInstance(), 
				LocationEntityBase<QuestMainMenu>.getInstance()
			}, que_of_parenter
		);
	}
}

public class VALVORIAAppBossAppear : VALVORIADefault
{
	public override void preAction()
	{
		base.preAction();
	}

	public override void PostAction()
	{
		base.PostAction();

		//ボス登場状態を更新
		SystemBase<AppearBossControl>.Instance.loadCount();
	}
}

public class VALVORIAAppCharacter : VALVORIADefault
{
	public override void preAction()
	{
		base.preAction();
	}

	public override void PostAction()
	{
		base.PostAction();

		AppCharacter chara = newpref.AddComponent<AppCharacter>();
		// Front is the current forward direction, rotation times Vector3.forward; for example, a
		// 90° yaw gives (1, 0, 0).
		chara.SetFront(chara.transform.rotation * Vector3.forward);
		// The value returned by setElements becomes Status, which the enemy subclass later reads
		// for hitpoint.
		chara.Status = newpref.AddComponent<StatusController>().setElements(element);

		newpref.AddComponent<CharacterColorAnm>();
	}
}






public class VALVORIAAppCutinAtlas : VALVORIADefault
{
	public override void preAction()
	{
		base.preAction();
		
		//必殺スキルアトラスの場合
		var filename = this.element.resource;
		// The resource must be the prefix followed by a decimal deck index; for example,
		// UI_Atlas_Skill_chara_3 gives 3, and any other remaining text makes int.Parse throw.
		var deckpos  = int.Parse(filename.Replace("UI_Atlas_Skill_chara_", string.Empty));

		//配置指定で生成されたカットインパネルアトラスが渡されるようになったので、カードIDを求めてあげる
		var mstId = MonsterManager.IndexToMstId(deckpos, MonsterManager.CardType.Chara);

		// Bundle, name and resource are all rebuilt from the master id, replacing the values tied
		// to the deck position.
		this.element.assetbundle = UtilityGame.GetCutinAsset(mstId);
		this.element.name = UtilityGame.GetCardId(mstId);
		this.element.resource  = UtilityGame.GetCutinAtlasResourceName(mstId);
	}

	public override void PostAction()
	{
		base.PostAction();
	}
}

public class VALVORIAAppCutinSprite : VALVORIADefault
{
	public override void preAction()
	{
		base.preAction();
		
		//必殺カードイラスト（仲間ユニット）の場合
		this.element.Component = "AdvCharacterSettings";
		this.element.SendMessage = "SetAtlas";
		//配置指定で生成されたカットインパネルアトラスが渡されるようになったので、カードIDを求めてあげる
		var mstId = MonsterManager.IndexToMstId(int.Parse(this.element.CutinID), MonsterManager.CardType.Chara);
		// The element now sends SetAtlas to AdvCharacterSettings with "card id,ADV"; CutinID must
		// parse as an integer.
		this.element.SendMessage_Parameter
			= UtilityGame.GetCardId(mstId) + ",ADV";
		
		
		// Only a null colour gets the opaque white default; an empty string is kept.
		if (this.element.UISprite_Color == null) {
			this.element.UISprite_Color = "1, 1, 1, 1";
		}
	}

	public override void PostAction()
	{
		base.PostAction();
		
	}
}

public class VALVORIAAppEffectText : VALVORIADefault
{
	public override void PostAction()
	{
		base.PostAction();
		
		SystemBase<EffectTextController>.Instance.SetupEffectText();
	}
}

//人間
public class VALVORIAAppEnemy : VALVORIAAppCharacter
{
	public override void preAction()
	{
		// After the character preAction, the shared character bundle is forced; the model resource
		// comes from master data only when the name exists in the enemy settings.
		base.preAction();

		//モデルファイル
		element.assetbundle = LoaderSetting.character_asset;
		
		if(element.name != null)
		{
			//エネミーファイル
			var enemyset = ISettingGetter<JsonData, EnemySetting>.GetAll();
			if(enemyset.ContainsKey(element.name)){
				var setting = enemyset[element.name];

				//Enemyコンポーネント（シリアライズIOは解析より優先して読込）
				MyRefretion.convertRefrection(ref element, setting);

				// strmstid is replaced whenever mstId is nonzero; a zero mstId logs and returns
				// with the resource left unresolved.
				int strmstid = 1;
				if(setting.mstId != 0){
					strmstid = setting.mstId;
				}else{
					Debug.LogError("{0} ; MstId is NotFoundError!!", element.name);
					return;
				}

				//キャラクターモデル
				var charamstset = ISettingGetter<JsonData, MstMonster>.GetAll();
				// Master rows are keyed by the id as a decimal string; for example, mstId 12 looks
				// up "12".
				if(charamstset.ContainsKey(strmstid.ToString())){
					var charamst = charamstset[strmstid.ToString()];
					element.resource = charamst.chara_model;
				}else{
					Debug.LogError("{0} ; MstId={1} , is NotFoundError!!", element.name,strmstid);
					return;
				}
			}
		}
	}

	public override void PostAction()
	{
		// Unlike the other hooks, the setting check comes before the base hook, so an unknown name
		// destroys newpref before any character component is added.
		var enemyset = ISettingGetter<JsonData, EnemySetting>.GetAll();
		if(!enemyset.ContainsKey(element.name)){
			Debug.LogError("敵が見つかりませんでした！", element.name);
			GameObject.Destroy(newpref);
			return;
		}
		//基底処理
		base.PostAction();

		//タグの付与
		newpref.tag = "Enemys";
		
		//参照
		AppCharacter chara = newpref.GetComponent<AppCharacter>();

		//add_skillの条件設定
		System.Action<PassiveSkill> skill_append 
			= delegate(PassiveSkill skill){
				// Null results from getAddSkill are dropped, so mAddSkill holds only resolved
				// skills.
				if(skill != null){
					chara.mAddSkill.Add(skill);
				}
			};

		//シリアライズIOのデータ
		var setting = enemyset[element.name];

		// With a null setting, everything below is skipped, yet chara still reaches AddEmList at
		// the end.
		if(setting != null){

			//シリアライズ対象の情報
			if(setting.mstId != 0){
				chara.mChrIndexID = setting.mstId;
			}else{
				Debug.LogError("MstId is notfound!!");
				GameObject.Destroy(newpref);
				return;
			}
			
			// mLineIndex is read from the last two characters, so "Enemy_03" gives 3; non-digits
			// leave it at 0, and a name shorter than two characters throws.
			int.TryParse(
				element.name.Substring(element.name.Length - 2, 2),
				out chara.mLineIndex
			);

			//キャラクター設定情報
			var mstcharaset = ISettingGetter<JsonData, MstMonster>.GetAll();
			// Unlike preAction, this lookup has no ContainsKey check.
			var charamst 	= mstcharaset[chara.mChrIndexID.ToString()];

			//モブ攻撃力(９999を超えるなら、バランスで考えるな！)
			chara.mAttack = setting.attack;
			// AttackOrigin keeps the unmodified attack value.
			chara.AttackOrigin = chara.mAttack;

			//モブ防御力(これは防御力とは違う、値の絶対性に悩む)
			chara.mDefence = setting.defence;

			//初期モブ移動速度
			chara.mSpeedMax = setting.speedMax;

			//モブ限界突破データ
			chara.mLimitLevel = setting.limitCount;

			//ボス限定で体力を引き継ぐ
			if(setting.nowHitpoint != -1){
				// A value of -1 means no carried hitpoint; a carried 0 becomes 1. With hitpoint
				// 500 and nowHitpoint 800, the memory is 800 while the status hitpoint is set to
				// 500.
				chara.mBossMemoryHitpoint = setting.nowHitpoint;
				if(chara.mBossMemoryHitpoint == 0){
					chara.mBossMemoryHitpoint++;
				}
				if(chara.mBossMemoryHitpoint > setting.hitpoint){
					chara.Status.element.hitpoint = setting.hitpoint;
				}
			}

			//ボスがまとまってくるのでこちらに移設
			chara.mAtkTurnFirst = setting.atkTurnFirst;
			chara.mAtkTurnMax   = setting.atkTurnMax;
			//モブ報酬が変更されました
			if (!Utility.TryParse(setting.treasureKindID, out chara.mTreasureKind))
			{
				// Each failed enum parse logs a warning and falls back: COIN for treasure, ZAKO
				// for enemy type, Mob_AI_easy for AI.
				Debug.LogWarning("VALVORIAAppEnemy:TresureKind Parse Error!! {0}:{1}", newpref.name, setting.treasureKindID);
				chara.mTreasureKind = ChrDefine.eTreasure.COIN;
			}
			chara.mTreasureMoney = setting.treasureMoney;
			if (!Utility.TryParse(setting.appEnemyType, out chara.mEnemyType))
			{
				Debug.LogWarning("VALVORIAAppEnemy:appEnemyType Parse Error!! {0}:{1}", newpref.name, setting.appEnemyType);
				chara.mEnemyType = ChrDefine.eEnemyType.ZAKO;
			}
			if (!Utility.TryParse(setting.aiType, out chara.mAIType))
			{
				Debug.LogWarning("VALVORIAAppEnemy:aiType Parse Error!! {0}:{1}", newpref.name, setting.aiType);
				chara.mAIType = ChrDefine.eEnemyAIType.Mob_AI_easy;
			}
			//ボスに限り強制的にカットイン
			if(chara.IsBoss){
				// A boss whose AI is below Boss_AI_easy only gets a warning; each boss increments
				// the shared counter and takes the new value, so two bosses get consecutive cutin
				// indices.
				if(chara.mAIType < ChrDefine.eEnemyAIType.Boss_AI_easy){
					Debug.LogWarning("Enemy AI Error!! : 敵のボスAIがボス用ではありません。");
				}
				SystemBase<BattleSystem>.Instance.mCutinIndexNum++;
				chara.mCutinIndex = SystemBase<BattleSystem>.Instance.mCutinIndexNum;
			}
			chara.mChrTitle = setting.title;

			//食人グール用回復力
			chara.mGhoulRegene= setting.healPower;
			
			//ボス情報
			chara.mBossAppearId = setting.bossAppearId;
			chara.mBossConditionId= setting.conditionId;
			// Only a non-empty name replaces the reserved BGM, so a later boss overwrites an
			// earlier one.
			if(!string.IsNullOrEmpty(setting.bossAppearBgm)){
				SystemBase<QuestManager>.Instance.reserbBgmName = setting.bossAppearBgm;
			}

			// These motion values are the same fixed constants for every enemy.
			chara.mAccel = -5f;
			chara.mAccelSecond = -50f;
			chara.mSpeedMaxCoefficient = 1.5f;
			
			//持久力
			chara.mFatigueMax = charamst.stamina;
			
			//エネミーの押し出しパワー
			chara.mPushPower = charamst.push_power;
			chara.mPushCoefficient = charamst.push_coefficient;
			
			//character scale
			chara.CharaScale = charamst.scale;
			
			
			//シリアライズ対象の情報
			LoadJsons_LimitBreak limitdb = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
			// Limit-break data comes from the master index at mLimitLevel; when none is found,
			// regeneration stays off and the range and push offsets stay zero.
			var lbdata = limitdb.GetLevelData(charamst.index, chara.mLimitLevel);
			
			//enemy gule 
			chara.isGhoulRegene = false;
			// Regeneration is enabled only when the limit-break heal is positive.
			if(lbdata != null && lbdata.heal > 0){
				chara.isGhoulRegene = true;
			}
			
			chara.mCardID = charamst.card_id;
			if (!Utility.TryParse(charamst.sex_id, out chara.mSex))
			{
				Debug.LogWarning("VALVORIAAppEnemy:sex Parse Error!! {0}:{1}:{2}", newpref.name, charamst.name, charamst.sex_id);
				chara.mSex = ChrDefine.eSex.NONE;
			}
			chara.mChrName = charamst.name;
			chara.mChrShortName = charamst.short_name;
			// Master numbers are cast to enums without a range check, so an unknown number yields
			// an unnamed enum value.
			chara.mElement = (ChrDefine.eElement)Enum.ToObject(typeof(ChrDefine.eElement), (object)charamst.chara_element);
			chara.mModelType = charamst.chara_model;
			chara.RaceType = (ChrDefine.eRace)Enum.ToObject(typeof(ChrDefine.eRace), charamst.chara_race);
			// qs_flag 1 forces the HYBRID race, and any hybrid gets HUMAN_BASE, frame F5 and zero
			// RC gain.
			if(charamst.qs_flag == 1)
			{
				chara.RaceType = ChrDefine.eRace.HYBRID;
			}
			if(chara.RaceType == ChrDefine.eRace.HYBRID)
			{
				chara.mQsBase = ChrDefine.eQsBase.HUMAN_BASE;
				chara.mMaxFrame = ChrDefine.eFrameLevel.F5;
				chara.mRCGain = 0;
			}
			chara.mIconType = charamst.chara_icon;
			// mGroup needs at least three slots here.
			chara.mGroup[0] = charamst.group1;
			chara.mGroup[1] = charamst.group2;
			chara.mGroup[2] = charamst.group3;
			
			//ユニーク対応攻撃モーションのチェック（こちらでは暫定的に入れ替わる形になります）
			chara.checkUniqueMotion();

			
			//ヒューマンにて、武器テーブルを参照する場合はエネミー設定より統一
			if(chara.mRace == ChrDefine.eRace.HUMAN || chara.mRace == ChrDefine.eRace.HYBRID){
				// Human and hybrid enemies take weapon and attack type from the enemy setting,
				// with BROW as the property.
				chara.mWeaponTypeMain = CharacterWeapon.translateWeaponIndex(setting.weaponType);
				chara.mAttackType = (ChrDefine.eAtkType)Enum.ToObject(typeof(ChrDefine.eAtkType), setting.attackType);
				chara.mAttackProperty = ChrDefine.eAtkProperty.BROW;
			}
			
			//グールの場合はそのまま適用
			if(chara.mRace == ChrDefine.eRace.GHOUL){
				// Ghouls take weapon and attack type from master data; the attack type picks the
				// property, so SHOOT gives BULLET and any unlisted type gives BITE.
				chara.mWeaponTypeMain = charamst.weapon_type;
				chara.mAttackType = (ChrDefine.eAtkType)Enum.ToObject(typeof(ChrDefine.eAtkType), (object)charamst.atktype);
				switch(chara.mAttackType)
				{
				case ChrDefine.eAtkType.PIERCE:
					chara.mAttackProperty = ChrDefine.eAtkProperty.SLASH;
					break;
				case ChrDefine.eAtkType.RANGE:
					chara.mAttackProperty = ChrDefine.eAtkProperty.BEAT;
					break;
				case ChrDefine.eAtkType.REFLECT:
					chara.mAttackProperty = ChrDefine.eAtkProperty.KNIFE;
					break;
				case ChrDefine.eAtkType.SHOOT:
					chara.mAttackProperty = ChrDefine.eAtkProperty.BULLET;
					break;
				case ChrDefine.eAtkType.KNOCK:
					chara.mAttackProperty = ChrDefine.eAtkProperty.BITE;
					break;
				default:
					chara.mAttackProperty = ChrDefine.eAtkProperty.BITE;
					break;
				}
			}

			//ハイブリッドは武器のみ
			if(chara.mRace == ChrDefine.eRace.HYBRID){
				// A hybrid already passed the human branch above, so this repeats the same weapon
				// translation.
				chara.mWeaponTypeMain = CharacterWeapon.translateWeaponIndex(setting.weaponType);
			}
			
			//モブ限界突破の射程オフセットを追加
			int range = 0;
			int assist = 0;
			if(lbdata != null){
				range = lbdata.range;
				assist = lbdata.assist_range;
				// Limit-break push power adds to the master push power.
				chara.mPushPower += lbdata.push_power;
			}
			// Range level is the master range plus the limit-break offset; for example,
			// chara_range 2 with range 1 gives level 3. RangeOrigin keeps this starting value.
			chara.mRangeLevel = (ChrDefine.eRangeLevel)Enum.ToObject(typeof(ChrDefine.eRangeLevel), charamst.chara_range + range);
			chara.RangeOrigin = chara.mRangeLevel;
			chara.mAssistRangeLevel = (ChrDefine.eRangeLevel)Enum.ToObject(typeof(ChrDefine.eRangeLevel),charamst.chara_assist_range + assist);
			
			//武器設定の読込
			chara.loadWeapon();
			
			//ヒューマンの場合武器テーブルから取得
			if(chara.mRace == ChrDefine.eRace.HUMAN || chara.mRace == ChrDefine.eRace.HYBRID){
				// This runs after loadWeapon and overrides the weapon with both weapon types from
				// the setting.
				chara.Weapon.setParameter(setting, setting.weaponType, setting.weaponType2);
			}
			
			//モデル適用テクスチャのロード
			chara.Weapon.selectTexture (charamst);
			// Only an existing sub weapon gets the master textures.
			if(chara.SubWeapon){
				chara.SubWeapon.selectTexture (charamst);
			}


			if(chara.IsBoss)
			{
				//必殺スキル
				if(setting.activeSkillId != string.Empty){
					// For a boss, the setting's skill id wins unless it is empty; otherwise humans
					// and hybrids use the weapon's skill and other races use chara_sp_s_id.
					chara.mActiveSkillID = setting.activeSkillId;
				}	//@note:!注意!:武器の必殺ロジックを埋め込むなよ。
				else if (chara.mRace == ChrDefine.eRace.HUMAN || chara.mRace == ChrDefine.eRace.HYBRID)//武器の必殺スキル
				{
					chara.mActiveSkillID = chara.Weapon.mActiveSkillID;
				}
				else//キャラの必殺スキル
				{
					chara.mActiveSkillID = charamst.chara_sp_s_id;;
				}
				chara.setActiveSkillID(chara.mActiveSkillID, true);
				//サポートスキル
				string skill = string.Empty;
				// The leader skill comes from the setting unless that is empty; otherwise it comes
				// from master data.
				if(setting.leaderSkillId != string.Empty){
					skill = setting.leaderSkillId;
				}else{
					skill = charamst.chara_leader_s_id;
				}
				chara.setLeaderSkillID(skill);
			}

			//追加スキル
			skill_append(PassiveSkill.getAddSkill(setting.addSkill, chara, string.Empty));
			// Up to three added skills are read, and each is kept only if it resolves.
			skill_append(PassiveSkill.getAddSkill(setting.addSkill2, chara, string.Empty));
			skill_append(PassiveSkill.getAddSkill(setting.addSkill3, chara, string.Empty));
		}

		// Every enemy reaching this point joins the battle enemy list.
		SystemBase<BattleSystem>.Instance.AddEmList(chara);
	}
}

public class VALVORIAAppGimmick : VALVORIADefault
{
	public override void preAction()
	{
		base.preAction();
		
		if(element.name != null)
		{
		}
	}

	public override void PostAction()
	{
		base.PostAction();

		//ギミック初期パラメータ
		newpref.tag = "Gimmick";

		// The gimmick is tagged, given a StageGimmick, and that component is registered through
		// AddGimmickList.
		StageGimmick component = newpref.AddComponent<StageGimmick>();

		SystemBase<BattleSystem>.Instance.AddGimmickList(component);
	}
}

public class VALVORIAAppLabeling : VALVORIADefault
{
	protected override void AddComponentList()
	{
		base.AddComponentList();
		
		//初期化処理(こちらは後の用途不明だが、静的呼び出し箇所が存在)
		AppLabeling.effect_layerObject = parent_transform.gameObject;
		// This hooks the component-adding step instead of PreAction or PostAction; the static
		// references point to the parent object and the first UILabel under newpref, and without
		// such a label this line throws.
		AppLabeling.effect_labelObject = newpref.GetComponentInChildren<UILabel>().gameObject;
	}
}
