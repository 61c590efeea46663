/// <summary>
/// PlayLog keeps play statistics as private integer counters behind properties whose setters
/// silently drop writes unless IsWriteOk allows them. setPlayLogFromSaveData restores counters from
/// a PlayLogSaveData by raising bWriteForce before the assignments and clearing it afterwards, so
/// the gate is bypassed only during that restore. getPlayLogData turns the non-zero counters into
/// two parallel '*'-separated strings, naming each counter by its ePlayLogKey member name.
/// getPlayLogKeyBuild returns the full fixed key list in that same format, and getTutorialProgress
/// builds a single tutorial key with the value "1". MaxCombo, MaxDamage, DistrictConquest and
/// MaxAwake only ever rise.
/// </summary>
[System.Serializable]
public class PlayLog
{
	/// <summary>
	/// The member names, not the numbers, are what the string builders below write, because
	/// ToString() on a member yields its name, such as "GHOUL_KILL". Renaming a member therefore
	/// changes the outgoing key text.
	/// </summary>
	public enum ePlayLogKey : int{
		GHOUL_KILL = 0,
		INVESTIGATOR_KILL = 1,
		QUINCKS_KILL = 2,
		SKILL_USE = 3,
		/// <summary>
		/// getPlayLogData pairs these keys with fields out of name order: ATTACK_TYPE_5 goes with
		/// Knock, 4 with Reflect, 2 with Range, 3 with Pierce and 1 with Shoot.
		/// </summary>
		ATTACK_TYPE_5 = 4,
		ATTACK_TYPE_4 = 5,
		ATTACK_TYPE_2 = 6,
		ATTACK_TYPE_3 = 7,
		ATTACK_TYPE_1 = 8,
		GHOUL_USE = 9,
		INVESTIGATOR_USE = 10,
		QUINCKS_USE = 11,
		QUINQUE_USE = 12,
		TOTAL_MONEY = 13,
		MAX_COMBO = 14,
		MAX_DAMAGE = 15,
		GIMICK_BREAK = 16,
		WALL_ATTACK = 17,
		QUINQUE_BREAK = 18,
		DISTRICT_CONQUEST = 19,
		GHOUL_COMBINATION = 20,
		INVESTIGATOR_COMBINATION = 21,
		GHOHST_KILL = 22,
		COMBINE = 23,
		MAX_AWAKE = 24,
		BACK_ATTACK = 25,
		SURVIVAL_BOSS_KILL = 26,
		/// <summary>
		/// The members after this one count up implicitly, so TUTORIAL_27 is 53, TUTORIAL_STATE is
		/// 54 and EXEC_FREE_LIMITBREAK is 57. Inserting a member above any of them shifts all the
		/// later values.
		/// </summary>
		TUTORIAL_01 = 27,
		TUTORIAL_02,
		TUTORIAL_03,
		TUTORIAL_04,
		TUTORIAL_05,
		TUTORIAL_06,
		TUTORIAL_07,
		TUTORIAL_08,
		TUTORIAL_09,
		TUTORIAL_10,
		TUTORIAL_11,
		TUTORIAL_12,
		TUTORIAL_13,
		TUTORIAL_14,
		TUTORIAL_15,
		TUTORIAL_16,
		TUTORIAL_17,
		TUTORIAL_18,
		TUTORIAL_19,
		TUTORIAL_20,
		TUTORIAL_21,
		TUTORIAL_22,
		TUTORIAL_23,
		TUTORIAL_24,
		TUTORIAL_25,
		TUTORIAL_26,
		TUTORIAL_27,
		TUTORIAL_STATE,
		TUTORIAL_RETURN,
		EXEC_FREE_COMBINE,
		EXEC_FREE_LIMITBREAK,
	}

