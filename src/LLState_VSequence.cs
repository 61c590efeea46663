using System;

/// <summary>
/// Plays a story sequence (location VSequence with the event id), then runs the end action and
/// goes on to the next state. Built from a quest state, the event is the quest's opening event;
/// returnState is the state type the sequence was started from.
/// </summary>
public class LLState_VSequence : LLState_Base<VSequence>
{
	private static LLState_VSequence mCurrent;
	public string eventid;
	public Type returnState;
	public Action onEnd;
	public ILocationLoaderOnState nextState;

	public LLState_VSequence(string eventid, Action onEnd, ILocationLoaderOnState nextState)
	{
		this.eventid = eventid;
		this.onEnd = onEnd;
		this.nextState = nextState;
		callback = setEvent;
	}

	public LLState_VSequence(Type returnState, Action onEnd, ILocationLoaderOnState nextState)
	{
		LLState_Quest quest = nextState as LLState_Quest;
		this.eventid = quest != null ? VSequence.parseEventIdFromQuest(quest.questtelegram) : "0";
		this.returnState = returnState;
		this.onEnd = onEnd;
		this.nextState = nextState;
		callback = setEvent;
	}

	void setEvent()
	{
		mCurrent = this;
		int id;
		int.TryParse(eventid, out id);
		VSequence location = LocationEntityBase<VSequence>.getInstance();
		location.eventid = id;
		LocationEntityBase<VSequence_UI>.LoadLocation(null);
		location.OnLoaded += () => {
			player = new LoadSequence(location);
			location.StartCoroutine(player.Play());
		};
	}

	/// <summary>The sequence that plays.</summary>
	public static LoadSequence player { get; private set; }

	public override void Close()
	{
		base.Close();
		LocationEntityBase<VSequence_UI>.ClearLocation();
		player = null;
	}

	/// <summary>The sequence has ended: runs the end action and moves to the next state.</summary>
	public static void callStateEnd()
	{
		LLState_VSequence state = mCurrent;
		mCurrent = null;
		if (state == null)
		{
			return;
		}
		Played(state.eventid);
		if (state.onEnd != null)
		{
			state.onEnd();
		}
		if (state.nextState != null)
		{
			BackGroundFrame.next_state = state.nextState;
		}
	}

	static readonly string PLAYED_KEY = "VSequence.played";

	/// <summary>Keeps the event among the stories played (the story list unlocks them).</summary>
	static void Played(string eventid)
	{
		int id;
		if (!int.TryParse(eventid, out id) || IsPlayed(id)) {
			return;
		}
		string played = UnityEngine.PlayerPrefs.GetString(PLAYED_KEY, string.Empty);
		UnityEngine.PlayerPrefs.SetString(PLAYED_KEY, played + id + ",");
		UnityEngine.PlayerPrefs.Save();
	}

	/// <summary>Whether the story of that event has been played to its end.</summary>
	public static bool IsPlayed(int eventid)
	{
		return Array.IndexOf(UnityEngine.PlayerPrefs.GetString(PLAYED_KEY, string.Empty).Split(','), eventid.ToString()) >= 0;
	}
}
