/*
 * Shows the result popup after a PvP24 battle: the monthly ranking points, the current boss
 * encounter rate and the time left until the ranking deadline. It also sends the two buttons on to
 * the next screen. SetParam stores the battle result and fills the labels once, and updateControll
 * then recomputes the deadline and rate every frame from that same stored result. Navigation goes
 * through the Pvp24QuestResultRoot given to SetReceiver. The OK path first reloads the owner
 * profile, then picks the stamina-recovery or rival-select window from the fresh stamina value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Pvp24Popup : UIControllBase
{
	private UIButton btn_left;
	private UIButton btn_right;

	private UILabel bp_label;

	private Transform encounter_rate_max;
	private UILabel encounter_rate_percent;
	private UILabel encounter_rate_percent_small;
	
	private UILabel ranking_deadline_time;

	private UILabel rank_point_num;

	/// <summary>
	/// Target for every navigation request; while it is null the buttons still play sounds and
	/// close dialogs but request no window.
	/// </summary>
	private Pvp24QuestResultRoot pvp24QuestResultRoot;
	private Pvp24QuestEndResult _pvp24QuestEndResult;

	public void SetReceiver(Pvp24QuestResultRoot root)
	{
		pvp24QuestResultRoot = root;
	}
	
	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}
	
	public void SetParam(Pvp24QuestEndResult data)
	{
		_pvp24QuestEndResult = data;
		
		// A null result clears the stored one, leaves the labels as they were, and makes the
		// per-frame updates do nothing.
		if (_pvp24QuestEndResult != null)
		{
			if (null != rank_point_num)
			{
				rank_point_num.text = string.Format("{0}P", _pvp24QuestEndResult.monthlyRankingPointAfter);
			}
			
			UpdateEncounterRatePercent();
			UpdateDeadlineTime();
		}
	}

	private void OnOkButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// Clearing the loaded flag before the poller starts keeps isLoaded false until the new
		// profile arrives, so the queued action waits for this reload instead of reading the old
		// data.
		ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance().setLoaded(false);
		LoadStreamPolling.Create(ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile);
		
		System.Action action = () =>
		{
			var profile_all = ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance().GetAll();
			
			// Keeps only the first profile entry, or null when the collection is empty.
			SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile = (profile_all != null && profile_all.Count() > 0) ? profile_all.First().Value : null;

			// Below the PvP24 stamina threshold the player is sent to stamina recovery; at or
			// above it, to rival selection.
			if (SystemBase<QuestManager>.Instance.mQuestCheckTelegram.profile.pvpStamina < Define._pvp_stamina_needed_to_pvp24)
			{
				if (pvp24QuestResultRoot != null)
				{
					pvp24QuestResultRoot.ReqPvpStaminaRecoveryWindow();
				}
			}
			else
			{
				if (pvp24QuestResultRoot != null)
				{
					pvp24QuestResultRoot.ReqRivalSelectWindow();
				}
			}
		};
		
		QueboxCollection.createQueboxAndAddQue("load wait", () =>
		   ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance().isLoaded()
		   , action);
	}

	private void OnNoButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

		// The message is one comma-separated string: parts 0 and 1 go to the dialog body, and
		// parts 2 and 3 become the yes and no button labels, so it needs at least four parts.
		string dialog_style = Messages.get(LocationEntityBase<Pvp24Result>.getInstance().transform, "BattleEnd.ConfirmationDialog");
		if (null != dialog_style)
		{
			string[] path = dialog_style.Split(',');
			Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>()
			{
				{DialogController.selector.yes, new DialogController.Customize(){ text = path[2], action = () => {
					if (pvp24QuestResultRoot != null)
					{
						pvp24QuestResultRoot.ReqFriendRequestWindow();
					}

					DialogController.setActive(false);
				}}},
				{DialogController.selector.no, new DialogController.Customize(){ text = path[3], action = () =>
					{
						DialogController.setActive(false);
					}
				}},
			};
			DialogController.setActive(new []{ path[0], path[1] }, customize);
		}
	}
	
	private void UpdateDeadlineTime()
	{
		if (_pvp24QuestEndResult != null)
		{
			MyDateTime deadlineDate = _pvp24QuestEndResult.rankingDeadlineDate;
			ranking_deadline_time.text = UtilityGame.RemainingTimeText(deadlineDate);
		}
	}

	private void UpdateEncounterRatePercent()
	{
		if (_pvp24QuestEndResult != null)
		{
			Pvp24QuestEndResult data = _pvp24QuestEndResult;
			
			bool is_max = false;
			float percent = UtilityGame.CalcEncounterRatePercent(data.bossArrivalPercent, data.bossArrivalPercentDownedDate,
			     data.bossArrivalPercentDownPerSec, data.bossArrivalMaxPercent, out is_max);

			string str_percent = string.Format("{0:0.00}", System.Math.Round(percent, 2)); // 小数点第二位まで表示
			string str_percent_main = string.Empty;
			// Splits the text three characters from the end: "12.35" gives "12" for the large
			// label and ".35" for the small one; a string of three or fewer characters leaves the
			// large part empty and puts all of it in the small label.
			if (3 < str_percent.Length)
			{
				str_percent_main = str_percent.Remove(str_percent.Length - 3, 3);// 小数点まで削除
			}
			str_percent = str_percent.Substring(str_percent_main.Length); // 小数点まで取得

			if (null != encounter_rate_percent)
			{
				encounter_rate_percent.text = str_percent_main;
			}
			if (null != encounter_rate_percent_small)
			{
				encounter_rate_percent_small.text = str_percent;
			}
			if (null != encounter_rate_max)
			{
				// The max marker is shown only while CalcEncounterRatePercent reports the rate at
				// its cap.
				NGUITools.SetActive(encounter_rate_max.gameObject, is_max);
			}
		}
	}

	protected override void awakeControll()
	{
		btn_left = this.getWidgetContainer<UIButton>("btn_left");
		if (null != btn_left)
		{
			// The handler is passed by its method name as a string, so renaming OnNoButton or
			// OnOkButton needs these strings changed too.
			AddEventTrigger(btn_left.gameObject, this, "OnNoButton", "onClick");
		}
		btn_right = this.getWidgetContainer<UIButton>("btn_right");
		if (null != btn_right)
		{
			AddEventTrigger(btn_right.gameObject, this, "OnOkButton", "onClick");
		}
		
		bp_label = this.getWidget<UILabel>("bp_label");

		encounter_rate_max = findTransform("encounter_rate_max");
		encounter_rate_percent = this.getWidget<UILabel>("encounter_rate_percent");
		encounter_rate_percent_small = this.getWidget<UILabel>("encounter_rate_percent_small");
		
		ranking_deadline_time = this.getWidget<UILabel>("ranking_deadline_time");

		rank_point_num = this.getWidget<UILabel>("rank_point_num");
	}

	protected override void startControll()
	{
	}
	
	protected override void updateControll()
	{
		// Recomputed each frame because both values depend on the current time, so the countdown
		// and the time-based rate keep moving without new data.
		UpdateDeadlineTime();
		UpdateEncounterRatePercent();
	}
	
	protected override void destroyControll()
	{
	}
}
