using UnityEngine;

/// <summary>
/// The coop team check before a matched quest (UI_layout_coopteam_check). Opening it asks the matching server for a
/// room for the chosen sub-quest (APEvent_Lobby_Coop.current_questsub); its status then holds the room (host, port,
/// server version, password, room id, whether this player hosts) and, once WSMatchingView has connected, the room
/// itself, which the partners of the matching join. Once the host has sent the quest start (the start press,
/// APEvent_Lobby_CoopCheckStart), the quest starts (LLState_QuestCheck with the matching's telegram).
/// </summary>
public class CheckStartMenu : MonoBehaviour
{
	public class Status
	{
		public string mHost;
		public int mPort;
		public string mServerVersion;
		public string mPass;
		public string mRoomId;
		public bool mUserHost;
		public Room mClient;
		public bool mIsQuestStart;
	}

	public Status status = new Status();
	private CoopMatching mMatching;
	private bool mPartnersJoined;
	private bool mStarted;

	void Start()
	{
		// Load_CheckStart_Host: the player who chose the sub-quest hosts the room.
		status.mUserHost = true;
		QuestListSub sub = APEvent_Lobby_Coop.current_questsub;
		LoadJsons_CoopMatching matching = gameObject.AddComponent<LoadJsons_CoopMatching>();
		matching.map_id = int.Parse(sub.mapId);
		matching.part_id = int.Parse(sub.partId);
		matching.quest_id = int.Parse(sub.questId);
		matching.onFinish = OnMatching;
		gameObject.AddComponent<WSMatchingView>();
	}

	void OnMatching(CoopMatching room)
	{
		if (room == null)
		{
			return;
		}
		mMatching = room;
		status.mPort = room.port;
		status.mServerVersion = room.serverVersion;
		status.mPass = room.pass;
		status.mRoomId = room.roomId;
		// WSMatchingView connects as soon as the host is known, so it is set last.
		status.mHost = room.host;
	}

	void Update()
	{
		// The partners of the matching join the room once it is connected; they are ready to start.
		if (!mPartnersJoined && mMatching != null && status.mClient != null && status.mClient.mRoomInfo != null && SystemBase<WSMatchingView>.Instance != null)
		{
			mPartnersJoined = true;
			foreach (string id in mMatching.partnerIds.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				status.mClient.AddMember(id).mIsReady = true;
				SystemBase<WSMatchingView>.Instance.mPlayerView[1] = new WSUserBCData.MatchingUserDataNotify();
			}
		}
		if (status.mIsQuestStart && !mStarted)
		{
			mStarted = true;
			QuestListSub sub = APEvent_Lobby_Coop.current_questsub;
			LLState_QuestCheck check = new LLState_QuestCheck(int.Parse(sub.mapId), int.Parse(sub.partId), int.Parse(sub.questId), null, sub.name,
				ParameterUserProfile.OwnerProfile.mainDeckId, APEvent_Lobby_CoopCheckStart.GoBackPrevState);
			check.telegram.matchingflg = true;
			check.telegram.host = status.mUserHost;
			check.telegram.roomid = status.mRoomId;
			check.telegram.wsClient = status.mClient;
			check.telegram.partner_ids = mMatching.partnerIds;
			BackGroundFrame.additive_state = check;
		}
	}
}
