/*
 * Shows the arrival boss of the survival PvP mode. SetParam writes the boss's ranking points,
 * name, attack type, weapon and card from a PvpSurvivalTop, and updateControll rewrites the
 * ranking deadline countdown every frame. OK asks the Pvp24Root set by SetReceiver to start the
 * boss quest at once. No first opens a confirmation dialog, and a yes there cancels the boss
 * quest.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pvp24EnemyMenu : UIControllBase
{
	UICardControll UI_parts_card;
	UILabel name_text;
	UILabel attack_type_text;
	UILabel quinque_text;
	UILabel Percent1;
	UILabel title_Label;
	UIButton ok_btn;
	UIButton no_btn;
	UILabel ranking_deadline_time;
	Pvp24Root pvp24Root;
	/// <summary>
	/// Data from the last SetParam; the countdown reads its ranking period on every frame.
	/// </summary>
	PvpSurvivalTop _pvpSurvivalTop;

	public void SetReceiver(Pvp24Root root)
	{
		pvp24Root = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void SetParam(PvpSurvivalTop data)
	{
		_pvpSurvivalTop = data;
		if (_pvpSurvivalTop != null)
		{
			Percent1.text = string.Format("{0}P", _pvpSurvivalTop.arrivalBossRankingPoint);

			if (_pvpSurvivalTop.arrivalBossEnemySetting != null)
			{
				// The boss master row is looked up by the enemy setting's inventoryId. With no row
				// the name, card and monster attack type are left as they were, but the weapon
				// part below still runs.
				MstMonster bossMst = MstMonsterGetter.GetMstMonster(_pvpSurvivalTop.arrivalBossEnemySetting.inventoryId);
				if (bossMst != null)
				{
					name_text.text = bossMst.name;
					attack_type_text.text = UtilityGame.GetAttacktypeText(bossMst.atktype);
					// The card gets a new TrnMonster built from the setting: mstId keeps the id
					// string and inventoryId is the same id parsed as an integer.
					UI_parts_card.monsterJoin = new MonsterJoin
					{
						mst = bossMst,
						trn = new TrnMonster
						{
							limitbreakCount = _pvpSurvivalTop.arrivalBossEnemySetting.enemyLimitbreakCount,
							mstId = _pvpSurvivalTop.arrivalBossEnemySetting.inventoryId,
							inventoryId = int.Parse(_pvpSurvivalTop.arrivalBossEnemySetting.inventoryId),
						}
					};
					// Set to None again here because the card data has just been replaced.
					UI_parts_card.LabelParam = UICardControll.LabelParamEnum.None;
				}

				// When a weapon is found, its attack type overwrites the one taken from the boss
				// monster. Without a weapon, the weapon label shows a fixed "none" text.
				WeaponData weaponData = WeaponDataGetter.GetWeaponData(_pvpSurvivalTop.arrivalBossEnemySetting.weaponMstId);
				if (weaponData != null)
				{
					quinque_text.text = weaponData.name;
					attack_type_text.text = UtilityGame.GetAttacktypeText(weaponData.atktype);
				}
				else
				{
					quinque_text.text = "なし";
				}
			}
		}

		UpdateDeadlineTime();
	}

	void OnOkButton()
	{
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if (pvp24Root != null)
		{
			pvp24Root.ReqStartBossQuest();
		}
	}

	void OnNoButton()
	{
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		string str = Messages.get(LocationEntityBase<Lobby_Pvp24>.getInstance().transform, "Pvp24Ranking.CancelBossQuest");

		if (str != null)
		{
			// Same comma-separated layout as the other confirmations: fields 0 and 1 are the
			// dialog text, and fields 2 and 3 are the yes and no labels.
			string[] strArry = str.Split(new char[1] { ',' });

			Dictionary<DialogController.selector, DialogController.Customize> dialogParams = new Dictionary<DialogController.selector, DialogController.Customize>
			{
				{
					DialogController.selector.yes,
					new DialogController.Customize
					{ 
						text = strArry[2],
						action = () =>
						{
							if (pvp24Root != null)
							{
								pvp24Root.ReqCancelBossQuest();
							}

							DialogController.setActive(false);
						}
					}
				},
				{
					DialogController.selector.no,
					new DialogController.Customize
					{
						text = strArry[3],
						action = () =>
						{
							DialogController.setActive(false);
						}
					}
				}
			};

			DialogController.setActive(new string[] { strArry[0], strArry[1] }, dialogParams);
		}
	}

	/// <summary>
	/// Called every frame so the remaining time counts down; without rankingInfo or its current period the
	/// label keeps its text.
	/// </summary>
	void UpdateDeadlineTime()
	{
		if (_pvpSurvivalTop != null)
		{
			PvpSurvivalTop data = _pvpSurvivalTop;
			if (data.rankingInfo != null && data.rankingInfo.currentPeriodInfo != null)
			{
				MyDateTime deadlineDate = data.rankingInfo.currentPeriodInfo.deadlineDate;
				ranking_deadline_time.text = UtilityGame.RemainingTimeText(deadlineDate);
			}
		}
	}

	protected override void awakeControll()
	{
		{
			Transform UI_parts_card_obj = findTransform("UI_parts_card");
			if (UI_parts_card_obj != null)
			{
				UI_parts_card = UI_parts_card_obj.gameObject.AddComponent<UICardControll>();
				UI_parts_card.LabelParam = UICardControll.LabelParamEnum.None;
			}
		}
		name_text = getWidget<UILabel>("name_text");
		attack_type_text = getWidget<UILabel>("attack_type_text");
		quinque_text = getWidget<UILabel>("quinque_text");
		Percent1 = getWidget<UILabel>("Percent1");
		title_Label = getWidget<UILabel>("title_Label");
		ok_btn = getWidgetContainer<UIButton>("ok_btn");

		if (ok_btn != null)
		{
			// Clicks are bound by method name, so OnOkButton and OnNoButton must keep these names.
			AddEventTrigger(ok_btn.gameObject, this, "OnOkButton", "onClick");
		}
		no_btn = getWidgetContainer<UIButton>("no_btn");

		if (no_btn != null)
		{
			AddEventTrigger(no_btn.gameObject, this, "OnNoButton", "onClick");
		}
		ranking_deadline_time = getWidget<UILabel>("ranking_deadline_time");
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		UpdateDeadlineTime();
	}

	protected override void destroyControll()
	{
	}
}