	/// <summary>
	/// The counters have no initialisers, so each one starts at 0, and getPlayLogData treats 0 as
	/// nothing to send.
	/// </summary>
	private int mGhoulKillCount;
	private int mInvestigatorKillCount;
	private int mQuinxKillCount;
	private int mSkillUseCount;
	private int mKnockUnitSallyCount;
	private int mReflectUnitSallyCount;
	private int mRangeUnitSallyCount;
	private int mPierceUnitSallyCount;
	private int mShootUnitSallyCount;
	private int mGhoulUnitSallyCount;
	private int mInvestigatorSallyCount;
	private int mQuinxSallyCount;
	private int mQuinqueSallyCount;
	private int mTotalMoney;
	private int mMaxCombo;
	private int mMaxDamage;
	private int mGimmickBreak;
	private int mWallAttack;
	private int mQuinqueBreak;
	private int mDistrictConquest;
	/// <summary>
	/// These two fields are sent under GHOUL_COMBINATION and INVESTIGATOR_COMBINATION, not under
	/// keys that match their own names.
	/// </summary>
	private int mGhoulExtend;
	private int mAssistAction;
	private int mGhostKillCount;
	private int mCombine;
	private int mMaxAwake;
	private int mBackAttackCount;
	private int mSurvivalBossKillCount;

	/// <summary>
	/// This flag is raised only inside setPlayLogFromSaveData. While it is true, every gated setter
	/// accepts its value whatever the quest or turn state.
	/// </summary>
	private bool bWriteForce;	//ロード中でもForceできる

	/// <summary>
	/// チュートリアルの最大チュートリアル数
	/// </summary>
	static int TUTORIAL_NUMMAX = 26;

	/// <summary>
	/// 書き込み可能条件
	/// </summary>
	private bool IsWriteOk
	{
		// The checks run in this order, and the first one that decides wins. The Quest check is
		// skipped when Quest.getInstance() returns null, and in that case the result depends only
		// on whether it is the player's attack turn.
		get
		{
			//Forceオプションがたっていたら無条件にOK
			if (bWriteForce == true) return true;

			//最初のチュートリアルステージのとき
			if (Quest.getInstance() != null && Quest.getInstance().IsFirstTutorialStage() == true) return false;

			//プレイヤー攻撃ターンでないとき
			if (SystemBase<BattleSystem>.Instance.IsPlayerAtk == false) return false;

			// A write is allowed only outside the first tutorial stage and during the player's
			// attack turn.
			return true;
		}
	}

	//////////////////////////////////////////
	//プロパティアクセス
	//////////////////////////////////////////
	
	public int GhoulKillCount
	{
		get { return mGhoulKillCount; }
		// A rejected write is dropped with no error and the field keeps its old value. A caller's
		// GhoulKillCount++ outside the player's attack turn therefore has no effect.
		set { if (IsWriteOk) mGhoulKillCount = value; }
	}

	public int InvestigatorKillCount
	{
		get { return mInvestigatorKillCount; }
		set { if (IsWriteOk) mInvestigatorKillCount = value; }
	}

	public int QuinxKillCount
	{
		get { return mQuinxKillCount; }
		set { if (IsWriteOk) mQuinxKillCount = value; }
	}

	public int SkillUseCount
	{
		get { return mSkillUseCount; }
		set { if (IsWriteOk) mSkillUseCount = value; }
	}

	public int KnockUnitSallyCount
	{
		get { return mKnockUnitSallyCount; }
		set { if (IsWriteOk) mKnockUnitSallyCount = value; }
	}

	public int ReflectUnitSallyCount
	{
		get { return mReflectUnitSallyCount; }
		set { if (IsWriteOk) mReflectUnitSallyCount = value; }
	}

	public int RangeUnitSallyCount
	{
		get { return mRangeUnitSallyCount; }
		set { if (IsWriteOk) mRangeUnitSallyCount = value; }
	}

	public int PierceUnitSallyCount
	{
		get { return mPierceUnitSallyCount; }
		set { if (IsWriteOk) mPierceUnitSallyCount = value; }
	}

