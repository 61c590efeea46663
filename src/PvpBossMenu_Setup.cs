/*
 * Sets up the boss menu. awakeControll finds the title, three tabs wired to OnTub01 through
 * OnTub03, three reward rows, the campaign block, the clear markers and the card. SetParam resets
 * to the first tab, which shows entry 1 of the boss list. It also fills the campaign block, shows
 * one tab per boss entry after entry 0 and names each tab from a comma separated message.
 * SetBossData draws one boss, and updateControll hides the campaign block once its end date has
 * passed.
 */
using System;
using UnityEngine;

public partial class PvpBossMenu : UIControllBase
{
	private UILabel title_Label = null;

	private UIToggle[] Toggle_tub = null;

	private UILabel[] Label_tub_title = null;

	/// <summary>
	/// Holds 1 to 3 while a tab is chosen. It is the boss list index that OnOK sends and that the
	/// tab handlers compare against.
	/// </summary>
	private int boss_index = 0;

	private Transform[] text_tub = null;

	private UILabel[] Label_text = null;

	private UILabel[] Label_Percent = null;

	private GameObject experience_base = null;

	private UILabel experience_title;

	private UILabel experience_number;

	private UISprite suppression = null;

	private GameObject suppression2;

	private UILabel name_text = null;

	private UILabel attack_type_text = null;

	private UILabel recommend_Lv_text = null;

	private UICardControll UI_parts_card = null;

	private UIButton ok_btn = null;

	private PvpDistrictData _pvpDistrictData = null;

	private readonly int tub_num = 3;

	private readonly int text_num = 3;

	private PvpQuestRoot pvpQuestRoot = null;

	public void SetReceiver(PvpQuestRoot root)
	{
		this.pvpQuestRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(base.gameObject, flag);
	}

	public void SetParam(PvpDistrictData data)
	{
		// boss_index is set to 1 before the toggle is turned on, so if that raises OnTub01 the
		// handler returns early instead of loading from the data being replaced.
		if (this.Toggle_tub != null && this.Toggle_tub[0] != null){
			this.boss_index = 1;
			this.Toggle_tub[0].value = true;
		}
		this._pvpDistrictData = data;
		if (data == null){
			return;
		}

		if (this.experience_base != null){
			NGUITools.SetActive(this.experience_base, data.campaignFlag);
		}

		if (data.campaignFlag){
			if (this.experience_title != null && MstDefinesGetter.GetCommon().pvp23_campaign.ContainsKey(data.campaignType)){
				this.experience_title.text = MstDefinesGetter.GetCommon().pvp23_campaign[data.campaignType];
			}
			if (this.experience_number != null){
				this.experience_number.text = string.Format("{0}", data.campaignValue);
			}
		}

		if (this.title_Label != null){
			this.title_Label.text = string.Format("{0}区\u3000ボス戦", data.number);
		}

		// Entry 1 is drawn only when the list has at least two entries; with fewer, the previous
		// boss stays on screen.
		if (data.bossEnemyList != null && 1 < data.bossEnemyList.Length){
			this.boss_index = 1;
			PvpBossData boss = data.bossEnemyList[this.boss_index];
			this.SetBossData(boss);
		}
		// The message is split on commas into one name per position, and a boss's questId picks a
		// name by its position minus one.
		string[] array = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.SuppressionLevelName", new object[0]).Split(new char[]{','});
		for (int i = 0; i < this.tub_num; i++){
			if (this.Toggle_tub[i] != null){
				// Tab i stands for boss entry i + 1, so with 3 entries tabs 0 and 1 are shown and
				// tab 2 is hidden.
				bool flag = data.bossEnemyList != null && i + 1 < data.bossEnemyList.Length;
				NGUITools.SetActive(this.Toggle_tub[i].gameObject, flag);
				if (flag){
					int num = data.bossEnemyList[i + 1].questId - 1;
					string text = string.Empty;
					// For example, questId 2 picks array[1]. A questId outside the list or an
					// empty name leaves the tab title unchanged.
					if (0 <= num && num < array.Length){
						text = array[num];
					}
					if (this.Label_tub_title[i] != null && !string.IsNullOrEmpty(text)){
						this.Label_tub_title[i].text = text;
					}
				}
			}
		}
	}

