using System;

/// <summary>
/// The step before a quest and after it. Built with a quest to start, it loads the dummy
/// location (where QuestStart puts its loaders), runs the quest start chain (start id, stamina or
/// battle points, quest start) and moves to the quest state; on an error it goes back (the back
/// action, or the lobby). Built with the quest just played or its result, it returns to the lobby.
/// </summary>
public class LLState_QuestCheck : ILLState
{
	public QuestCheckTelegram telegram;
	public QuestResultTelegram resultTelegram;
	public Action backAction;
	private bool mIsQuestEnd;
	private bool mLoaded;

	/// <summary>A quest to start in the mode: the helper, the quest's name and the team every mode sends.</summary>
	private LLState_QuestCheck(Define.eGameMode gamemode, QuestCooper friend, string questName, int selectDeck, Action backAction)
	{
		telegram = new QuestCheckTelegram()
		{
			friend = friend,
			questName = questName,
			selectDeck = selectDeck,
			gamemode = gamemode,
		};
		this.backAction = backAction;
		// The result screens choose the end call by this mode (LSUser_QuestResult, LSUser_PvpResult).
		PvpResult.gamemode = gamemode;
	}

	public LLState_QuestCheck(int mapid, int partid, int questid, QuestCooper friend, string questName, int selectDeck, Action backAction)
		: this(Define.eGameMode.Normal, friend, questName, selectDeck, backAction)
	{
		telegram.mapid = mapid;
		telegram.partid = partid;
		telegram.questid = questid;
	}

	/// <summary>PVP24 battle against a rival (ghost): the ranking it counts for and the rival's ids.</summary>
	public LLState_QuestCheck(QuestCooper friend, string questName, int selectDeck, int ranking_id, string rival_id, string rivalFriend_id, Action backAction)
		: this(Define.eGameMode.Pvp24Ghost, friend, questName, selectDeck, backAction)
	{
		telegram.ranking_id = ranking_id;
		telegram.rival_id = rival_id;
		telegram.rivalFriend_id = rivalFriend_id;
	}

	/// <summary>PVP24 battle against the boss that has arrived: its part and quest, and the ranking it counts for.</summary>
	public LLState_QuestCheck(int partid, int questid, QuestCooper friend, string questName, int selectDeck, int ranking_id, Action backAction)
		: this(Define.eGameMode.Pvp24Boss, friend, questName, selectDeck, backAction)
	{
		telegram.partid = partid;
		telegram.questid = questid;
		telegram.ranking_id = ranking_id;
	}

	/// <summary>PVP23 stage battle against a rival (ghost) of the district (its id and number), in the district's timer period.</summary>
	public LLState_QuestCheck(string districtIndex, string timer_id, int district_id, QuestCooper friend, string questName, int selectDeck, string rival_id, string rivalFriend_id, Action backAction)
		: this(Define.eGameMode.Pvp23Ghost, friend, questName, selectDeck, backAction)
	{
		telegram.districtIndex = districtIndex;
		telegram.district_id = district_id;
		telegram.timer_id = timer_id;
		telegram.rival_id = rival_id;
		telegram.rivalFriend_id = rivalFriend_id;
	}

	/// <summary>PVP23 battle against a boss quest of the district (its id and number), in the district's (or raid's) timer period.</summary>
	public LLState_QuestCheck(string districtIndex, string timer_id, int district_id, int questid, QuestCooper friend, string questName, int selectDeck, Action backAction)
		: this(Define.eGameMode.Pvp23Boss, friend, questName, selectDeck, backAction)
	{
		telegram.districtIndex = districtIndex;
		telegram.district_id = district_id;
		telegram.timer_id = timer_id;
		telegram.questid = questid;
	}

	/// <summary>Mock battle against a friend's deck (the rival's id); no helper.</summary>
	public LLState_QuestCheck(string rival_id, string questName, int selectDeck, Action backAction)
		: this(Define.eGameMode.FriendBattle, null, questName, selectDeck, backAction)
	{
		telegram.rival_id = rival_id;
	}

	public LLState_QuestCheck(Quest quest)
	{
		telegram = quest != null ? quest.questtelegram : null;
		mIsQuestEnd = true;
	}

	public LLState_QuestCheck(QuestResultTelegram result)
	{
		resultTelegram = result;
		mIsQuestEnd = true;
	}

	public override UnityEngine.GameObject location_instance
	{
		get { return mLoaded && LocationEntityBase<DummyLocation>.getInstance() != null ? LocationEntityBase<DummyLocation>.getInstance().gameObject : null; }
	}

	public override void Execute()
	{
		if (mIsQuestEnd)
		{
			BackGroundFrame.next_state = new LLState_Lobby();
			RemoveLocation();
			return;
		}
		LocationEntityBase<DummyLocation>.LoadLocation(() =>
		{
			mLoaded = true;
			// A matched coop quest starts in one call with its partners, which takes the stamina and enters the quest.
			if (telegram.matchingflg)
			{
				if (telegram.profile == null) telegram.profile = ParameterUserProfile.OwnerProfile;
				QuestStart.callQuestStartMatching(telegram, null, back);
				return;
			}
			// The mock battle publishes no start id and spends nothing: its chain is the battle start alone.
			QuestStart.StartQuestStep step = telegram.gamemode == Define.eGameMode.FriendBattle ? QuestStart.StartQuestStep.STARTQUEST : QuestStart.StartQuestStep.STARTID_PUBLISH;
			QuestStart.stepCallQuestStart(telegram, step, () =>
			{
				// The profile as the quest starts: the result measures the exp gained and the level up from it.
				if (telegram.profile == null) telegram.profile = ParameterUserProfile.OwnerProfile;
				BackGroundFrame.next_state = new LLState_Quest(telegram);
				RemoveLocation();
			}, back);
		});
	}

	void back()
	{
		RemoveLocation();
		if (backAction != null)
		{
			backAction();
		}
		else
		{
			BackGroundFrame.next_state = new LLState_Lobby();
		}
	}

	public override void Close()
	{
		if (mLoaded)
		{
			mLoaded = false;
			LocationEntityBase<DummyLocation>.ClearLocation();
		}
	}
}
