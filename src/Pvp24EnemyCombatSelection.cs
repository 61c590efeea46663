/*
 * Drives the rival-selection screen shown after a battle. SetParam stores the quest result, shows
 * the monthly ranking points and splits the encounter rate across two labels, and updateControll
 * repeats that split every frame. UpdateRivalList loads up to three rivals into
 * Pvp24EnemyCombatSelectionWindow children, which awakeControll attaches at runtime and points
 * back to this object. A window's OK press returns here through ReqBattleStart, and the left
 * button goes through OnTopButton. Both open a confirmation dialog before calling into the
 * Pvp24QuestResultRoot set by SetReceiver, and they do nothing further if that root was never set.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class Pvp24EnemyCombatSelection : UIControllBase
{
	UILabel rank_point_num;
	Transform encounter_rate_max;
	UILabel encounter_rate_percent;
	UILabel encounter_rate_percent_small;
	Pvp24EnemyCombatSelectionWindow window_base01;
	Pvp24EnemyCombatSelectionWindow window_base02;
	Pvp24EnemyCombatSelectionWindow window_base03;
	UIButton btn_left;
	Pvp24QuestResultRoot pvp24QuestResultRoot;
	/// <summary>
	/// Last result passed to SetParam; while it is null the encounter-rate labels are left
	/// untouched.
	/// </summary>
	Pvp24QuestEndResult _pvp24QuestEndResult;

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

		if (_pvp24QuestEndResult != null)
		{
			if (rank_point_num != null)
			{
				rank_point_num.text = string.Format("{0}P", _pvp24QuestEndResult.monthlyRankingPointAfter);
			}
		}

		UpdateEncounterRatePercent();
	}

	public void UpdateRivalList()
	{
		PvpSurvivalRivals rivals = PvpSurvivalRivalsGetter.GetData();

		if (rivals.rivalList != null)
		{
			for (int i = 0; i < rivals.rivalList.Length; i++)
			{
				// Rival i fills window i for i = 0..2. Entries past the third have no window and
				// are skipped, and windows without a rival keep what they showed before. Passing
				// null as helper means the star comparison uses the rival's own totals only.
				switch (i)
				{
					case 0:
						window_base01.SetParam(rivals.rivalList[i], null);
						break;
					case 1:
						window_base02.SetParam(rivals.rivalList[i], null);
						break;
					case 2:
						window_base03.SetParam(rivals.rivalList[i], null);
						break;
				}
			}
		}
	}

	public void ReqBattleStart(PvpSurvivalRivalData data)
	{
		if (pvp24QuestResultRoot != null)
		{
			// The message is one comma-separated string: fields 0 and 1 go to the dialog text,
			// field 2 labels the yes button and field 3 labels the no button.
			string str = Messages.get(LocationEntityBase<Pvp24Result>.getInstance().transform, "BattleTarget.ConfirmationDialog");

			if (str != null)
			{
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
								// Checked again inside the callback because it runs later, when
								// the player answers the dialog.
								if (pvp24QuestResultRoot != null)
								{
									pvp24QuestResultRoot.ReqStartQuest(data);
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
	}

	void UpdateEncounterRatePercent()
	{
		if (_pvp24QuestEndResult != null)
		{
			Pvp24QuestEndResult data = _pvp24QuestEndResult;
			bool isMaxFlag = false;

			float encounter_rate = (float)UtilityGame.CalcEncounterRatePercent(data.bossArrivalPercent, data.bossArrivalPercentDownedDate, data.bossArrivalPercentDownPerSec, data.bossArrivalMaxPercent, out isMaxFlag);

			// Rounded to two decimals and formatted with exactly two, so 12.345 gives "12.35". The
			// "0.00" pattern makes the string at least four characters long, so the
			// three-character test below holds for non-negative rates.
			string str = string.Format("{0:0.00}", System.Math.Round(encounter_rate, 2));

			string small_str = string.Empty;

			if (3 < str.Length)
			{
				small_str = str.Remove(str.Length - 3, 3); 
			}

			// For "12.35", small_str is "12" and str becomes ".35". The integer part goes to
			// encounter_rate_percent, and the point with two digits goes to
			// encounter_rate_percent_small.
			str = str.Substring(small_str.Length);

			if (encounter_rate_percent != null)
			{
				encounter_rate_percent.text = small_str;
			}

			if (encounter_rate_percent_small != null)
			{
				encounter_rate_percent_small.text = str;
			}

			if (encounter_rate_max != null)
			{
				NGUITools.SetActive(encounter_rate_max.gameObject, isMaxFlag);
			}
		}
	}

	void OnTopButton()
	{
        // Plays the cancel sound before the confirmation. Answering yes asks the root to open its
        // friend-request window instead of starting a battle.
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		string str = Messages.get(LocationEntityBase<Pvp24Result>.getInstance().transform, "BattleCancel.ConfirmationDialog");

		if (str != null)
		{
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
							if (pvp24QuestResultRoot != null)
							{
								pvp24QuestResultRoot.ReqFriendRequestWindow();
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

			DialogController.setActive(new string[] {strArry[0], strArry[1]}, dialogParams);
		}
	}

	protected override void awakeControll()
	{
		// Widgets are looked up by child name, and a missing name leaves the field null; the label
		// and transform uses check for that.
		rank_point_num = getWidget<UILabel>("rank_point_num");

		encounter_rate_max = findTransform("encounter_rate_max");
		encounter_rate_percent = getWidget<UILabel>("encounter_rate_percent");
		encounter_rate_percent_small = getWidget<UILabel>("encounter_rate_percent_small");
		{ //Window_base01
			Transform window_base01_obj = findTransform("window_base01");

			if (window_base01_obj != null)
			{
				// The window component is added here rather than taken from the scene, and
				// SetReceiver(this) lets its OK button reach ReqBattleStart.
				window_base01 = window_base01_obj.gameObject.AddComponent<Pvp24EnemyCombatSelectionWindow>();
				window_base01.SetReceiver(this);
			}
		}
		{ //Window_base02
			Transform window_base02_obj = findTransform("window_base02");

			if (window_base02_obj != null)
			{
				window_base02 = window_base02_obj.gameObject.AddComponent<Pvp24EnemyCombatSelectionWindow>();
				window_base02.SetReceiver(this);
			}
		}
		{ //Window_base03
			Transform window_base03_obj = findTransform("window_base03");

			if (window_base03_obj != null)
			{
				window_base03 = window_base03_obj.gameObject.AddComponent<Pvp24EnemyCombatSelectionWindow>();
				window_base03.SetReceiver(this);
			}
		}
		{ //btn_left
			Transform btn_left_obj = findTransform("btn_left");

			if (btn_left_obj != null)
			{
				btn_left = btn_left_obj.gameObject.GetComponent<UIButton>();
				// The click is bound by method name, so renaming OnTopButton breaks this binding.
				AddEventTrigger(btn_left_obj.gameObject, this, "OnTopButton", "onClick");
			}
		}
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		// Recomputed every frame because the calculation takes a timestamp and a per-second rate
		// as inputs, so the shown percentage can change while the screen is open.
		UpdateEncounterRatePercent();
	}

	protected override void destroyControll()
	{
	}
}
