/*
 * Drives a quest-result panel that shows a mask's name, level, experience gauge, remaining
 * experience to the next level, a level-up marker and a bonus marker. SetParam reads a result
 * entry, resolves the mask's weapon record and shows the state from before the quest. UpdateParam
 * is then called repeatedly: each call adds the frame's delta time to a timer and moves the gauge
 * toward the after-quest level and experience, returning true while more frames are needed.
 * Level-ups play one level at a time, about one second per level. Widgets are looked up once in
 * awakeControll.
 */
using UnityEngine;

public class QuestResultMaskExp : UIControllBase
{
	private UILabel mask_name;
	private UILabel mask_lv;
	private UISlider gauge_exp;
	private UILabel num_next;
	private GameObject levelup;
	private GameObject bonus;
	/// <summary>
	/// Progress of the current animation phase, from 0 to 1, built from accumulated delta time; set
	/// back to 0 whenever a phase completes.
	/// </summary>
	private float expCount;
	/// <summary>
	/// Level shown during animation; starts at beforeLevel and goes up by one each time a level-up
	/// phase fills the gauge.
	/// </summary>
	private int now_level;
	private bool isLevelUp;
	private EndQuestResultMaskInfoList _resultMaskInfo;
	private WeaponData _WeaponData;

	private string maskName
	{
		set
		{
			if (mask_name != null)
				mask_name.text = value;
		}
	}

	private int levelNum
	{
		set
		{
			if (mask_lv != null)
			{
				// Zero or below shows "Lv.--", which the empty and none views get by passing 0.
				if (0 < value)
					mask_lv.text = string.Format("Lv.{0}", value);
				else
					mask_lv.text = string.Format("Lv.--");
			}
		}
	}

	private float expRatio
	{
		set
		{
			if (gauge_exp != null)
				gauge_exp.value = value;
		}
	}

	private int nextExpNum
	{
		set
		{
			if (num_next != null)
			{
				// Zero or below, as at max level, shows "---" instead of a number.
				if (0 < value)
					num_next.text = string.Format("{0}", value);
				else
					num_next.text = "---";
			}
		}
	}

	private bool levelupMark
	{
		set
		{
			NGUITools.SetActive(levelup, value);
		}
	}

	private bool congenialMatched
	{
		set
		{
			NGUITools.SetActive(bonus, value);
		}
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(this.gameObject, flag);
	}

	public void SetParam(EndQuestResultMaskInfoList param)
	{
		this._resultMaskInfo = param;

		if (param != null)
		{
			MstMonster monData = MstMonsterGetter.GetMstMonster(param.inventoryMstId);
			// Only entries whose monster record has chara_race 1 get a mask display; a missing
			// monster record or any other race gets the empty view.
			if (monData != null && monData.chara_race == 1)
			{
				WeaponData wData = null;
				if (!string.IsNullOrEmpty(param.maskMstId))
					wData = WeaponDataGetter.GetWeaponData(param.maskMstId);

				if (wData != null)
				{
					this._WeaponData = wData;

					// Experience within the current level: for example, nextExp 100 and expVal 30
					// give a ratio of 0.3 and 70 remaining.
					int nextExp = UtilityGame.CalcNextLvExp(wData.rare, param.beforeLevel, wData.chara_race);
					int expVal = UtilityGame.CalcExpFromTotalExp(wData.rare, param.beforeExp, wData.chara_race);
					// At max level the gauge is set empty and the remaining label falls back to
					// "---".
					if (wData.max_level != param.beforeLevel)
					{
						this.expRatio = (float)expVal / nextExp;
						this.nextExpNum = nextExp - expVal;
					}
					else
					{
						this.expRatio = 0f;
						this.nextExpNum = 0;
					}

					this.maskName = wData.name;
					this.levelNum = param.beforeLevel;
					this.congenialMatched = param.isCongenialMatched;

					// These values are the starting state that UpdateParam animates from, so they
					// must be set before the first UpdateParam call.
					this.isLevelUp = param.isLevelUp;
					this.now_level = param.beforeLevel;

					this.expCount = 0;
				}
				else
				{
					// Reached when the mask id is empty or has no weapon record.
					this.SetNoneMaskView();
				}
			}
			else
			{
				this.SetEmptyView();
			}
		}
		else
		{
			this.SetEmptyView();
		}
	}

