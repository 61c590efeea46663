/*
 * Fills a character status window from an AppCharacter. setActive shows the object, stores the
 * character and finds the "_01" layout child, then calls setupParam. setupParam looks up named
 * child transforms and writes the name, race frame, cut-in icon, level, element, stats, skills and
 * special-attack panel. Each stat is coloured by comparing it with a baseline: upColor when
 * higher, downColor when lower, and black with a white outline when equal. setupParam reads
 * mSkillWindow and mChr, so it relies on setActive having set them. Update hides the tutorial
 * window whenever it is not in tap mode.
 */
using UnityEngine;

public class StatusCheckDialogController : SystemBase<StatusCheckDialogController>
{
	protected AppCharacter mChr = null;
	protected Transform mSkillWindow = null; // ウィンドウ自身のトランスフォーム
	protected Transform mIcon = null; // キャラクターアイコンのトランスフォーム
	protected Transform mParam = null; // パラメーター用トランスフォーム
	protected Transform mReaderSkill = null; // リーダースキルトランスフォーム
	protected Transform mSpecialSkill = null; // 特攻スキルのトランスフォーム
	/// <summary>
	/// Set by setActive and cleared by closeWindow; callers read it through IsActive.
	/// </summary>
	protected bool mActive = false; // 出てるのか？
	
	//parameter-upper
	private static Color32 upColor = new Color32 (103,241,71,255);
	private static Color32 upColorOutLine = new Color32 (0,150,0,255);
	//parameter-down
	private static Color32 downColor = new Color32 (38,76,158,255);
	private static Color32 downColorOutLine = new Color32 (0,0,255,255);
	
	/// <summary>
	/// 表示中かどうか
	/// </summary>
	public bool IsActive {
		get { return mActive; }
	}
	
	/// <summary>
	/// 誰のウィンドウ？
	/// </summary>
	public AppCharacter getChr {
		get { return mChr; }
	}
	
	protected void Update ()
	{
		// Runs only while this dialog's object is active, so the tutorial window stays hidden for
		// as long as the status window is shown, unless it is in tap mode.
		if (SystemBase<TutorialWindowController>.Instance && !SystemBase<TutorialWindowController>.Instance.TapMode) {
			SystemBase<TutorialWindowController>.Instance.SetActive (false);
		}
	}
	
	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	public void closeWindow ()
	{
		gameObject.SetActive (false);
		mActive = false;
	}
	
	/// <summary>
	/// ウィンドウをセット
	/// </summary>
	/// <param name='chr'>セットするキャラクター</param>
	public void setActive (AppCharacter chr)
	{
		gameObject.SetActive (true);
		mActive = true;
		mChr = chr;
		mSkillWindow = gameObject.transform.Find("UI_layout_skill_breakdown_01");
		setupParam ();
	}
	
