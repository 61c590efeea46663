using System;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// What every player row shows of its owner (friends, rivals, the owner himself).
/// </summary>
[Serializable]
public class UserProfileBase : ISetting
{
	public string gameuserId { get; set; }
	public string nickname { get; set; }
	public int level { get; set; }
	/// <summary>Honor (title) ids shown as the player's designation.</summary>
	public int[] honorIdList { get; set; }
	/// <summary>Leader card of the player's main deck.</summary>
	public TrnMonster inventoryLeader { get; set; }
}

/// <summary>
/// The owner's profile (API OwnerProfile): level, stamina, money, stones, box limits, main deck.
/// </summary>
[Serializable]
public class UserProfile : UserProfileBase
{
	[Serializable]
	public class NavicharaInfo
	{
		public string navicharaId { get; set; }
	}

	public string userUidD12 { get; set; }
	public int exp { get; set; }
	public int nextExp { get; set; }
	public int stamina { get; set; }
	public int maxStamina { get; set; }
	public int pvpStamina { get; set; }
	public int money { get; set; }
	public int paidPoint { get; set; }
	public int totalPaidPoint { get; set; }
	public int periodPaymentPrice { get; set; }
	public int friendPoint { get; set; }
	public int mainDeckId { get; set; }
	public int maxDeckCost { get; set; }
	public int maxInventory { get; set; }
	public int maxEquip { get; set; }
	public int maxFriend { get; set; }
	public int pvpTotalWonCount { get; set; }
	public int pvpTotalLostCount { get; set; }
	/// <summary>Friend requests waiting for an answer.</summary>
	public int FriendRequest { get; set; }
	/// <summary>Presents waiting in the present box.</summary>
	public int presentNum { get; set; }
	/// <summary>Server time of the answer.</summary>
	public DateTime NowDateTime { get; set; }
	public NavicharaInfo navicharaInfo { get; set; }
}

/// <summary>
/// プロフィール取得 (API OwnerProfile): the owner's UserProfile as row "0".
/// </summary>
public class LoadJsons_OwnerProfile : ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>
{
	public override string getMyApiName(){ return ApiTarget.Name.OwnerProfile.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }

	/// <summary>A reload keeps the last answer's profile until its own answer replaces it (the lobby reads it every frame).</summary>
	public override void Awake(){
		var last = instance;
		base.Awake();
		if(last != null) foreach(var row in last.GetAll()) Add(row.Key, row.Value);
	}
}