	/// <summary>
	/// Returns true while the animation continues, and false once it finishes, when forced to end,
	/// or when no result is stored.
	/// </summary>
	public bool UpdateParam(bool forceEnd)
	{
		bool inProgress = false;

		if (this._resultMaskInfo != null && this._WeaponData != null)
		{
			EndQuestResultMaskInfoList resultMaskInfo = this._resultMaskInfo;
			WeaponData wData = this._WeaponData;

			// Clamped to 1 so that a long frame cannot push a lerp past its end value.
			this.expCount = this.expCount + Time.deltaTime;
			if (this.expCount > 1f)
				this.expCount = 1f;

			// forceEnd jumps straight to the final level and experience, hides the level-up marker
			// and returns false.
			if (forceEnd)
			{
				// 強制終了
				this.now_level = resultMaskInfo.level;
				int nextExp = UtilityGame.CalcNextLvExp(wData.rare, this.now_level, wData.chara_race);
				int expVal = UtilityGame.CalcExpFromTotalExp(wData.rare, resultMaskInfo.exp, wData.chara_race);
				if (wData.max_level != this.now_level)
				{
					this.expRatio = (float)expVal / nextExp;
					this.nextExpNum = nextExp - expVal;
				}
				else
				{
					this.expRatio = 0f;
					this.nextExpNum = 0;
				}
				this.levelupMark = false;
				this.levelNum = this.now_level;

				this.expCount = 0;
			}
			else if (this.isLevelUp == false)
			{
				// LvUPなし

				int nextExp = UtilityGame.CalcNextLvExp(wData.rare, this.now_level, wData.chara_race);
				int beforeExpVal = UtilityGame.CalcExpFromTotalExp(wData.rare, resultMaskInfo.beforeExp, wData.chara_race);
				int nowExpVal = UtilityGame.CalcExpFromTotalExp(wData.rare, resultMaskInfo.exp, wData.chara_race);

				if (1f <= this.expCount)
				{
					// 終了
					this.expRatio = (float)nowExpVal / nextExp;
					this.nextExpNum = nextExp - nowExpVal;
					this.levelupMark = false;
					this.levelNum = this.now_level;

					this.expCount = 0;
				}
				else
				{
					// 更新中
					this.expRatio = Mathf.Lerp((float)beforeExpVal / nextExp, (float)nowExpVal / nextExp, this.expCount);
					// Example: nextExp 100, before 20, now 60 and expCount 0.5 give a ratio of
					// lerp(0.2, 0.6, 0.5) = 0.4 and a remaining count of lerp(80, 40, 0.5) = 60.
					this.nextExpNum = (int)(Mathf.Lerp(nextExp - beforeExpVal, nextExp - nowExpVal, this.expCount));
					this.levelNum = this.now_level;

					inProgress = true;
				}
			}
			else
			{
				// Level-ups run in three phases, picked by now_level: filling from the starting
				// experience to full, filling whole intermediate levels, then filling the final
				// level from empty up to the gained experience. Going from level 3 to level 5
				// takes about three seconds.
				if (this.now_level == resultMaskInfo.beforeLevel)
				{
					// レベルアップ直後

					int nextExp = UtilityGame.CalcNextLvExp(wData.rare, this.now_level, wData.chara_race);
					int beforeExpVal = UtilityGame.CalcExpFromTotalExp(wData.rare, resultMaskInfo.beforeExp, wData.chara_race);

					if (1f <= this.expCount)
					{
						// 終了
						this.now_level = this.now_level + 1;
						// A full gauge raises now_level and shows the level-up marker, so the next
						// call falls into the intermediate branch or the final branch.
						this.expRatio = 1;
						this.nextExpNum = 0;
						this.levelupMark = false;
						this.levelupMark = true;

						this.expCount = 0;
					}
					else
					{

						// 更新中
						this.expRatio = Mathf.Lerp((float)beforeExpVal / nextExp, 1f, this.expCount);
						this.nextExpNum = (int)(Mathf.Lerp(nextExp - beforeExpVal, 0, this.expCount));
					}
					this.levelNum = this.now_level;

					inProgress = true;
				}
				else if (this.now_level == resultMaskInfo.level)
				{
					// レベルアップ処理終了
					int nextExp = UtilityGame.CalcNextLvExp(wData.rare, this.now_level, wData.chara_race);
					int nowExpVal = UtilityGame.CalcExpFromTotalExp(wData.rare, resultMaskInfo.exp, wData.chara_race);
					if (wData.max_level != this.now_level)
					{
						// When the final level holds no experience, this phase ends at once and
						// the call returns false.
						if (1f <= this.expCount || nowExpVal == 0 || forceEnd)
						{
							// プラス分も終了 or なしならすぐ終わる
							this.expRatio = (float)nowExpVal / nextExp;
							this.nextExpNum = nextExp - nowExpVal;
						}
						else
						{
							// 更新中
							this.expRatio = Mathf.Lerp(0, (float)nowExpVal / nextExp, this.expCount);

							if (this.now_level > resultMaskInfo.beforeLevel)
							{
								this.nextExpNum = (int)(Mathf.Lerp(nextExp, nextExp - nowExpVal, this.expCount));
							}
							else
							{
								int beforeExpVal = UtilityGame.CalcExpFromTotalExp(wData.rare, resultMaskInfo.beforeExp, wData.chara_race);
								this.nextExpNum = (int)(Mathf.Lerp(nextExp - beforeExpVal, nextExp - nowExpVal, this.expCount));
							}

							inProgress = true;
						}
					}
					else
					{
						this.expRatio = 0f;
						this.nextExpNum = 0;
					}
					this.levelNum = this.now_level;
				}
				else
				{
					// レベルアップ中
					int nextExp = UtilityGame.CalcNextLvExp(wData.rare, this.now_level, wData.chara_race);
					if (1f <= this.expCount)
					{
						this.now_level = this.now_level + 1;
						this.expRatio = 1f;
						this.nextExpNum = 0;
						this.levelupMark = false;
						this.levelupMark = true;

						this.expCount = 0;
					}
					else
					{
						// 更新中
						this.expRatio = this.expCount;
						// An intermediate level goes from empty to full, so the ratio is expCount
						// itself and the remaining count drops from nextExp to 0.
						this.nextExpNum = (int)(Mathf.Lerp(nextExp, 0f, this.expCount));
					}

					this.levelNum = this.now_level;
					inProgress = true;
				}
			}

		}
		return inProgress;
	}