	public int ShootUnitSallyCount
	{
		get { return mShootUnitSallyCount; }
		set { if (IsWriteOk) mShootUnitSallyCount = value; }
	}

	public int GhoulUnitSallyCount
	{
		get { return mGhoulUnitSallyCount; }
		set { if (IsWriteOk) mGhoulUnitSallyCount = value; }
	}

	public int InvestigatorSallyCount
	{
		get { return mInvestigatorSallyCount; }
		set { if (IsWriteOk) mInvestigatorSallyCount = value; }
	}

	public int QuinxSallyCount
	{
		get { return mQuinxSallyCount; }
		set { if (IsWriteOk) mQuinxSallyCount = value; }
	}

	public int QuinqueSallyCount
	{
		get { return mQuinqueSallyCount; }
		set { if (IsWriteOk) mQuinqueSallyCount = value; }
	}

	/// <summary>
	/// TotalMoney uses the same gate as the plain counters and holds no running maximum, so any
	/// allowed value, lower ones included, replaces the stored one.
	/// </summary>
	public int TotalMoney
	{
		get { return mTotalMoney; }
		set { 
			if (IsWriteOk){
				mTotalMoney = value; 
			}
		}
	}

	public int GimmickBreak
	{
		get { return mGimmickBreak; }
		set { if (IsWriteOk) mGimmickBreak = value; }
	}

	public int WallAttack
	{
		get { return mWallAttack; }
		set { if (IsWriteOk) mWallAttack = value; }
	}

	public int QuinqueBreak
	{
		get { return mQuinqueBreak; }
		set { if (IsWriteOk) mQuinqueBreak = value; }
	}

	public int GhoulExtend
	{
		get { return mGhoulExtend; }
		set { if (IsWriteOk) mGhoulExtend = value; }
	}

	public int AssistAction
	{
		get { return mAssistAction; }
		set { if (IsWriteOk) mAssistAction = value; }
	}

	public int GhostKillCount
	{
		get { return mGhostKillCount; }
		set { if (IsWriteOk) mGhostKillCount = value; }
	}

	public int Combine
	{
		get { return mCombine; }
		set { if (IsWriteOk) mCombine = value; }
	}

	public int BackAttackCount
	{
		get { return mBackAttackCount; }
		set { if (IsWriteOk) mBackAttackCount = value; }
	}

	public int SurvivalBossKillCount
	{
		get { return mSurvivalBossKillCount; }
		set { if (IsWriteOk) mSurvivalBossKillCount = value; }
	}

	public int MaxCombo
	{
		get { return mMaxCombo; }
		// MaxCombo keeps a running maximum. If the stored value is 12, setting 8 leaves 12 and
		// setting 15 stores 15. Since the field starts at 0, a zero or negative value is never
		// stored.
		set { if (IsWriteOk && value > mMaxCombo) mMaxCombo = value; }
	}

	public int MaxDamage
	{
		get { return mMaxDamage; }
		// MaxDamage follows the same keep-the-highest rule as MaxCombo.
		set { if (IsWriteOk && value > mMaxDamage) mMaxDamage = value; }
	}

	public int DistrictConquest
	{
		get { return mDistrictConquest; }
		// DistrictConquest also only rises, so lowering it is impossible through this setter.
		set { if (IsWriteOk && value > mDistrictConquest) mDistrictConquest = value; }
	}

	public int MaxAwake
	{
		get { return mMaxAwake; }
		// MaxAwake likewise ignores any value that is not greater than the stored one.
		set { if (IsWriteOk && value > mMaxAwake) mMaxAwake = value; }
	}

