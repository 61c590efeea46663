using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Profile header of the lobby: the owner's name, level, stamina, money and stones from the
/// OwnerProfile API, and the badges (presents, friend requests) attached to buttons of the
/// lobby screens. Everything is refreshed every frame, so a reloaded profile shows at once.
/// </summary>
public class ParameterUserProfile : UIControllBase
{
	/// <summary>Badges a button can carry; the count shows in its child "notice".</summary>
	public enum Parameters
	{
		notice_gift,
		num_requestfriend,
	}

	public static ParameterUserProfile instance;

	/// <summary>
	/// The owner's profile as last loaded (row "0" of OwnerProfile); null before the first answer (the client log then
	/// stamps the device's time). Setting it replaces that row.
	/// </summary>
	public static UserProfile OwnerProfile
	{
		get
		{
			Dictionary<string, UserProfile> all = ISettingGetter<JsonData_OwnerProfile, UserProfile>.GetAll();
			return (all.Count > 0) ? all.Values.First() : null;
		}
		set
		{
			Dictionary<string, UserProfile> all = ISettingGetter<JsonData_OwnerProfile, UserProfile>.GetAll();
			if (all.Count > 0) all[all.Keys.First()] = value;
		}
	}

	UILabel name_label;
	UILabel level_label;
	UILabel stamina_label;
	UILabel money_label;
	UILabel stone_label;
	List<KeyValuePair<GameObject, Parameters>> attached = new List<KeyValuePair<GameObject, Parameters>>();

	/// <summary>表示・非表示を切り替える</summary>
	public static void SetVisibilty(bool bl)
	{
		if (instance != null)
		{
			instance.gameObject.SetActive(bl);
		}
	}

	/// <summary>
	/// Attaches the badge named by the telegram's parameter to the telegram's object.
	/// </summary>
	public void AttachParameter(VALVORIASendMessageTelegram args)
	{
		if (args == null || string.IsNullOrEmpty(args.Parameter) || !Enum.IsDefined(typeof(Parameters), args.Parameter))
		{
			return;
		}
		AttachParameter(args.gameObject, (Parameters)Enum.Parse(typeof(Parameters), args.Parameter));
	}

	public void AttachParameter(GameObject target, Parameters param)
	{
		attached.RemoveAll(c => c.Key == target);
		attached.Add(new KeyValuePair<GameObject, Parameters>(target, param));
		refreshBadge(target, param, OwnerProfile);
	}

	protected override void awakeControll()
	{
		instance = this;
	}

	/// <summary>
	/// The header's labels are looked up once all its parts are in place.
	/// </summary>
	protected override void startControll()
	{
		InitializeObject();
		name_label = getWidget<UILabel>("name");
		level_label = getWidget<UILabel>("level");
		stamina_label = getWidget<UILabel>("stamina");
		money_label = getWidget<UILabel>("money");
		stone_label = getWidget<UILabel>("stone");
	}

	protected override void destroyControll()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void OnEnable()
	{
		if (name_label != null)
		{
			updateControll();
		}
	}

	protected override void updateControll()
	{
		UserProfile profile = OwnerProfile;
		if (name_label != null) name_label.text = profile.nickname;
		if (level_label != null) level_label.text = profile.level.ToString();
		if (stamina_label != null) stamina_label.text = string.Format("{0}/{1}", profile.stamina, profile.maxStamina);
		if (money_label != null) money_label.text = profile.money.ToString();
		if (stone_label != null) stone_label.text = profile.totalPaidPoint.ToString();

		attached.RemoveAll(c => c.Key == null);
		foreach (var c in attached)
		{
			refreshBadge(c.Key, c.Value, profile);
		}
	}

	/// <summary>
	/// The badge is the child "notice" of the button: shown with the count of profile when there is one.
	/// </summary>
	static void refreshBadge(GameObject target, Parameters param, UserProfile profile)
	{
		Transform notice = target.transform.Find("notice");
		if (notice == null)
		{
			return;
		}
		int count = (param == Parameters.notice_gift) ? profile.presentNum : profile.FriendRequest;
		NGUITools.SetActive(notice.gameObject, count > 0);
		UILabel label = notice.GetComponentInChildren<UILabel>(true);
		if (label != null)
		{
			label.text = count.ToString();
		}
	}
}