	/// <summary>
	/// 空表示
	/// </summary>
	public void SetEmptyView()
	{
		// With the stored result cleared, UpdateParam does nothing until SetParam is called again.
		this._resultMaskInfo = null;
		this.maskName = "---";
		this.levelNum = 0;
		this.expRatio = 0;
		this.nextExpNum = 0;
		this.levelupMark = false;

		this.isLevelUp = false;
		this.congenialMatched = false;
	}
	/// <summary>
	/// 未装備表示
	/// </summary>
	public void SetNoneMaskView()
	{
		// Clearing the stored result also stops UpdateParam here; the label comes from the message
		// table.
		this._resultMaskInfo = null;
		string label = Messages.get(this.transform, "MaskName.NoneMask");
		this.maskName = label;
		this.levelNum = 0;
		this.expRatio = 0;
		this.nextExpNum = 0;
		this.levelupMark = false;
		this.congenialMatched = false;
	}

	/// <summary>
	/// 開始
	/// </summary>
	protected override void awakeControll()
	{
		//UI部品取得
		this.mask_name = this.getWidget<UILabel>("mask_name");
		this.mask_lv = this.getWidget<UILabel>("mask_lv");
		this.gauge_exp = this.getWidgetContainer<UISlider>("gauge_exp");
		this.num_next = this.getWidget<UILabel>("num_next");

		// Both markers start hidden; afterward only the level-up phases and the congenial flag
		// show them.
		Transform objLevelup = this.findTransform("levelup");
		if (objLevelup != null)
		{
			this.levelup = objLevelup.gameObject;
			NGUITools.SetActive(this.levelup, false);
		}
		Transform objBonus = this.findTransform("bonus");
		if (objBonus != null)
		{
			this.bonus = objBonus.gameObject;
			NGUITools.SetActive(this.bonus, false);
		}
	}

	/// <summary>
	/// 開始
	/// </summary>
	protected override void startControll()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void updateControll()
	{
	}

	/// <summary>
	/// 終了
	/// </summary>
	protected override void destroyControll()
	{
	}

}
