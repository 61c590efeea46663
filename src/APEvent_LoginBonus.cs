using UnityEngine;

/// <summary>
/// What the two login bonus sheets (APEvent_LoginBonus, APEvent_LoginEventBonus) share: today's and
/// the next stamp's cells (kept apart for each sheet: TSheet is the sheet's own class) and the close.
/// </summary>
public class APEvent_LoginBonusSheet<TSheet> : AttachPrefabEvent_Base where TSheet : APEvent_LoginBonusSheet<TSheet>
{
	/// <summary>The cell of today's stamp and its number, or null before the sheet is built.</summary>
	public static GameObject now_target;
	public static int now_number;
	/// <summary>The cell of the next stamp, or null.</summary>
	public static GameObject next_target;

	/// <summary>Today's cell: its stamp mark (first child) is shown.</summary>
	public static void SetNowTarget(GameObject obj, int number)
	{
		now_target = obj;
		now_number = number;
		if (obj.transform.childCount > 0) {
			obj.transform.GetChild(0).gameObject.SetActive(true);
		}
	}

	/// <summary>Tomorrow's cell.</summary>
	public static void SetNextTarget(GameObject obj)
	{
		next_target = obj;
	}

	/// <summary>閉じる: the sheet is done; the state goes on.</summary>
	protected void Event_Select_Close()
	{
		LLState_LoginBonus.Close_Bonus();
	}
}

/// <summary>
/// Handler of the login bonus sheet (location LoginBonus): marks today's stamp and the next one on
/// the sheet's cells, and closes the sheet on its button.
/// </summary>
public class APEvent_LoginBonus : APEvent_LoginBonusSheet<APEvent_LoginBonus>
{
	/// <summary>Makes the sheet's back button call the method on target instead of closing the sheet.</summary>
	public static void setBackButtonMethod(GameObject target, string method)
	{
		Transform back = LocationEntityBase<BackGroundFrame>.getInstance().transform.Find("LoginBonus/btn_close");
		if (back == null) {
			return;
		}
		UIButton button = back.GetComponent<UIButton>() ?? back.gameObject.AddComponent<UIButton>();
		button.onClick.Clear();
		EventDelegate.Add(button.onClick, () => target.SendMessage(method, SendMessageOptions.DontRequireReceiver));
	}

	/// <summary>
	/// OK: the bonus list's next page: the stamp sheet, then the long-login bonus (today's prize
	/// when one was reached, else the next prizes), then the sheet closes.
	/// </summary>
	protected void Event_Select_OK()
	{
		LoginBonusList list = GetComponentInChildren<LoginBonusList>(true);
		if (list == null) {
			Event_Select_Close();
			return;
		}
		switch (list.step) {
		case LoginBonusList.Step.NormalLoginUpdate:
			list.changeStep(list.isExistLongLoginBonus() ? LoginBonusList.Step.LongLoginInit : LoginBonusList.Step.End);
			break;
		case LoginBonusList.Step.LongLoginStartMessage:
			list.changeStep(LoginBonusList.Step.LongLoginPresentInit);
			break;
		case LoginBonusList.Step.LongLoginUpdate:
			list.changeStep(LoginBonusList.Step.LongLoginNextInit);
			break;
		case LoginBonusList.Step.LongLoginNextUpdate:
		case LoginBonusList.Step.LongLoginAttainAllBonus:
		case LoginBonusList.Step.End:
			Event_Select_Close();
			break;
		}
	}
}

/// <summary>Handler of the event login bonus sheet (location LoginEventBonus).</summary>
public class APEvent_LoginEventBonus : APEvent_LoginBonusSheet<APEvent_LoginEventBonus>
{
}
