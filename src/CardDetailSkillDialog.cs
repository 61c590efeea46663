using UnityEngine;

/// <summary>
/// Popup of one skill of the card shown in a card detail. Call setSkillParam before setActive;
/// the OK button (or CardDetailSkillActionClose) closes it.
/// </summary>
public class CardDetailSkillDialog : MonoBehaviour
{
	public enum eSkillType
	{
		ACTIVE,			// active skill
		SPECIAL,		// special (finishing) skill
		PASSIVE,		// passive skill
		ACTIVE_HYBRID,	// active skill of a hybrid card
		LEADER,			// leader skill
	}

	private static CardDetailSkillDialog mInstance;

	/// <summary>True while the popup is shown.</summary>
	public static bool IsActiveDialog { get; private set; }

	private Transform mSkillWindow;
	private string mSkillId = string.Empty;
	private int mSkillLv = 0;
	private eSkillType mSkillType = eSkillType.ACTIVE;

	public static CardDetailSkillDialog getInstance()
	{
		return mInstance;
	}

	private void Awake()
	{
		mInstance = this;
		mSkillWindow = transform.Find("pop_window");
		if (mSkillWindow == null)
		{
			mSkillWindow = transform;
		}
		Transform okBtn = mSkillWindow.Find("ok_btn");
		if (okBtn != null)
		{
			LPDNGUI.AddEventTrigger(okBtn.gameObject, this, "OnOkButton");
		}
	}

	private void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
			IsActiveDialog = false;
		}
	}

	public void setSkillParam(string skillId, int skillLv, eSkillType type)
	{
		mSkillId = skillId;
		mSkillLv = skillLv;
		mSkillType = type;
	}

	/// <summary>
	/// Shows the popup with the name and text of the skill set by setSkillParam. A skill missing
	/// from its table leaves the labels empty.
	/// </summary>
	public void setActive()
	{
		string name = string.Empty;
		string detail = string.Empty;
		switch (mSkillType)
		{
			case eSkillType.ACTIVE:
			case eSkillType.ACTIVE_HYBRID:
				MemberSkillSetting active = LoadJsons_MemberSkillSetting.Get(mSkillId);
				if (active != null) { name = active.name; detail = active.explain_text; }
				break;
			case eSkillType.PASSIVE:
				PassiveSkillSetting passive = LoadJsons_PassiveSkillSetting.Get(mSkillId);
				if (passive != null) { name = passive.name; detail = passive.explain_text; }
				break;
			case eSkillType.LEADER:
				LeaderSkillSetting leader = LoadJsons_LeaderSkillSetting.Get(mSkillId);
				if (leader != null) { name = leader.name; detail = leader.explain_text; }
				break;
			case eSkillType.SPECIAL:
				SpecialSkillSetting special = ISettingGetter<SpecialSkillSetting>.table(mSkillId);
				if (special != null) { name = special.name; }
				break;
		}

		setLabel("deadly_skills/skill_name", name);
		setLabel("deadly_skills/skill_breakdown", detail);
		setLabel("deadly_skills/lv_num", mSkillLv.ToString());
		SetView(true);
	}

	/// <summary>Closes the popup when one is shown.</summary>
	public static void CardDetailSkillActionClose()
	{
		if (mInstance != null)
		{
			mInstance.SetView(false);
		}
	}

	private void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		IsActiveDialog = flag;
	}

	private void setLabel(string path, string text)
	{
		Transform node = mSkillWindow.Find(path);
		UILabel label = (node != null) ? node.GetComponent<UILabel>() : null;
		if (label != null)
		{
			label.text = text;
		}
	}

	private void OnOkButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		CardDetailSkillActionClose();
	}
}
