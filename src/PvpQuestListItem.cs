/*
 * Shows one row of the rival list. SetRivalData copies the rival's nickname, level, average deck
 * level and honor titles into labels, then shows the leader monster on a card control added at
 * awake. Clicking anywhere on the row plays a sound and passes the stored rival to the owning
 * PvpQuestList, which starts the battle request.
 */
using UnityEngine;

public class PvpQuestListItem : UIControllBase
{
	UILabel rank_number;
	UILabel Lv_number;
	UILabel list_name;
	UILabel list_limiting_condition;
	UICardControll UI_parts_card;

	PvpQuestList pvpQuestList;

	PvpDistrictRivalData _rivaldata;


	public PvpQuestListItem() {}


	public void SetReceiver(PvpQuestList list)
	{
		this.pvpQuestList = list;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(this.gameObject, flag);
	}

	public void SetRivalData(PvpDistrictRivalData rivaldata)
	{
		this._rivaldata = rivaldata;

		if (this.list_name != null) {
			list_name.text = _rivaldata.nickname;
		}
		if (this.rank_number != null) {
			rank_number.text = _rivaldata.level.ToString();
		}
		if (this.Lv_number != null) {
			Lv_number.text = _rivaldata.deckAvarageLevel.ToString();
		}
		if (this.list_limiting_condition != null) {
			list_limiting_condition.text = TitleDataGetter.CreateTitle (rivaldata.honorIdList);
		}

		this.SetIcon(this._rivaldata.inventoryLeader);
	}

	private void SetIcon(TrnMonster trnMonster)
	{
		if (this.UI_parts_card != null)
		{
			// This writes inventoryId into the monster's index string and uses it as the master
			// table key, so the passed TrnMonster itself is changed.
			int index = trnMonster.inventoryId;
			trnMonster.index = index.ToString();
			this.UI_parts_card.monsterJoin = new MonsterJoin() { mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(trnMonster.index), trn = trnMonster };
			this.UI_parts_card.LabelParam = UICardControll.LabelParamEnum.Level;
		}
	}

	// 対戦相手選択
	private void OnSelectItem()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		if (this.pvpQuestList != null) {
			this.pvpQuestList.SelectRivalData(this._rivaldata);
		}
	}

	//--------------------------------
	// UIControllBase abstract implements
	protected override void awakeControll()
	{
		rank_number = this.getWidget<UILabel>("rank_number");
		Lv_number = this.getWidget<UILabel>("Lv_number");
		list_name = this.getWidget<UILabel>("list_name");
		list_limiting_condition = this.getWidget<UILabel>("list_limiting_condition");
		Transform target = this.findTransform("UI_parts_card");
		if (target != null) {
			// The card control is added at runtime to the UI_parts_card child; without that child,
			// SetIcon does nothing.
			UI_parts_card = target.gameObject.AddComponent<UICardControll>();
		}

		// The trigger sits on the row's own object, so the whole row is clickable.
		this.AddEventTrigger(this.gameObject, this, "OnSelectItem", "onClick");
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