	/// <summary>
	/// s the setup skill.
	/// </summary>
	public void setupParam ()
	{
		// These four section transforms are cached in fields and reused further down in
		// setupParam.
		mIcon = mSkillWindow.Find ("chara");
		mParam = mSkillWindow.Find ("chara_parameter");
		mReaderSkill = mSkillWindow.Find ("readers_skills");
		mSpecialSkill = mSkillWindow.Find ("tokkou");

		UILabel charaName = mSkillWindow.Find ("chara_name").GetComponent<UILabel>();
		charaName.text = string.Format("{0}", mChr.mChrName);
		//種族によってアイコンの枠を変更する.
		UISprite frame = mIcon.Find ("frame").GetComponent<UISprite> ();
		
		// Only GHOUL gets the ghoul frame; every other race, HYBRID included, gets the
		// investigator frame.
		if (mChr.RaceType == ChrDefine.eRace.GHOUL) {
			frame.spriteName = "chara_base_ghoul";
		} else {
			frame.spriteName = "chara_base_investigator";
		}
		
		UISprite iconSprite = mIcon.Find ("chara").GetComponent<UISprite> ();
		// The icon atlas comes from the character's cut-in resource loaded through
		// BattleResManager; the sprite inside it is always "BattleIcon".
		string charaCutIn = UtilityGame.GetCutinAsset(mChr.mChrIndexID);
		string charaCutInAtlas = UtilityGame.GetCutinAtlasResourceName(mChr.mChrIndexID);
		iconSprite.atlas = SystemBase<BattleResManager>.Instance.GetLoadResource (charaCutIn,charaCutInAtlas).GetComponent<UIAtlas>();
		iconSprite.spriteName = "BattleIcon";
		
		UILabel levelLabel = mIcon.Find ("Lv_num").GetComponent<UILabel>();
		levelLabel.text = string.Format ("Lv {0}", mChr.mLevel);

		// 属性アイコン
		UISprite elem = mIcon.Find("icon_attribute").GetComponent<UISprite>();
		elem.spriteName = UtilityGame.GetElementSprite((int)mChr.mElement);

		// ステータスダウン用カラー設定.
		UILabel hpLabel = mParam.Find ("HP_base/HP_number").GetComponent<UILabel> ();
		// Baseline max HP is the original max plus the life of each quinque the character has,
		// plus the mask's life only for a ghoul. For example, 1000 + 200 (main) = 1200; a current
		// max of 1300 shows upColor, and 1100 shows downColor.
		int defaultMaxHP = mChr.Status.HitPointMaxOrigin;
		if(mChr.Weapon.mMainQuinque.mbHave)
		{
			defaultMaxHP += (int)mChr.Weapon.mMainQuinque.mAddLife;
		}
		if(mChr.Weapon.mSubQuinque.mbHave)
		{
			defaultMaxHP += (int)mChr.Weapon.mSubQuinque.mAddLife;
		}
		if(mChr.RaceType == ChrDefine.eRace.GHOUL && mChr.Kamen != null)
		{
			defaultMaxHP += mChr.Kamen.AddLife;
		}
		if(mChr.Status.HitPointMax != defaultMaxHP)
		{
			// The values are already known to differ here, so >= acts as a strict greater-than.
			if(mChr.Status.HitPointMax >= defaultMaxHP)
			{
				hpLabel.color = upColor;
				hpLabel.effectColor = upColorOutLine;
			}
			else
			{
				hpLabel.color = downColor;
				hpLabel.effectColor = downColorOutLine;
			}
		}
		else
		{
			hpLabel.color = Color.black;
			hpLabel.effectColor = Color.white;
		}
		hpLabel.text = string.Format ("{0}/{1}", mChr.Status.HitPoint, mChr.Status.HitPointMax);
			
		UILabel atkLabel = mParam.Find ("attack_base/attack_number").GetComponent<UILabel> ();
		// The attack baseline adds the mask bonus for any race that has a mask, unlike HP. For
		// example, 100.4 + 50 rounds to 150; if getPlayerAttack returns 180, upColor is used.
		int defaultAtk = Utility.RoundToInt(mChr.mAttack + mChr.Weapon.AddAttack + (mChr.Kamen != null ? mChr.Kamen.AddAttack: 0));// RoundToInt
	    int playerAttack = mChr.getPlayerAttack();
		if( defaultAtk != playerAttack )
		{
			if( playerAttack >= defaultAtk )
			{
				atkLabel.color = upColor;
				atkLabel.effectColor = upColorOutLine;
			}
			else
			{
				atkLabel.color = downColor;
				atkLabel.effectColor = downColorOutLine;
			}
		}
		else
		{
			atkLabel.color = Color.black;
			atkLabel.effectColor = Color.white;
		}
		// A negative attack is shown as 0, while the colour above is still chosen from the value
		// before clamping.
		atkLabel.text = string.Format ("{0}", Mathf.Max (0, playerAttack) );
			
		UILabel spLabel = mParam.Find ("speed_base/speed_name").GetComponent<UILabel> ();
		// Speed colour follows only the sign of mAddSpeed, and isFinalOver takes precedence over
		// it. The shown number is FinalSpeed rounded, not the bonus.
		if( mChr.mAddSpeed != 0.0f )
		{
			if(mChr.isFinalOver)
			{
				spLabel.color = ChrDefine.COLOR_COMBINE_PARAM_MAX;
				spLabel.effectColor = ChrDefine.COLOR_COMBINE_PARAM_UP;
			}
			else if ( mChr.mAddSpeed >= 0.0f )
			{
				spLabel.color = upColor;
				spLabel.effectColor = upColorOutLine;
			}
			else
			{
				spLabel.color = downColor;
				spLabel.effectColor = downColorOutLine;
			}
		}
		else
		{
			spLabel.color = Color.black;
			spLabel.effectColor = Color.white;
		}
		int speed = Utility.RoundToInt(mChr.FinalSpeed);
		spLabel.text = string.Format ("{0}", speed);
			
		UILabel typeLabel = mParam.Find ("type_base/type_name").GetComponent<UILabel> ();
		typeLabel.text = ChrDefine.GetAtkTypeName (mChr.AttackType);
			
		// Any changed attack type is highlighted with the up colours.
		if (mChr.mChangeAttackType != ChrDefine.eAttackType.NONE) {
		
			typeLabel.color = upColor;
			typeLabel.effectColor = upColorOutLine;
		} else {
			typeLabel.color = Color.black;
			typeLabel.effectColor = Color.white;
		}
			
		UILabel skillname = mSkillWindow.Find ("deadly_skills/skill_name").GetComponent<UILabel> ();
		UILabel skillbreakdown = mSkillWindow.Find ("deadly_skills/skill_breakdown").GetComponent<UILabel> ();
		UILabel skillturn = mSkillWindow.Find ("deadly_skills/turn_num").GetComponent<UILabel> ();
		UILabel skillcost = mSkillWindow.Find ("deadly_skills/turn").GetComponent<UILabel> ();
		
		// Reset to the default title on every call, because the ghoul-based HYBRID branch below
		// may have replaced it on an earlier call.
		skillcost.text = MstDefinesGetter.GetCommon ().param_name ["cost_title_default"];
			
		// A character with no special-skill uses gets "skill_none" texts, a hidden cost label and
		// an empty turn count.
		if (mChr.mUseSPSkillCountMax <= 0) {
			Transform blackMask = mReaderSkill.Find ("black");
			if (blackMask != null) {
				blackMask.gameObject.SetActive (true);
			}
			
			skillcost.gameObject.SetActive (false);
			skillname.text = MstDefinesGetter.GetCommon ().param_name ["skill_none"];
			skillbreakdown.text = MstDefinesGetter.GetCommon ().param_name ["skill_none"];
			skillturn.text = string.Format ("");
				
		} else {
			skillcost.gameObject.SetActive (true);
	
			skillname.text = string.Format ("{0}", mChr.mSPSkillName);
			skillbreakdown.text = string.Format ("{0}", mChr.mSPSkillText);
			skillturn.text = string.Format ("{0}", mChr.Status.SkillCountMax);
		}
		// HYBRID characters always show the cost label; ghoul-based ones show the QS use count
		// under the quinx cost title instead.
		if (mChr.RaceType == ChrDefine.eRace.HYBRID) {
			skillcost.gameObject.SetActive (true);
			
			if (mChr.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) {
				skillturn.text = string.Format ("{0}", (int)mChr.getQsSkillUseCount);
				skillcost.text = MstDefinesGetter.GetCommon ().param_name ["cost_title_quinx"];
			}
		}
			
		UILabel skillTitle = mReaderSkill.Find ("skill").GetComponent<UILabel> ();
		skillTitle.text = MstDefinesGetter.GetCommon ().param_name ["lb_leader_skill"];
		
		UILabel rname = mReaderSkill.Find ("skill_name").GetComponent<UILabel> ();
		UILabel rbreakdown = mReaderSkill.Find ("skill_breakdown").GetComponent<UILabel> ();
		if (mChr.mLeaderSkill != null) {
			rname.text = string.Format ("{0}", mChr.mLeaderSkillName);
			rbreakdown.text = string.Format ("{0}", mChr.mLeaderSkillText);
		} else {
			rname.text = MstDefinesGetter.GetCommon ().param_name ["skill_none"];
			rbreakdown.text = MstDefinesGetter.GetCommon ().param_name ["skill_none"];
		}
			
		// Compared by reference with BattleSystem's leader and friend. The leader's skill is
		// unmasked; the friend's is unmasked and retitled as a friend skill; any other character's
		// is masked.
		if (mChr == SystemBase<BattleSystem>.Instance.mLeaderCharacter) {
			mReaderSkill.Find ("black").gameObject.SetActive (false);
		} else if (mChr == SystemBase<BattleSystem>.Instance.mFriendCharacter) {
			mReaderSkill.Find ("black").gameObject.SetActive (false);
			skillTitle.text = MstDefinesGetter.GetCommon ().param_name ["lb_friend_skill"];
		} else {
			mReaderSkill.Find ("black").gameObject.SetActive (true);
		}
			
		// The special-attack panel and the icon_attribute_04 marker are always shown or hidden
		// together.
		if (mChr.isSpecialSkill) {
				
			mSpecialSkill.gameObject.SetActive (true);
			UILabel descrip = mSpecialSkill.Find ("text").GetComponent<UILabel> ();
			descrip.text = string.Format ("{0}", mChr.mSpecialSkill.getShortExplain);
				
			Transform spetext = mIcon.Find ("icon_attribute/icon_attribute_04");
			spetext.gameObject.SetActive (true);
		} else {
			mSpecialSkill.gameObject.SetActive (false);
			Transform spetext = mIcon.Find ("icon_attribute/icon_attribute_04");
			spetext.gameObject.SetActive (false);
		}
	}
		
	
	/// <summary>
	/// 初期化
	/// </summary>
	protected void Initialize ()
	{
		// Only hides the object; mActive is not changed here.
		gameObject.SetActive (false);
	}
}
