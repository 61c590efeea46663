/*
 * Sets up a player character from stored per-player settings and monster master data. preAction
 * picks the settings entry for the element's name, copies it onto the element and sets the model
 * resource. PostAction looks up the same entry. If it is found, it fills the spawned object's
 * AppCharacter with stats, weapons, masks and skills and registers it with BattleSystem; if not,
 * it destroys the object. Keys come from the name, with a "Tutorial" prefix during the first
 * tutorial stage. A name equal to the helper's player ID maps to the "Helper01" entry, which
 * preAction applies only outside the tutorial.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class VALVORIAAppPlayer : VALVORIAAppCharacter
{

	public VALVORIAAppPlayer()
	{
	}

	public override void preAction()
	{
		base.preAction();
		// The asset bundle is set before any lookup, so it stays set even when no settings entry
		// matches.
		this.element.assetbundle = LoaderSetting.character_asset;
		if (!LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
		{
			if (this.element.name != null)
			{
				Dictionary<string, PlayerSetting> all = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();
				if (all.ContainsKey(this.element.name))
				{
					// The resource is assigned after the reflection copy, so the master model from
					// chrMstID is the value that remains.
					MyRefretion.convertRefrection<UriElement, PlayerSetting>(ref this.element, all[this.element.name]);
					int chrMstId = all[this.element.name].chrMstID;
					MstMonster mstMonster = ISettingGetter<JsonData, MstMonster>.GetAll()[chrMstId.ToString()];
					this.element.resource = mstMonster.chara_model;
					return;
				}
				// The helper mapping is tried only when no entry exists under the name itself.
				if (this.element.name.Equals(UtilityGame.HelperIDtoPlayerID()))
				{
					string helperKey = "Helper01";
					MyRefretion.convertRefrection<UriElement, PlayerSetting>(ref this.element, all[helperKey]);
					int chrMstId = all[helperKey].chrMstID;
					MstMonster mstMonster = ISettingGetter<JsonData, MstMonster>.GetAll()[chrMstId.ToString()];
					this.element.resource = mstMonster.chara_model;
					return;
				}
			}
		}
		else if (this.element.name != null)
		{
			Dictionary<string, PlayerSetting> dictionary = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();
			// For example, a name "Player01" is looked up as "TutorialPlayer01"; names are not
			// mapped to the helper here.
			string tutorialKey = string.Format("Tutorial{0}", this.element.name);
			if (dictionary.ContainsKey(tutorialKey))
			{
				MyRefretion.convertRefrection<UriElement, PlayerSetting>(ref this.element, dictionary[tutorialKey]);
				int chrMstId = dictionary[tutorialKey].chrMstID;
				MstMonster mstMonster = ISettingGetter<JsonData, MstMonster>.GetAll()[chrMstId.ToString()];
				this.element.resource = mstMonster.chara_model;
			}
		}
	}

	public override void PostAction()
	{
		Dictionary<string, PlayerSetting> all = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();
		// The key is chosen in order: plain name, then the tutorial prefix, then the helper
		// override at 68, which wins over both.
		string key = this.element.name;
		if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
		{
			key = string.Format("Tutorial{0}", this.element.name);
		}
		// These last two characters are parsed at 85 as the line index, so "Player03" gives 3; the
		// name must end in two digits.
		string lineDigits = this.element.name.Substring(this.element.name.Length - 2, 2);
		// The helper check reads newpref.name rather than element.name, and it renames the spawned
		// object to "Helper01".
		if (this.newpref.name.Equals(UtilityGame.HelperIDtoPlayerID()))
		{
			this.newpref.name = "Helper01";
			key = this.newpref.name;
		}
		// With no matching entry, the object is destroyed at 294 and is neither registered nor
		// counted as alive.
		if (all.ContainsKey(key))
		{
			base.PostAction();
			this.newpref.tag = "Players";
			AppCharacter component = this.newpref.GetComponent<AppCharacter>();
			// getAddSkill results are added only when non-null, so empty skill slots add nothing
			// to mAddSkill.
			System.Action<PassiveSkill> addSkill = delegate(PassiveSkill skill)
			{
				if (skill != null)
				{
					component.mAddSkill.Add(skill);
				}
			};
			if (all.ContainsKey(key))
			{
				component.mChrIndexID = all[key].chrMstID;
				component.mLineIndex = int.Parse(lineDigits);
				MstMonster mstMonster = ISettingGetter<JsonData, MstMonster>.GetAll()[component.mChrIndexID.ToString()];
				component.mLevel = all[key].level;
				component.mChrIndexID = all[key].chrMstID;
				// The first tutorial stage uses the master's mini HP, attack and speed with zero
				// defence, and grants no setting-based passive skills.
				if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
				{
					component.Status.element.hitpoint = mstMonster.chara_mini_hp;
					component.mAttack = mstMonster.chara_mini_atk;
					component.AttackOrigin = component.mAttack;
					component.mDefence = 0f;
					component.mSpeedMax = mstMonster.chara_mini_speed;
					component.mLimitLevel = all[key].limitLevel;
				}
				else
				{
					component.mAttack = all[key].attack;
					component.mDefence = all[key].defence;
					component.mSpeedMax = all[key].speedMax;
					component.mLimitLevel = all[key].limitLevel;
					// Prefix indexes 0–2 mark character skills; 3–5, 6–8 and 11–13 below mark main
					// weapon, sub weapon and mask skills.
					addSkill(PassiveSkill.getAddSkill(all[key].addSkill, component, PassiveSkill.PrefixWord[0]));
					addSkill(PassiveSkill.getAddSkill(all[key].addSkill2, component, PassiveSkill.PrefixWord[1]));
					addSkill(PassiveSkill.getAddSkill(all[key].addSkill3, component, PassiveSkill.PrefixWord[2]));
					component.mAddSkillLevel = all[key].skillLevel;
				}
				// These movement and bonus values are the same fixed constants for every player.
				component.mAccel = -5f;
				component.mAccelSecond = -50f;
				component.mSpeedMaxCoefficient = 1.5f;
				component.mAddAttack = 0f;
				component.mAddSpeed = 0f;
				component.mAddRecovery = 0f;
				component.mFatigueMax = mstMonster.stamina;
				component.mPushPower = mstMonster.push_power;
				component.mPushCoefficient = mstMonster.push_coefficient;
				component.mGhoulRegene = mstMonster.regene;
				// Regeneration is the master value plus the setting's addRegene, for example 2 + 1
				// = 3.
				component.mGhoulRegene += all[key].addRegene;
				component.CharaScale = mstMonster.scale;
				LoadJsons_LimitBreak loadJsons_LimitBreak = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
				LimitBreak levelData = loadJsons_LimitBreak.GetLevelData(mstMonster.index, component.mLimitLevel);
				// Regeneration is flagged only when limit-break data exists for this monster and
				// limit level and its heal is above zero.
				component.isGhoulRegene = false;
				if (levelData != null && levelData.heal > 0)
				{
					component.isGhoulRegene = true;
				}
				// An unparsable sex_id logs a warning and falls back to NONE instead of stopping
				// setup.
				if (!Utility.TryParse<ChrDefine.eSex>(mstMonster.sex_id, out component.mSex))
				{
					Debug.LogWarning("VALVORIAAppPlayer:sex Parse Error!! {0}:{1}:{2}", new object[]
					{
						this.newpref.name,
						mstMonster.name,
						mstMonster.sex_id
					});
					component.mSex = ChrDefine.eSex.NONE;
				}
				component.mChrName = mstMonster.name;
				component.mChrShortName = mstMonster.short_name;
				component.mElement = (ChrDefine.eElement)((int)Enum.ToObject(typeof(ChrDefine.eElement), mstMonster.chara_element));
				component.mCardType = ChrDefine.eCardType.CHARACTER;
				component.mCardID = mstMonster.card_id;
				component.mModelType = mstMonster.chara_model;
				component.RaceType = (ChrDefine.eRace)((int)Enum.ToObject(typeof(ChrDefine.eRace), mstMonster.chara_race));
				// A qs_flag of 1 forces HYBRID regardless of chara_race, and hybrids then get a
				// human base, frame F5 and zero RC gain.
				if (mstMonster.qs_flag == 1)
				{
					component.RaceType = ChrDefine.eRace.HYBRID;
				}
				if (component.RaceType == ChrDefine.eRace.HYBRID)
				{
					component.mQsBase = ChrDefine.eQsBase.HUMAN_BASE;
					component.mMaxFrame = ChrDefine.eFrameLevel.F5;
					component.mRCGain = 0;
				}
				component.mIconType = mstMonster.chara_icon;
				component.mGroup[0] = mstMonster.group1;
				component.mGroup[1] = mstMonster.group2;
				component.mGroup[2] = mstMonster.group3;
				component.checkUniqueMotion();
				if (component.mRace == ChrDefine.eRace.HUMAN || component.mRace == ChrDefine.eRace.HYBRID)
				{
					// The main weapon type is taken from weaponID only when a main weaponset
					// exists, while the sub type is always copied.
					if (all[key].weaponset != null)
					{
						component.mWeaponTypeMain = all[key].weaponID;
					}
					component.mWeaponTypeSub = all[key].weaponID2;
				}
				if (component.mRace == ChrDefine.eRace.GHOUL)
				{
					component.mWeaponTypeMain = mstMonster.weapon_type;
					component.mAttackType = (ChrDefine.eAtkType)((int)Enum.ToObject(typeof(ChrDefine.eAtkType), mstMonster.atktype));
					// Ghoul attack types map to properties: PIERCE to SLASH, RANGE to BEAT,
					// REFLECT to KNIFE, SHOOT to BULLET. KNOCK gives BROW for one specific main
					// weapon type and BITE otherwise, and any other type gives BITE.
					switch (component.mAttackType)
					{
					case ChrDefine.eAtkType.PIERCE:
						component.mAttackProperty = ChrDefine.eAtkProperty.SLASH;
						break;
					case ChrDefine.eAtkType.RANGE:
						component.mAttackProperty = ChrDefine.eAtkProperty.BEAT;
						break;
					case ChrDefine.eAtkType.REFLECT:
						component.mAttackProperty = ChrDefine.eAtkProperty.KNIFE;
						break;
					case ChrDefine.eAtkType.SHOOT:
						component.mAttackProperty = ChrDefine.eAtkProperty.BULLET;
						break;
					case ChrDefine.eAtkType.KNOCK:
						if (component.mWeaponTypeMain.Contains("kagune_0001"))
						{
							component.mAttackProperty = ChrDefine.eAtkProperty.BROW;
						}
						else
						{
							component.mAttackProperty = ChrDefine.eAtkProperty.BITE;
						}
						break;
					default:
						component.mAttackProperty = ChrDefine.eAtkProperty.BITE;
						break;
					}
				}
				// Range levels are the master value plus any limit-break bonus; chara_range 2 with
				// a bonus of 1 gives range level 3.
				int rangeBonus = 0;
				int assistRangeBonus = 0;
				if (levelData != null)
				{
					rangeBonus = levelData.range;
					assistRangeBonus = levelData.assist_range;
					component.mPushPower += levelData.push_power;
				}
				component.mRangeLevel = (ChrDefine.eRangeLevel)((int)Enum.ToObject(typeof(ChrDefine.eRangeLevel), mstMonster.chara_range + rangeBonus));
				// RangeOrigin keeps the starting range level that this setup computes.
				component.RangeOrigin = component.mRangeLevel;
				component.mAssistRangeLevel = (ChrDefine.eRangeLevel)((int)Enum.ToObject(typeof(ChrDefine.eRangeLevel), mstMonster.chara_assist_range + assistRangeBonus));
				component.loadWeapon();
				if (component.mRace == ChrDefine.eRace.HUMAN || component.mRace == ChrDefine.eRace.HYBRID)
				{
					// Weapon parameters are applied after loadWeapon, using both weapon sets even
					// when either is null.
					component.Weapon.setParameter(all[key].weaponset, all[key].weaponset2);
					if (all[key].weaponset != null)
					{
						addSkill(PassiveSkill.getAddSkill(all[key].weaponset.addSkill, component, PassiveSkill.PrefixWord[3]));
						addSkill(PassiveSkill.getAddSkill(all[key].weaponset.addSkill2, component, PassiveSkill.PrefixWord[4]));
						addSkill(PassiveSkill.getAddSkill(all[key].weaponset.addSkill3, component, PassiveSkill.PrefixWord[5]));
						if (component.mRace == ChrDefine.eRace.HUMAN)
						{
							// For humans, the main weapon's skill level replaces the settings
							// skill level set at 107.
							component.mAddSkillLevel = all[key].weaponset.skillLevel;
						}
					}
					if (all[key].weaponset2 != null)
					{
						addSkill(PassiveSkill.getAddSkill(all[key].weaponset2.addSkill, component, PassiveSkill.PrefixWord[6]));
						addSkill(PassiveSkill.getAddSkill(all[key].weaponset2.addSkill2, component, PassiveSkill.PrefixWord[7]));
						addSkill(PassiveSkill.getAddSkill(all[key].weaponset2.addSkill3, component, PassiveSkill.PrefixWord[8]));
					}
				}
				component.Weapon.selectTexture(mstMonster);
				if (component.SubWeapon)
				{
					component.SubWeapon.selectTexture(mstMonster);
				}
				if (component.mRace == ChrDefine.eRace.GHOUL && all[key].kamenSet != null)
				{
					component.loadKamen(all[key].kamenSet);
					addSkill(PassiveSkill.getAddSkill(all[key].kamenSet.addSkill, component, PassiveSkill.PrefixWord[11]));
					addSkill(PassiveSkill.getAddSkill(all[key].kamenSet.addSkill2, component, PassiveSkill.PrefixWord[12]));
					addSkill(PassiveSkill.getAddSkill(all[key].kamenSet.addSkill3, component, PassiveSkill.PrefixWord[13]));
				}
				// setPassiveSkill runs only after every addSkill call above, so the full mAddSkill
				// list exists when it runs.
				component.setActiveSkill(0, true);
				component.setLeaderSkill();
				if (component.mRace == ChrDefine.eRace.HYBRID)
				{
					// For hybrids, the sub weapon takes the main Weapon's sub quinque parameters
					// after setParameter has filled them.
					component.SubWeapon.copySubQuinqueParam(component.Weapon.mSubQuinque);
				}
				component.setPassiveSkill();
				// Special skill precedence is the monster's own skill first, then the main
				// weapon's, then the sub weapon's. A skill counts only if setSpecialData returns
				// true.
				bool hasOwnSpecialSkill = false;
				component.mSpecialSkill = null;
				if (mstMonster.isSpecialSkill)
				{
					SpecialSkill specialSkill = new SpecialSkill();
					if (specialSkill.setSpecialData(mstMonster.chara_special_s_id))
					{
						component.mSpecialSkill = specialSkill;
						component.mSpecialSkill.setParent(component);
						hasOwnSpecialSkill = true;
					}
				}
				if (!hasOwnSpecialSkill && (component.mRace == ChrDefine.eRace.HUMAN || component.mRace == ChrDefine.eRace.HYBRID) && (component.Weapon.mMainQuinque.mbHave || component.Weapon.mSubQuinque.mbHave))
				{
					if (component.Weapon.mMainQuinque.mWeaponData != null)
					{
						if (component.Weapon.mMainQuinque.mWeaponData.isSpecialSkill)
						{
							SpecialSkill mainWeaponSkill = new SpecialSkill();
							if (mainWeaponSkill.setSpecialData(component.Weapon.mMainQuinque.mWeaponData.special_s_id))
							{
								component.mSpecialSkill = mainWeaponSkill;
								component.mSpecialSkill.setParent(component);
							}
						}
					}
					else if (component.Weapon.mSubQuinque.mWeaponData != null && component.Weapon.mSubQuinque.mWeaponData.isSpecialSkill)
					{
						SpecialSkill subWeaponSkill = new SpecialSkill();
						if (subWeaponSkill.setSpecialData(component.Weapon.mSubQuinque.mWeaponData.special_s_id))
						{
							component.mSpecialSkill = subWeaponSkill;
							component.mSpecialSkill.setParent(component);
						}
					}
				}
			}
			// Registration and the alive count happen only on the found-entry path.
			SystemBase<BattleSystem>.Instance.AddPlList1(component);
			SystemBase<BattleSystem>.Instance.mAlivePlayerNum += 1;
		}
		else
		{
			UnityEngine.Object.Destroy(this.newpref);
		}
	}
}