	private void SetBossData(PvpBossData boss)
	{
		if (boss == null){
			return;
		}

		if (this.suppression != null){
			// The first marker shows once the boss has been cleared at least once. The second
			// shows only while the boss is uncleared and the district is not a raid.
			NGUITools.SetActive(this.suppression.gameObject, 0 < boss.clearCount);
		}

		if (this.suppression2 != null){
			bool f = (boss.clearCount == 0) && !this._pvpDistrictData.raidFlag;
			NGUITools.SetActive(this.suppression2, f);
		}

		// Reward rows run in reverse: row 0 shows reward 3 and row 2 shows reward 1, and a reward
		// id of 0 hides its row. A percent of 25 shows as 25%.
		if (boss.rewardMstId3 != 0){
			if (this.text_tub[0] != null){
				NGUITools.SetActive(this.text_tub[0].gameObject, true);
			}
			if (this.Label_text[0] != null){
				this.Label_text[0].text = UtilityGame.GetCardName(boss.rewardMstId3);
			}
			if (this.Label_Percent[0] != null){
				this.Label_Percent[0].text = string.Format("{0}%", boss.rewardPercent3);
			}
		}else if (this.text_tub[0] != null){
			NGUITools.SetActive(this.text_tub[0].gameObject, false);
		}

		if (boss.rewardMstId2 != 0){
			if (this.text_tub[1] != null){
				NGUITools.SetActive(this.text_tub[1].gameObject, true);
			}
			if (this.Label_text[1] != null){
				this.Label_text[1].text = UtilityGame.GetCardName(boss.rewardMstId2);
			}
			if (this.Label_Percent[1] != null){
				this.Label_Percent[1].text = string.Format("{0}%", boss.rewardPercent2);
			}
		}else if (this.text_tub[1] != null){
			NGUITools.SetActive(this.text_tub[1].gameObject, false);
		}

		if (boss.rewardMstId1 != 0){
			if (this.text_tub[2] != null){
				NGUITools.SetActive(this.text_tub[2].gameObject, true);
			}
			if (this.Label_text[2] != null){
				this.Label_text[2].text = UtilityGame.GetCardName(boss.rewardMstId1);
			}
			if (this.Label_Percent[2] != null){
				this.Label_Percent[2].text = string.Format("{0}%", boss.rewardPercent1);
			}
		}else if (this.text_tub[2] != null){
			NGUITools.SetActive(this.text_tub[2].gameObject, false);
		}
		MstMonster mstMonster = MstMonsterGetter.GetMstMonster(boss.inventoryId);
		if (mstMonster != null){
			if (this.name_text != null){
				this.name_text.text = mstMonster.name;
			}
			if (this.attack_type_text != null){
				this.attack_type_text.text = ChrDefine.GetAtkTypeName((ChrDefine.eAtkType)mstMonster.atktype);
			}
			if (this.UI_parts_card != null){
				TrnMonster trnMonster = new TrnMonster();
				trnMonster.limitbreakCount = boss.enemyLimitbreakCount;
				trnMonster.mstId = mstMonster.index;
				// int.Parse needs the master index to be numeric text.
				trnMonster.inventoryId = int.Parse(mstMonster.index);
				this.UI_parts_card.monsterJoin = new MonsterJoin(){mst = mstMonster, trn = trnMonster};
				this.UI_parts_card.LabelParam = UICardControll.LabelParamEnum.None;
			}
		}
		// A found weapon's attack type replaces the monster's one set above.
		WeaponData weaponData = WeaponDataGetter.GetWeaponData(boss.weaponMstId);
		if (weaponData != null && this.attack_type_text != null){
			this.attack_type_text.text = ChrDefine.GetAtkTypeName((ChrDefine.eAtkType)weaponData.atktype);
		}
		if (this.recommend_Lv_text != null){
			this.recommend_Lv_text.text = string.Format("Lv.{0}", boss.recommendLevel);
		}
	}

