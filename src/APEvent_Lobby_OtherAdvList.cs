using System;
using UnityEngine;

/// <summary>
/// ストーリー一覧 (story list of the other menu): handler of the location, and on each chapter
/// button (VALVORIAOtherAdvList) the chapter it stands for.
/// </summary>
public class APEvent_Lobby_OtherAdvList : APEvent_Lobby_ChildBase
{
	public string index;
	public bool btnEnable;

	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		return typeof(LLState_Lobby_Other);
	}

	/// <summary>Locked: the chapter's first story (event key, e.g. 103001) has not been played yet.</summary>
	public static bool CheckAdvList(int advKey)
	{
		return !LLState_VSequence.IsPlayed(advKey);
	}

	/// <summary>A chapter: its episodes are listed next.</summary>
	protected void Event_Select_AdvSubList(VALVORIASendMessageTelegram telegram)
	{
		APEvent_Lobby_OtherAdvList ev = telegram.GetComponent<APEvent_Lobby_OtherAdvList>();
		if (ev == null || !ev.btnEnable) {
			return;
		}
		VALVORIAOtherAdvSubList.index = ev.index;
		VALVORIAOtherAdvSubList.name = ev.name;
		changeState(typeof(LLState_Lobby_OtherAdvSubList));
	}
}

/// <summary>
/// The episodes of a story chapter: handler of the location, and on each episode button
/// (VALVORIAOtherAdvSubList) the chapter and quest it stands for.
/// </summary>
public class APEvent_Lobby_OtherAdvSubList : APEvent_Lobby_ChildBase
{
	public string index;
	public string questid;
	public bool btnEnable;

	/// <summary>Locked: the episode's story (event key) has not been played yet.</summary>
	public static bool CheckAdvSubList(int advKey)
	{
		return !LLState_VSequence.IsPlayed(advKey);
	}

	/// <summary>Back to the chapters; this chapter's list goes, so the next chapter's is made anew.</summary>
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		ILocationLoaderOnState self = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Lobby_OtherAdvSubList));
		if (self != null) {
			LocationEntityBase<BackGroundFrame>.RemoveLocation(self);
		}
		return typeof(LLState_Lobby_OtherAdvList);
	}

	/// <summary>An episode: its story is played again, then the lobby comes back.</summary>
	protected void Event_Select_AdvScene(VALVORIASendMessageTelegram telegram)
	{
		APEvent_Lobby_OtherAdvSubList ev = telegram.GetComponent<APEvent_Lobby_OtherAdvSubList>();
		if (ev == null || !ev.btnEnable) {
			return;
		}
		string eventid = "01" + ev.index.PadLeft(2, '0') + ev.questid.PadLeft(3, '0');
		BackGroundFrame.next_state = new LLState_VSequence(eventid, null, new LLState_Lobby());
	}
}
