using UnityEngine;

/// <summary>
/// The coop team check before a matched quest (UI_layout_coopteam_check). Its status holds the
/// room the matching gave (host, port, server version, password, room id, whether this player
/// hosts) and, once connected, the room itself.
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
}
