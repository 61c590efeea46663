using UnityEngine;

/// <summary>
/// Popup of the abilities of the card shown in a card detail. While it is shown the back key
/// answers it instead of the screen; the OK button closes it.
/// </summary>
public class CardDetailAbilityDialog : MonoBehaviour
{
	private static CardDetailAbilityDialog mInstance;

	/// <summary>True while the popup is shown.</summary>
	public static bool IsActiveDialog { get; private set; }

	private void Awake()
	{
		mInstance = this;
		Transform okBtn = transform.Find("pop_window/ok_btn");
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

	public static CardDetailAbilityDialog getInstance()
	{
		return mInstance;
	}

	/// <summary>Lists the card's awake abilities ("pop_window/text"), those it has reached marked.</summary>
	public void setAbilityParam(MonsterJoin mj)
	{
		setAbilityParam(mj.mst.index, mj.trn != null ? mj.trn.awakeCount : 0);
	}

	public void setAbilityParam(EquipJoin ej)
	{
		setAbilityParam(ej.mst.index, ej.trn != null ? ej.trn.awakeCount : 0);
	}

	private void setAbilityParam(string mst_id, int awakeCount)
	{
		Transform text = transform.Find("pop_window/text");
		if (text == null) return;
		var lines = new System.Collections.Generic.List<string>();
		foreach (Awake_data data in AwakeDataGetter.GetList(mst_id))
		{
			Awake_Type_Mess_Icon mess = ISettingGetter<Awake_Type_Mess_Icon>.table(data.type.ToString());
			lines.Add(string.Format("{0} {1} +{2}", data.need_awake_number <= awakeCount ? "*" : "-", mess != null ? mess.awake_skill : string.Empty, data.amount));
		}
		text.GetComponent<UILabel>().text = string.Join("\n", lines.ToArray());
	}

	public void setActive()
	{
		SetView(true);
	}

	/// <summary>Shows or hides the popup.</summary>
	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		IsActiveDialog = flag;
	}

	private void OnOkButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		SetView(false);
	}
}