	protected override void awakeControll()
	{
		this.title_Label = this.getWidget<UILabel>("title_Label");
		this.Toggle_tub = new UIToggle[this.tub_num];
		this.Label_tub_title = new UILabel[this.tub_num];
		for (int i = 0; i < this.tub_num; i++){
			// Widget names are two digit and one based, so i = 0 finds tub_title_01 and tub_01.
			this.Label_tub_title[i] = this.getWidget<UILabel>(string.Format("tub_title_{0:00}", i+1));
			Transform transform = base.findTransform(string.Format("tub_{0:00}", i+1));
			if (transform != null){
				this.Toggle_tub[i] = transform.GetComponent<UIToggle>();
				if (this.Toggle_tub[i] != null){
					// Each tab is wired by its index: tab 0 calls OnTub01, tab 1 calls OnTub02 and
					// tab 2 calls OnTub03.
					if (i == 0){
						EventDelegate.Add(this.Toggle_tub[i].onChange, new EventDelegate.Callback(this.OnTub01));
					}else if (i == 1){
						EventDelegate.Add(this.Toggle_tub[i].onChange, new EventDelegate.Callback(this.OnTub02));
					}else if (i == 2){
						EventDelegate.Add(this.Toggle_tub[i].onChange, new EventDelegate.Callback(this.OnTub03));
					}
				}
			}
		}
		Transform found = base.findTransform("experience_base");
		if (found != null){
			this.experience_base = found.gameObject;
		}
		this.experience_number = this.getWidget<UILabel>("experience_number");
		this.experience_title = this.getWidget<UILabel>("experience_title");
		this.suppression = this.getWidget<UISprite>("suppression");
		found = base.findTransform("suppression2");
		if (found != null){
			this.suppression2 = found.gameObject;
		}
		this.text_tub = new Transform[this.text_num];
		this.Label_text = new UILabel[this.text_num];
		this.Label_Percent = new UILabel[this.text_num];
		for (int j = 0; j < this.text_num; j++){
			// Row names are one based, so j = 0 finds text1_tub, text1 and Percent1.
			this.text_tub[j] = base.findTransform(string.Format("text{0}_tub", j+1));
			this.Label_text[j] = this.getWidget<UILabel>(string.Format("text{0}", j+1));
			this.Label_Percent[j] = this.getWidget<UILabel>(string.Format("Percent{0}", j+1));
		}
		this.name_text = this.getWidget<UILabel>("name_text");
		this.attack_type_text = this.getWidget<UILabel>("attack_type_text");
		this.recommend_Lv_text = this.getWidget<UILabel>("recommend_Lv_text");
		found = base.findTransform("UI_parts_card");
		if (found != null){
			this.UI_parts_card = found.gameObject.AddComponent<UICardControll>();
			this.UI_parts_card.LabelParam = UICardControll.LabelParamEnum.None;
		}
		this.ok_btn = this.getWidgetContainer<UIButton>("ok_btn");
		if (this.ok_btn != null){
			base.AddEventTrigger(this.ok_btn.gameObject, this, "OnOK", "onClick");
		}
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		if (this._pvpDistrictData != null && this._pvpDistrictData.campaignFlag){
			// Once the end date's elapsed time is positive, the flag is cleared on the shared
			// data, so the block stays hidden and this check stops.
			if (this._pvpDistrictData.campaignEndDate.elapsedTime.TotalMilliseconds > 0.0){
				this._pvpDistrictData.campaignFlag = false;
				if (this.experience_base != null){
					NGUITools.SetActive(this.experience_base, false);
				}
			}
		}
		if (this._pvpDistrictData != null && this._pvpDistrictData.raidFlag){
			Debug.Log("{0}", new object[]{ this._pvpDistrictData.raidInfo.endDate.elapsedTime.TotalMinutes});
		}
	}

	protected override void destroyControll()
	{
	}
}
