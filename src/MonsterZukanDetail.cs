using UnityEngine;

/// <summary>
/// The library's card detail: the master card's name, rarity and stat range; "btn_back" (or the lobby's back,
/// bound while it is shown) closes it and shows the library grid again. The skill window prefab is kept for the
/// skill buttons. It hands itself to the library (LibraryControll.libraryDetail), whose card taps open it, and
/// starts hidden.
/// </summary>
public class MonsterZukanDetail : UIControllBase
{
	private Object prefabSkillWin;
	private MstMonster _mstMonster;

	private UILabel name_Label;
	private UILabel rare_Label;
	private UILabel hp_Label;
	private UILabel atk_Label;

	public MstMonster mstMonster
	{
		get { return _mstMonster; }
		set { _mstMonster = value; UpdateView(); }
	}

	public void SetPrefabSkillWin(Object prefab)
	{
		prefabSkillWin = prefab;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		if (flag) LobbyFooterPartsController.SetBackBtnMethod(gameObject, "OnBackButton");
	}

	private void UpdateView()
	{
		if (_mstMonster == null) return;
		if (name_Label) name_Label.text = _mstMonster.name;
		if (rare_Label) rare_Label.text = _mstMonster.chara_rare.ToString();
		if (hp_Label) hp_Label.text = string.Format("{0}-{1}", _mstMonster.chara_mini_hp, _mstMonster.chara_max_hp);
		if (atk_Label) atk_Label.text = string.Format("{0}-{1}", _mstMonster.chara_mini_atk, _mstMonster.chara_max_atk);
	}

	void OnBackButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		LobbyFooterPartsController.SetBackBtnMethod(null, null);
		Close();
	}

	/// <summary>Hides the detail and shows the library grid again (also when the player leaves the library).</summary>
	public void Close()
	{
		SetView(false);
		LibraryControll library = FindObjectOfType<LibraryControll>();
		if (library != null)
		{
			library.SetView(true);
		}
	}

	protected override void awakeControll()
	{
		name_Label = getWidget<UILabel>("name_Label");
		rare_Label = getWidget<UILabel>("rare_Label");
		hp_Label = getWidget<UILabel>("hp_Label");
		atk_Label = getWidget<UILabel>("atk_Label");
		UIButton btn_back = getWidgetContainer<UIButton>("btn_back");
		if (btn_back != null)
		{
			AddEventTrigger(btn_back.gameObject, this, "OnBackButton");
		}
		LibraryControll library = FindObjectOfType<LibraryControll>();
		if (library != null)
		{
			library.libraryDetail = this;
		}
		SetView(false);
	}
}
