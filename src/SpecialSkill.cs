/*
 * Holds up to three special-attack settings for a character and turns their effects into buffs.
 * setSpecialData loads the record by ID and copies its texts. It then returns false in ghost mode,
 * in story chapters below event_begin_chapter, in PvP boss quests, or when no enemy entry's
 * card_id contains spc_char. Otherwise it fills SkillEft. StartApply adds each present effect and
 * flags in checkUpdateBuff those to reapply. WaveBeginUpdate reapplies only the flagged ones
 * through the same addEffective path.
 */
using System.Collections.Generic;

[System.Serializable]
public class SpecialSkill : BaseSkill
{
	/// <summary>特攻エフェクト</summary>
	enum eSpecialSkillTarget
	{
		/// <summary>
		/// Values come from casting the eftN_target integers, so the order fixes the mapping: 0
		/// INVALID through 5 SPECIAL_TARGET. INVALID and unlisted numbers reach the default case
		/// and add nothing.
		/// </summary>
		INVALID,        //無効
		MYSELF,         //自分自身
		PARTY,          //パーティー
		MYSELF_COND,    //条件付き自分
		PARTY_COND,     //条件付きパーティー
		SPECIAL_TARGET,
	}

	/// <summary>
	/// Slot i holds the setting for spc_id(i+1), and null slots are skipped everywhere. Row i of
	/// checkUpdateBuff holds flags for that slot's three effects.
	/// </summary>
	SpecialSkillSetting[] SkillEft = new SpecialSkillSetting[3];
	string short_explain = string.Empty;
	string mSpecialTargetName = string.Empty;
	bool[,] checkUpdateBuff = new bool[3,3];

	public string getShortExplain
	{
		get
		{
			return short_explain;
		}
	}

	/// <summary>
	/// Set true in StartApply when any slot's spc_chr resolves to a non-empty card ID. No shown
	/// code resets it.
	/// </summary>
	public bool isSpecialTarget
	{
		get;
		set;
	}

	/// <summary>
	/// 特攻の設定
	/// </summary>
	public bool setSpecialData(string specialID)
	{
		//マスターデータ読み込む
		Dictionary<string, SpecialData> specialDataSetting = ISettingGetter<LitJson.JsonData, SpecialData>.GetAll();
		// An unknown ID leaves name and texts untouched, logs, and returns false.
		if(specialDataSetting.ContainsKey(specialID))
		{
			SpecialData data = specialDataSetting[specialID];
		
			//特殊効果設定を取得
			Dictionary<string, SpecialSkillSetting> specialSkillSettingTable = ISettingGetter<LitJson.JsonData, SpecialSkillSetting>.GetAll();

			//特攻のスキル名と説明
			name = data.name;
			// Texts are copied before the mode checks, so they are filled even when a later check
			// returns false.
			explain = data.explain_text;
			short_explain = data.short_explain;
			//ゴーストモードでは特攻を使わない
			if(SystemBase<QuestManager>.Instance.isGhostMode) { return false; }
			//ストーリークエスト以外はリターンしない
			if(SystemBase<QuestManager>.Instance.mGameMode == QuestManager.eGameMode.StoryQuest)
			{
				//event_begin_chapter以上のチャプターはイベントなのでリターンしない
				if( SystemBase<QuestManager>.Instance.mQuestCheckTelegram.partid < MstDefinesGetter.GetCommon().event_begin_chapter )
				{
					Debug.Log("<color=yellow>特攻チェック：特攻が使えるクエストではありません : {0}/{1}</color>",
									new object[]{SystemBase<QuestManager>.Instance.mQuestCheckTelegram.partid,
									MstDefinesGetter.GetCommon().event_begin_chapter});
					return false;
				}
			}
			// Ghost mode, low story chapters and PvP boss all reject before the enemy scan runs.
			if(SystemBase<QuestManager>.Instance.isPvpBoss) { return false; }

			//アクティブに特攻取得対象を探す
			{
				bool isActiveSpecialTarget = false;

				Dictionary<string, EnemySetting> enemyTable = ISettingGetter<LitJson.JsonData, EnemySetting>.GetAll();
				Dictionary<string, MstMonster> monsterTable = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
				//クエスト内の敵のループ
				foreach (var enemyPair in enemyTable)
				{
					// Every EnemySetting entry is scanned, not only this quest's enemies. Entries
					// whose mstId has no MstMonster row are skipped, and the first match stops the
					// loop.
					if(monsterTable.ContainsKey( enemyPair.Value.mstId.ToString() ))
					{
						MstMonster monster = monsterTable[ enemyPair.Value.mstId.ToString() ];
						//敵の中に特攻対象が入っているかチェック
						if( monster.card_id.Contains( data.spc_char ) )
						{
							isActiveSpecialTarget = true;
							break;
						}
					}
				}
				//対象がいなかったらreturn
				if(!isActiveSpecialTarget)
				{
					Debug.Log("<color=yellow>特攻チェック：特攻対象となるキャラクターが敵に存在しませんでした : {0}</color>",new object[]{data.spc_char});
					return false;
				}
			}

			//特攻の効果
			if(data.spc_id1 != string.Empty || data.spc_id1 != "Spc_skl_None")
			{
				//特攻効果1
				if(specialSkillSettingTable.ContainsKey( data.spc_id1 ))
				{
					// An ID missing from the setting table leaves that slot as it was.
					SkillEft[0] = specialSkillSettingTable[ data.spc_id1 ];
				}
			}

			if(data.spc_id2 != string.Empty || data.spc_id2 != "Spc_skl_None")
			{
				//特攻効果2
				if(specialSkillSettingTable.ContainsKey( data.spc_id2 ))
				{
					SkillEft[1] = specialSkillSettingTable[ data.spc_id2 ];
				}
			}

			if(data.spc_id3 != string.Empty || data.spc_id3 != "Spc_skl_None")
			{
				//特攻効果3
				if(specialSkillSettingTable.ContainsKey( data.spc_id3 ))
				{
					SkillEft[2] = specialSkillSettingTable[ data.spc_id3 ];
				}
			}

			// True means the record applies here. No buffs exist until StartApply runs.
			return true;
		}
		//読み込めなかった
		Debug.Log("<color=yellow>特攻チェック：指定したIDの特攻は存在しません : {0}</color>",new object[]{specialID});

		return false;
	}

