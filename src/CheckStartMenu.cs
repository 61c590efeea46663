using UnityEngine;

/// <summary>
/// The coop team check before a matched quest (UI_layout_coopteam_check). Opening it asks the matching server for a
/// room for the chosen sub-quest (APEvent_Lobby_Coop.current_questsub); its status then holds the room (host, port,
/// server version, password, room id, whether this player hosts) and, once WSMatchingView has connected, the room
/// itself, which the partners of the matching join. Once the host has sent the quest start (the start press,
/// APEvent_Lobby_CoopCheckStart), the quest starts (LLState_QuestCheck with the matching's telegram). Before the start
/// it shows the team (the main deck's members, cards card_01-03 of UI_layout_coopteam_select) and the partner (its name,
/// level and leader card, card_partner, from the helpers' list).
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
	private LoadJsons_QuestCooper mCooper;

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
		DeckData deck = UtilityGame.GetUseDeckList().Find(d => d.deckId == ParameterUserProfile.OwnerProfile.mainDeckId);
		for (int i = 0; i < 3; i++)
		{
			int id = deck != null && i < deck.deckDataList.Length ? deck.deckDataList[i] : 0;
			Card("card_0" + (i + 1)).SetCardInfo(System.Linq.Enumerable.FirstOrDefault(MonsterManager.JoinOfHaving(), c => c.trn != null && c.trn.userInventoryId == id));
		}
	}

	CoopTeamSelectMenuCard Card(string name)
	{
		return transform.Find("UI_layout_coopteam_select/" + name).GetComponent<CoopTeamSelectMenuCard>();
	}

	/// <summary>The partner's name, level and leader card, once the helpers' list has it.</summary>
	void ShowPartner()
	{
		string partnerId = mMatching.partnerIds.Split(',')[0];
		QuestCooper partner = System.Linq.Enumerable.FirstOrDefault(ISettingGetter<JsonData_QuestCooper, QuestCooper>.GetAll().Values, c => c.gameuserId == partnerId);
		if (partner == null)
		{
			return;
		}
		transform.Find("partner_name").GetComponent<UILabel>().text = partner.nickname;
		transform.Find("partner_level").GetComponent<UILabel>().text = "Lv." + partner.level;
		Card("card_partner").SetCardInfo(new MonsterJoin() { trn = partner.inventoryLeader, mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(partner.inventoryLeader.mstId) });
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
		mCooper = gameObject.AddComponent<LoadJsons_QuestCooper>();
	}

	void Update()
	{
		if (mCooper != null && mCooper.isLoaded())
		{
			mCooper = null;
			ShowPartner();
		}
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
