/*
 * Holds one character's battle stats: current HP, its previous value and change flag, the boosted
 * maximum HP, the action gauge count and the SP skill count. HP, extra life, action count and
 * skill count are kept in Utility.CryptInt wrappers behind private accessors. setElements must run
 * before AttachGauge, because Initialize seeds every stat from the element and from the
 * AppCharacter on the same object before adding MiniStatusControll to the gauge. AddDamage and the
 * add-life methods change HP and record the old value and flag the gauge reads, and AddDamage also
 * shows a floating damage or heal label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// キャラクターステータス管理
/// </summary>
public class StatusController : MonoBehaviour
{

    #region --Hp
    /// <summary>
    /// 現在Hp
    /// </summary>
    [SerializeField]
    private Utility.CryptInt cryptHitPoint = new Utility.CryptInt(0);
    /// <summary>
    /// This raw accessor skips clamping and the change flag; callers that use it set those
    /// themselves.
    /// </summary>
    private int mHitPoint
    {
        get
        {
            return this.cryptHitPoint.Param;
        }

        set
        {
            this.cryptHitPoint.Param = value;
        }
    }

    private int mHitPointOld;
    private bool mIsHitChange;

    private int mHitPointMax;
    /// <summary>
    /// 現在Hp
    /// </summary>
    public int HitPoint
    {
        get
        {
            return mHitPoint;
        }

        set
        {
            // The old value and flag are recorded before the write so the gauge can animate from
            // it; the result is clamped to 0..HitPointMax, so with max 500, 620 becomes 500 and
            // -30 becomes 0.
            mHitPointOld = mHitPoint;
            mIsHitChange = true;
            mHitPoint = Math.Max(Math.Min(value, HitPointMax), 0);
        }
    }

    /// <summary>
    /// 一つ前のHp （主にゲージ演出用）
    /// </summary>
    public int HitPointOld
    {
        get { return mHitPointOld; }
    }

    /// <summary>
    /// HPに変動があったかどうかのフラグ
    /// </summary>
    public bool IsHitChange
    {
        get { return mIsHitChange; }
        set { mIsHitChange = value; }
    }

    public int HitPointMax
    {
        get
        {
            // The effective maximum is base plus weapon, mask and extra life, never below 1: 300 +
            // 50 + 0 - 400 gives 1.
            return Mathf.Max(mHitPointMax + HitPointWeaponBoost + HitPointKamenBoost + AddLife, 1);
        }

        set
        {
            // Lowering the stored base clamps current HP to that base value, not to the boosted
            // total; raising it leaves HP as is.
            if (mHitPointMax > value)
            {
                mHitPoint = Math.Min(mHitPoint, value);
            }
            // The change flag is set only when the base actually differs.
            if (mHitPointMax != value)
            {
                IsHitChange = true;
            }

            mHitPointMax = value;
        }
    }

    /// <summary>
    /// 武器装備前の最大HP
    /// </summary>
    public int HitPointMaxOrigin
    {
        get;
        set;
    }

    /// <summary>
    /// 装備品で上昇するHP値を除いたHP値（クインケか仮面）
    /// </summary>
    public int HitPointBase
    {
        get
        {
            // This sum leaves out AddLife, unlike HitPointMax.
            return HitPointMaxOrigin + HitPointWeaponBoost + HitPointKamenBoost;
        }
    }

    /// <summary>攻撃ポイント(Wave 開始時に元の値として覚える)</summary>
    public int AP { get; set; }

    public int HitPointWeaponBoost
    {
        get
        {
            AppCharacter chara = gameObject.GetComponent<AppCharacter>();
            // A hybrid on a ghoul base gets only the sub quinque bonus; others add the main one
            // too while it is held and not broken. The float bonuses are truncated by the int
            // cast.
            if (chara.RaceType == ChrDefine.eRace.HYBRID && chara.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)
            {
                return (int)chara.Weapon.mSubQuinque.mAddLife;
            }
            else if (chara.Weapon.mMainQuinque.mbHave && !chara.Weapon.mbBrokenQuinke)
            {
                return (int)(chara.Weapon.mMainQuinque.mAddLife + chara.Weapon.mSubQuinque.mAddLife);
            }
            return (int)chara.Weapon.mSubQuinque.mAddLife;
        }
    }

    public int HitPointKamenBoost
    {
        get
        {
            AppCharacter chara = gameObject.GetComponent<AppCharacter>();

            // Only a ghoul wearing a mask gets a mask bonus.
            if (chara.RaceType == ChrDefine.eRace.GHOUL
            && chara.Kamen != null)
            {
                return chara.Kamen.AddLife;
            }

            return 0;
        }
    }

    /// <summary>
    /// 既存パラメーターHP変換値
    /// .enemysxlsxのexParamの数値が格納される。
    /// </summary>
    private Utility.CryptInt cryptAddLife = new Utility.CryptInt(0);
    /// <summary>
    /// The setter only stores the value; current HP is adjusted by UpdateAddLife and SetAddLife.
    /// </summary>
    public int AddLife
    {
        get
        {
            return this.cryptAddLife.Param;
        }
        set
        {
            this.cryptAddLife.Param = value;

            AppCharacter chara = gameObject.GetComponent<AppCharacter>();

        }
    }

    /// <summary>
    /// 騎乗BOSSのAddLife切り替え、設定時に変動したパラメータを返す。
    /// </summary>
    /// <param name="ChrAddLife"></param>
    /// <param name="isHpHeal">現在のHPを増減するかどうか</param>
    public void UpdateAddLife(float ChrAddLife, bool isHpHeal = true)
    {
        // Replaces AddLife. Current HP gains only an increase, and only with isHpHeal: AddLife 100
        // to 250 moves HP 400 to 550 before the clamp to the new maximum.
        mHitPointOld = mHitPoint;
        int intParamAddLife = Utility.RoundToInt(ChrAddLife);
        int temporaryHitPoint = mHitPoint; // 変身時に現在値を増減させる為に使用

        if (AddLife < intParamAddLife && isHpHeal)
        {
            temporaryHitPoint += intParamAddLife - AddLife;
        }

        this.AddLife = intParamAddLife;
        // The clamp runs after AddLife is stored, so HitPointMax already includes the new value.
        mHitPoint = Math.Max(Math.Min(temporaryHitPoint, HitPointMax), 0);

        AppCharacter chara = gameObject.GetComponent<AppCharacter>();
        // A dead character is kept at 0 HP even when its maximum rose.
        if (chara.isDead(false)) { mHitPoint = 0; }
    }

    /// <summary>
    /// Adds to AddLife instead of replacing it. HP gains the same amount only for a positive value
    /// with bLifeUp: AddLife 50 plus 30 gives 80 and HP rises 30.
    /// </summary>
    public void SetAddLife(float paramAddLife, bool bLifeUp)
    {
        mHitPointOld = mHitPoint;
        int intParamAddLife = Utility.RoundToInt(paramAddLife);
        int temporaryHitPoint = mHitPoint; // 変身時に現在値を増減させる為に使用

        if (paramAddLife > 0f && bLifeUp)
        {
            temporaryHitPoint += intParamAddLife;
        }

        this.AddLife += intParamAddLife;
        mHitPoint = Math.Max(Math.Min(temporaryHitPoint, HitPointMax), 0);

        AppCharacter chara = gameObject.GetComponent<AppCharacter>();
        if (chara.isDead(false)) { mHitPoint = 0; }
    }

    #endregion
    #region --Turn Bonus
    /// <summary>
    /// 特殊ボーナス(ターンボーナス)
    /// </summary>
    private Utility.CryptInt cryptAtkCount = new Utility.CryptInt(0);
    private int mAtkCount
    {
        get
        {
            return this.cryptAtkCount.Param;
        }

        set
        {
            this.cryptAtkCount.Param = value;
        }
    }
    /// <summary>
    /// 行動ゲージ(攻撃可能残り回数)
    /// </summary>
    public int AtkCount
    {
        get
        {
            return mAtkCount;
        }

        set
        {
            // The action count never goes below 0.
            mAtkCount = Math.Max(value, 0);
        }
    }

    private int _atkCountMax = 0;
    public int AtkCountMax
    {
        get {
            var ret = this._atkCountMax;
            // In the two ghost PvP modes each read adds a random offset: with a range of 3,
            // Random.Range(0, 6) - 3 gives -3..2, so a base of 5 reads 2..7 and differs per read.
            if (LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.Pvp23Ghost
                || LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.Pvp24Ghost)
            {
                int range = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("Ghost_TurnNextRangeOfRandom");
                ret += UnityEngine.Random.Range(0, range * 2) - range;
            }
            return ret;
        }
        private set {
            this._atkCountMax = value;
        }
    }
    #endregion


    #region --Skill Count
    /// <summary>
    /// SPスキル打てる回数
    /// </summary>
     [SerializeField]
	private Utility.CryptInt cryptSkillCount = new Utility.CryptInt(0);
    private int mSkillCount
    {
        get
        {
            return this.cryptSkillCount.Param;
        }

        set
        {
            this.cryptSkillCount.Param = value;
        }
    }

    /// <summary>
    /// スキル攻撃可能残り回数
    /// </summary>
    public int SkillCount
    {
        get
        {
            return mSkillCount;
        }

        set
        {
            // While the stored count is negative, writes here are ignored; Initialize writes
            // mSkillCount directly, so a negative SkillCountMax leaves it fixed.
            if (mSkillCount > -1)
            {
	            // The count runs down to 0, which isSkillOk treats as ready, so the sound plays
	            // when it first reaches 0.
	            if (mSkillCount != value && value == 0) {  //MAX回数チェック
	                SystemBase<AudioManager2>.Instance.ReqSE("se_SkillMax");
	            }
				
                mSkillCount = Math.Max(value, 0);
                AppCharacter chara = gameObject.GetComponent<AppCharacter>();

                // For a boss with an intact quinque, a count below 3 starts a looping effect on
                // the breast joint once, guarded by bit 256u of mStateF. A count of 3 or more
                // clears the bit and removes both effects so it can trigger again.
                if(chara.IsBoss && !chara.Weapon.mbBrokenQuinke){
                    if(this.SkillCount < 3){
                        if(!Utility.tstFLAG(chara.mStateF,256u)){
                            Utility.orFLAG(ref chara.mStateF,256u);
                            var breastj2 = chara.transform.Find(ChrDefine.GetJointPath("breast_j2"));
                            if(chara.IsLastBoss){
                                SystemBase<EffectControlSystem>.Instance.CreateEft(this.gameObject,breastj2.gameObject, "eff_cm_9101_00", "Infinite").EnableHitSlow = false;
                            }else{
                                SystemBase<EffectControlSystem>.Instance.CreateEft(this.gameObject,breastj2.gameObject, "eff_cm_9100_00", "Infinite").EnableHitSlow = false;
                            }
                        }
                    }else{
                        Utility.clrFLAG(ref chara.mStateF,256u);
                        SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject,"eff_cm_9100_00",0f);
                        SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject,"eff_cm_9101_00",0f);
                    }
                }
            }
        }
    }

    public int SkillCountMax
    { get; private set; }

    public bool isSkillOk()
    {
        // The battle-wide mForceSkillOk switch makes every character ready.
        if (SystemBase<BattleSystem>.Instance.mForceSkillOk) return true;

        AppCharacter chara = gameObject.GetComponent<AppCharacter>();
        if (chara.RaceType == ChrDefine.eRace.HYBRID && chara.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)
        {
            // A hybrid on a ghoul base is ready once NowFrameLevel reaches getQsSkillUseCount;
            // every other character is ready when its count is 0.
            return chara.NowFrameLevel >= chara.getQsSkillUseCount;
        }
        else
        {
            return this.SkillCount == 0;
        }
    }

    #endregion


    private static readonly Dictionary<string,GaugeType> mGaugeListPlayer
        = new Dictionary<string,GaugeType> {
            { "HealthGaugePlayer", GaugeType.mini_status }
        };

    private static readonly Dictionary<string,GaugeType> mGaugeListEnemy
        = new Dictionary<string,GaugeType> {
            { "HealthGaugeEnemy", GaugeType.mini_status }
        };

    public enum GaugeType {
        mini_status,
    }

    /// <summary>
    /// キャラクターのHpゲージ对象
    /// </summary>
    public Dictionary<GaugeType,GameObject> gaugeObjects = new Dictionary<GaugeType,GameObject>();
    public static Dictionary<string,GaugeType> getGaugeList(GameObject chara)
    {
        // Picks the gauge table by tag; any tag other than "Enemys" or "Players" returns null, so
        // callers must check.
        if (chara.tag == "Enemys") {
            return mGaugeListEnemy;
        } else if (chara.tag == "Players") {
            return mGaugeListPlayer;
        }
        return null;
    }

    /// <summary>
    /// キャラクターのステータス情報
    /// </summary>
    [HideInInspector]
    public UriElement element;

    /// <summary>
    /// 生存確認
    /// </summary>
    /// <returns>生きていればTrue</returns>
    public bool isAlive() { return HitPoint > 0; }

    public bool VisibleGauge
    {
        set {
            Dictionary<GaugeType,GameObject> Gauges = gaugeObjects;
            // All is used as a loop: the lambda always returns true, so every listed type is
            // visited, and types with no gauge or a null gauge are skipped.
            getParentVisibleList().All(c => {
                if (Gauges.ContainsKey(c)) {
                    if (Gauges[c] == null) {
                        return true;
                    }
                    Gauges[c].SetActive(value);
                }
                return true;
            });
        }
    }

    private List<GaugeType> getParentVisibleList() {
        List<GaugeType> list = new List<GaugeType>();
        list.Add(GaugeType.mini_status);
        return list;
    }

    public StatusController AttachGauge(GaugeType type, GameObject gauge)
    {
        // Attaching replaces any gauge of the same type, and Initialize then resets HP and the
        // counts.
        gaugeObjects[type] = gauge;

        Initialize(type);
        return this;
    }

    public StatusController setElements(UriElement val) {
        element = val;
        return this;
    }

    private void Initialize(GaugeType type) {
        var gauge = gaugeObjects[type];
        if (gauge != null) {
            switch(type) {
            case GaugeType.mini_status:
                var chr = gameObject.GetComponent<AppCharacter>();
    		
                // Reads element, so setElements must have run before AttachGauge.
                Debug.Log("StatusController: hitpoint   = {0}", element.hitpoint);
                Debug.Log("StatusController: atkcount   = {0}", chr.mAtkTurnMax);
                Debug.Log("StatusController: skillcount = {0}", chr.mUseSPSkillCountMax);

                // The maximum is set before HitPoint so the setter clamps against it;
                // HitPointMaxOrigin keeps the unequipped value for HitPointBase.
                this.HitPointMax = element.hitpoint;
                this.HitPointMaxOrigin = element.hitpoint;
                // A remembered boss HP of -1 means full HP; any other value is restored through
                // the clamping setter.
                this.HitPoint = (chr.mBossMemoryHitpoint == -1) ? this.HitPointMax : chr.mBossMemoryHitpoint;
                // Resetting the old value and flag keeps the gauge from animating the initial
                // fill.
                this.mHitPointOld = this.HitPoint;
                this.mIsHitChange = false;

                this.AtkCountMax = chr.mAtkTurnMax;
                this.AtkCount = chr.mAtkTurnFirst;

                this.SkillCountMax = chr.mUseSPSkillCountMax;
                // Written directly to skip the setter's sound and boss effect logic.
                this.mSkillCount = this.SkillCountMax;
                // The first tutorial stage forces 5 charges, or 4 for a character whose name
                // contains "Player04".
                if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) {
                    SkillCount = 5;
					if (chr.name.Contains("Player04")){
                    SkillCount = 4;
					}
                }
                // A new MiniStatusControll is added to the gauge on each Initialize.
                var component = gauge.AddComponent<MiniStatusControll>();
                component.TargetChr = chr;
                break;

            default:
                break;
            }
        }
    }

    /// <summary>
    /// ダメージ量を変更する道
    /// </summary>
    /// <param name="point">Point.</param>
    public void AddDamage(int point, GameObject atkobj, ChrDefine.eDmgLabelEft dmgEffect, bool nodeath = false)
    {
        // A zero amount is ignored entirely: no label and no HP change.
        if (point != 0)
        {
            var dmg = point;

            // With nodeath, damage is cut to leave 1 HP: HP 30 against 50 becomes 29 damage.
            if (nodeath && this.HitPoint - point <= 0)
            {
                dmg = this.HitPoint - 1;
            }

            if(dmg > 0) {
                var tgt = this.gameObject.GetComponent<AppCharacter>();
                var atkObj = atkobj != null ? atkobj.GetComponent<AppCharacter>(): null;

                // Combo damage counts only positive hits from an attacker whose tag matches the
                // target's HostileTag.
                if ( atkObj && tgt.HostileTag == atkObj.tag ) {
                    SystemBase<BattleSystem>.Instance.AddComboDamage(dmg);
                }
            }

            // The label shows the amount before HP changes; a negative amount heals, since
            // subtracting it raises HP up to the max.
            ViewDamageLabel(dmg, atkobj, dmgEffect);
            HitPoint -= dmg;
        }
    }

    /// <summary>
    /// ダメージラベルの表示
    /// </summary>
    private void ViewDamageLabel(int point, GameObject atkobj, ChrDefine.eDmgLabelEft damageEffect)
    {
        // The label uses the absolute amount, and the sign picks damage or heal wording.
        var val = (point >= 0 ? point : (point * -1));
        var labelname = string.Format(LabelingGetter.add_damage_string_forenemy, val);
        AppLabeling.BouceType bouceType = AppLabeling.BouceType.Damage;
        if (point >= 0)
        {
            labelname =
                (this.gameObject.tag == "Enemys")
                    ? string.Format(LabelingGetter.add_damage_string_forenemy, val)
                    : string.Format(LabelingGetter.add_damage_string_forplayer, val);

            //　ゴーリーに対してダメージを与えた場合はGhoulに対する表記に変更
            #region GoulyNoneDamageHan
            var chara = atkobj != null ? atkobj.GetComponent<AppCharacter>() : null;
            // An attacker with bit 128u in mStateF swaps the player and enemy damage wording.
            if (chara != null && Utility.tstFLAG(chara.mStateF, 128u))
            {
                labelname =
                    (this.gameObject.tag == "Enemys")
                        ? string.Format(LabelingGetter.add_damage_string_forplayer, val)
                        : string.Format(LabelingGetter.add_damage_string_forenemy, val);
            }
            #endregion
        }
        else
        {
            labelname =
                (this.gameObject.tag == "Enemys")
                    ? string.Format(LabelingGetter.add_heal_string_forenemy, val)
                    : string.Format(LabelingGetter.add_heal_string_forplayer, val);
        }

        switch (damageEffect)
        {
            case ChrDefine.eDmgLabelEft.STRONG:
            // Back-attack variants share the strong and weak bounce styles.
            case ChrDefine.eDmgLabelEft.BACK_ATTACK_STRONG:         //　バックアタックラベルまだできてないので
                bouceType = AppLabeling.BouceType.Damage_Strong;
                break;
            case ChrDefine.eDmgLabelEft.WEAK:
            case ChrDefine.eDmgLabelEft.BACK_ATTACK_WEAK:           //　バックアタックラベルまだできてないので
                bouceType = AppLabeling.BouceType.Damage_Weak;
                break;
            case ChrDefine.eDmgLabelEft.HEAL:
                bouceType = AppLabeling.BouceType.Heal;
                break;
            default:
                bouceType = AppLabeling.BouceType.Damage;
                break;
        }

        // The camera is passed as a delegate so the current battle camera is fetched when the
        // label needs it.
        System.Func<Camera> getCamera
            = () => SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();

        // The label rises 3 units above the character.
        Vector3 offset = new Vector3(0.0f, 3.00f, 0.0f);
        AppLabeling.View<string>(gameObject, labelname, bouceType, offset, getCamera);
    }

    /// <summary>
    /// 味方のパワーラベルの表示
    /// </summary>
    public void ViewFriendPowerLabel(ChrDefine.eCardType Type, GameObject obj, float point = 0.0f)
    {
        string labelname = string.Empty;

        System.Func<Camera> getCamera
            = () => SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();

        // Shows an empty label on obj using the overload that takes 50 in place of a Vector3
        // offset.
        AppLabeling.View<string>(obj, labelname, AppLabeling.BouceType.Damage, 50, getCamera);
    }
}
