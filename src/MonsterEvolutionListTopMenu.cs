/*
 * Controls the top menu of the evolution list. At awake it finds MonsterEvolution on its parent
 * and registers itself with it. It wires two tabs that ask the root to switch to the card list or
 * the equipment list. It also hides the count badges, the third tab, and the reset and decision
 * buttons.
 */
using UnityEngine;

using Extensions;

/// <summary>
/// 進化一覧のトップメニュー制御
/// </summary>
public class MonsterEvolutionListTopMenu: TrnMonsterListTopMenuBase
{
	private MonsterEvolution evolutionRoot;

	public void SetReceiver (MonsterEvolution root) {
		evolutionRoot = root;
	}

	private void OnTub01() {
		if(evolutionRoot != null) {
            SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch", null);
			// SendMessage calls GoToCardList by name on the root's GameObject.
			evolutionRoot.SendMessage("GoToCardList");
		}
	}
	private void OnTub02() {
		if(evolutionRoot != null) {
            SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch", null);
			evolutionRoot.SendMessage("GoToEquipList");
		}
	}

	protected override void awakeControll(){
		base.awakeControll();

		// This works only when the menu is a direct child of the MonsterEvolution object.
		evolutionRoot				= transform.parent.GetComponent<MonsterEvolution>();
		if (evolutionRoot != null) {
			evolutionRoot.SetEvolutionListTopMenu(this);
		}

		// The default title stays when no message is found for this key.
		string message	= Messages.get(LocationEntityBase<Lobby_Monster>.getInstance().gameObject.transform, "Monster.EvolutionListTitle");
		if (string.IsNullOrEmpty(message) == false) {
			SetTitle(message);
		}

		if (tub_01 != null)		AddEventTrigger(tub_01.gameObject,		this, "OnTub01", "onPress");
		if (tub_02 != null)		AddEventTrigger(tub_02.gameObject,		this, "OnTub02", "onPress");
		NGUITools.SetActive(tub1_num_base.gameObject, false);
		NGUITools.SetActive(tub2_num_base.gameObject, false);
		if (tub_03 != null)		NGUITools.SetActive(tub_03.gameObject,	false);
		NGUITools.SetActive(btn_reset.gameObject,		false);
		NGUITools.SetActive(btn_decision.gameObject,	false);
	}
}
