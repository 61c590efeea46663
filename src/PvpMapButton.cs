/*
 * Drives the panel on the left of the district map. It shows the user's cleared-district count and
 * picks which of the ranking, enemy and boss announcements is visible from the survival mode
 * status. It also shows countdowns to the next district opening and to the ranking deadline.
 * UpdateParam fetches the district list and refreshes everything. UpdateDeadlineTime reuses the
 * cached list and also runs from updateControll, so the countdown text keeps refreshing between
 * fetches. awakeControll wires the next-mode button to an APEvent_Lobby event and hides that
 * button when the common defines mark pvp24 as closed.
 */
using System;
using UnityEngine;

public class PvpMapButton : UIControllBase
{
	// 画面左のボタン

	UIButton btn_next_mode;
	UILabel suppression_number;
	UILabel suppression_number_Max;
	UILabel switching_time;

	Transform announce_base;
	Transform ranking;
	UILabel ranking_day;
	Transform enemy;
	Transform boss;

	// 現在見ている対戦区コンポーネント
	private PvpQuestRoot pvpQuestRoot;
	/// <summary>
	/// This holds the last fetched district list; UpdateParam sets it, and UpdateDeadlineTime
	/// fetches it only when it is still null, so the countdowns show whichever data was fetched
	/// last.
	/// </summary>
	PvpDistrictList _pvpDistrictList = null;

	public PvpMapButton() {}


	public void SetReceiver(PvpQuestRoot root)
	{
		this.pvpQuestRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(this.gameObject, flag);
	}

	public void UpdateParam()
	{
		_pvpDistrictList = PvpDistrictListGetter.GetData();

		if (_pvpDistrictList != null) {
			// 討伐隊数
			if (this.suppression_number != null) {
				this.suppression_number.text = _pvpDistrictList.userClearDistrictCount.ToString();
			}

			// Status 0 and any unlisted value show the ranking and its deadline, 1 shows only the
			// enemy announcement, and 2 shows only the boss announcement.
			switch (_pvpDistrictList.survivalModeStatus) {
			case 0:
			default:
				if (ranking != null) {
					NGUITools.SetActive(ranking.gameObject, true);
				}
				if (ranking_day != null) {
					NGUITools.SetActive(ranking_day.gameObject, true);
				}
				if (enemy != null) {
					NGUITools.SetActive(enemy.gameObject, false);
				}
				if (boss != null) {
					NGUITools.SetActive(boss.gameObject, false);
				}

				break;
			case 1:
				if (ranking != null) {
					NGUITools.SetActive(ranking.gameObject, false);
				}
				if (ranking_day != null) {
					NGUITools.SetActive(ranking_day.gameObject, false);
				}
				if (enemy != null) {
					NGUITools.SetActive(enemy.gameObject, true);
				}
				if (boss != null) {
					NGUITools.SetActive(boss.gameObject, false);
				}

				break;
			case 2:
				if (ranking != null) {
					NGUITools.SetActive(ranking.gameObject, false);
				}
				if (ranking_day != null) {
					NGUITools.SetActive(ranking_day.gameObject, false);
				}
				if (enemy != null) {
					NGUITools.SetActive(enemy.gameObject, false);
				}
				if (boss != null) {
					NGUITools.SetActive(boss.gameObject, true);
				}
				break;
			}
		}

		this.UpdateDeadlineTime();
	}

	private void UpdateDeadlineTime()
	{
		if (_pvpDistrictList == null) {
			_pvpDistrictList = PvpDistrictListGetter.GetData();
		}

		if (_pvpDistrictList != null) {
			// ランキングが開放中か
			var ranking_open = _pvpDistrictList.rankingOpenFlag;

			if (switching_time != null) {
				// 次の対戦区開放時間
				MyDateTime end_date = _pvpDistrictList.nextDistrictTimerStartDate;;
				switching_time.text = UtilityGame.RemainingTimeText(end_date);
			}
			if (ranking_day != null) {
				// ランキングの締め切り 残り日・時間・分で表示
				MyDateTime ranking_deadline_date = _pvpDistrictList.rankingDeadlineDate;
				// The text stays empty when there is no deadline date, which blanks the label.
				string text = string.Empty;
				if (ranking_deadline_date != null)
				{
					// Each unit is rounded up by adding one: 1 day 5 hours shows 2日, 0 days 3
					// hours 20 minutes shows 4時間, and 0 hours 0 minutes shows 1分. Hours and
					// minutes are wrapped in NGUI color tags.
					TimeSpan dateRemain = ranking_deadline_date.remainTime;
					//残り1日でも2日と表示しなくてはならない（1日X時間とやると残り1日X時間の場合1になってしまうので）
					if (dateRemain.Days > 0)
					{
						text = string.Format("{0}日", dateRemain.Days + 1);
					}
					else if (dateRemain.Hours > 0)
					{
						text = string.Format("[ffff00]{0}[-]時間", dateRemain.Hours + 1);
					}
					else if (dateRemain.Minutes >= 0)
					{
						text = string.Format("[ffff00]{0}[-]分", dateRemain.Minutes + 1);
					}
					else
					{
						ranking_open = false;
					}
				}
				ranking_day.text = text;

			}

			if (this.announce_base != null) {
				NGUITools.SetActive(this.announce_base.gameObject, ranking_open);
			}
		}
	}


	//--------------------------------
	// UIControllBase abstract implements
	protected override void awakeControll()
	{
		this.btn_next_mode = this.getWidgetContainer<UIButton>("btn_next_mode");
		if (this.btn_next_mode != null) {
			APEvent_Lobby controll = this.gameObject.AddComponent<APEvent_Lobby>();
			this.AddEventTrigger(this.btn_next_mode.gameObject, controll, "Event_Select_Pvp24Mode", "onClick");
		}

		suppression_number = this.getWidget<UILabel>("suppression_number");
		suppression_number_Max = this.getWidget<UILabel>("suppression_number_Max");
		switching_time = this.getWidget<UILabel>("switching_time");
		if (suppression_number != null)
		{
			suppression_number.text = string.Empty;
		}

		if (switching_time != null)
		{
			// This placeholder stays until UpdateDeadlineTime writes the real countdown.
			switching_time.text = "?";
		}

		Transform rankRoot = this.findTransform("announce_base");
		announce_base = rankRoot;
		if (announce_base != null)
		{
			ranking = findTransform(this.announce_base.gameObject, "ranking");
			// ranking_day is looked up from this control's root instead of under announce_base
			// like its siblings, but only when announce_base exists.
			ranking_day = this.getWidget<UILabel>("ranking_day");
			enemy = findTransform(this.announce_base.gameObject, "enemy");
			boss = findTransform(this.announce_base.gameObject, "boss");
		}

		// pvp24が終了しているか
		var common = MstDefinesGetter.GetCommon();
		if(common.pvp24_close_bool && this.btn_next_mode != null)
		{
			NGUITools.SetActive(this.btn_next_mode.gameObject, false);
		}
	}
	protected override void startControll()
	{
	}
	protected override void updateControll()
	{
		this.UpdateDeadlineTime();
	}
	protected override void destroyControll()
	{
	}
}
