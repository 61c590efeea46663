/*
 * Fills a boss panel from one district's data, using only the first entry of its boss list, and
 * sends that boss into battle through the quest root when OK is pressed. SetReceiver must link the
 * root, and OK acts only once SetParam has stored data. While a campaign is flagged, each frame
 * checks its end date and hides the campaign block once that date has passed.
 */
using UnityEngine;

public class PvpBoss : UIControllBase
{
	private GameObject experience_base = null;

	private UILabel experience_title;

	private UILabel experience_number;

	private UILabel title_Label = null;

	private UILabel Label_text = null;

	private UILabel name_text = null;

	private UILabel attack_type_text = null;

	private UILabel quinque_text = null;

	private UILabel recommend_Lv_text = null;

	private UICardControll UI_parts_card = null;

	private UIButton ok_btn = null;

	private PvpDistrictData _pvpDistrictData = null;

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
		// The data is stored even when null, which leaves OnOK doing nothing.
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
			// Puts the district number in front of the fixed title text, so number 3 gives a title
			// starting with 3.
			this.title_Label.text = string.Format("{0}区\u3000ボス戦", data.number);
		}

		if (data.bossEnemyList != null && 0 < data.bossEnemyList.Length){
			PvpBossData next = data.bossEnemyList[0];
			if (this.Label_text != null){
				// This label shows the name of the boss's first reward card.
				this.Label_text.text = UtilityGame.GetCardName(next.rewardMstId1);
			}
			MstMonster mstMonster = MstMonsterGetter.GetMstMonster(next.inventoryId);
			if (mstMonster != null){
				if (this.name_text != null){
					this.name_text.text = mstMonster.name;
				}
				if (this.attack_type_text != null){
					// The monster's attack type is shown first, and it is replaced below by the
					// weapon's attack type when the weapon is found.
					this.attack_type_text.text = ChrDefine.GetAtkTypeName((ChrDefine.eAtkType)mstMonster.atktype);
				}
				if (this.UI_parts_card != null){
					TrnMonster trnMonster = new TrnMonster();
					trnMonster.limitbreakCount = next.enemyLimitbreakCount;
					trnMonster.mstId = mstMonster.index;
					// The master index is parsed as an int, so it must be numeric text or
					// int.Parse throws.
					trnMonster.inventoryId = int.Parse(mstMonster.index);
					this.UI_parts_card.monsterJoin = new MonsterJoin(){mst=mstMonster, trn=trnMonster};
					this.UI_parts_card.LabelParam = UICardControll.LabelParamEnum.None;
				}
			}

			WeaponData weaponData = WeaponDataGetter.GetWeaponData(next.weaponMstId);
			if (weaponData != null && this.attack_type_text != null){
				this.attack_type_text.text = ChrDefine.GetAtkTypeName((ChrDefine.eAtkType)weaponData.atktype);
			}

			if (this.recommend_Lv_text != null){
				this.recommend_Lv_text.text = string.Format("Lv.{0}", next.recommendLevel);
			}
		}
	}

	private void OnOK()
	{
		if (this._pvpDistrictData != null){
			AudioManager2.Instance.ReqSE("se_Accept", null);
			// Always requests boss index 0, matching the single boss this panel shows.
			this.pvpQuestRoot.ReqBossBattle(this._pvpDistrictData, 0);
		}
	}

	protected override void awakeControll()
	{
		this.title_Label = this.getWidget<UILabel>("title_Label");
		Transform transform = base.findTransform("experience_base");
		if (transform != null){
			this.experience_base = transform.gameObject;
		}
		this.experience_title = this.getWidget<UILabel>("experience_title");
		this.experience_number = this.getWidget<UILabel>("experience_number");
		this.Label_text = this.getWidget<UILabel>("text");
		this.name_text = this.getWidget<UILabel>("name_text");
		this.attack_type_text = this.getWidget<UILabel>("attack_type_text");
		this.quinque_text = this.getWidget<UILabel>("quinque_text");
		this.recommend_Lv_text = this.getWidget<UILabel>("recommend_Lv_text");
		transform = base.findTransform("UI_parts_card");
		if (transform != null){
			// A UICardControll is added at runtime, and its labels are turned off.
			this.UI_parts_card = transform.gameObject.AddComponent<UICardControll>();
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
			// A positive elapsed time on the end date turns the flag off on the shared data
			// object, so the campaign block stays hidden and this check stops running for that
			// data.
			if (this._pvpDistrictData.campaignEndDate.elapsedTime.TotalMilliseconds > 0.0){
				this._pvpDistrictData.campaignFlag = false;
				if (this.experience_base != null){
					NGUITools.SetActive(this.experience_base, false);
				}
			}
		}
	}

	protected override void destroyControll()
	{
	}
}