	/// <summary>
	///	セーブデータからプレイオプション構造体を更新（リトライ対応）
	/// </summary>
	public void setPlayLogFromSaveData(PlayLogSaveData savedata)
	{
		// A null argument returns before the flag is touched, so the instance and its gate stay as
		// they were.
		if(savedata == null){
			return;
		}
	
		// The flag is forced on because a restore may run when IsWriteOk would be false, for
		// example on the first tutorial stage or outside the player's attack turn, and every
		// assignment below would then be dropped.
		this.bWriteForce = true;

		this.GhoulKillCount 		= savedata.GhoulKillCount;
		this.InvestigatorKillCount 	= savedata.InvestigatorKillCount;
		this.QuinxKillCount 		= savedata.QuinxKillCount;
		this.SkillUseCount 			= savedata.SkillUseCount;

		this.KnockUnitSallyCount 	= savedata.KnockUnitSallyCount;
		this.ReflectUnitSallyCount 	= savedata.ReflectUnitSallyCount;
		this.RangeUnitSallyCount 	= savedata.RangeUnitSallyCount;
		this.PierceUnitSallyCount 	= savedata.PierceUnitSallyCount;
		this.ShootUnitSallyCount 	= savedata.ShootUnitSallyCount;

		this.GhoulUnitSallyCount 		= savedata.GhoulUnitSallyCount;
		this.InvestigatorSallyCount 	= savedata.InvestigatorSallyCount;
		this.QuinxSallyCount 			= savedata.QuinxSallyCount;
		this.QuinqueSallyCount 			= savedata.QuinqueSallyCount;

		this.TotalMoney 	= savedata.TotalMoney;
		
		this.GimmickBreak 		= savedata.GimmickBreak;

		this.WallAttack 		= savedata.WallAttack;

		this.QuinqueBreak 		= savedata.QuinqueBreak;

		this.GhoulExtend 		= savedata.GhoulExtend;
		this.AssistAction 		= savedata.AssistAction;

		this.GhostKillCount 	= savedata.GhostKillCount;
		this.Combine			= savedata.Combine;

		this.BackAttackCount 	    = savedata.BackAttackCount;
		this.SurvivalBossKillCount  = savedata.SurvivalBossKillCount;

		// These four setters still compare even while forced. If this instance already holds a
		// higher value than the save data, that higher value is kept, while every counter above is
		// simply overwritten.
		this.MaxCombo 		= savedata.MaxCombo;
		this.MaxDamage 		= savedata.MaxDamage;
		this.DistrictConquest = savedata.DistrictConquest;
		this.MaxAwake 		= savedata.MaxAwake;

		// The flag is cleared so that gameplay writes made after the restore go through IsWriteOk
		// again.
		this.bWriteForce = false;
	}