	/// <summary>
	/// 戦闘開始時に呼ばれる
	/// </summary>
	/// <param name="questStart">クエスト開始かどうか</param>
	public void StartApply(bool questStart)
	{
		for(int i = 0; i < 3;++i)
		{
			//各効果の有効化
			if(SkillEft[i] == null) { continue; }

			//特攻対象の取得
			if(!string.IsNullOrEmpty(SkillEft[i].spc_chr))
			{
				// Each slot with an spc_chr overwrites the name, so the last such slot wins.
				mSpecialTargetName = UtilityGame.GetChrCardIDFromParts(SkillEft[i].spc_chr);
				if(mSpecialTargetName != string.Empty) { isSpecialTarget = true; }
			}

			//効果1
			if(SkillEft[i].eft1_id != (int)Buff.eEffectiveType.INVALID)
			{
				// A rate of 2 passes true, and any other value passes false. Buff names join
				// getName, the setting name, the parent name and the position, giving for example
				// "A_B_C_Primary".
				addEffective(SkillEft[i],(eSpecialSkillTarget)SkillEft[i].eft1_target, (Buff.eEffectiveType)SkillEft[i].eft1_id,
					SkillEft[i].eft1_value, (Buff.eBuffTiming)SkillEft[i].eft1_timing, (Buff.eCountTiming)SkillEft[i].eft1_cnttype, SkillEft[i].eft1_cntvalue, SkillEft[i].eft1_rate == 2 ? true : false,
					string.Format("{0}_{1}_{2}_Primary", getName, SkillEft[i].name, mParent.name));
				setWatching(i,0,(Buff.eBuffTiming)SkillEft[i].eft1_timing);
			}

			//効果2
			if(SkillEft[i].eft2_id != (int)Buff.eEffectiveType.INVALID)
			{
				addEffective(SkillEft[i],
					(eSpecialSkillTarget)SkillEft[i].eft2_target,
					(Buff.eEffectiveType)SkillEft[i].eft2_id,
					SkillEft[i].eft2_value,
					(Buff.eBuffTiming)SkillEft[i].eft2_timing,
					(Buff.eCountTiming)SkillEft[i].eft2_cnttype,
					SkillEft[i].eft2_cntvalue,
					SkillEft[i].eft2_rate == 2 ? true : false, 
					string.Format("{0}_{1}_{2}_Secondary",
					getName, SkillEft[i].name,
					mParent.name));
				setWatching(i,1,(Buff.eBuffTiming)SkillEft[i].eft2_timing);
			}

			//効果3
			if(SkillEft[i].eft3_id != (int)Buff.eEffectiveType.INVALID)
			{
				addEffective(SkillEft[i],
					(eSpecialSkillTarget)SkillEft[i].eft3_target,
					(Buff.eEffectiveType)SkillEft[i].eft3_id,
					SkillEft[i].eft3_value,
					(Buff.eBuffTiming)SkillEft[i].eft3_timing,
					(Buff.eCountTiming)SkillEft[i].eft3_cnttype,
					SkillEft[i].eft3_cntvalue,
					SkillEft[i].eft3_rate == 2 ? true : false, 
					string.Format("{0}_{1}_{2}_Tertiary",
					getName,
					SkillEft[i].name,
					mParent.name));
				setWatching(i,2,(Buff.eBuffTiming)SkillEft[i].eft3_timing);
			}
		}
	}

