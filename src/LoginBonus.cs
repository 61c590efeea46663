using System;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// Location of the daily login bonus sheet; its loader (LSUser_LoginBonus) gets the sheet.
/// </summary>
public class LoginBonus : LocationDefault<LoginBonus>
{
	object _collection;
	object collection {
		get {
			if (_collection == null) {
				_collection = new LSUser_LoginBonus<LoginBonus>() { gameObject = base.gameObject };
			}
			return _collection;
		}
	}

	protected override ILoadStreamUserCollection<LoginBonus> getLSUserCollectionClass()
	{
		return collection as ILoadStreamUserCollection<LoginBonus>;
	}

	/// <summary>Today's sheet, or null before it has loaded.</summary>
	public LoginBonusSeet GetSeet()
	{
		return LoadJsons_GetLoginBonus.GetSeet(ILoadJsonUserNlib<JsonData_GetLoginBonus, LoginBonusSeet>.GetInstance());
	}

	/// <summary>
	/// The card detail part is made before the bonus list is dressed (a location's parts are built
	/// in order), so its Attach message found no list: it is handed to the list now.
	/// </summary>
	public override void AutoComponentPostAction()
	{
		CardDetailRoot detail = GetComponentInChildren<CardDetailRoot>(true);
		LoginBonusList list = GetComponentInChildren<LoginBonusList>(true);
		if (detail != null && list != null) {
			list.SendMessage("Attach_CardDetailRootPrefab", detail.GetComponent<VALVORIASendMessageTelegram>(), UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>
/// Location of the event login bonus sheet; its loader (LSUser_LoginEventBonus) gets the sheet.
/// </summary>
public class LoginEventBonus : LocationDefault<LoginEventBonus>
{
	object _collection;
	object collection {
		get {
			if (_collection == null) {
				_collection = new LSUser_LoginEventBonus<LoginEventBonus>() { gameObject = base.gameObject };
			}
			return _collection;
		}
	}

	protected override ILoadStreamUserCollection<LoginEventBonus> getLSUserCollectionClass()
	{
		return collection as ILoadStreamUserCollection<LoginEventBonus>;
	}

	/// <summary>Today's event sheet, or null before it has loaded.</summary>
	public LoginBonusSeet GetSeet()
	{
		return LoadJsons_GetLoginBonus.GetSeet(ILoadJsonUserNlib<JsonData_GetEventLoginBonus, LoginBonusSeet>.GetInstance());
	}
}

/// <summary>Kinds of a login bonus prize (StampData.gettype).</summary>
[Serializable]
public class PrizeData
{
	public enum prize_type
	{
		none = 0,
		character,
		payed_stone,
		stone,
		point,
		item,
		friendPoint,
	}
}

/// <summary>
/// One prize of a login bonus sheet: the stamp (day) it belongs to, its kind and what it gives.
/// </summary>
[Serializable]
public class StampData
{
	public int stamp { get; set; }
	public int category { get; set; }
	public PrizeData.prize_type gettype { get; set; }
	public int itemId { get; set; }
	public int count { get; set; }
	public string name { get; set; }
}

/// <summary>A prize of the long login bonus (category is a PresentData.DataCategory).</summary>
[Serializable]
public class LongLoginPrizeData
{
	public int category { get; set; }
	public int itemId { get; set; }
	public int count { get; set; }
}

/// <summary>The prizes given on reaching days logins in all.</summary>
[Serializable]
public class LongLoginPrize
{
	public int days { get; set; }
	public LongLoginPrizeData[] list { get; set; }
}

/// <summary>
/// The long login bonus: days logged in so far, every prize, and the one reached today.
/// </summary>
[Serializable]
public class LongLoginBonus
{
	public int currentDays { get; set; }
	public bool completedFlag { get; set; }
	public bool achievedFlag { get; set; }
	public LongLoginPrize achievedPrize { get; set; }
	public LongLoginPrize[] allPrizeList { get; set; }
}

/// <summary>
/// A login bonus sheet: its prizes by stamp, the stamp got today and the next one, and the long
/// login bonus.
/// </summary>
[Serializable]
public class LoginBonusSeet : ISetting
{
	public int sheetId { get; set; }
	public bool normalFlag { get; set; }
	public int now_stamp_number { get; set; }
	public int next_stamp_number { get; set; }
	public StampData[] bonus_prize_list { get; set; }
	public LongLoginBonus longLoginBonus { get; set; }
}

public class JsonData_GetLoginBonus : JsonData {}
public class JsonData_GetEventLoginBonus : JsonData {}

/// <summary>
/// ログインボーナス (API GetLoginBonus): today's sheet as row "0"; the server stamps the day.
/// </summary>
public class LoadJsons_GetLoginBonus : ILoadJsonUserNlib<JsonData_GetLoginBonus, LoginBonusSeet>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetLoginBonus.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }

	/// <summary>The first sheet a loader holds, or null.</summary>
	public static LoginBonusSeet GetSeet<TJson>(ILoadJsonUserNlib<TJson, LoginBonusSeet> loader) where TJson : JsonData, new()
	{
		if (loader == null) {
			return null;
		}
		foreach (var item in loader.GetAll().Values) {
			return item;
		}
		return null;
	}
}

/// <summary>
/// イベントログインボーナス (API GetEventLoginBonus): today's event sheet as row "0".
/// </summary>
public class LoadJsons_GetEventLoginBonus : ILoadJsonUserNlib<JsonData_GetEventLoginBonus, LoginBonusSeet>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetEventLoginBonus.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
