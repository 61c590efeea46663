/*
 * Runs the popup where the player picks a race, an element and an attack type for a random team
 * build. awakeControll wires the close, reset and confirm buttons, fills toggleList with one
 * UIToggle per RandomType, and resets the choices. The Get methods turn the toggle states into
 * ChrDefine values or an attack type number. Confirming sends OnRandomDialogButton to the menu
 * given by SetHenseiMenu and hides the dialog.
 */
using UnityEngine;

public class MonsterHenseiRandomDialog : UIControllBase
{
	private MonsterHenseiMenu henseiMenu;
	private UIButton btn_reset;
	private UIButton btn_decision;

	/// <summary>
	/// Indexed by (int)RandomType and sized by RandomType.Max.
	/// </summary>
	private UIToggle[] toggleList;

	private MonsterHenseiMenu.RandomType selectRase;
	private MonsterHenseiMenu.RandomType selectElement;
	private MonsterHenseiMenu.RandomType selectAttackType;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void SetHenseiMenu(MonsterHenseiMenu menu)
	{
		henseiMenu = menu;
	}

	public UIToggle GetToggleButton(MonsterHenseiMenu.RandomType type)
	{
		// There is no bounds check, so a type at or above RandomType.Max throws.
		return toggleList [(int)type];
	}

	public ChrDefine.eRace GetRaseType()
	{
		// Ghoul is checked before Investigator; when neither is on, INVALID is returned, just as
		// when Rase_none is on.
		if (GetToggleButton (MonsterHenseiMenu.RandomType.Ghoul).value) {
			return ChrDefine.eRace.GHOUL;
		}if (GetToggleButton (MonsterHenseiMenu.RandomType.Investigator).value) {
			return ChrDefine.eRace.HUMAN;
		}
		return ChrDefine.eRace.INVALID;
	}

	public ChrDefine.eElement GetElementType()
	{
		// Checked in the order Sharp, Hard, Gale; NONE is returned when none of them is on.
		if (GetToggleButton (MonsterHenseiMenu.RandomType.Sharp).value) {
			return ChrDefine.eElement.SHARP;
		}else if (GetToggleButton (MonsterHenseiMenu.RandomType.Hard).value) {
			return ChrDefine.eElement.HARD;
		}else if (GetToggleButton (MonsterHenseiMenu.RandomType.Gale).value) {
			return ChrDefine.eElement.GALE;
		}
		return ChrDefine.eElement.NONE;
	}

	public int GetAttackType()
	{
		// Returns 7, 8 or 9 for the Balance, Attack and Defense toggles, and 7 when none is on, so
		// Balance is also the fallback.
		if(GetToggleButton (MonsterHenseiMenu.RandomType.Balance).value) {
			return 7;
		}else if (GetToggleButton (MonsterHenseiMenu.RandomType.Attack).value) {
			return 8;
		}else if (GetToggleButton (MonsterHenseiMenu.RandomType.Defense).value) {
			return 9;
		}
		return 7;
	}

	public void ButtonReset()
	{
		// Turns on the none choice for race and element and Balance for attack type, the same
		// defaults awakeControll stores in the select fields.
		GetToggleButton (MonsterHenseiMenu.RandomType.Rase_none).value = true;
		GetToggleButton (MonsterHenseiMenu.RandomType.Element_none).value = true;
		GetToggleButton (MonsterHenseiMenu.RandomType.Balance).value = true;
	}

	/**
	 * クローズボタンイベント
	 */
	private void OnCloseButton()
	{
		// キャンセル音コール
		systemAudio.ReqSE("se_Cancel");

		SetView (false);
	} 

	/**
	 * 確定ボタンイベント
	 */
	private void OnDecisionButton()
	{
		if (henseiMenu != null) {
			// Notifies the menu by message name before closing; without a menu, the dialog just
			// closes.
			henseiMenu.SendMessage ("OnRandomDialogButton");
		}
		SetView (false);
	}