	void setWatching(int skillIdx, int effectiveNum, Buff.eBuffTiming timing)
	{
		//戦闘開始時にかかるものはここでフラグを立てる
		if(Buff.checkFirstTiming(timing))
		{
			// Example: slot 1, effect 2 with a first timing sets checkUpdateBuff[1,2]. Only
			// flagged effects are re-added by checkSkillEffective.
			checkUpdateBuff[skillIdx, effectiveNum] = true;
		}

		//戦闘開始時以外の指定タイミングでかかるものもフラグを立てる
		if(timing == Buff.eBuffTiming.COUNT_HIT_ENEMY_TO_MYSELF)
		{
			checkUpdateBuff[skillIdx, effectiveNum] = true;
		}
	}

	/// <summary>Wave 開始時: 条件を見直して効果をかけ直す</summary>
	public void WaveBeginUpdate()
	{
		// Depends on the flags set by StartApply. Before StartApply runs, nothing is reapplied.
		checkSkillEffective();
	}

	public void checkSkillEffective()
	{
		for(int i = 0; i < 3; ++i)
		{
			//各効果の有効化
			if(SkillEft[i] == null) { continue; }

			//効果1
			if(checkUpdateBuff[i,0])
			{
				// Re-adds a fresh buff under the same name each wave. Whether it stacks or
				// replaces is up to addBuff.
				addEffective(SkillEft[i],(eSpecialSkillTarget)SkillEft[i].eft1_target, (Buff.eEffectiveType)SkillEft[i].eft1_id, 
					SkillEft[i].eft1_value, (Buff.eBuffTiming)SkillEft[i].eft1_timing, (Buff.eCountTiming)SkillEft[i].eft1_cnttype, SkillEft[i].eft1_cntvalue, SkillEft[i].eft1_rate == 2 ? true : false, 
					string.Format("{0}_{1}_{2}_Primary", getName, SkillEft[i].name, mParent.name));
			}

			//効果2
			if(checkUpdateBuff[i,1])
			{
				//効果2
				addEffective(SkillEft[i],(eSpecialSkillTarget)SkillEft[i].eft2_target, (Buff.eEffectiveType)SkillEft[i].eft2_id, 
					SkillEft[i].eft2_value, (Buff.eBuffTiming)SkillEft[i].eft2_timing, (Buff.eCountTiming)SkillEft[i].eft2_cnttype, SkillEft[i].eft2_cntvalue, SkillEft[i].eft2_rate == 2 ? true : false, 
					string.Format("{0}_{1}_{2}_Secondary", getName, SkillEft[i].name, mParent.name));
			}

			//効果3
			if(checkUpdateBuff[i,2])
			{
				//効果3
				addEffective(SkillEft[i],(eSpecialSkillTarget)SkillEft[i].eft3_target, (Buff.eEffectiveType)SkillEft[i].eft3_id, 
					SkillEft[i].eft3_value, (Buff.eBuffTiming)SkillEft[i].eft3_timing, (Buff.eCountTiming)SkillEft[i].eft3_cnttype, SkillEft[i].eft3_cntvalue, SkillEft[i].eft3_rate == 2 ? true : false, 
					string.Format("{0}_{1}_{2}_Tertiary", getName, SkillEft[i].name, mParent.name));
			}
		}
	}

