using UnityEngine;

/// <summary>
/// Top menu of team edit's lists: title, the monster/equipment tab, the sort and filter buttons and
/// the decision button of the multi-select (sent to the object set with SetOkBtnMethod).
/// </summary>
public class MonsterHenseiListTopMenu : TrnMonsterListTopMenuBase
{
	private GameObject okBtnObj;
	private string okBtnMethod;

	public void SetUnitModeTub()
	{
		SetTubToggle(TubToggle.Tub01);
	}

	public void SetEquipModeTub()
	{
		SetTubToggle(TubToggle.Tub02);
	}

	/// <summary>Shows the decision button while a receiver is set (null hides it).</summary>
	public void SetOkBtnMethod(GameObject obj, string methodName)
	{
		okBtnObj = obj;
		okBtnMethod = methodName;
		if (btn_decision != null) {
			NGUITools.SetActive(btn_decision.gameObject, obj != null);
		}
	}

	private void OnDecisionBtn()
	{
		if (okBtnObj != null) {
			okBtnObj.SendMessage(okBtnMethod);
		}
	}

	protected override void awakeControll()
	{
		base.awakeControll();
		MonsterHensei root = transform.parent.GetComponent<MonsterHensei>();
		if (root != null) {
			root.SetHenseiListTopMenu(this);
		}
		if (btn_decision != null) {
			AddEventTrigger(btn_decision.gameObject, this, "OnDecisionBtn", "onClick");
		}
	}
}
