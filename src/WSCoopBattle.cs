using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The coop side of a matched battle (added to the Quest object when matchingflg is on). It keeps
/// whose turn it is, the input and continue timers, and the game/main steps each side has
/// reached: every step this side sends is recorded, the partner's arrive through ReceiveStep, and
/// syncCheckStep passes, once for each step sent, when the partner has reached the step this side
/// sent last, or when the given number of seconds has gone by without it (a partner that dropped
/// out does not stop the battle). With no partner in the room every sync passes at once.
/// </summary>
public class WSCoopBattle : SystemBase<WSCoopBattle>
{
	public enum SyncStepType
	{
		GAME_STEP,
		MAIN_STEP,
	}

	/// <summary>Seconds a player has for the shot of a turn.</summary>
	public float InputTime = 30f;
	/// <summary>Seconds the host has to decide on a continue.</summary>
	public float ContinueTime = 30f;

	public bool mIsHost;
	public bool mIsMyTurn = true;
	public bool mIsInputFlg;
	public bool mIsContinue;
	public bool mIsInputPause;
	/// <summary>This player is making its move (the chat is closed meanwhile).</summary>
	public bool mIsOperate;
	public float mOperationTimer;
	public float mContinueOperationTimer;
	/// <summary>Whether a partner is in the room.</summary>
	public bool mHasPartner;
	public bool mIsRoomOut;
	public bool mIsQuestEnd;
	public bool mIsRetire;
	/// <summary>Index of the first of this player's characters in the party, and how many it has.</summary>
	public int mMyCharaIndex;
	public int mMyCharaNum = 4;

	private Dictionary<SyncStepType, int> mSentStep = new Dictionary<SyncStepType, int>();
	private Dictionary<SyncStepType, float> mSentTime = new Dictionary<SyncStepType, float>();
	private Dictionary<SyncStepType, int> mPartnerStep = new Dictionary<SyncStepType, int>();
	private BattleSystem.eGSTEP mContinueStep = BattleSystem.eGSTEP.CONTINUE_WAIT;
	private int mBlockEnd = -1;
	private int mPartnerBlockEnd = -1;

	/// <summary>The last launch direction sent, and the continue id sent with a continue.</summary>
	public Vector3 mLaunchDir;
	public string mContinueID = string.Empty;

	void Start()
	{
		Quest quest = LocationEntityBase<Quest>.getInstance();
		if (quest != null)
		{
			mIsHost = quest.host;
		}
	}

	void Update()
	{
		if (mIsInputFlg && !mIsInputPause)
		{
			mOperationTimer -= Time.deltaTime;
			if (mOperationTimer <= 0f)
			{
				mOperationTimer = 0f;
				forceInputEnd();
			}
		}
		if (mIsContinue && mContinueOperationTimer > 0f)
		{
			mContinueOperationTimer = Mathf.Max(0f, mContinueOperationTimer - Time.deltaTime);
		}
	}

	//----------------------------------------------------------------- turn input
	public bool isMyChara(int index)
	{
		return index >= mMyCharaIndex && index < mMyCharaIndex + mMyCharaNum;
	}

	public void startInput()
	{
		mIsInputFlg = true;
		mIsOperate = mIsMyTurn;
		mIsInputPause = false;
		mOperationTimer = InputTime;
	}

	public void pauseInput(bool pause)
	{
		mIsInputPause = pause;
	}

	public void endInput()
	{
		mIsInputFlg = false;
		mIsOperate = false;
	}

	/// <summary>The turn's time ran out: the input ends as if the shot had been made.</summary>
	public void forceInputEnd()
	{
		endInput();
	}

	public void sendLaunch(Vector3 dir)
	{
		mLaunchDir = dir;
	}

	public void sendSkillUse(AppCharacter chr)
	{
	}

	/// <summary>The last chat balloon sent: the message and the character saying it.</summary>
	public int mChatMsgId = -1;
	public int mChatCharaId = -1;

	public void sendPatternChat(int msgId, int charaId)
	{
		mChatMsgId = msgId;
		mChatCharaId = charaId;
	}

	//----------------------------------------------------------------- step sync
	public void sendGameStep(BattleSystem.eGSTEP step, bool reset, bool isHost)
	{
		send(SyncStepType.GAME_STEP, (int)step, reset);
	}

	public void sendMainStep(BattleSystem.eMSTEP step, bool reset, bool myTurn)
	{
		send(SyncStepType.MAIN_STEP, (int)step, reset);
	}

	void send(SyncStepType type, int step, bool reset)
	{
		int last;
		if (!reset && mSentStep.TryGetValue(type, out last) && last == step)
		{
			return;
		}
		mSentStep[type] = step;
		mSentTime[type] = Time.time;
	}

	/// <summary>The partner reports the step it has reached.</summary>
	public void ReceiveStep(SyncStepType type, int step)
	{
		mPartnerStep[type] = step;
	}

	/// <summary>Both sides are at the step this side sent last, or timeout seconds have passed: true once for each step sent.</summary>
	public bool syncCheckStep(SyncStepType type, int timeout)
	{
		int sent, partner;
		if (!mSentStep.TryGetValue(type, out sent))
		{
			return false;
		}
		if (!mHasPartner || (mPartnerStep.TryGetValue(type, out partner) && partner == sent) || Time.time - mSentTime[type] >= timeout)
		{
			return mSentStep.Remove(type);
		}
		return false;
	}

	public void sendBlockEnd(int block)
	{
		mBlockEnd = block;
	}

	/// <summary>NEXT_BLOCK once both sides have ended the block, the current step until then.</summary>
	public BattleSystem.eGSTEP syncBlockEnd()
	{
		if (!mHasPartner || mPartnerBlockEnd == mBlockEnd)
		{
			return BattleSystem.eGSTEP.NEXT_BLOCK;
		}
		return SystemBase<BattleSystem>.Instance.GameStep;
	}

	//----------------------------------------------------------------- continue
	public void startContinue()
	{
		mIsContinue = true;
		mContinueOperationTimer = ContinueTime;
		mContinueStep = BattleSystem.eGSTEP.CONTINUE_WAIT;
	}

	/// <summary>The host's decision: ALL_REVIVE with the bought continue id, or END.</summary>
	public void sendContinue(string continueId, BattleSystem.eGSTEP step)
	{
		mContinueID = continueId;
		mContinueStep = step;
	}

	/// <summary>The agreed step after the continue, CONTINUE_WAIT while undecided.</summary>
	public BattleSystem.eGSTEP syncContinue()
	{
		BattleSystem.eGSTEP step = mContinueStep;
		if (step != BattleSystem.eGSTEP.CONTINUE_WAIT)
		{
			mIsContinue = false;
		}
		return step;
	}

	//----------------------------------------------------------------- end
	public void sendRetire()
	{
		mIsRetire = true;
	}

	public void endQuest()
	{
		mIsQuestEnd = true;
		endInput();
	}

	public void requestRoomOut()
	{
		mIsRoomOut = true;
		mHasPartner = false;
	}

	/// <summary>Switches the battle UI to the coop chat.</summary>
	public void switchChatUI()
	{
		if (SystemBase<WSMatchingBattleUI>.Instance != null)
		{
			SystemBase<WSMatchingBattleUI>.Instance.gameObject.SetActive(true);
		}
	}
}