	/// <summary>
	/// Condition a and condition b come from the setting. Text that fails to parse becomes NONE.
	/// The third condition stays NONE except for SPECIAL_TARGET.
	/// </summary>
	void addEffective(SpecialSkillSetting skill, eSpecialSkillTarget target, Buff.eEffectiveType eftid, int value, Buff.eBuffTiming timing, Buff.eCountTiming counttiming, int count, bool rate, string name)
	{
		//発動条件
		ChrDefine.eCondition[] condition = new ChrDefine.eCondition[3]
		{
			ChrDefine.eCondition.NONE,ChrDefine.eCondition.NONE,ChrDefine.eCondition.NONE
		};
		string[] condition_value = new string[3];
		//第一条件
		if(Utility.TryParse<ChrDefine.eCondition>(skill.condition_a,out condition[0]) == false)
		{
			condition[0] = ChrDefine.eCondition.NONE;
		}
		condition_value[0] = skill.condition_a_value;
		//第二条件
		if(Utility.TryParse<ChrDefine.eCondition>(skill.condition_b,out condition[1]) == false)
		{
			condition[1] = ChrDefine.eCondition.NONE;
		}
		condition_value[1] = skill.condition_b_value;
		//第三条件
		condition[2] = ChrDefine.eCondition.NONE;
		condition_value[2] = null;

		switch(target)
		{
		case eSpecialSkillTarget.MYSELF:	//自分自身に効果を与える
			{
				//効果を追加する
				Buff tmp_buff = Buff.CreateBuff(mParent, value, eftid, timing, counttiming, count, name, rate, (uint)(Buff.eSystemType.STANDARD | Buff.eSystemType.SPECIAL));
				// The conditions travel with the buff rather than being checked here.
				for(int j = 0; j < 3; ++j) {tmp_buff.setCondition(j, condition[j], condition_value[j]);}
				mParent.addBuff (tmp_buff ,true,false,false);
			}
			break;

		case eSpecialSkillTarget.MYSELF_COND:	//条件付きで自分自身に効果を与える
			{
				// Checks the conditions now with the caster in all three roles. On failure no buff
				// is added.
				if(!Buff.staticCheckCondition(mParent, mParent, mParent, condition, condition_value, 0u, true, false)) { return; }

				//効果を追加する
				Buff tmp_buff = Buff.CreateBuff(mParent, value, eftid, timing, counttiming, count, name, rate, (uint)(Buff.eSystemType.STANDARD | Buff.eSystemType.SPECIAL));
				for(int j = 0; j < 3; ++j) {tmp_buff.setCondition(j, condition[j], condition_value[j]);}
				mParent.addBuff (tmp_buff ,true,false,false);
			}
			break;

		case eSpecialSkillTarget.PARTY:	//パーティ全体に効果を与える
			{
				//パーティ情報取得
				AppCharacter[] PartyList = mParent.getPartyList().ToArray();
				//パーティメンバー分、効果を追加
				for(int j = 0; j < PartyList.Length; ++j)
				{
					//効果を追加する
					Buff tmp_buff = Buff.CreateBuff(mParent, value, eftid, timing, counttiming, count, name, rate, (uint)(Buff.eSystemType.STANDARD | Buff.eSystemType.SPECIAL));
					// Each member gets its own Buff instance, all created with the caster as
					// source.
					for(int k = 0; k < 3; ++k) {tmp_buff.setCondition(k, condition[k], condition_value[k]);}
					PartyList[j].addBuff (tmp_buff ,true,false,false);
				}
			}
			break;

		case eSpecialSkillTarget.PARTY_COND:	//条件付きでパーティ全体に効果を与える
			{
				//パーティ情報取得
				AppCharacter[] PartyList = mParent.getPartyList().ToArray();
				//パーティメンバー分、効果を追加
				for(int j = 0; j < PartyList.Length; ++j)
				{
					// Each member is checked as the first subject, and members that fail are
					// skipped.
					if(!Buff.staticCheckCondition(PartyList[j], mParent, mParent, condition, condition_value, 0u, true, false)) { continue; }

					//効果を追加する
					Buff tmp_buff = Buff.CreateBuff(mParent, value, eftid, timing, counttiming, count, name, rate, (uint)(Buff.eSystemType.STANDARD | Buff.eSystemType.SPECIAL));
					for(int k = 0; k < 3; ++k) {tmp_buff.setCondition(k, condition[k], condition_value[k]);}
					PartyList[j].addBuff (tmp_buff ,true,false,false);
				}
			}
			break;

		case eSpecialSkillTarget.SPECIAL_TARGET:	//パーティ分、特攻を重ねがけする
			{
				//第三条件を追加
				condition[2] = ChrDefine.eCondition.NAME;
				// Adds a NAME condition on spc_chr and marks the buff SPECIAL_TARGET instead of
				// SPECIAL. It is added to the caster only.
				condition_value[2] = skill.spc_chr;
				//効果を追加する
				Buff tmp_buff = Buff.CreateBuff(mParent, value, eftid, timing, counttiming, count, name, rate, (uint)(Buff.eSystemType.STANDARD | Buff.eSystemType.SPECIAL_TARGET));
				for(int j = 0; j < 3; ++j) {tmp_buff.setCondition(j, condition[j], condition_value[j]);}
				mParent.addBuff (tmp_buff ,true,false,false);
			}
			break;

		default:
			break;
		}
	}
}
