using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Strengthening's result: the base's name, its new level and exp, read from the reloaded owned cards;
/// the awake ability of its awake count (reached when a material of its awake key awoke it) opens in
/// the ability popup (its "btn_center" closes it). "btn_ok" (or the back key, by OnOk) goes back to the base
/// choice, with the header and footer.
/// </summary>
public class MonsterStrengtheningResult : UIControllBase
{
	private MonsterStrengthening strengtheningRoot;
	private MonsterStrengtheningAbilityDialog abilityPopup;

	private UILabel name_Label;
	private UILabel level_Label;
	private UILabel exp_Label;

	public void SetReceiver(MonsterStrengthening root)
	{
		strengtheningRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void CreateAbilityPopup(Object prefab)
	{
		if (prefab == null) return;
		GameObject obj = Instantiate(prefab) as GameObject;
		SetParent(obj, gameObject);
		abilityPopup = obj.AddComponent<MonsterStrengtheningAbilityDialog>();
		abilityPopup.SetCloseAction(() => abilityPopup.SetView(false));
		abilityPopup.SetView(false);
	}

	public void SetResult(InventoryCombineCardsResult result)
	{
		MonsterJoin mj = MonsterManager.JoinOfHaving().FirstOrDefault(c => c.trn.userInventoryId == result.base_id);
		if (mj == null) return;
		SetLabels(mj.mst.name, mj.trn.level, mj.trn.exp);
		if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial) {
			SystemBase<LobbyTutorialSystem>.Instance.mLocalTutorialStep = (int)LobbyTutorialSystem.eStrengthingStep.StrengthingFinish;
		}
		List<Awake_data> reached = AwakeDataGetter.GetList(mj.mst.index)
			.Where(c => c.need_awake_number == mj.trn.awakeCount).ToList();
		if (abilityPopup != null && 0 < reached.Count) {
			// Shown first: its rows wake (and find their labels) only in an active popup.
			abilityPopup.SetView(true);
			abilityPopup.SetParam(reached);
		}
	}

	public void SetResult(EquipCombineCardsResult result)
	{
		EquipJoin ej = MonsterManager.JoinOfHavingEquip().FirstOrDefault(c => c.trn.userEquipId == result.base_id);
		if (ej == null) return;
		SetLabels(ej.mst.name, ej.trn.level, ej.trn.exp);
	}

	private void SetLabels(string name, int level, int exp)
	{
		if (name_Label) name_Label.text = name;
		if (level_Label) level_Label.text = level.ToString();
		if (exp_Label) exp_Label.text = exp.ToString();
	}

	void OnOk()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if (abilityPopup != null) abilityPopup.SetView(false);
		// The drama and the result hid the header and footer; the base choice shows them.
		ParameterUserProfile.SetVisibilty(true);
		LobbyFooterButtonController.SetVisibilty(true);
		LobbyFooterPartsController.SetVisibilty(true);
		strengtheningRoot.SendMessage("GoToCardList");
	}

	protected override void awakeControll()
	{
		name_Label = getWidget<UILabel>("name_Label");
		level_Label = getWidget<UILabel>("level_Label");
		exp_Label = getWidget<UILabel>("exp_Label");
		UIButton btn_ok = getWidgetContainer<UIButton>("btn_ok");
		if (btn_ok != null) {
			AddEventTrigger(btn_ok.gameObject, this, "OnOk");
		}
	}
}