	private void OnResetButton()
	{
		// キャンセル音コール
		systemAudio.ReqSE("se_Cancel");

		ButtonReset ();
	}


	/**
	 * 種族・属性・タイプのトグル時イベント
	 */
	private void OnToggleButton()
	{
		// クリック音コール
		systemAudio.ReqSE ("se_Click");
	}


	protected override void awakeControll()
	{
		//--クローズボタン--//
		UIButton closeButton = getWidgetContainer<UIButton>("btn_close");
		if (closeButton != null) {
			AddEventTrigger (closeButton.gameObject, this, "OnCloseButton", "onClick");
		}

		//--リセット--//
		Transform child = transform.FindChild ("pop_window/btn_left");
		if(child!=null)
		{
			btn_reset =  child.GetComponent<UIButton> ();
			AddEventTrigger (btn_reset.gameObject, this, "OnResetButton", "onClick");
		}
		//--確定--//
		child = transform.FindChild ("pop_window/btn_right");
		if(child!=null)
		{
			btn_decision =  child.GetComponent<UIButton> ();
			AddEventTrigger (btn_decision.gameObject, this, "OnDecisionButton", "onClick");
		}

		Transform result = null;
		Transform pop_window = transform.FindChild ("pop_window");
		// Button names do not follow the type names: Element_none is the btn_balance button and
		// Gale is btn_rapid.
		toggleList = new UIToggle[(int)MonsterHenseiMenu.RandomType.Max];
		//--[race]--//
		result = pop_window.FindChild ("race_title/grid");
		toggleList[(int)MonsterHenseiMenu.RandomType.Ghoul] =  result.Find ("btn_left").GetComponent<UIToggle>();
		toggleList[(int)MonsterHenseiMenu.RandomType.Investigator] =  result.Find ("btn_central").GetComponent<UIToggle>();
		toggleList[(int)MonsterHenseiMenu.RandomType.Rase_none] =  result.Find ("btn_right").GetComponent<UIToggle>();

		//--[element]--//
		result = pop_window.FindChild ("property_title/grid");
		toggleList[(int)MonsterHenseiMenu.RandomType.Element_none] =  result.Find ("btn_balance").GetComponent<UIToggle>();
		toggleList[(int)MonsterHenseiMenu.RandomType.Sharp] =  result.Find ("btn_sharp").GetComponent<UIToggle>();
		toggleList[(int)MonsterHenseiMenu.RandomType.Hard] =  result.Find ("btn_hard").GetComponent<UIToggle>();
		toggleList[(int)MonsterHenseiMenu.RandomType.Gale] =  result.Find ("btn_rapid").GetComponent<UIToggle>();

		//--[attack_type]--//
		result = pop_window.FindChild ("attack_type_title/grid");
		toggleList[(int)MonsterHenseiMenu.RandomType.Balance] =  result.Find ("btn_left").GetComponent<UIToggle>();
		toggleList[(int)MonsterHenseiMenu.RandomType.Attack] =  result.Find ("btn_center").GetComponent<UIToggle>();
		toggleList[(int)MonsterHenseiMenu.RandomType.Defense] =  result.Find ("btn_right").GetComponent<UIToggle>();

		//--トグルイベント--//
		for (int ii = 0; ii < (int)MonsterHenseiMenu.RandomType.Max; ii++) {
			if (toggleList[ii] != null) {
				// Each toggle only plays a click sound; its value is read later by the Get
				// methods.
				AddEventTrigger (toggleList[ii].gameObject, this, "OnToggleButton", "onClick");
			}
		}
	
		//--リセット--//
		ButtonReset();
		selectRase = MonsterHenseiMenu.RandomType.Rase_none;
		selectElement = MonsterHenseiMenu.RandomType.Element_none;
		selectAttackType = MonsterHenseiMenu.RandomType.Balance;
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
	}

	protected override void destroyControll()
	{

	}
}
