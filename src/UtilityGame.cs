/*
 * Gathers stateless game rules used across screens: remaining-time text, encounter-rate decay,
 * stat growth, prices, experience-to-level lookups, card and sprite name derivation, skill lookups
 * and deck cost checks. Nearly every method reads master tables through the ISettingGetter and
 * ILoadJsonUserDefault accessors, so those tables must already hold data before any call. Stat
 * values are built in layers: CalcPoint interpolates by level, then CalcHp, CalcAtk and CalcSpeed
 * add limit-break, awakening and awake-point bonuses. Name helpers chain through GetCardId, which
 * trims master card ids into the shared stem that asset, atlas and icon names are formatted from.
 * The only shared state is a handful of static readonly values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;

/// <summary>
/// ゲーム内共通処理クラス.
/// </summary>
public class UtilityGame
{
	/// <summary>
	/// Maps a grow type to the MstGrowCoef property name pattern that CalcPoint reads by
	/// reflection; {0} is filled with the last digit of the rarity. For example grow type 2 with
	/// rare 13 gives "slow_3", while type 4 has no placeholder and ignores rarity. A grow type
	/// missing from this map makes the indexer in CalcPoint throw.
	/// </summary>
	public	static readonly Dictionary<int,string>	GrowType = new Dictionary<int,string>(){
		{1,"flat_{0}"},
		{2,"slow_{0}"},
		{3,"wave_{0}"},
		{4,"mask_flat"},
	};
	/// 分解時に返却されるアイテムの上限値.
	public	static readonly int BreakUpNum = 10;

	/// <summary>
	/// プレイヤー敵の属性スキル補正の倍率.
	/// </summary>
	public 	static readonly float SameElemBonus = 1.2f;
	public	static readonly int ChrThreshold = 50;
	public	static readonly int ChrIconThreshold = 50;

	/// <summary>
	/// 残り時間テキスト取得.
	/// </summary>
	/// <returns>The remaining time text.</returns>
	/// <param name="datetime">Datetime.</param>
	public static string RemainingTimeText(MyDateTime datetime)
	{
		// Stays empty when no date is given, so callers can show nothing for an unset deadline.
		string ret = string.Empty;
		
		if(datetime != null)
		{
			TimeSpan span = datetime.remainTime;
			
			// Only the largest non-zero unit is shown, and it is rounded up by adding one. For 2
			// days 3 hours the text is "3日"; for 0 days 5 hours it is "6時間"; for 30 seconds it
			// falls through to minutes and gives "1分". Hours and Minutes are the component parts
			// of the span, not totals.
			if( span.Days > 0 ){
				ret = string.Format("{0}日",span.Days+1);
			}
			else if(span.Hours > 0 ){
				ret = string.Format("{0}時間",span.Hours+1);
			}
			else{
				ret = string.Format("{0}分",span.Minutes+1);
			}
		}
		return ret;
	}

	/// <summary>
	/// 遭遇率の計算.
	/// </summary>
	/// <returns>The encounter rate percent.</returns>
	/// <param name="src_percent">Src percent.</param>
	/// <param name="downed_date">Downed date.</param>
	/// <param name="down_per_sec">Down per / 秒間の減少量.</param>
	/// <param name="max_percent">Max percent.</param>
	public static float CalcEncounterRatePercent(float src_percent, MyDateTime downed_date, float down_per_sec, int max_percent, out bool isMax)
	{
		// Starts from zero and clears the flag so both outputs are defined even when no reduction
		// date exists.
		float	ret = 0;
		isMax = false;

		if( downed_date != null )
		{
			TimeSpan elapsed = downed_date.elapsedTime;
	
			// Elapsed time is cut to whole seconds before scaling, so part of a second lowers
			// nothing.
			int sec = (int)elapsed.TotalSeconds;
			
			// The rate falls linearly: src_percent 50, 10 seconds elapsed and down_per_sec 2 give
			// 50 - 20 = 30.
			ret = src_percent - (sec * down_per_sec);
			// The floor is applied before the cap, so a long elapsed time ends at 0 and never sets
			// isMax.
			if( ret < 0 ){ ret = 0; }
			// isMax is set only when the decayed value is strictly above max_percent; a value
			// equal to the cap is returned unchanged with the flag false.
			if( max_percent < ret ){ ret = max_percent; isMax = true; }
		}

		return ret;
	}

	/// <summary>
	/// Transformを名前から探して返す.
	/// </summary>
	/// <returns>The transform.</returns>
	/// <param name="tf_list">Tf list.</param>
	/// <param name="find_name">Find name.</param>
	public static Transform FindTransform(List<Transform> tf_list, string find_name)
	{
		if( tf_list != null )
		{
			// Returns the first transform whose name matches exactly, or null when none does.
			return tf_list.Find(c=>c.name == find_name);
		}
		return null;
	}
	// ------------------------------------------------------------------
	// ステータス計算系

	/// <summary>
	/// マスターのリミット数値から最大レベルを返す.
	/// </summary>
	/// <returns>The max level.</returns>
	/// <param name="mst_id">Mst identifier.</param>
	public	static int CalcMaxLv(string mst_id)
	{
		// The id string is parsed to an int to classify the card, so a non-numeric id throws here
		// before any lookup.
		MonsterManager.CardType type = MonsterManager.GetCardType(int.Parse(mst_id));
		int ret = 0;
		
		// Only character and equipment cards carry a level cap; every other card type leaves ret
		// at 0.
		switch( type )
		{
		case MonsterManager.CardType.Chara:		// キャラ
		{
			Dictionary<string,MstMonster> dic_cs = ISettingGetter<JsonData,MstMonster>.GetAll();
			// A missing id returns 0 quietly, while a key present with a null value is logged as
			// an error below.
			if( !dic_cs.ContainsKey(mst_id) )
			{
				return 0;
			}

			MstMonster mstData = dic_cs[mst_id];
			if( mstData == null )
			{
				Debug.LogError("CalcMaxLv: MstMonster is null");
				return 0;
			}
			ret = mstData.max_level;
		}
		break;
		
		case MonsterManager.CardType.Equip:		// 武器
		{
			Dictionary<string,WeaponData> dic_cs = ISettingGetter<JsonData,WeaponData>.GetAll();
			
			if( !dic_cs.ContainsKey(mst_id) )
			{
				return 0;
			}
			WeaponData mstData = dic_cs[mst_id];
			if( mstData == null )
			{
				Debug.LogError("CalcMaxLv: MstMonster is null");
				return 0;
			}
			ret = mstData.max_level;
		}
		break;
		
		}

		return ret;
	}

	/// <summary>
	/// 限界突破時の最大レベルを取得する.
	/// </summary>
	/// <returns>The max level.</returns>
	/// <param name="mst_id">Mst identifier.</param>
	/// <param name="limit_break_count">Limit break count.</param>
	public	static int CalcMaxLv(string mst_id, int limit_break_count)
	{
		// Begins from the master cap and then lets the limit-break row lower it.
		int ret = CalcMaxLv(mst_id);

		// limit break
		LoadJsons_LimitBreak limit_break = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;

		//	限界突破情報を取得.
		LimitBreak	lb_setting = limit_break.GetLevelData(mst_id.ToString()	//	データID取得.
				   											, limit_break_count);//	限界突破条件(これまでに限界突破した回数)

		if(lb_setting != null)
		{
			// The result is the smaller of the master cap and the limit-break row's cap: base 80
			// with a row cap of 60 gives 60, base 50 with a row cap of 60 stays 50. When no row
			// exists for the count, the master cap is kept.
			if(ret >= lb_setting.max_level)
			{
				ret = lb_setting.max_level;
			}
		}
		else
		{
			Debug.LogWarning("LimitBreakData NotFound mst_id[{0}]",mst_id);
		}


		return ret;
	}
	
	/// <summary>
	/// Calcs the hp.
	/// </summary>
	public	static int CalcHp(int mst_id, int now_lv, int min_hp, int max_hp, int rare, int grow_type, int limit_break_count, int awake_count, bool showAdd = true )
	{
		// Growth by level comes first; the limit-break, awakening and awake-point bonuses below
		// are added on top in that order.
		int ret = CalcPoint(mst_id, now_lv, min_hp, max_hp, rare, grow_type, limit_break_count);

		// limit break
		LoadJsons_LimitBreak limit_break = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;

		//	限界突破情報を取得.
		LimitBreak	lb_setting = limit_break.GetLevelData(mst_id.ToString()	//	データID取得.
				   											, limit_break_count);//	限界突破条件(これまでに限界突破した回数)

		if(lb_setting != null)
		{
			// The limit-break bonus is a flat amount taken from the row for this card and break
			// count.
			ret += lb_setting.hp;
		}
		else
		{
			Debug.LogWarning("LimitBreakData NotFound mst_id[{0}]",mst_id);
		}

		//覚醒データ
		LoadJsons_MstAwaking mst_awake = ILoadJsonUserDefault<MstAwaking>.GetInstance() as LoadJsons_MstAwaking;
		MstAwaking awake_data = mst_awake.GetLevelData (awake_count);
		if( awake_data != null )
		{
			// The rarity coefficient is indexed by the last digit of rare, so rare 13 and rare 3
			// read the same entry.
			ulong coeff = (ulong)MstDefinesGetter.GetCommon().awake_coef [rare % 10];
			// The product is done in unsigned 64-bit so value times coefficient times max HP
			// cannot overflow int before the division. Example: value 100, coefficient 50 and max
			// HP 2000 give 10,000,000 / 1,000,000 = 10 added HP.
			ulong awake_hp = ((ulong)awake_data.value * coeff * (ulong)max_hp) / 1000000;
			ret += (int)awake_hp;
		}
		else
		{
			// A missing awakening row is logged, and the HP keeps every other bonus without the
			// awakening share.
			Debug.LogError("MstAwaking NotFound awake_count[{0}]",awake_count);
		}

		//	覚醒ポイントによる加算.
		if(showAdd)
		{
			// Callers pass showAdd false to get the value without awake points. The second
			// argument differs per stat: 1 here, 2 in CalcAtk, 3 in CalcSpeed and 4 in CalcCost.
			ret += AwakeDataGetter.GetAwakeAmount(mst_id.ToString(), 1
													, awake_count);
		}

		return ret;
	}

	/// <summary>
	/// 攻撃力の値を計算する.
	/// </summary>
	/// <returns>The atk.</returns>
	/// <param name="mst_id">Mst identifier.</param>
	/// <param name="now_lv">Now lv.</param>
	/// <param name="min_atk">Minimum atk.</param>
	/// <param name="max_atk">Max atk.</param>
	/// <param name="rare">Rare.</param>
	/// <param name="grow_type">Grow type.</param>
	/// <param name="limit_break_count">Limit break count.</param>
	public	static int CalcAtk(int mst_id, int now_lv, int min_atk, int max_atk, int rare, int grow_type, int limit_break_count, int awake_count , bool showAdd = true )
	{
		// Follows the same layering as CalcHp, but reads the attack column of the limit-break row
		// and scales the awakening share from max_atk.
		int ret = CalcPoint(mst_id, now_lv, min_atk, max_atk, rare, grow_type, limit_break_count);
		
		// limit break
		LoadJsons_LimitBreak limit_break = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
		
		//	限界突破情報を取得.
		LimitBreak	lb_setting = limit_break.GetLevelData(mst_id.ToString()	//	データID取得.
				   											, limit_break_count);//	限界突破条件(これまでに限界突破した回数)
		
		if(lb_setting != null)
		{
			ret += lb_setting.attack;
		}
		else
		{
			Debug.LogWarning("LimitBreakData NotFound mst_id[{0}]",mst_id);
		}

		//覚醒データ
		LoadJsons_MstAwaking mst_awake = ILoadJsonUserDefault<MstAwaking>.GetInstance() as LoadJsons_MstAwaking;
		MstAwaking awake_data = mst_awake.GetLevelData (awake_count);
		if( awake_data != null )
		{
			ulong coeff = (ulong)MstDefinesGetter.GetCommon().awake_coef [rare % 10];
			// Same scaling as HP: value 100, coefficient 50 and max attack 400 give 2,000,000 /
			// 1,000,000 = 2 added attack.
			ulong awake_Atk = ((ulong)awake_data.value * coeff * (ulong)max_atk) / 1000000;
			ret += (int)awake_Atk;
		}
		else
		{
			Debug.LogError("MstAwaking NotFound awake_count[{0}]",awake_count);
		}

		//	覚醒ポイントによる加算.
		if(showAdd)
		{
			ret += AwakeDataGetter.GetAwakeAmount(mst_id.ToString(), 2
													, awake_count);
		}

		return ret;
	}

	/// <summary>
	/// Unlike HP and attack, speed gets no awakening share from MstAwaking; only the limit-break
	/// speed and the awake-point amount are added to the growth value.
	/// </summary>
	public	static int CalcSpeed(int mst_id, int now_lv, int min_speed, int max_speed, int rare, int grow_type, int limit_break_count, int awake_count , bool showAdd = true )
	{
		int ret = CalcPoint(mst_id, now_lv, min_speed, max_speed, rare, grow_type, limit_break_count);
		
		// limit break
		LoadJsons_LimitBreak limit_break = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
		
		//	限界突破情報を取得.
		LimitBreak	lb_setting = limit_break.GetLevelData(mst_id.ToString()	//	データID取得.
				   											, limit_break_count);//	限界突破条件(これまでに限界突破した回数)
		
		if(lb_setting != null)
		{
			ret += lb_setting.speed;
		}
		else
		{
			Debug.LogWarning("LimitBreakData NotFound mst_id[{0}]",mst_id);
		}

		//	覚醒ポイントによる加算.
		if(showAdd)
		{
			ret += AwakeDataGetter.GetAwakeAmount(mst_id.ToString(), 3
													, awake_count);
		}
		return ret;
	}

	/// <summary>
	/// 武器など覚醒のポイント値から パラメータ値を求める
	/// </summary>
	/// <returns>The awake parameter.</returns>
	/// <param name="max_param">Max parameter.</param>
	/// <param name="rare">Rare.</param>
	/// <param name="awake_count">Awake count.</param>
	public static int CalcAwakeParam(int max_param, int rare, int awake_count )
	{
		// Returns only the awakening share that CalcHp and CalcAtk add, for callers that need it
		// alone; a missing awakening row logs and yields 0.
		int ret = 0;
		//覚醒データ
		LoadJsons_MstAwaking mst_awake = ILoadJsonUserDefault<MstAwaking>.GetInstance() as LoadJsons_MstAwaking;
		MstAwaking awake_data = mst_awake.GetLevelData (awake_count);
		if( awake_data != null )
		{
			ulong coeff = (ulong)MstDefinesGetter.GetCommon().awake_coef [rare % 10];
			// The result is value × coefficient × max_param / 1,000,000, truncated; with value
			// 200, coefficient 50 and max_param 1000 it is 10.
			ulong awake_Atk = ((ulong)awake_data.value * coeff * (ulong)max_param) / 1000000;
			ret += (int)awake_Atk;
		}
		else
		{
			Debug.LogError("MstAwaking NotFound awake_count[{0}]",awake_count);
		}

		return ret;
	}

	/// <summary>
	/// 成長計算式
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="mst_id">Mst identifier.</param>
	/// <param name="now_lv">Now lv.</param>
	/// <param name="min_point">Minimum point.</param>
	/// <param name="max_point">Max point.</param>
	/// <param name="rare">Rare.</param>
	/// <param name="grow_type">Grow type.</param>
	/// <param name="limit_break_count">Limit break count.</param>
	private static int CalcPoint(int mst_id, int now_lv, int min_point, int max_point, int rare, int grow_type, int limit_break_count)
	{
		// Level 1 and below return the minimum directly, without touching the coefficient table.
		if(now_lv <= 1)
		{
			return min_point;
		}

		// Coefficient rows are keyed by the level as a string; a missing level logs and yields 0
		// rather than the minimum.
		MstGrowCoef coef = ISettingGetter<JsonData,MstGrowCoef>.table(now_lv.ToString());

		if( coef == null )
		{
			Debug.LogError("CalcHp: MstGrowCoef is null");
			return 0;
		}
		
		// 成長タイプに応じたCoef取得
		string name = string.Format(GrowType[grow_type],rare%10);
		PropertyInfo pi = MyRefretion.GetProperty<MstGrowCoef>(coef,name);
		if( pi == null )
		{
			// A column name with no matching property returns 0 without logging.
			return 0;
		}
		object obj = pi.GetValue( coef, null );
		// The property value must be a boxed int; any other type is logged and yields 0.
		if( obj.GetType() != typeof(int) )
		{
			Debug.LogError("CalcHp: {0} is not int", name);
			return 0; 
		}
		// The coefficient is in units of 1/10000 and places the level linearly between min and
		// max, with integer division truncating. Example: min 100, max 1100, coefficient 2500 give
		// 100 + 1000 × 2500 / 10000 = 350.
		int coef_value = (int)obj;
		
		//計算
		return min_point + ((max_point - min_point) * coef_value / 10000);
	}
	/// <summary>
	/// Calcs the cost.
	/// </summary>
	/// <returns>The cost.</returns>
	/// <param name="mst_id">Mst identifier.</param>
	/// <param name="cost">Cost.</param>
	/// <param name="awake_count">Awake count.</param>
	public	static int CalcCost(int mst_id, int cost, int awake_count)
	{
		// Equipment or character cost is the master cost plus the awake-point amount of kind 4 for
		// this awakening count.
		int ret = cost + AwakeDataGetter.GetAwakeAmount(mst_id.ToString(), 4
		                                                , awake_count);

		return ret;
	}
	
	/// <summary>
	/// 売却価格を計算.
	/// </summary>
	/// <returns>The sell price.</returns>
	/// <param name="now_lv">Now lv.</param>
	/// <param name="sell_base">Sell base.</param>
	/// <param name="ui_cont">User_Inventory.cont_number</para>
	/// <param name="limitbreakCount">User_Inventory.limit_break_count</para>
	public	static int CalcSellPrice(int now_lv, string mst_id, int awkCount, int limitbreakCount)
	{
		// Resolves the master sell base by card type and hands off to the numeric overload; any
		// other card type keeps a base of 0, so its price is 0.
		MonsterManager.CardType type = MonsterManager.GetCardType(int.Parse(mst_id));
		int sell_base = 0;

		switch( type )
		{
		case MonsterManager.CardType.Chara:		// キャラ
		{
			MstMonster mstData = ISettingGetter<JsonData,MstMonster>.table(mst_id);
			if( mstData == null )
			{
				Debug.LogError("CalcSellPrice: MstMonster is null");
				return 0;
			}
			sell_base = mstData.sell_base;
		}
		break;
		
		case MonsterManager.CardType.Equip:		// 武器
		{
			WeaponData mstData = ISettingGetter<JsonData,WeaponData>.table(mst_id);
			if( mstData == null )
			{
				Debug.LogError("CalcSellPrice: MstMonster is null");
				return 0;
			}
			sell_base = mstData.sell_base;
		}
		break;
		
		}

		return CalcSellPrice(now_lv, sell_base, awkCount, limitbreakCount );
	}
	
	/// <summary>
	/// 売却価格を計算
	/// </summary>
	public	static int CalcSellPrice(int now_lv,int sell_base, int awkCount, int limitbreakCount)
	{
		// Each level past 1 adds 10 percentage points, each awakening 20, and each limit break
		// multiplies the total by 5 more. Example: level 10, one awakening, two breaks and base
		// 100 give (190 + 20) × 11 × 100 = 231,000, and 231,000 / 100 = 2310.
		ulong basicRate = 100+((ulong)now_lv-1)*10;
		ulong awakBonus = (ulong)awkCount * 20;
		ulong limitbaruBonus = 1+(ulong)limitbreakCount*5;
		ulong price = (basicRate + awakBonus) * limitbaruBonus*(ulong)sell_base;
		
		// Dividing by 100 turns the percentage rate back into currency; the remainder is dropped.
		return (int)(price/100);

	}
	
	/// <summary>
	/// Calcs the trade item number.
	/// </summary>
	/// <returns>The trade item number.</returns>
	/// <param name="now_lv">Now lv.</param>
	/// <param name="mst_id">Mst identifier.</param>
	public	static List<int>	CalcTradeItemNum(string mst_id, int awkCount)
	{
		MonsterManager.CardType type = MonsterManager.GetCardType(int.Parse(mst_id));
		// The three slots hold the c, b and a sale item counts in that order and stay 0 when no
		// master row is found or the card is not a character or weapon.
		List<int> ret = new List<int>(){0,0,0};
		// No awakening gives a multiplier of 1, and n awakenings give n + 1, so one awakening
		// already doubles the items and two triple them.
		int mul = (0 < awkCount)?awkCount+1:1;

		switch( type )
		{
		case MonsterManager.CardType.Chara:		// キャラ
		{
			MstMonster mst_chara = ISettingGetter<JsonData,MstMonster>.table(mst_id);
			if(mst_chara != null )
			{
				ret[0] = mst_chara.sale_item_c * mul;
				ret[1] = mst_chara.sale_item_b * mul;
				ret[2] = mst_chara.sale_item_a * mul;
			}
		}
		break;
		
		case MonsterManager.CardType.Equip:		// 武器
		{
			WeaponData mst_each = ISettingGetter<JsonData,WeaponData>.table(mst_id);
			if(mst_each != null )
			{
				ret[0] = mst_each.sale_item_c * mul;
				ret[1] = mst_each.sale_item_b * mul;
				ret[2] = mst_each.sale_item_a * mul;
			}
		}
		break;
		
		}
		return ret;
	}

	/// <summary>
	/// とりあえず トータルEXPだけから計算しちゃう.
	/// </summary>
	/// <returns>The lv from total exp.</returns>
	/// <param name="rare">Rare.</param>
	/// <param name="totalExp">Total exp.</param>
	public static int CalcLvFromTotalExp(int rare, int totalExp, int race)
	{
		// Walks levels upward from 2 and returns the last level whose total-experience threshold
		// the given experience has reached; levels are only checked below the table's entry count.
		Dictionary<string,MstBuildUp> dic = ISettingGetter<JsonData,MstBuildUp>.GetAll();
		
		for(int cnt = 2; cnt < dic.Count; cnt++)
		{
			// A gap in the level keys ends the scan at the previous level.
			if( !dic.ContainsKey(cnt.ToString()) )
			{
				return cnt-1;
			}

			MstBuildUp mstdata = dic[cnt.ToString()];

			string col = string.Empty;
			// Only HUMAN and HYBRID shift the column by 30, for example rare 3 reads
			// "total_exp33"; every other race value, including race 0 and values outside the enum
			// through the default label, reads the column named by rare alone.
			if( race != 0 )
			{
				switch( (ChrDefine.eRace)race )
				{
				default:
				case ChrDefine.eRace.GHOUL:
					col = string.Format("total_exp{0}",rare);
					break;
				case ChrDefine.eRace.HUMAN:
				case ChrDefine.eRace.HYBRID:
					col = string.Format("total_exp{0}",rare+30);
					break;
				case ChrDefine.eRace.QUINQUE:
					col = string.Format("total_exp{0}",rare);
					break;
				case ChrDefine.eRace.MASK:
					col = string.Format("total_exp{0}",rare);
					break;
				}
			}
			else
			{
				col = string.Format("total_exp{0}",rare);
			}
			PropertyInfo pi = MyRefretion.GetProperty<MstBuildUp>(mstdata,col);
			object obj = pi.GetValue( mstdata, null );
			if( obj.GetType() != typeof(int) )
			{
				Debug.LogError("CalcLvFromTotalExp: {0} is not int", col);
				return 0; 
			}
			int value = (int)obj;
			
			// A zero threshold marks the end of this rarity's levels, so the previous level is the
			// cap.
			if(value == 0 )
			{
				return cnt-1;
			}
			
			
			// Example with thresholds 100 at level 2 and 250 at level 3: total 180 passes level 2
			// and stops at level 3, returning 2; total 50 stops at level 2 and returns 1.
			if(value > totalExp)
			{
				return cnt-1;
			}
		}
		
		// Reached only when experience passes every row checked, which is logged and returns 0
		// rather than the top level.
		Debug.LogError("CalcLvFromTotalExp: calc error  rare:{0}, toralExp:{1}", rare ,totalExp);
		return 0;
	}
	

	/// <summary>
	/// とりあえず トータルEXPだけから計算しちゃう.
	/// </summary>
	/// <returns>The lv from total exp.</returns>
	/// <param name="rare">Rare.</param>
	/// <param name="totalExp">Total exp.</param>
	public static int CalcExpFromTotalExp(int rare, int totalExp, int race)
	{
		// Starts as the whole total so that experience below the level 2 threshold is returned
		// unchanged as progress within level 1.
		int ret = totalExp;

		Dictionary<string,MstBuildUp> dic = ISettingGetter<JsonData,MstBuildUp>.GetAll();
		
		for(int cnt = 2; cnt < dic.Count; cnt++)
		{
			if( !dic.ContainsKey(cnt.ToString()) )
			{
				// Every early exit returns the experience gained since the last threshold passed.
				return ret;
			}

			MstBuildUp mstdata = dic[cnt.ToString()];

			string col = string.Empty;
			if( race != 0 )
			{
				switch( (ChrDefine.eRace)race )
				{
				default:
				case ChrDefine.eRace.GHOUL:
					col = string.Format("total_exp{0}",rare);
					break;
				case ChrDefine.eRace.HUMAN:
				case ChrDefine.eRace.HYBRID:
					col = string.Format("total_exp{0}",rare+30);
					break;
				case ChrDefine.eRace.QUINQUE:
					col = string.Format("total_exp{0}",rare);
					break;
				case ChrDefine.eRace.MASK:
					col = string.Format("total_exp{0}",rare);
					break;
				}
			}
			else
			{
				col = string.Format("total_exp{0}",rare);
			}
			PropertyInfo pi = MyRefretion.GetProperty<MstBuildUp>(mstdata,col);
			object obj = pi.GetValue( mstdata, null );
			if( obj.GetType() != typeof(int) )
			{
				Debug.LogError("CalcExpFromTotalExp: {0} is not int", col);
				return 0; 
			}
			int value = (int)obj;
			
			if(value == 0 )
			{
				return ret;
			}

			if(value > totalExp)
			{
				return ret;
			}
			// Keeps the excess over the latest threshold reached. With thresholds 100 and 250 and
			// a total of 180, level 2 sets this to 80 and level 3 stops the scan, so 80 is
			// returned.
			ret = totalExp - value;
		}
		
		Debug.LogError("CalcExpFromTotalExp: calc error  rare:{0}, toralExp:{1}", rare ,totalExp);
		return 0;
	}
	
	/// <summary>
	/// Calcs the now lv total exp.
	/// </summary>
	/// <returns>The now lv total exp.</returns>
	/// <param name="mst">Mst.</param>
	/// <param name="totalExp">Total exp.</param>
	public static int CalcNowLvTotalExp(int rare, int now_lv, int race)
	{

		// Returns the cumulative experience needed to reach now_lv, read from the same race and
		// rarity column as the scans above.
		Dictionary<string,MstBuildUp> dic = ISettingGetter<JsonData,MstBuildUp>.GetAll();
		
		if( !dic.ContainsKey(now_lv.ToString()) )
		{
			Debug.LogError("CalcNextExp: lv {0} is not define",now_lv);
			return 0;
		}

		MstBuildUp mstdata = dic[now_lv.ToString()];

		string col = string.Empty;
		if( race != 0 )
		{
			switch( (ChrDefine.eRace)race )
			{
			default:
			case ChrDefine.eRace.GHOUL:
				col = string.Format("total_exp{0}",rare);
				break;
			case ChrDefine.eRace.HUMAN:
			case ChrDefine.eRace.HYBRID:
				col = string.Format("total_exp{0}",rare+30);
				break;
			case ChrDefine.eRace.QUINQUE:
				col = string.Format("total_exp{0}",rare);
				break;
			case ChrDefine.eRace.MASK:
				col = string.Format("total_exp{0}",rare);
				break;
			}
		}
		else
		{
			col = string.Format("total_exp{0}",rare);
		}
		
		PropertyInfo pi = MyRefretion.GetProperty<MstBuildUp>(mstdata,col);
		object obj = pi.GetValue( mstdata, null );
		if( obj.GetType() != typeof(int) )
		{
			Debug.LogError("CalcNextExp: {0} is not int", col);
			return 0; 
		}
		int lv1 = (int)obj;
		
		return lv1;
	}


	/// <summary>
	/// Rares szieから次Lv到達に必要なEXPを計算する.
	/// </summary>
	/// <returns>The next lv exp.</returns>
	/// <param name="mst">Mst.</param>
	public static int CalcNextLvExp(int rare, int now_lv, int race )
	{
		// Needs both the current and next level rows; if either is missing it logs and returns 0.
		Dictionary<string,MstBuildUp> dic = ISettingGetter<JsonData,MstBuildUp>.GetAll();

		if( !dic.ContainsKey(now_lv.ToString()) )
		{
			Debug.LogError("CalcNextExp: lv {0} is not define", now_lv);
			return 0;
		}

		MstBuildUp mstdata = dic[now_lv.ToString()];

		if( !dic.ContainsKey( (now_lv+1).ToString() ) )
		{
			Debug.LogError("CalcNextExp: lv {0} is not define",now_lv+1);
			return 0;
		}
		MstBuildUp after_mstdata = dic[(now_lv+1).ToString()];


		// Chooses the column with the same race rule as CalcLvFromTotalExp, so both methods agree
		// on which threshold belongs to a card.
		string col = string.Empty;
		if( race != 0 )
		{
			switch( (ChrDefine.eRace)race )
			{
			default:
			case ChrDefine.eRace.GHOUL:
				col = string.Format("total_exp{0}",rare);
				break;
			case ChrDefine.eRace.HUMAN:
			case ChrDefine.eRace.HYBRID:
				col = string.Format("total_exp{0}",rare+30);
				break;
			case ChrDefine.eRace.QUINQUE:
				col = string.Format("total_exp{0}",rare);
				break;
			case ChrDefine.eRace.MASK:
				col = string.Format("total_exp{0}",rare);
				break;
			}
		}
		else
		{
			col = string.Format("total_exp{0}",rare);
		}

		Debug.Log(col);
		
		PropertyInfo pi = MyRefretion.GetProperty<MstBuildUp>(mstdata,col);
		object obj = pi.GetValue( mstdata, null );
		if( obj.GetType() != typeof(int) )
		{
			Debug.LogError("CalcNextExp: {0} is not int", col);
			return 0; 
		}
		int lv1 = (int)obj;

		// The same PropertyInfo is reused on the next row because both rows are MstBuildUp.
		obj = pi.GetValue( after_mstdata, null );
		if( obj.GetType() != typeof(int) )
		{
			Debug.LogError("CalcNextExp: {0} is not int", col);
			return 0; 
		}
		int lv2 = (int)obj;

		// The result is the gap between the two thresholds, such as 250 - 100 = 150, clamped at 0
		// for a next row that holds a zero or lower value.
		return System.Math.Max(lv2 - lv1,0);
	}

	/// <summary>
	/// 強化経験値を計算する.
	/// </summary>
	/// <returns>The power up exp.</returns>
	/// <param name="level">Level.</param>
	/// <param name="exp_base">Exp base.</param>
	/// <param name="base_element">Base element.</param>
	/// <param name="powerup_element">Powerup element.</param>
	/// <param name="awkCount">Awk count.</param>
	/// <param name="limitbreakCount">Limitbreak count.</param>
	/// <param name="base_charaId">Base chara identifier.</param>
	/// <param name="charaId">Chara identifier.</param>
	public static int CalcPowerUpExp(int level, int exp_base, int base_element, int powerup_element, int awkCount, int limitbreakCount,string base_charaId=null,string charaId=null)
	{
		// Each factor is scaled to an integer: the level factor by 100 and the awakening, element
		// and character factors by 10 each, which is why the product is divided by 100,000 at the
		// end.
		ulong limitbreakBonus = 1 + (ulong)limitbreakCount * 5;
		ulong awkBonus = 10+(ulong)awkCount*2;
		ulong lvBonus = 100+((ulong)level -1)*5;
		ulong attrBonus = 10;
		ulong charaBonus = 10;

		// Element bonus applies only when both cards share a real element; two elementless cards
		// get no bonus.
		if (base_element != (int)BattleDefines.eElement.NONE
			&& base_element == powerup_element) {
			attrBonus+=2;
		}
		
		// Character bonus needs a non-null base id equal to the material id; leaving the ids out
		// disables it.
		if (base_charaId != null
			&& base_charaId == charaId) {
			charaBonus+=2;
		}




		// Example with level 1, no awakening or breaks and exp_base 100: 1 × 100 × 10 × 10 × 10 ×
		// 100 = 10,000,000, giving 100. A matching element and character turn the last two 10s
		// into 12s and give 144, a 1.2 factor for each match.
		ulong exp = limitbreakBonus * lvBonus * awkBonus * attrBonus*charaBonus*(ulong)exp_base;

		return (int)(exp / 100000);
	}
	
	/// <summary>
	/// 選択キャラ・武器ベースの強化時の、消費Gold価格を算出.
	/// </summary>
	/// <param name="sell_price">売却価格.</param>
	/// <param name="level">レベル.</param>
	/// <param name="awkCount">覚醒回数.</param>
	/// <param name="limitbreakCount">限界突破回数.</param>
	public static int CalcPowerUpPrice(int sell_price, int level, int awkCount, int limitbreakCount)
	{
		// The awakening and level factors are each scaled by 10, so the product is divided by 100.
		// Example: sell price 1000 at level 1 with no awakening or breaks gives 1000 × 1 × 10 × 10
		// / 100 = 1000; level 6 raises the level factor to 20 and the price to 2000.
		ulong limitbreakBonus = 1 + (ulong)limitbreakCount * 2;	//限界突破補正
		ulong awkBonus = 10+(ulong)awkCount;//覚醒補正
		ulong lvBonus = 10+((ulong)level -1)*2;//レベル補正
		
		ulong price = (ulong)sell_price * limitbreakBonus*awkBonus*lvBonus;

		return (int)(price/100);
		
	}

	/// <summary>
	/// 素材にしているものか判定.
	/// </summary>
	/// <returns><c>true</c>, if awake material was checked, <c>false</c> otherwise.</returns>
	/// <param name="src_awake_key">Source awake_key.</param>
	/// <param name="dist_awake_key">Dist awake_key.</param>
	public	static bool CheckAwakeMaterial( string src_awake_key,string dist_awake_key)
	{
		// An empty key never matches, even another empty key, so cards without an awake key are
		// never treated as materials.
		if(	string.IsNullOrEmpty(src_awake_key)
		 || string.IsNullOrEmpty(dist_awake_key) )
		{
			return false;
		}

		return	(src_awake_key == dist_awake_key);
	}

	/// <summary>
	/// レアリティの最大LimitBreak数を取得.
	/// </summary>
	/// <returns>The limit break max.</returns>
	/// <param name="rare">Rare.</param>
	public static int GetLimitBreakMax(int rare)
	{
		// Rows are keyed by the rarity as a string; an unknown rarity allows 0 breaks.
		Dictionary<string,MstLevelLimit> dic = ISettingGetter<JsonData,MstLevelLimit>.GetAll();
		if( !dic.ContainsKey(rare.ToString()) )
		{
			return 0;
		}

		MstLevelLimit data = dic[rare.ToString()];
		
		return data.limit_break;
	}
	
	/// <summary>
	/// 進化素材を算出.
	/// </summary>
	/// <returns>The evol material.</returns>
	/// <param name="mst_id">Mst identifier.</param>
	public static string[] CalcEvolMaterial(string mst_id)
	{
		// Presence is checked in the loaded table before the row is read through the setting
		// accessor.
		Dictionary<string,MstEvolution> dic = ILoadJsonUserDefault<MstEvolution>.GetInstance().GetAll();
		if( !dic.ContainsKey(mst_id) )
		{
			return (new string[0]);
		}
		MstEvolution evol_setting = ISettingGetter<JsonData,MstEvolution>.table(mst_id);
		
		List<string> ret = new List<string>();
		// Reads material1 through material5 in order, skipping blanks, so the result keeps slot
		// order without gaps.
		for(int cnt=1;cnt <= 5; cnt++)
		{
			string col = string.Format("material{0}",cnt);
			PropertyInfo pi = MyRefretion.GetProperty<MstEvolution>(evol_setting,col);
			object obj = pi.GetValue( evol_setting, null );
			// A column that is not a string aborts the whole lookup with an empty array instead of
			// a partial list.
			if( obj.GetType() != typeof(string) )
			{
				Debug.LogError("CalcEvolMaterial: {0} is not int", col);
				return (new string[0]);
			}
			string name = obj.ToString();
			if( string.IsNullOrEmpty(name) )
			{
				continue;
			}
			ret.Add(name);
		}

		return ret.ToArray();
	}
	
	/// <summary>
	/// 進化後のMstIDを計算する.
	/// </summary>
	/// <returns>The evol identifier.</returns>
	/// <param name="mst_id">Mst identifier.</param>
	public static string CalcEvolId(string mst_id)
	{
		// A card with no evolution row yields an empty id, which callers can test to hide
		// evolution.
		Dictionary<string,MstEvolution> dic = ILoadJsonUserDefault<MstEvolution>.GetInstance().GetAll();
		if( !dic.ContainsKey(mst_id) )
		{
			return string.Empty;
		}
		MstEvolution evol_setting = ISettingGetter<JsonData,MstEvolution>.table(mst_id);
		
		return evol_setting.evolved_id;
		
	}
	
	/// <summary>
	/// 進化価格を取得.
	/// </summary>
	/// <returns>The evol price.</returns>
	/// <param name="mst_id">Mst identifier.</param>
	public static int CalcEvolPrice(string mst_id)
	{
		// A card with no evolution row costs 0.
		Dictionary<string,MstEvolution> dic = ILoadJsonUserDefault<MstEvolution>.GetInstance().GetAll();
		if( !dic.ContainsKey(mst_id) )
		{
			return 0;
		}
		MstEvolution evol_setting = ISettingGetter<JsonData,MstEvolution>.table(mst_id);
		
		return evol_setting.synthetic_cost;
	}

	/// <summary>
	/// Works like CalcLvFromTotalExp but reads the single user_exp column: with thresholds 100 at
	/// level 2 and 300 at level 3, a total of 150 returns 2. A gap, a zero threshold or a higher
	/// threshold ends the scan.
	/// </summary>
	public static int CalcUserLvFromTotalExp(int totalExp)
	{
		Dictionary<string,MstUserLevel> dic = ISettingGetter<JsonData,MstUserLevel>.GetAll();
		
		for(int cnt = 2; cnt < dic.Count; cnt++)
		{
			if( !dic.ContainsKey(cnt.ToString()) )
			{
				return cnt-1;
			}
			
			MstUserLevel mstdata = dic[cnt.ToString()];

			int value = mstdata.user_exp;
			
			if(value == 0 )
			{
				return cnt-1;
			}
			
			
			if(value > totalExp)
			{
				return cnt-1;
			}
		}
		
		Debug.LogError("CalcUserLvFromTotalExp: calc error  toralExp:{0}",totalExp);
		return 0;
	}

	public static int CalcUserNextExp(int now_lv)
	{
		
		// Returns the experience between now_lv and the next user level, or 0 if either row is
		// missing or the gap is negative.
		Dictionary<string,MstUserLevel> dic = ISettingGetter<JsonData,MstUserLevel>.GetAll();
		
		if( !dic.ContainsKey(now_lv.ToString()) )
		{
			Debug.LogError("CalcUserNextExp: lv {0} is not define",now_lv);
			return 0;
		}

		MstUserLevel mstdata = dic[now_lv.ToString()];

		if( !dic.ContainsKey( (now_lv+1).ToString() ) )
		{
			Debug.LogError("CalcUserNextExp: lv {0} is not define",now_lv+1);
			return 0;
		}

		MstUserLevel after_mstdata = dic[(now_lv+1).ToString()];

		int lv1 = mstdata.user_exp;

		int lv2 = after_mstdata.user_exp;

		return System.Math.Max(lv2 - lv1,0);
	}
	/// <summary>
	/// 指定した ユーザーLvに到達時のTotal経験値
	/// </summary>
	/// <returns>The user total exp.</returns>
	/// <param name="now_lv">Now lv.</param>
	public static int CalcUserTotalExp(int now_lv)
	{
		// Returns the cumulative user experience recorded for now_lv, or 0 with an error when that
		// level has no row.
		Dictionary<string,MstUserLevel> dic = ISettingGetter<JsonData,MstUserLevel>.GetAll();
		
		if( !dic.ContainsKey(now_lv.ToString()) )
		{
			Debug.LogError("CalcUserTotalExp: lv {0} is not define",now_lv);
			return 0;
		}
		
		MstUserLevel mstdata = dic[now_lv.ToString()];
		
		return mstdata.user_exp;
	}

	/// <summary>
	/// 通常のカードか.
	/// </summary>
	/// <returns><c>true</c>, if card type normal was ised, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public static bool IsCardTypeNormal(ChrDefine.eCardType type)
	{
		// Delegates to the int overload so both overloads share one range rule.
		return IsCardTypeNormal((int)type);
	}
	
	/// <summary>
	/// 通常のカードか.
	/// </summary>
	/// <returns><c>true</c>, if card type normal was ised, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public static bool IsCardTypeNormal( int type )
	{
		// Both bounds are ONE, so only that exact value counts as a normal card.
		if( (int)ChrDefine.eCardType.ONE <= type 
		 && (int)ChrDefine.eCardType.ONE >= type )
		{
			return true;
		}
			
		return false;
	}

	/// <summary>
	/// 進化があるカードか.
	/// </summary>
	/// <returns><c>true</c>, if card type evolution possible was ised, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public static bool IsCardTypeEvolutionPossible(ChrDefine.eCardType type)
	{
		return IsCardTypeEvolutionPossible((int)type);
	}
	
	/// <summary>
	/// 進化があるカードか.
	/// </summary>
	/// <returns><c>true</c>, if card type evolution possible was ised, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public static bool IsCardTypeEvolutionPossible( int type )
	{
		// Normal cards and AWAKEN cards can evolve; every other type cannot.
		if( ((int)ChrDefine.eCardType.ONE <= type 
		  && (int)ChrDefine.eCardType.ONE >= type ) 
		 || type == (int)ChrDefine.eCardType.AWAKEN )
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// カットインのアセット名を取得.
	/// </summary>
	/// <returns>The cutin asset.</returns>
	/// <param name="id">Identifier.</param>
	public	static string GetCutinAsset(int id)
	{
		// Cut-ins share the card image name, so this returns exactly GetCardAsset's result.
		return GetCardAsset(id);
	}
	
	/// <summary>
	/// カットインのAtlasのResourceName取得
	/// </summary>
	/// <param name="id">Identifier.</param>
	public	static string GetCutinAtlasResourceName(int id)
	{
		// The atlas resource is the trimmed card id followed by "_cutin".
		return string.Format("{0}_cutin",GetCardId(id));
	}

	// ------------------------------------------------------------------
	// 決まったルールでのリソース名取得系

	/// <summary>
	/// 引数に指定されたIdから画像ファイル名の共通部分を返す
	/// </summary>
	/// <returns>The card asset.</returns>
	/// <param name="id">ID</param>
	public	static string GetCardAsset(int id)
	{
		Debug.Log ("********************************** GetCardAsset id {0}",id);
		// Starts from the trimmed id from GetCardId; an empty id returns empty before any
		// Substring runs.
		string common_id = GetCardId(id);
		
		if(string.IsNullOrEmpty(common_id))
		{
			return string.Empty;
		}

		string ret = string.Empty;

		// アイテムの場合の処理
		switch( MonsterManager.GetCardType(id) )
		{
		case MonsterManager.CardType.Item:
			// Items cut a different number of trailing characters depending on whether their id
			// contains "AWAKE": 4 in that case, 6 otherwise. The id must be at least that long or
			// Substring throws.
			if(common_id.Contains ("AWAKE"))
			{
				ret = string.Format("Card_{0}",common_id.Substring(0,common_id.Length - 4));
			} else {
				ret = string.Format("Card_{0}",common_id.Substring(0,common_id.Length - 6));
			}
			break;
		// 武器はmask武器のみ特別
		case MonsterManager.CardType.Equip:
			// Every weapon whose id contains "MSK_" shares one fixed card image; other weapons,
			// like characters, drop their last 4 characters.
			if(common_id.Contains("MSK_"))
			{
				ret = string.Format("Card_MSK_MASK1");
			} else {
				ret = string.Format("Card_{0}",common_id.Substring(0,common_id.Length - 4));
			}
			break;
		default:
			ret = string.Format("Card_{0}",common_id.Substring(0,common_id.Length - 4));
			break;
		}

		return ret;
	}

	/// <summary>
	/// カードIDからAtlas名を取得.
	/// </summary>
	/// <returns>The card atlas name.</returns>
	/// <param name="cardId">Card identifier.</param>
	public	static string GetCardAtlasName(string card_id)
	{
		// Atlas names are the card id without its last two characters; a null or empty id gives an
		// empty name.
		Debug.Log("********************************** GetCardAtlasName card_id {0}", card_id);
		if(string.IsNullOrEmpty(card_id))
		{
			return string.Empty;
		}

		return	card_id.Substring(0 ,card_id.Length-2);
	}

	/// <summary>
	/// 引数の元イメージのアセットファイルパスを算出.
	/// </summary>
	/// <returns>The chr asset from type.</returns>
	/// <param name="ChrType">Chr type.</param>
	public static string GetChrAssetFromChrType(string ChrType)
	{
		// Converts a type string such as "chara_12" to a numeric id and returns the first three
		// characters of that card's id.
		int charaIndex = CastChrTypeToIndex(ChrType);
		return GetChrAssetFromNo(charaIndex);
	}

	/// <summary>
	/// Gets the chr asset from no.
	/// </summary>
	/// <returns>The chr asset from no.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetChrAssetFromNo(int id)
	{
		string nAsset = GetCardId(id);
		// The card id must have at least three characters.
		return nAsset.Substring(0, 3);
	}

	/// <summary>
	/// バトルに必要な CardIDを返す
	/// </summary>
	/// <param name="inventryId"></param>
	/// <returns></returns>
	public static string GetCardId(int inventryId)
	{
		// The id must exist in the table for its card type, since each branch reads the dictionary
		// by indexer and a missing key throws.
		switch( MonsterManager.GetCardType(inventryId) )
		{
		case MonsterManager.CardType.Chara:		// キャラ
		{
			Dictionary<string,MstMonster> dic_cs = ISettingGetter<JsonData,MstMonster>.GetAll();
			MstMonster mstData = dic_cs[inventryId.ToString()];
			// Character ids lose their last two characters, giving the stem that asset and atlas
			// names are built from.
			return mstData.card_id.Substring(0, mstData.card_id.Length - 2);
		}

		case MonsterManager.CardType.Equip:		// 武器
		{
			Dictionary<string,WeaponData> dic_cs = ISettingGetter<JsonData,WeaponData>.GetAll();
			WeaponData mstWeapon = dic_cs[inventryId.ToString()];
            // マスク装備の場合は末尾2桁をカットして返却する
            if (mstWeapon.chara_race == (int)ChrDefine.eRace.MASK)
          {
              return mstWeapon.card_id.Substring(0, mstWeapon.card_id.Length - 2);
          } else {
              return mstWeapon.card_id;
          }
        }
        case MonsterManager.CardType.Item:
            {
                Dictionary<string,ItemData> itemdata = ISettingGetter<JsonData,ItemData>.GetAll();
			ItemData mstItem = itemdata[inventryId.ToString()];
			return mstItem.card_id;
		}
		default:
			// Unknown card types get a fixed placeholder id so asset names can still be formed.
			return "GHL_DUMMY_101";
		}


	}

	/// <summary>
	/// バトルに必要な CardIDを返す
	/// </summary>
	/// <param name="inventryId"></param>
	/// <returns></returns>
	public static string GetCardId(string inventryId)
	{
		return GetCardId (int.Parse (inventryId));
	}

	/// <summary>
	/// カードの名前を返す
	/// </summary>
	/// <param name="inventryId"></param>
	/// <returns></returns>
	public static string GetCardName(int inventryId)
	{
		// Like GetCardId, a missing id throws from the dictionary indexer; only unknown card types
		// give an empty name.
		switch( MonsterManager.GetCardType(inventryId) )
		{
		case MonsterManager.CardType.Chara:		// キャラ
		{
			Dictionary<string,MstMonster> dic_cs = ISettingGetter<JsonData,MstMonster>.GetAll();
			
			MstMonster mstData = dic_cs[inventryId.ToString()];

			return mstData.name;
		}
		
		case MonsterManager.CardType.Equip:		// 武器
		{
			Dictionary<string,WeaponData> dic_cs = ISettingGetter<JsonData,WeaponData>.GetAll();
			
			WeaponData mstWeapon = dic_cs[inventryId.ToString()];

			return mstWeapon.name;
		}
		case MonsterManager.CardType.Item:
		{
			Dictionary<string,ItemData> itemdata = ISettingGetter<JsonData,ItemData>.GetAll();
			
			ItemData mstItem = itemdata[inventryId.ToString()];
			return mstItem.name;
		}
		default:
			return string.Empty;
		}


	}
	
	/// <summary>
	/// カードの名前を返す
	/// </summary>
	/// <param name="inventryId"></param>
	/// <returns></returns>
	public static string GetCardName(string inventryId)
	{
		return GetCardName( int.Parse(inventryId) );
	}
	
	/// <summary>
	/// 武器のカードIDを取得.
	/// </summary>
	/// <returns>The weapon card identifier.</returns>
	/// <param name="inventryId">Inventry identifier.</param>
	public	static string GetWeaponCardId(int inventryId)
	{
		// Id 0 stands for no weapon and maps to a fixed placeholder id.
		if( inventryId == 0 )
		{
			return string.Format("QUK_DUMMY_101");
		}
		
		Dictionary<string,WeaponData> dic_cs = ISettingGetter<JsonData,WeaponData>.GetAll();
		
		// Unlike GetCardId, the weapon id is returned untrimmed whatever its race.
		WeaponData mstWeapon = dic_cs[inventryId.ToString()];
		return mstWeapon.card_id;
	}
	
	/// <summary>
	/// アイテムのカードIDを取得.
	/// </summary>
	/// <returns>The weapon card identifier.</returns>
	/// <param name="inventryId">Inventry identifier.</param>
	public	static string GetItemCardId(string item_id)
	{
		Dictionary<string,ItemData> itemdata = ISettingGetter<JsonData,ItemData>.GetAll();
		
		ItemData item = itemdata[item_id];
		return item.card_id;
	}

	/// <summary>
	/// Gets the chr identifier from chr type.
	/// </summary>
	/// <returns>The chr identifier from chr type.</returns>
	/// <param name="ChrType">Chr type.</param>
	public static string GetCardIdFromChrType(string ChrType)
	{
		// Converts a type string to its numeric id and returns that card's trimmed id.
		int charaIndex = CastChrTypeToIndex(ChrType);
		return GetCardId(charaIndex);
	}

	// ------------------------------------------------------------------
	// 共通・決まったリソースファイル名や名称を返す系

	/// <summary>
	/// メニュー表示用アイコンのアトラス名
	/// </summary>
	/// <returns></returns>
	public static string GetIconAsset()
	{
		 
		return string.Format("MenuIcon");

	}

	/// <summary>
	/// マスタデータに設定されているアトラス名を返す
	/// </summary>
	/// <returns></returns>
	public static string GetChrIconAtlas(int mst_id)
	{
		// An atlas name set in the master row wins; otherwise, and for every item, the name is
		// computed from the card id.
		switch( MonsterManager.GetCardType(mst_id) )
		{
		case MonsterManager.CardType.Chara:		// キャラ
		{
			MstMonster mst_cs = MstMonsterGetter.GetMstMonster(mst_id.ToString());
			if( mst_cs != null && !string.IsNullOrEmpty(mst_cs.icon_atlas))
			{
				return mst_cs.icon_atlas;
			}
		}
		break;
		
		case MonsterManager.CardType.Equip:		// 武器
		{
			WeaponData mst_eq = WeaponDataGetter.GetWeaponData(mst_id.ToString());
			if( mst_eq != null && !string.IsNullOrEmpty(mst_eq.icon_atlas))
			{
				return mst_eq.icon_atlas;
			}
		}
		break;
		case MonsterManager.CardType.Item:
			{
				
			}
			break;
		}

		return GetChrIconAtlasFromCardId(GetCardId(mst_id));
	}

	/// <summary>
	/// CardIDからIconのAtlas名を計算で求める（場合によっては不一致になる可能性がある）
	/// </summary>
	/// <returns></returns>
	public static string GetChrIconAtlasFromCardId(string cardId)
	{
		// The counter is never changed, so the suffix is always "00".
		int cnt = 0;

		string icon_name = cardId.Substring(0, 3);
		// Card ids starting with "ITM" use the item atlas, giving "ItemIcon00".
		if (icon_name == "ITM") {
			return string.Format ("ItemIcon{0}", "00");
		}

		// Other ids take their first three characters, for example a prefix "GHL" gives
		// "CharaIcon_GHL_00".
		return string.Format("CharaIcon_{0}_{1}", cardId.Substring(0, 3), cnt.ToString().PadLeft(2,'0'));
	}

	/// <summary>
	/// カードID を部分文字列でチェック（キャラ）
	/// </summary>
	/// <param name="checkstr"></param>
	/// <returns></returns>
	public static string GetChrCardIDFromParts(string checkstr)
	{
		Dictionary<string,MstMonster> dic_cs = ISettingGetter<JsonData,MstMonster>.GetAll();
		// Returns the first character whose card id contains the substring, in the dictionary's
		// enumeration order, trimmed by two characters like GetCardId.
		foreach (KeyValuePair<string, MstMonster> Pair in dic_cs)
        {
			if( Pair.Value.card_id.Contains(checkstr) )
			{
            	return Pair.Value.card_id.Substring(0, Pair.Value.card_id.Length - 2);
        	}
		}	
		return string.Empty;
	}

	/// <summary>
	/// カードIDによる武器検索（キャラ）
	/// </summary>
	/// <param name="checkstr"></param>
	/// <returns></returns>
	public static string GetChrMustIDFromParts(string checkstr)
	{
		
		Dictionary<string,MstMonster> dic_cs = ISettingGetter<JsonData,MstMonster>.GetAll();
		// Same search as GetChrCardIDFromParts, but returns the master key instead of the card id.
		foreach (KeyValuePair<string, MstMonster> Pair in dic_cs)
        {
			if( Pair.Value.card_id.Contains(checkstr) )
			{
            	return Pair.Key;
        	}
		}		
		return string.Empty;
	}

	/// <summary>
	/// カードIDによる装備検索（キャラ）
	/// ユーザーインベントリー内に存在する装備からパーツ名と versionで検索
	/// </summary>
	/// <param name="checkstr"></param>
	/// <returns></returns>
	public static bool IsCheckChrMustIDFromParts(string mstid, string checkstr)
	{
		// An empty substring always fails here, so blank congenial entries can never match a
		// character.
		if (string.IsNullOrEmpty(checkstr))
			return false;

		Dictionary<string,MstMonster> dic_cs = ISettingGetter<JsonData,MstMonster>.GetAll();
		bool result = false;
		// An unknown character id counts as no match.
		if (dic_cs.ContainsKey(mstid))
			result = (dic_cs[mstid].card_id.Contains(checkstr));

		return result;
	}

	/// <summary>
	/// カードIDによる腕装備検索（キャラ）
	/// 相性のDB関係で渡されたパラメータが取れないので応急処置…
	/// </summary>
	/// <param name="checkstr"></param>
	/// <returns></returns>
	public static int IsCheckWeaponCongenial(int cost, string ChrMstid, WeaponData weaponData)
	{
		// Matching any of the three congenial substrings halves the cost with integer division, so
		// 7 becomes 3; no match leaves it unchanged.
		if (IsCheckChrMustIDFromParts(ChrMstid,weaponData.congenial))
			return cost/2;

		if (!string.IsNullOrEmpty(weaponData.congenial2))
			if (IsCheckChrMustIDFromParts(ChrMstid,weaponData.congenial2))
				return cost/2;
			
		if (!string.IsNullOrEmpty(weaponData.congenial3))
			if (IsCheckChrMustIDFromParts(ChrMstid,weaponData.congenial3))
				return cost/2;	
			
		return cost;
	}

	/// <summary>
	/// カードID を部分文字列でチェック（武器）
	/// </summary>
	/// <param name="checkstr"></param>
	/// <returns></returns>
	public static string GetWeaponCardIDFromParts(string checkstr)
	{
		// Weapon counterpart of GetChrCardIDFromParts: first card id containing the substring,
		// minus its last two characters.
		Dictionary<string,WeaponData> dic_ws = ISettingGetter<JsonData,WeaponData>.GetAll();
		foreach (KeyValuePair<string, WeaponData> Pair in dic_ws)
        {
			if( Pair.Value.card_id.Contains(checkstr) )
			{
            	return Pair.Value.card_id.Substring(0, Pair.Value.card_id.Length - 2);
        	}
		}	
		return string.Empty;
	}

	/// <summary>
	/// カードIDによる装備検索（キャラ）
	/// </summary>
	/// <param name="checkstr"></param>
	/// <returns></returns>
	public static string GetWeaponMustIDFromParts(string checkstr)
	{
		// Returns the master key of the first weapon whose card id contains the substring, or
		// empty.
		Dictionary<string,WeaponData> dic_ws = ISettingGetter<JsonData,WeaponData>.GetAll();
		foreach (KeyValuePair<string, WeaponData> Pair in dic_ws)
        {
			if( Pair.Value.card_id.Contains(checkstr))
			{
	            	return Pair.Key;
			}
        }	
		return string.Empty;
	}	

	/// <summary>
	/// キャラのINDEXをクエスト共通定義に変換
	/// </summary>
	/// <param name="ChrType"></param>
	/// <returns></returns>
	public static int CastChrTypeToIndex(string ChrType)
	{
		// The number after the prefix is padded to four digits behind a two-digit group prefix:
		// "chara_12" and "enemy_12" both give 100012, "weapon_12" gives 200012. Matching uses
		// Contains, so the prefix can appear anywhere in the string.
		if (ChrType.Contains ("chara_")) {
			return int.Parse (string.Format ("10{0:0000}", int.Parse (ChrType.Replace ("chara_", string.Empty))));
		} else if (ChrType.Contains ("enemy_")) {
			return int.Parse (string.Format ("10{0:0000}", int.Parse (ChrType.Replace ("enemy_", string.Empty))));
		} else if (ChrType.Contains ("weapon_")) {
			return int.Parse (string.Format ("20{0:0000}", int.Parse (ChrType.Replace ("weapon_", string.Empty)) ) );
		}
		// Unrecognized strings are logged and give 0, which is not a valid card id.
		Debug.LogError("Failed ChrType !!");
		return 0;
	}
	
	/// <summary>
	/// Casts the variable type enemy to chara string.
	/// </summary>
	/// <returns>The variable type enemy to chara string.</returns>
	/// <param name="ChrType">Chr type.</param>
	public static string CastChrTypeEnemyToChara(string ChrType)
	{
		// Enemy and character strings both normalize to "chara_" with four digits, so "enemy_7"
		// becomes "chara_0007".
		if (ChrType.Contains ("enemy_")) {
			return string.Format ("chara_{0:0000}", int.Parse (ChrType.Replace ("enemy_", string.Empty)));
		} else if (ChrType.Contains ("chara_")) {
			return string.Format ("chara_{0:0000}", int.Parse (ChrType.Replace ("chara_", string.Empty)));
		}
		Debug.LogError("Failed ChrType !!");
		return string.Empty;
	}

	/// <summary>
	/// 属性のアトラス名称を返す
	/// </summary>
	/// <returns></returns>
	public static string GetElementSprite(int element)
	{
		// The master table stores the word "null" for unused slots; both that word and a real null
		// become an empty sprite name.
		string retname = MstDefinesGetter.GetCommon().attribute_sprite[element];
		if (retname == null || retname == "null")
			retname = string.Empty;
		return retname;
	}

	public static string GetAttacktypeSprite(int atktype)
	{
		string retname = MstDefinesGetter.GetCommon().attacktype_sprite[atktype];
		if (retname == null || retname == "null")
			retname = string.Empty;
		return retname;
	}
	public static string GetAttacktypeText(int atktype)
	{
		string retname = string.Empty;
		// Only this lookup checks for the key first, so an unknown attack type gives empty text
		// instead of throwing.
		if (MstDefinesGetter.GetCommon().attacktype.ContainsKey (atktype)) {
			retname = MstDefinesGetter.GetCommon().attacktype [atktype];
		}
		if (retname == null || retname == "null")
			retname = string.Empty;
		return retname;
	}

	/// <summary>
	/// RAREの枠名称を返す
	/// </summary>
	/// <returns></returns>
	public static string GetFrameSprite(int rare)
	{
		// Uses the same "null" word convention as the element sprites.
		string retname = MstDefinesGetter.GetCommon().rare_sprite[rare];
		if (retname == null || retname == "null")
			retname = string.Empty;
		return retname;
	}

	/// <summary>
	/// 属性スモールフレーム名称を返す
	/// </summary>
	/// <returns></returns>
	public static string GetSmallFrameElement(int rare, int element)
	{
		// Rarity 0 or a rarity named "null" has no frame. Otherwise the element is padded to two
		// digits, so element 3 ends in "_03".
		if (rare == 0 || MstDefinesGetter.GetCommon().rare[rare] == "null")
			return string.Empty;
		return string.Format("fream_{0}_{1:00}", MstDefinesGetter.GetCommon().rare[rare], element);
	}

	/// <summary>
	/// 属性スモールフレーム名称を返す
	/// </summary>
	/// <returns></returns>
	public static string GetSmallFrameAtktype(int rare, int atktype)
	{
		// Attack type 0 also has no frame, on top of the rarity rules used for the element frame.
		if ( rare == 0 || atktype == 0 || MstDefinesGetter.GetCommon().rare[rare] == "null")
			return string.Empty;
		return string.Format ("fream_{0}_attacktype_{1:00}", MstDefinesGetter.GetCommon().rare[rare], atktype);
	}

	/// <summary>The four limit-break icons of a card, in order; MAX is their count.</summary>
	public enum IconLimitBreak
	{
		ONE = 0,
		TWO,
		THREE,
		FOUR,
		MAX,
	}

	/// <summary>
	/// LimitBreakのスプライト名称を返す
	/// </summary>
	/// <returns></returns>
	public static void GetLimitBreakIconSprite(int num, int nowLimit, int maxLimit, out string spritename)
	{
		// Sprite for slot num: when breaks are complete every slot below the maximum shows the max
		// sprite. Otherwise done slots show "rebirth", remaining slots "rebirth_hole", and slots
		// past the maximum nothing. With 2 of 4 breaks, slots 0 and 1 are done and 2 and 3 are
		// holes; with 4 of 4 all four show max.
		if (nowLimit == maxLimit && num < maxLimit) 
			spritename = "rebirth_max";
		else if (num < nowLimit)
			spritename = "rebirth";
		else if (num < maxLimit)
			spritename = "rebirth_hole";
		else
			spritename = string.Empty;
	}

	/// <summary>
	/// マスクメーカーのパーツのスプライト名称を返す
	/// </summary>
	/// <returns></returns>
	public static void GetMaskPartsIconSprite(int nowLevel, int needLevel, int success, out string spritename)
	{
		// A part that needs level 0 has no icon.
		if (needLevel == 0) {
			spritename = string.Empty;
		} else {
			// Reached parts show a sprite chosen by the success value; unknown success values fall
			// to the default label and share the open sprite.
			if (needLevel <= nowLevel) {
				switch (success) {
				default:
				case 0:
					spritename = "mask_parts_open";
					break;
				case 1:
					spritename = "mask_parts_set1";
					break;
				case 2:
					spritename = "mask_parts_set2";
					break;
				case 3:
					spritename = "mask_parts_set3";
					break;
				}
			} else {
				spritename = "mask_parts_close";
			}
		}

        Debug.Log("need = {0}, lv = {1}, spr = {2}",needLevel,nowLevel,spritename);
	}

	/// <summary>
	/// マスクパーツのパラメータテキストを返す
	/// </summary>
	/// <returns></returns>
	public static string GetMaskParamText(EquipJoin ej,int paramId)
	{
		string retText = string.Empty;
		MaskParamData par = null;
		int hp = 0, atk = 0, speed = 0;

		// Ids 1 to 3 pick a mask effect slot and its added HP, attack and speed; any other id
		// leaves par null and returns empty text.
		switch (paramId) {
		case 1:
			par = MaskParamDataGetter.GetData(ej.mst.mask_param_effect_1);
			if (ej != null && ej.trn != null) {
				hp = ej.trn.mask_add_hp_1;
				atk = ej.trn.mask_add_atk_1;
				speed = ej.trn.mask_add_speed_1;
			}
			break;
		case 2:
			par = MaskParamDataGetter.GetData(ej.mst.mask_param_effect_2);
			if (ej != null && ej.trn != null) {
				hp = ej.trn.mask_add_hp_2;
				atk = ej.trn.mask_add_atk_2;
				speed = ej.trn.mask_add_speed_2;
			}
			break;
		case 3:
			par = MaskParamDataGetter.GetData(ej.mst.mask_param_effect_3);
			if (ej != null && ej.trn != null) {
				hp = ej.trn.mask_add_hp_3;
				atk = ej.trn.mask_add_atk_3;
				speed = ej.trn.mask_add_speed_3;
			}
			break;
		}

		if (par != null) {
			if (!string.IsNullOrEmpty (par.mask_param_txt)) {

				// The master template receives HP, attack and speed as {0}, {1} and {2}, with
				// signs dropped, so the template decides which of them appear.
				retText = string.Format (par.mask_param_txt, Mathf.Abs (hp), Mathf.Abs (atk), Mathf.Abs (speed));
			}
		}


		return retText;
	}

	/// <summary>
	/// 覚醒効果の加算拡張分のテキストを取得
	/// </summary>
	/// <param name="ej">User_Equip内のInventoryに持つマスターデータ.</param>
	/// <param name="paramId">Param identifier.</param>
	public static string GetMaskAwakeAddParamText(EquipJoin ej,int paramId)
	{
		string retText = string.Empty;
		MaskParamData par = null;
		int hp = 0, atk = 0, speed = 0;

		// Picks the awakening additions of the chosen slot instead of the base additions used by
		// GetMaskParamText.
		switch (paramId) {
		case 1:
			par = MaskParamDataGetter.GetData(ej.mst.mask_param_effect_1);
			if (ej != null && ej.trn != null) {
				hp = ej.trn.mask_awk_hp_1;
				atk = ej.trn.mask_awk_atk_1;
				speed = ej.trn.mask_awk_speed_1;
			}
			break;
		case 2:
			par = MaskParamDataGetter.GetData(ej.mst.mask_param_effect_2);
			if (ej != null && ej.trn != null) {
				hp = ej.trn.mask_awk_hp_2;
				atk = ej.trn.mask_awk_atk_2;
				speed = ej.trn.mask_awk_speed_2;
			}
			break;
		case 3:
			par = MaskParamDataGetter.GetData(ej.mst.mask_param_effect_3);
			if (ej != null && ej.trn != null) {
				hp = ej.trn.mask_awk_hp_3;
				atk = ej.trn.mask_awk_atk_3;
				speed = ej.trn.mask_awk_speed_3;
			}
			break;
		}
		Debug.Log ("paramId = {0},hp = {1},atk = {2},speed = {3}", paramId,hp,atk,speed);

		// Shows only the first positive value in HP, attack, speed order, as "(+n)"; zero or
		// negative values give empty text.
		if (0 < hp) {
			retText = string.Format ("(+{0})",hp);
		} else if (0 < atk) {
			retText = string.Format ("(+{0})",atk);
		} else if (0 < speed) {
			retText = string.Format ("(+{0})",speed);
		}

			
		return retText;
	}

    /// <summary>
    /// Resultのアイテムアイコンのスプライト名
    /// </summary>
    /// <param name="Item"></param>
    /// <returns></returns>
    public static string GetResultItemSprite(int inventoryId)
    {
        // Stays 0 when the master row or card type is not found, which leaves the sprite name
        // empty.
        int rare = 0;
                
        MonsterManager.CardType cardType = MonsterManager.GetCardType(inventoryId);
        if (cardType == MonsterManager.CardType.Chara)
        {
            Dictionary<string, MstMonster> dic_ms = ISettingGetter<JsonData,MstMonster>.GetAll();

            if (dic_ms.ContainsKey(inventoryId.ToString()))
            {
                MstMonster mstData = dic_ms[inventoryId.ToString()];
		// Rarity name "N" maps to 3 and "R" to 2; every other name maps to 1, giving names such as
		// "icon_get_item_03".
		switch (MstDefinesGetter.GetCommon().rare [mstData.chara_rare]) {
		case "N": 
		rare = 3;
		break;
		case "R":
		rare = 2;
		break;
		default:
		rare = 1;
		break;
	}
}
}
else if (cardType == MonsterManager.CardType.Equip)
{
Dictionary<string, WeaponData> dic_ws = ISettingGetter<JsonData,WeaponData>.GetAll();

if (dic_ws.ContainsKey(inventoryId.ToString()))
{
WeaponData mstData = dic_ws[inventoryId.ToString()];
switch (MstDefinesGetter.GetCommon().rare [mstData.rare]) {
case "N": 
rare = 3;
break;
case "R":
rare = 2;
break;
default:
rare = 1;
break;
}
}
}           
else if (cardType == MonsterManager.CardType.Item)
{
Dictionary<string, ItemData> dic_it = ISettingGetter<JsonData,ItemData>.GetAll();

if (dic_it.ContainsKey(inventoryId.ToString()))
{
ItemData mstData = dic_it[inventoryId.ToString()];
switch (MstDefinesGetter.GetCommon().rare [mstData.rare]) {
case "N": 
rare = 3;
break;
case "R":
rare = 2;
break;
default:
rare = 1;
break;
}
}
}
else
        {
            Debug.LogError("Invalid ResultItem Sprite!! : {0}", inventoryId);
        }

string retSprite = string.Empty;
if (rare > 0)
{
retSprite = string.Format("icon_get_item_{0:00}", rare);
}

return retSprite;
}

	/// <summary>
	/// リーダースキルの取得.
	/// </summary>
	/// <returns>The skill setting.</returns>
	/// <param name="skillid">Skillid.</param>
	public static PassiveSkillSetting getSkillSetting( string skillid )
		{
		// Routes by the substring in the id to the leader or passive table; an id with neither, or
		// one missing from its table, yields null.
		if (skillid.Contains("Ldr_skl_")) {
			if (ILoadJsonUserDefault<LeaderSkillSetting>.GetInstance().GetAll().ContainsKey (skillid)) {
			
				return LoadJsons_LeaderSkillSetting.Get(skillid);
			}
		} else if (skillid.Contains("Pas_skl_")) {
			if (ILoadJsonUserDefault<PassiveSkillSetting>.GetInstance().GetAll().ContainsKey (skillid)) {
				return LoadJsons_PassiveSkillSetting.Get(skillid);
			}
		}
		return null;
	}
	
	/// <summary>
	/// アクティブスキルの取得.
	/// </summary>
	/// <returns>The skill setting.</returns>
	/// <param name="cs">Cs.</param>
	public static bool getActiveSkill( string skillid, int limitbreakcount, int addSkillLevel, out MemberSkillSetting skill, out int lv )
	{
		skill = null;
			// Skill level is one more than the limit-break count plus any added levels, and it is
			// set even when the lookup fails.
			lv = limitbreakcount + 1 + addSkillLevel;
		if (skillid != "Act_skl_None") {
			// Replaces the text after the last underscore with the computed level, so an id ending
			// in "_1" with two breaks and no extra levels ends in "_3". The "Act_skl_None" id is
			// looked up unchanged.
			skillid = skillid.Substring (0, skillid.LastIndexOf ("_"));
			skillid = string.Format("{0}_{1}", skillid, lv );
		}
			Dictionary<string,MemberSkillSetting> dic = ISettingGetter<JsonData,MemberSkillSetting>.GetAll();
			if(dic.ContainsKey(skillid)) {
					skill = dic[skillid];
				return true;
			}
		return false;
	}

	public static bool getActiveSkill(MstMonster mst, int limitbreakcount, int addSkillLevel, out MemberSkillSetting skill,out int lv)
	{
		skill = null;
		lv = 0;
		// A null master returns false with level 0 instead of reaching the string overload.
		if (mst != null) {
			return getActiveSkill (mst.chara_sp_s_id, limitbreakcount, addSkillLevel, out skill, out lv);
		}
		return false;
	}
	public static bool getActiveSkill(WeaponData wep, int limitbreakcount, int addSkillLevel, out MemberSkillSetting skill,out int lv)
	{
		skill = null;
		lv = 0;
		// Weapons use their active skill id with the same level rule as characters.
		if (wep != null) {
			return getActiveSkill (wep.active_s_id, limitbreakcount, addSkillLevel, out skill, out lv);
		}
		return false;
	}

	/// <summary>
	/// リーダースキルの取得.
	/// </summary>
	/// <returns>The leader skill.</returns>
	/// <param name="mst">Mst.</param>
	/// <param name="limitbreakcount">Limitbreakcount.</param>
	/// <param name="skill">Skill.</param>
	public static bool getLeaderSkill( MstMonster mst, int limitbreakcount, out LeaderSkillSetting skill)
	{
		skill = null;
	
		if (mst != null) {
					
			// The character's own leader skill is the default; when it is not "Pas_skl_None", a
			// limit-break row with a real passive id replaces it.
			string skillid = mst.chara_leader_s_id;
			if (skillid != "Pas_skl_None")
			{
					// カードIDから検索
				LoadJsons_LimitBreak limitLoad = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
				LimitBreak	limItData = limitLoad.GetLevelData(mst.index, limitbreakcount);
			
				// データの存在と装備可能かのチェック（デバッグ用暫定）
				if (limItData != null && limItData.passive_s_id != "Pas_skl_None") {
					skillid = limItData.passive_s_id;
				}
			}
				Dictionary<string, LeaderSkillSetting> dic = ISettingGetter<JsonData,LeaderSkillSetting>.GetAll();
				// Whichever id was chosen, including "Pas_skl_None", must be a key of the leader
				// skill table for true to be returned.
				if(dic.ContainsKey(skillid)) {
					skill = dic[skillid];
					return true;
				}
			
		}
		return false;
	}

	/// <summary>
	/// サポートスキルの取得.
	/// </summary>
	/// <returns>The support skill.</returns>
	/// <param name="wep">Wep.</param>
	/// <param name="skill">Skill.</param>
	public static bool isSupportSkill( WeaponData wep, int limitbreakcount )
	{
		if (wep != null) {
            // A weapon without a passive skill never has a support skill, whatever its break
            // count.
            if (wep.passive_s_id == "Pas_skl_None") return false;

			LoadJsons_LimitBreak limitLoad = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
			LimitBreak	limItData = limitLoad.GetLevelData(wep.index, limitbreakcount);
			
			// データの存在と装備可能かのチェック（デバッグ用暫定）
			if (limItData!=null && limItData.passive_s == 1) {
				return true;
			}

		}
		return false;
	}

	/// <summary>
	/// 指定マスターキャラでのライブラリ利用を教えてもらえます
	/// </summary>
	/// <returns><c>true</c>, if library was used, <c>false</c>otherwise.</returns>
	/// <param name="mst_id">Mst identifier.</param>
	public static bool IsUseLibrary( string mst_id )
	{
		// Only characters with a non-zero book id use the library; a missing master row logs and
		// returns false.
		MstMonster mstData = ISettingGetter<JsonData,MstMonster>.table(mst_id);
		if( mstData == null )
		{
			Debug.LogError("IsUseLibrary: MstMonster is null");
			return false;
		}
		if (mstData.chara_book_id == 0)
						return false;
		return (mstData.chara_book_id == 0 ? false : true);
	}

	/// <summary>
	/// キャラボックスが満杯かどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is full unit box; otherwise, <c>false</c>.</returns>
	public static bool IsFullUnitBox()
	{
		UserProfile up = ParameterUserProfile.OwnerProfile;
		// Counts as full only when the owned count is above the maximum, so a box holding exactly
		// the maximum returns false.
		return MonsterManager.TrnMonsterCount() > up.maxInventory;
	}
	
	/// <summary>
	/// 武器ボックスが満杯かどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is full unit box; otherwise, <c>false</c>.</returns>
	public static bool IsFullEquipBox()
	{
		UserProfile up = ParameterUserProfile.OwnerProfile;
		// Same strict comparison as IsFullUnitBox, against the equipment limit.
		return MonsterManager.TrnEquipCount() > up.maxEquip;
	}
	
	/// <summary>
	/// 石取得.
	/// </summary>
	/// <returns>The paid point.</returns>
	public static int GetPaidPoint()
	{
		UserProfile up = ParameterUserProfile.OwnerProfile;
		return up.totalPaidPoint;
	}
	
	/// <summary>
	/// こだま取得.
	/// </summary>
	/// <returns>The pvp stamina.</returns>
	public static int GetPvpStamina()
	{
		UserProfile up = ParameterUserProfile.OwnerProfile;
		return up.pvpStamina;
	}

	/// <summary>
	/// Calcs the equip cost limit.
	/// </summary>
	/// <returns>The equip cost limit.</returns>
	/// <param name="mj">Mj.</param>
	public static int CalcEquipCostLimit ( MonsterJoin mj ) {
		if ( mj == null ) {
			return 0;
		}
		// The capacity starts from the character's master value and, for an owned character, gains
		// the cost of its limit-break row.
		int limit = mj.mst.cont_point;
		
		// レアリティによる限界突破マスターを設定
		LoadJsons_LimitBreak limItLoad = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;

		if ( mj.trn != null )
		{
			LimitBreak limItData = limItLoad.GetLevelData(mj.trn.mstId.ToString(),mj.trn.limitbreakCount);
			limit += limItData.cost;
		}
		return limit;
	}
	
	/// <summary>
	/// Calcs the equip cost.
	/// </summary>
	/// <returns>The equip cost.</returns>
	/// <param name="ej">Ej.</param>
	/// <param name="mj">Mj.</param>
	public static int CalcEquipCost ( EquipJoin ej, MonsterJoin mj=null ) {
		// A null equipment costs 0, so an empty slot adds nothing to a deck total.
		if ( ej == null ) {
			return 0;
		}
		
		// 武器マスターから対象武器データを取得
		int result = CalcCost( int.Parse(ej.mst.index),
		                      ej.mst.cost, ej.trn.awakeCount);
		
		// Without a character, no congenial halving is applied.
		if ( mj == null ) {
			return result;
		}
		
		return IsCheckWeaponCongenial( result, mj.trn.mstId, ej.mst );
	}
	
	/// <summary>
	/// デッキの装備コストオーバーチェック
	/// </summary>
	/// <returns><c>true</c>, if deck equip cost was checked, <c>false</c> otherwise.</returns>
	/// <param name="nowDeck">DeckDataクラス</param>
	public static bool CheckDeckEquipCostOver(DeckData nowDeck)
	{
		// inventoryIdのあるデータを取り出す
		List<MonsterJoin> listMj = MonsterManager.JoinOfHaving().Where (c => c.trn != null).ToList ();
		List<EquipJoin>   listEj = MonsterManager.JoinOfHavingEquip().Where(c => c.trn != null ).ToList();
		
		// For each deck slot, the main and sub equipment costs are summed and compared with that
		// character's capacity; the first slot over its capacity returns true.
		for (int i = 0; i < Define._deck_unit_num; ++i)
		{
			MonsterJoin mj = listMj.Find(obj => obj.trn.userInventoryId == nowDeck.deckDataList[i]);
			if (mj != null)
			{						
				// 腕武器のコスト
				EquipJoin ej = listEj.Find (c => c.trn.userEquipId == nowDeck.deckEquipDataList [i]);
				EquipJoin subej = listEj.Find (c => c.trn.userEquipId == nowDeck.deckSubEquipDataList [i]);
				
				int cost = CalcEquipCost (ej, mj);
				cost += CalcEquipCost (subej, mj);
				
				if (CalcEquipCostLimit (mj) < cost) {
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Calculates the team cost.
	/// </summary>
	/// <returns>The team cost.</returns>
	/// <param name="no">No.</param>
    public static bool CheckDeckTeamCostOver(DeckData nowDeck)
	{
		// inventoryIdのあるデータを取り出す
		List<MonsterJoin> listMj = MonsterManager.JoinOfHaving().Where (c => c.trn != null).ToList ();
		
		// ボスよりも覚醒情報のプロフィールを参照
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		// Sums the costs of every deck character that is found, each with its awake-point addition
		// but without any equipment.
		int total = 0;
		for (int i = 0; i < Define._deck_unit_num; ++i)
		{
			MonsterJoin mj = listMj.Find(obj => obj.trn.userInventoryId == nowDeck.deckDataList[i]);
			
			if (mj != null)
			{
				total += CalcCost( int.Parse(mj.mst.index),
					mj.mst.cost, mj.trn.awakeCount);
			}
		}
		
		// チームコストチェック
		return (profile.maxDeckCost < total);
	}

	/// <summary>
	/// 使われているデッキデータのリストを表示する
	/// </summary>
	/// <returns>The use deck list.</returns>
	public static List<DeckData> GetUseDeckList()
	{
		// デッキリストを読み込む
		Dictionary<string, DeckData>.ValueCollection deckalldata;
		// Reads every stored deck and keeps only those whose first unit slot is filled.
		deckalldata = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll().Values;
		
		List<DeckData> decklist = new List<DeckData>();
		decklist.Clear();
		
		foreach (DeckData v in deckalldata)
		{
			// A first slot of 0 marks a deck as unused, even if later slots are filled.
			if (v.deckDataList[0] == 0 ) continue;
			decklist.Add(v);
		}
		
		return decklist;
	}

	/// <summary>
	/// クエストの勝利条件を取得する.
	/// </summary>
	/// <returns>The quest condition.</returns>
	/// <param name="ConditionId">Condition identifier.</param>
	public static ConditionList getQuestCondition(string ConditionId = "")
	{
		// Choice order: an explicit id found in the table, then the achievement of the current
		// wave option, then the default condition, then null. The first two need a quest config.
		Dictionary<string,ConditionList> dic = ILoadJsonUserDefault<ConditionList>.GetInstance().GetAll();
		QuestConfigParams config = QuestConfigParams.getQuestConfig();
		if( config != null )
		{
			if( !string.IsNullOrEmpty(ConditionId) && dic.ContainsKey(ConditionId) )
			{
				return dic[ConditionId];
			}
			WaveOptionData option;
			if( config.getWaveOptionData(StepLoaderController.instance.dataclass.current, out option) && dic.ContainsKey(option.Achievement) )
			{
				return dic[option.Achievement];
			}
		}
		if( dic.ContainsKey("Achievement_0001") )
		{
			Debug.Log("クエストの勝利条件が不明でした");
			return dic["Achievement_0001"];
		}
		return null;
	}

	/// <summary>
	/// 規定のフォントを変更する.
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void SetDefaultFont( GameObject obj )
	{
		if( obj != null )
		{
			// Each call adds another font component, so calling twice on one object attaches two.
			VALVORIAPostAction_SetFont setfont = obj.AddComponent<VALVORIAPostAction_SetFont>();
		}
	}
	
	/// <summary>
	/// Helper00をPlayer番号にコンバート
	/// </summary>
	public static string HelperIDtoPlayerID()
	{
		// Helper以外のプレイヤーを数えて、次の無いプレイヤーが助っ人のプレイヤー番号
		// プレイヤー設定
		Dictionary<string,PlayerSetting> dictionary = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();
		
		// プレイヤー敵認識追加
		int c_player = 0;
		// Counts keys containing "Player"; if any key contains "Helper", the helper takes the next
		// number. Player01, Player02 and Helper00 give "Player03", and no helper key gives an
		// empty string.
		bool b_helperflg = false;
		foreach (KeyValuePair<string, PlayerSetting> pair in dictionary)
		{
			if(pair.Key.Contains ("Player"))
				c_player++;
			if(pair.Key.Contains ("Helper"))
				b_helperflg = true;
		}
		string retStr = string.Empty;
		if (b_helperflg)
			retStr = string.Format("Player{0:00}", c_player+1);
		return retStr;
	}
	
	/// <summary>
	/// Helper00をRival番号にコンバート
	/// </summary>
	public static string HelperIDtoEnemyID()
	{
		// Helper以外のエネミーを数えて、次の無いエネミーが助っ人のエネミー番号
		// プレイヤー設定
		Dictionary<string,RivalSetting> dictionary = ILoadJsonUserDefault<RivalSetting>.GetInstance().GetAll();
		
		// プレイヤー敵認識追加
		int c_player = 0;
		bool b_helperflg = false;
		foreach (KeyValuePair<string, RivalSetting> pair in dictionary)
		{
			// "RivalHelper" is tested first because it also contains "Rival"; this keeps the
			// helper out of the count. Rival01 with RivalHelper00 gives "Rival02".
			if (pair.Key.Contains ("RivalHelper")) {
				b_helperflg = true;
			} else if (pair.Key.Contains ("Rival")) {
				c_player++;
			} 
		}
		string retStr = string.Empty;
		if (b_helperflg)
			retStr = string.Format("Rival{0:00}", c_player+1);
				
		return retStr;
	}
	
	/// <summary>
	/// 装備枠の種類からBattleSystemテクスチャ種別を割り出す
	/// </summary>
	public static void selectTexture(AppCharacter parent, int rare, ref BattleSystem.eCmnTex mainTex, ref BattleSystem.eCmnTex subTex )
	{
		BattleSystem.eCmnTex mtex, stex;
		// Units tagged "Players" use player textures; any other tag uses enemy textures.
		if (parent.tag == "Players") {
			mtex = BattleSystem.eCmnTex.PLAYER_BASE;
			stex = BattleSystem.eCmnTex.PLAYER_SUB;
		} else {
			mtex = BattleSystem.eCmnTex.ENEMY_BASE;
			stex = BattleSystem.eCmnTex.ENEMY_SUB;
		}
		switch (MstDefinesGetter.GetCommon ().rare [rare]) {
		case "N":
		case "R":
			break;
		default:
			// Rarities other than N and R step each texture to the next enum member, so the enum
			// must keep each high-rarity variant directly after its base member.
			mtex = mtex + 1;
			stex = stex + 1;
			break;
		}
		// Results are written only at the end, and both ref outputs are always overwritten.
		mainTex = mtex;
		subTex = stex;
	}
}