	/// <summary>
	///	プレイオプションをコマンド形式に変換して返す(通信用)
	/// </summary>
	public bool getPlayLogData(out string keys, out string values)
	{
		// Both outputs start empty, so a false return always leaves them empty.
		keys = string.Empty;
		values = string.Empty;

		// The two builders stay in step. Each non-zero counter appends its key name to one and its
		// value to the other, each followed by '*', so the n-th key matches the n-th value.
		System.Text.StringBuilder sbkeys = new System.Text.StringBuilder(128);
		System.Text.StringBuilder sbvalues = new System.Text.StringBuilder(128);

		// The test is != 0, so a negative counter is still sent and only zero is skipped.
		if(this.GhoulKillCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.GHOUL_KILL.ToString());
			sbvalues.AppendFormat("{0}*",this.GhoulKillCount);
		}
		if(this.InvestigatorKillCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.INVESTIGATOR_KILL.ToString());
			sbvalues.AppendFormat("{0}*",this.InvestigatorKillCount);
		}
		if(this.QuinxKillCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.QUINCKS_KILL.ToString());
			sbvalues.AppendFormat("{0}*",this.QuinxKillCount);
		}
		if(this.SkillUseCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.SKILL_USE.ToString());
			sbvalues.AppendFormat("{0}*",this.SkillUseCount);
		}
		if(this.KnockUnitSallyCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.ATTACK_TYPE_5.ToString());
			sbvalues.AppendFormat("{0}*",this.KnockUnitSallyCount);
		}
		if(this.ReflectUnitSallyCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.ATTACK_TYPE_4.ToString());
			sbvalues.AppendFormat("{0}*",this.ReflectUnitSallyCount);
		}
		if(this.RangeUnitSallyCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.ATTACK_TYPE_2.ToString());
			sbvalues.AppendFormat("{0}*",this.RangeUnitSallyCount);
		}
		if(this.PierceUnitSallyCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.ATTACK_TYPE_3.ToString());
			sbvalues.AppendFormat("{0}*",this.PierceUnitSallyCount);
		}
		if(this.ShootUnitSallyCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.ATTACK_TYPE_1.ToString());
			sbvalues.AppendFormat("{0}*",this.ShootUnitSallyCount);
		}
		if(this.GhoulUnitSallyCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.GHOUL_USE.ToString());
			sbvalues.AppendFormat("{0}*",this.GhoulUnitSallyCount);
		}
		if(this.InvestigatorSallyCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.INVESTIGATOR_USE.ToString());
			sbvalues.AppendFormat("{0}*",this.InvestigatorSallyCount);
		}
		if(this.QuinxSallyCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.QUINCKS_USE.ToString());
			sbvalues.AppendFormat("{0}*",this.QuinxSallyCount);
		}
		if(this.QuinqueSallyCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.QUINQUE_USE.ToString());
			sbvalues.AppendFormat("{0}*",this.QuinqueSallyCount);
		}
		if(this.TotalMoney != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.TOTAL_MONEY.ToString());
			sbvalues.AppendFormat("{0}*",this.TotalMoney);
		}
		if(this.GimmickBreak != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.GIMICK_BREAK.ToString());
			sbvalues.AppendFormat("{0}*",this.GimmickBreak);
		}
		if(this.WallAttack != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.WALL_ATTACK.ToString());
			sbvalues.AppendFormat("{0}*",this.WallAttack);
		}
		if(this.QuinqueBreak != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.QUINQUE_BREAK.ToString());
			sbvalues.AppendFormat("{0}*",this.QuinqueBreak);
		}
		if(this.GhoulExtend != 0){
			// GhoulExtend is sent under GHOUL_COMBINATION, and AssistAction below is sent under
			// INVESTIGATOR_COMBINATION.
			sbkeys.AppendFormat("{0}*", ePlayLogKey.GHOUL_COMBINATION.ToString());
			sbvalues.AppendFormat("{0}*",this.GhoulExtend);
		}
		if(this.AssistAction != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.INVESTIGATOR_COMBINATION.ToString());
			sbvalues.AppendFormat("{0}*",this.AssistAction);
		}
		if(this.GhostKillCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.GHOHST_KILL.ToString());
			sbvalues.AppendFormat("{0}*",this.GhostKillCount);
		}
		if(this.Combine != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.COMBINE.ToString());
			sbvalues.AppendFormat("{0}*",this.Combine);
		}
		if(this.BackAttackCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.BACK_ATTACK.ToString());
			sbvalues.AppendFormat("{0}*",this.BackAttackCount);
		}
		if(this.SurvivalBossKillCount != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.SURVIVAL_BOSS_KILL.ToString());
			sbvalues.AppendFormat("{0}*",this.SurvivalBossKillCount);
		}
		// The four maximum values are appended last. The output therefore follows this code's
		// order, not the numeric order of the enum.
		if(this.MaxCombo != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.MAX_COMBO.ToString());
			sbvalues.AppendFormat("{0}*",this.MaxCombo);
		}
		if(this.MaxDamage != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.MAX_DAMAGE.ToString());
			sbvalues.AppendFormat("{0}*",this.MaxDamage);
		}
		if(this.DistrictConquest != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.DISTRICT_CONQUEST.ToString());
			sbvalues.AppendFormat("{0}*",this.DistrictConquest);
		}
		if(this.MaxAwake != 0){
			sbkeys.AppendFormat("{0}*", ePlayLogKey.MAX_AWAKE.ToString());
			sbvalues.AppendFormat("{0}*",this.MaxAwake);
		}

		// The trailing '*' is cut from both strings. For example, GhoulKillCount 3 and MaxCombo 12
		// with every other counter zero give keys "GHOUL_KILL*MAX_COMBO" and values "3*12".
		if(sbkeys.ToString().Length>0){
			keys = sbkeys.ToString().Substring(0, sbkeys.ToString().Length-1);
			values = sbvalues.ToString().Substring(0, sbvalues.ToString().Length-1);
		}

		// When every counter is zero, nothing was appended and the method reports false with empty
		// outputs.
		if(keys == string.Empty || values == string.Empty){
			return false;
		}

		return true;
	}

	/// <summary>
	/// チュートリアルプログレス取得
	/// </summary>
	public static bool getTutorialProgress(Define.eTutorialID tutorial_index, out string key, out string value)
	{
		// This overload forwards the numeric value of the tutorial ID to the int overload.
		return getTutorialProgress((int)tutorial_index, out key, out value);
	}

	public static bool getTutorialProgress(int tutorial_index, out string key, out string value)
	{
		key = string.Empty;
		value = string.Empty;

		// Only indexes 1 to TUTORIAL_NUMMAX (26) produce a key. The "00" format pads to two
		// digits, so 7 becomes "TUTORIAL_07", matching the enum names. Any other index leaves both
		// outputs empty.
		if(tutorial_index > 0 && tutorial_index <= TUTORIAL_NUMMAX){
			key = string.Format("TUTORIAL_{0:00}",tutorial_index);
			value = "1";
		}

		// The result is true even when no key was built, so callers must check key for an empty
		// string to tell the two cases apart.
		return true;
	}

	/// <summary>
	/// キー情報からコマンド文字列を生成
	/// </summary>
	/// <returns>The play log key build.</returns>
	public static string getPlayLogKeyBuild()
	{
		// The list holds the counter keys in the same order getPlayLogData uses, followed by
		// TUTORIAL_01 to TUTORIAL_27 and TUTORIAL_STATE. TUTORIAL_RETURN and the two EXEC_FREE
		// members are not included.
		string keys = string.Empty;

		System.Text.StringBuilder sbkeys = new System.Text.StringBuilder(128);
		sbkeys.AppendFormat("{0}*", ePlayLogKey.GHOUL_KILL.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.INVESTIGATOR_KILL.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.QUINCKS_KILL.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.SKILL_USE.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.ATTACK_TYPE_5.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.ATTACK_TYPE_4.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.ATTACK_TYPE_2.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.ATTACK_TYPE_3.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.ATTACK_TYPE_1.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.GHOUL_USE.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.INVESTIGATOR_USE.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.QUINCKS_USE.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.QUINQUE_USE.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TOTAL_MONEY.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.GIMICK_BREAK.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.WALL_ATTACK.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.QUINQUE_BREAK.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.GHOUL_COMBINATION.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.INVESTIGATOR_COMBINATION.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.GHOHST_KILL.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.COMBINE.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.BACK_ATTACK.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.SURVIVAL_BOSS_KILL.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.MAX_COMBO.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.MAX_DAMAGE.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.DISTRICT_CONQUEST.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.MAX_AWAKE.ToString());
		// The tutorial keys come after all counter keys, in ascending order.
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_01.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_02.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_03.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_04.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_05.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_06.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_07.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_08.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_09.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_10.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_11.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_12.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_13.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_14.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_15.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_16.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_17.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_18.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_19.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_20.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_21.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_22.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_23.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_24.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_25.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_26.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_27.ToString());
		sbkeys.AppendFormat("{0}*", ePlayLogKey.TUTORIAL_STATE.ToString());

		// The builder always holds at least one entry at this point, so dropping the last
		// character removes only the trailing '*'.
		keys = sbkeys.ToString().Substring(0, sbkeys.ToString().Length-1);
		return keys;
	}
}
