/*
 * Runs the PvP24 battle result animation: credits counted up, the player exp bar with any
 * level-ups, the exp of up to three masks, an optional mask level-up bonus dialog and finally the
 * ranking points. SetParam loads the result and starts the COIN step. updateControll then advances
 * mStep in the order COIN, EXP, MASKEXP, MASKLVUPBONUS, POINT, END, which differs from the enum
 * order. Each counter runs from 0 to 1 over about one second and drives a lerp, and OnOkButton
 * skips the current step by forcing its counter to 1. At END the OK button calls
 * ReqStrongEnemyDrama on Pvp24QuestResultRoot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pvp24QuestResult : UIControllBase
{
	enum eStep
	{
		INIT = 0,
		COIN,
		EXP,
		MASKEXP,
		MASKLVUPBONUS,
		POINT,
		END,
	}
	
	/// <summary>
	/// Stays INIT, where updateControll does nothing, until SetParam is called.
	/// </summary>
	private eStep mStep = eStep.INIT;

	// ゴールドの処理
	private int mGetCoin;
	/// <summary>
	/// Progress of the credit count-up, from 0 to 1, raised by Time.deltaTime each frame and used
	/// as the lerp factor.
	/// </summary>
	private float mCoinCount;
	/// <summary>
	/// Makes the looping sound start only once per count-up.
	/// </summary>
	private bool mIsCoinSE;

	// ランキングポイントの処理
	private int mGetRankingP;
	private float mRankingPCount;
	private bool mIsRankingPSE;

	// レベルの処理
	private int mGetExp;
	/// <summary>
	/// Value from CalcUserTotalExp for the current level; subtracted from the profile's total exp
	/// to get progress inside the level.
	/// </summary>
	private int mTotalLevelExp;
	/// <summary>
	/// Exp span of the current level; zero or less shows "-" and an empty gauge.
	/// </summary>
	private int mNextLevelExp;
	private int mHaveNextLevelExp;
	
	private int mLevelBefore;
	
	// レベルアップ
	private bool mIsLevelUp = false;
	private int mLevelAfter;

	private float mExpCount;
	/// <summary>
	/// Exp beyond the current level, reused as the gain after the bar rolls over to the next level.
	/// </summary>
	private int mCarryOverExp;
	private bool mIsExpSE;

	private bool mIsLevelUpEnd;

	/// <summary>
	/// Set once the level-up dialog is opened; EXP then waits for it to close, and the OK button
	/// cannot leave EXP meanwhile.
	/// </summary>
	private bool mIsCallLevelUpDialog;
	
	// マスクの処理
	private bool mMaskExpForceEnd;
	
	/// <summary>
	/// True while the mask bonus dialog is open; cleared by that dialog's close action.
	/// </summary>
	private bool mIsCallMaskBonusDialog;

	// ---------------------------------------
	// UIコンポーネント

	private UILabel text_stage;
	private UILabel credit_number;
	private UILabel ranking_number;
	private UISlider gauge_exp;
	private UILabel num_next;
	private Animator levelup;
	private UIButton ok_btn;

	// ---------------------------------------

	private Pvp24QuestResultRoot pvp24QuestResultRoot;
	
	// ---------------------------------------
	// マスク演出
	private List<QuestResultMaskExp> mMaskState = new List<QuestResultMaskExp>();
	private MaskLvUpBonusDialog maskLvUpBonusDialog;
	
	/// <summary>
	/// True when at least one shown mask gained exp; without it the mask step is skipped.
	/// </summary>
	private bool mMaskGetExp;
	private bool mIsMaskExpSE;
	private bool mIsMaskExpClicked;
	
	// ---------------------------------------
	private Pvp24QuestEndResult _pvp24QuestEndResult;
	
	public void SetReceiver(Pvp24QuestResultRoot root)
	{
		pvp24QuestResultRoot = root;
	}
	
	public void SetMaskLvUpBonusDialog(MaskLvUpBonusDialog dialog)
	{
		maskLvUpBonusDialog = dialog;
		// The close action clears the flag that holds the MASKLVUPBONUS step, and UpdateMaskExp
		// uses this dialog, so it must be set before the mask step is reached.
		maskLvUpBonusDialog.SetCloseAciont(() =>
		{
			mIsCallMaskBonusDialog = false;
		});
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void SetParam(Pvp24QuestEndResult data)
	{
		_pvp24QuestEndResult = data;

		text_stage.text = string.Format("{0}戦目", SystemBase<QuestManager>.Instance.PvpBattleCount);

		// Starts COIN with both counters and labels at zero; needs awakeControll to have found the
		// widgets.
		mGetCoin = _pvp24QuestEndResult.status.money;
		mGetRankingP = _pvp24QuestEndResult.addRankingPoint;

		mStep = eStep.COIN;
		mCoinCount = 0.0f;
		mRankingPCount = 0.0f;
		mExpCount = 0.0f;

		credit_number.text = string.Format("{0}", 0);
		ranking_number.text = string.Format("{0}P", 0);

		// InitExpData computes the gain from the profile in mQuestCheckTelegram, so the gain is
		// right only while that profile has not yet been replaced by the reloaded one, as
		// Pvp24Popup's OK handler does.
		InitExpData();

		InitMaskExpData();

		mMaskExpForceEnd = false;
		mIsCallMaskBonusDialog = false;
	}
	
	private void OnOkButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		switch (mStep)
		{
		case eStep.COIN:
			if (mCoinCount < 1.0f)
			{
				mCoinCount = 1.0f;
			}
			break;
		case eStep.POINT:
			if (mRankingPCount < 1.0f)
			{
				mRankingPCount = 1.0f;
			}
			break;
		case eStep.EXP:
			if (mExpCount < 1.0f)
			{
				// Skipping a level-up jumps straight to mLevelAfter: the effect plays once,
				// progress is taken from entry "0" of the Pvp24QuestEndResult settings table, and
				// the gain is zeroed, so the next UpdateExp shows the final state and opens the
				// level-up dialog.
				if (mIsLevelUp)
				{
					NGUITools.SetActive(levelup.gameObject, false);
					NGUITools.SetActive(levelup.gameObject, true);
					SystemBase<AudioManager2>.Instance.ReqSE("se_LevelUp");

					mTotalLevelExp = UtilityGame.CalcUserTotalExp(mLevelAfter);
					mNextLevelExp = UtilityGame.CalcUserNextExp(mLevelAfter);

					// 新たにAll取得しなければ必要
					var profileAll = ISettingGetter<JsonData_Pvp24QuestEndDummy, Pvp24QuestEndResult>.GetAll();
					Pvp24QuestEndResult data = profileAll["0"];
					mHaveNextLevelExp = (int)(data.status.exp) - mTotalLevelExp;

					mGetExp = 0;
				}

				mExpCount = 1.0f;
			}
			else if (!mIsCallLevelUpDialog)
			{
				mStep = eStep.MASKEXP;
			}
			break;
		case eStep.MASKEXP:
			// The first press only sets force-end, which is then passed to every mask's
			// UpdateParam.
			if (!mMaskExpForceEnd && !mIsMaskExpClicked)
			{
				mIsMaskExpClicked = true;
				mMaskExpForceEnd = true;
			}
			break;
		case eStep.END:
			if (pvp24QuestResultRoot != null)
			{
				pvp24QuestResultRoot.ReqStrongEnemyDrama();
			}
			break;
		}
	}
	
	private void UpdateCoin()
	{
		if (null == credit_number)
		{
			return; // 暗黙警告消し
		}
		
		if (!mIsCoinSE && 0 < mGetCoin)
		{
			SystemBase<AudioManager2>.Instance.ReqSELoop("se_MixExp");
			mIsCoinSE = true;
		}
		
		// Example: 200 credits at counter 0.25 shows 50.
		int shownCoin = Utility.RoundToInt(Mathf.Lerp(0.0f, mGetCoin, mCoinCount));
		credit_number.text = string.Format("{0}", shownCoin);
		mCoinCount += Time.deltaTime;
		// The exact total is written once the counter passes 1, so rounding in the lerp never
		// leaves a wrong final number.
		if(mCoinCount > 1.0f)
		{
			mCoinCount = 1.0f;
			credit_number.text = string.Format("{0}", mGetCoin);
			SystemBase<AudioManager2>.Instance.StopSELoop();
		}
	}
	
	private void UpdatePoint()
	{
		if (null == ranking_number)
		{
			return; // 暗黙警告消し
		}

		if (!mIsRankingPSE && 0 < mGetRankingP)
		{
			SystemBase<AudioManager2>.Instance.ReqSELoop("se_MixExp");
			mIsRankingPSE = true;
		}

		int shownPoints = Utility.RoundToInt(Mathf.Lerp(0.0f, mGetRankingP, mRankingPCount));
		ranking_number.text = string.Format("{0}P", shownPoints);
		mRankingPCount += Time.deltaTime;
		if(mRankingPCount > 1.0f)
		{
			mRankingPCount = 1.0f;
			ranking_number.text = string.Format("{0}P", mGetRankingP);
			SystemBase<AudioManager2>.Instance.StopSELoop();
		}
	}

	private void InitExpData()
	{
		if (_pvp24QuestEndResult == null)
		{
			return;
		}
		
		mGetExp = _pvp24QuestEndResult.status.exp - (int)SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile.exp;
		mIsLevelUp = _pvp24QuestEndResult.isLevelUp;
		mLevelBefore = SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile.level;
		if ( mIsLevelUp )
		{
			mLevelAfter = _pvp24QuestEndResult.status.level;
		}
		mTotalLevelExp = UtilityGame.CalcUserTotalExp(mLevelBefore);
		mNextLevelExp = UtilityGame.CalcUserNextExp(mLevelBefore);
		mHaveNextLevelExp = (int)(SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile.exp) - mTotalLevelExp;
		if (0 < mNextLevelExp)
		{
			// Example: a span of 100 with 70 earned shows 30 to go and a 0.7 gauge.
			num_next.text = string.Format("{0}", mNextLevelExp - mHaveNextLevelExp);
			gauge_exp.value = (float)mHaveNextLevelExp / (float)mNextLevelExp;
		}
		else
		{
			num_next.text = string.Format("-");
			gauge_exp.value = 0.0f;
		}
	}

	private void UpdateExp()
	{
		if (null == num_next )
		{
			return; // 暗黙警告消し
		}
		if ( null == gauge_exp )
		{
			return;
		}

		if (!mIsExpSE && 0 < mGetExp)
		{
			SystemBase<AudioManager2>.Instance.ReqSELoop("se_MixExp");
			mIsExpSE = true;
		}
		
		// expToNext is the exp still needed for the next level and expLeftAfterGain what would
		// remain after the gain. A negative expLeftAfterGain means the gain overflows into the next
		// level, and the surplus is kept as carry-over.
		int expToNext = mNextLevelExp - mHaveNextLevelExp;
		int expLeftAfterGain = expToNext - mGetExp;
		if (0>expLeftAfterGain)
		{
			// Example: 30 needed with 50 gained gives expLeftAfterGain = -20, so 20 carries over and
			// the bar fills.
			mCarryOverExp = Mathf.Abs(expLeftAfterGain);
			expLeftAfterGain = 0;
		}
		else if (mIsLevelUp && mExpCount>=1.0f)
		{
			// レベルアップダイアログを最後に出す
			if (!mIsCallLevelUpDialog)
			{
				LevelUpDialogController.setActive();
				mIsCallLevelUpDialog = true;
				
				SystemBase<AudioManager2>.Instance.StopSELoop();
				mIsLevelUpEnd = true;
			}
		}
		else if(mExpCount >= 1.0f) 
		{
			SystemBase<AudioManager2>.Instance.StopSELoop();
			mIsLevelUpEnd = true;
		}
		if (mNextLevelExp <= 0)
		{
			SystemBase<AudioManager2>.Instance.StopSELoop();
			num_next.text = string.Format("-");
			gauge_exp.value = 0.0f;
			return;
		}
		
		// The label counts down from expToNext to what is left after the gain; for example, 30 to
		// go with 20 gained shows 30 falling to 10.
		int shownExp = Utility.RoundToInt(Mathf.Lerp(expToNext, expLeftAfterGain, mExpCount));
		num_next.text = string.Format("{0}", shownExp);
		float gaugeFrom = (float)mHaveNextLevelExp / (float)mNextLevelExp;
		
		// The gauge target is capped at full because any overflow is shown after the roll-over
		// below.
		float gaugeTo = ((float)mHaveNextLevelExp + (float)mGetExp) / (float)mNextLevelExp;
		if(gaugeTo > 1.0f)
			gaugeTo=1.0f;
		
		gauge_exp.value = Mathf.Lerp( gaugeFrom, gaugeTo, mExpCount);
		// Reaching zero means the bar is full: the carry-over becomes the new gain, the level
		// rises by one, progress restarts at 0 and the counter resets, so a large gain repeats the
		// fill once per level. Example: 30 to go with 50 gained fills the bar, then 20 runs into
		// the next level.
		if(shownExp <= 0)
		{
			mGetExp = mCarryOverExp;
			mLevelBefore++;
			mTotalLevelExp = UtilityGame.CalcUserTotalExp(mLevelBefore);
			mNextLevelExp = UtilityGame.CalcUserNextExp(mLevelBefore);
			mHaveNextLevelExp = 0;
			// Deactivating and then activating the object restarts the level-up animation.
			NGUITools.SetActive(levelup.gameObject, false);
			NGUITools.SetActive(levelup.gameObject, true);
			SystemBase<AudioManager2>.Instance.ReqSE("se_LevelUp");
			mExpCount = 0f;
		}
		mExpCount += Time.deltaTime;
		if(mExpCount > 1.0f) {
			mExpCount = 1.0f;
		}
	}

	// マスク演出Init
	private void InitMaskExpData()
	{
		if (_pvp24QuestEndResult == null)
		{
			return;
		}

		if (_pvp24QuestEndResult.maskInfoList == null)
		{
			return;
		}
		mMaskGetExp = false;
		// Slot i shows the mask info with memberIndex i+1; it needs all three mMaskState entries,
		// which awakeControll adds.
		for (int i = 0; i < 3; i++)
		{
			// 自分のメンバーか
			EndQuestResultMaskInfoList maskInfo = System.Array.Find(_pvp24QuestEndResult.maskInfoList, (c) => c.memberIndex == i+1);
			
			if (mMaskState[i] != null)
			{
				if (maskInfo != null)
				{
					Debug.Log("maskInfo.memberIndex = {0},maskInfo.inventoryMstId = {1}",maskInfo.memberIndex, maskInfo.inventoryMstId);
					
					MstMonster mstMonster = MstMonsterGetter.GetMstMonster(maskInfo.inventoryMstId);
					
					// マスク以外かどうか
					if (mstMonster != null && mstMonster.chara_race == 1)
					{
						mMaskState[i].SetParam(maskInfo);

						if (maskInfo.beforeExp < maskInfo.exp)
						{
							mMaskGetExp = true;
						}
					}
					else
					{
						mMaskState[i].SetEmptyView();
					}
				}
				else
				{
					mMaskState[i].SetEmptyView();
				}
			}
		}

		mIsMaskExpClicked = false;
	}
	
	// マスク演出Update
	private void UpdateMaskExp()
	{
		if (_pvp24QuestEndResult.maskInfoList != null &&
		    mMaskGetExp)
		{
			if (!mIsMaskExpSE)
			{
				SystemBase<AudioManager2>.Instance.ReqSELoop("se_MixExp");
				mIsMaskExpSE = true;
			}
			
			// Set when any mask still returns true from UpdateParam; the step finishes on the
			// first frame when none does.
			bool allEnd = false;
			for (int i = 0; i < 3; i++)
			{
				if (mMaskState[i] != null && mMaskState[i].UpdateParam(mMaskExpForceEnd))
				{
					allEnd = true;
				}
			}
			
			if (!allEnd)
			{
				SystemBase<AudioManager2>.Instance.StopSELoop();
				SystemBase<AudioManager2>.Instance.StopAll();
				// The bonus dialog reports whether it has anything to show; if not, MASKLVUPBONUS
				// moves on at once.
				mIsCallMaskBonusDialog = maskLvUpBonusDialog.SetParam(_pvp24QuestEndResult.maskInfoList);
				maskLvUpBonusDialog.SetView(mIsCallMaskBonusDialog);
				Debug.Log("mIsCallMaskBonusDialog {0}", mIsCallMaskBonusDialog);
				mStep = eStep.MASKLVUPBONUS;
			}
		}
		else
		{
			// With no mask list or no mask exp gained, the mask animation is skipped.
			mStep = eStep.MASKLVUPBONUS;
		}
	}
	
	protected override void awakeControll()
	{
		text_stage = this.getWidget<UILabel>("text_stage");
		credit_number = this.getWidget<UILabel>("credit_number");
		ranking_number = this.getWidget<UILabel>("ranking_number");
		gauge_exp = this.getWidgetContainer<UISlider>("gauge_exp");
		num_next = this.getWidget<UILabel>("num_next");

		Transform levelupTrans = findTransform("levelup");
		if (null != levelupTrans)
		{
			levelup = levelupTrans.gameObject.GetComponent<Animator>();
			if (null != levelup)
			{
				NGUITools.SetActive(levelup.gameObject, false);
			}
		}

		ok_btn = this.getWidgetContainer<UIButton>("ok_btn");
		if (null != ok_btn)
		{
			AddEventTrigger(ok_btn.gameObject, this, "OnOkButton", "onClick");
		}

		// マスクのComponent追加
		for (int i = 0; i < 3; i++)
		{
			// Looks up mask_01 to mask_03; a missing one adds null so list indexes still match
			// member slots.
			Transform maskTrans =
				findTransform(string.Format("mask_{0:00}", i + 1));
			if (null != maskTrans)
			{
				QuestResultMaskExp script = maskTrans.gameObject.AddComponent<QuestResultMaskExp>();
				mMaskState.Add(script);
			}
			else
			{
				mMaskState.Add(null);
			}
		}
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		switch (mStep)
		{
		case eStep.COIN:
			UpdateCoin();
			// COIN leads to EXP; the ranking points come last, after the mask steps.
			if (mCoinCount >= 1.0f)
			{
				// 経験値へ
				mStep = eStep.EXP;
			}
			break;
		case eStep.POINT:
			UpdatePoint();
			if (mRankingPCount >= 1.0f)
			{
				mStep = eStep.END;
			}
			break;
		case eStep.EXP:
			UpdateExp();
			
			if (mIsCallLevelUpDialog)
			{
				if (LevelUpDialogController.IsClose())
				{
					// マスク演出へ
					mStep = eStep.MASKEXP;
				}
			}
			else if (mIsLevelUpEnd)
			{
				// マスク演出へ
				mStep = eStep.MASKEXP;
			}
			break;
		case eStep.MASKEXP:
			UpdateMaskExp();
			break;
		case eStep.MASKLVUPBONUS:
			// Held here until the mask bonus dialog closes; then all sounds stop and the ranking
			// points count up.
			if (!mIsCallMaskBonusDialog)
			{
				SystemBase<AudioManager2>.Instance.StopSELoop();
				SystemBase<AudioManager2>.Instance.StopAll();

				// ランキングへ
				mStep = eStep.POINT;
			}
			break;
		case eStep.END:
			break;
		}
	}

	protected override void destroyControll() { }
}
