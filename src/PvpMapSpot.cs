/*
 * Drives one district marker on the map. PvpMap adds it at runtime, gives it a click callback and
 * an area sprite, then feeds it PvpDistrictData through SetParam. SetParam picks widget
 * visibility, area color and the boss icon from the user's progress type. It also lights up to
 * four crystal sprites for uncleared boss enemies and shows either a raid countdown or a campaign
 * banner. updateControll keeps the raid countdown current, hides the whole spot once the raid end
 * has passed and hides the banner once the campaign end has passed. A click plays a sound and
 * hands the stored data to the callback.
 */
using System;
using UnityEngine;

public class PvpMapSpot : UIControllBase
{

	/// <summary>
	/// ToString on each member gives the sprite name that is assigned to the crystal widgets.
	/// </summary>
	enum CrystalSprite {
		crystal_off = 0,
		crystal_on = 1,
	}

	private static readonly Color def_color = new Color32(255, 0, 0, 255);
	private static readonly Color boss_color = new Color32(255, 0, 227, 255);
	private static readonly Color clear_color = new Color32(0, 255, 76, 255);

	// アイコンの未設定時アイコン
	private static string DummySpriteName = "GHL_DUMMY_101";
	/// <summary>
	/// This static value is overwritten by PvpMap.awakeControll with a message lookup, and it is
	/// prefixed to every raid countdown.
	/// </summary>
	public static string time_left_title = "残り";

	/* widget */
	UISprite state_rematch;		// 再戦できる状態
	UILabel suppression;		// 制圧されている
	UILabel Ward;				// 防衛隊
	UILabel boss;				// ボス扉
	UILabel text_time;			// 残り時間

	GameObject persons;		// 人数表示部
	UILabel rest;				// ボス扉までの残り人数
	UISprite icon1;				// ボス扉まで指の人数のアイコン
	UISprite icon2;				// ボス扉まで指の人数のアイコン
	UISprite icon3;				// ボス扉まで指の人数のアイコン

	UISprite chara;				// ボスのアイコン

	UISprite event_base;		// イベント告知base
	UILabel text_news;			// イベント告知ラベル

	GameObject crystal;
	UISprite crystal1;
	UISprite crystal2;
	UISprite crystal3;
	UISprite crystal4;

	/*　non widget */
	UISprite area;				// エリアの色変え用

	// クリック時に行いたい処理のデリゲート
	// 別コンポーネントから参照したい物の中継用
	Action<PvpDistrictData> onClick;

	// データ
	PvpDistrictData _pvpDistrictData = null;


	public PvpMapSpot() {}

	public void SetButtonAction(Action<PvpDistrictData> click)
	{
		this.onClick = click;
	}

	/// <summary>
	/// The area sprite comes from the map rather than this spot's hierarchy; it is shown here, and
	/// SetParam later toggles it and sets its color.
	/// </summary>
	public void SetTargetArea(UISprite target)
	{
		if (target != null) {
			this.area = target;
			NGUITools.SetActive(this.area.gameObject, true);
		} else {
			Debug.Log("{0} targetatea null", this.name);
		}
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(this.gameObject, flag);
	}

	/// <summary>
	/// The data is stored before the null check, so a null call clears what OnClick and
	/// updateControll use while leaving the widgets as they were.
	/// </summary>
	public void SetParam(PvpDistrictData data)
	{
		this._pvpDistrictData = data;
		if (data == null) {
			return;
		}

		// Type 0 shows the remaining persons and a dummy icon on a red area. Type 1 shows the boss
		// door on a magenta area with the first boss enemy's icon. Type 2 shows the suppressed
		// label on a green area with the second boss enemy's icon. Any other value changes none of
		// these widgets.
		switch (data.userProgressType) {
		// 未達成
		case 0:
			if (state_rematch != null) {
				NGUITools.SetActive(state_rematch.gameObject, false);
			}
			if (suppression != null) {
				NGUITools.SetActive(suppression.gameObject, false);
			}
			if (boss != null) {
				NGUITools.SetActive(boss.gameObject, false);
			}

			if (persons != null) {
				NGUITools.SetActive(persons, true);

				// ボス扉までの残り人数
				int restNum = data.totalProgress - data.userProgress;
				if (rest != null) {
					rest.text = string.Format("残り{0}人", restNum);
				}

				// 残りの人数によって残りの人数アイコンの点灯数が変わる
				if (0 < restNum) {
					switch (restNum) {
					case 1:
						NGUITools.SetActive(icon1.gameObject, true);
						NGUITools.SetActive(icon2.gameObject, false);
						NGUITools.SetActive(icon3.gameObject, false);
						break;
					case 2:
						NGUITools.SetActive(icon1.gameObject, false);
						NGUITools.SetActive(icon2.gameObject, true);
						NGUITools.SetActive(icon3.gameObject, true);
						break;
					default://3以上
						NGUITools.SetActive(icon1.gameObject, true);
						NGUITools.SetActive(icon2.gameObject, true);
						NGUITools.SetActive(icon3.gameObject, true);
						break;
					}
				} else {
					NGUITools.SetActive(icon1.gameObject, false);
					NGUITools.SetActive(icon2.gameObject, false);
					NGUITools.SetActive(icon3.gameObject, false);
				}
			}
			if (area != null) {
				// For types 0 and 1 the area follows openFlag, while type 2 always shows it.
				NGUITools.SetActive(area.gameObject, data.openFlag);
				area.color = def_color;
			}

			SetIcon(DummySpriteName, 0);
			break;

		// 開放済み
		case 1:
			if (state_rematch != null) {
				NGUITools.SetActive(state_rematch.gameObject, false);
			}
			if (suppression != null) {
				NGUITools.SetActive(suppression.gameObject, false);
			}
			if (boss != null) {
				NGUITools.SetActive(boss.gameObject, true);
			}

			if (persons != null) {
				NGUITools.SetActive(persons, false);
			}
			if (area != null) {
				NGUITools.SetActive(area.gameObject, data.openFlag);
				area.color = boss_color;
			}

			if (data.bossEnemyList != null && 0 < data.bossEnemyList.Length) {
				MstMonster mstMonster = MstMonsterGetter.GetMstMonster(data.bossEnemyList[0].inventoryId);
				if (mstMonster != null) {
					// The master's index string is parsed to an int and used as the id for
					// fetching the character atlas.
					SetIcon(mstMonster.chara_icon, int.Parse(mstMonster.index));
				}
			}
			break;

		// 達成済み
		case 2:
			if (state_rematch != null) {
				NGUITools.SetActive(state_rematch.gameObject, false);
			}
			if (suppression != null) {
				NGUITools.SetActive(suppression.gameObject, true);
			}
			if (boss != null) {
				NGUITools.SetActive(boss.gameObject, false);
			}

			if (persons != null) {
				NGUITools.SetActive(persons, false);
			}
			if (area != null) {
				NGUITools.SetActive(area.gameObject, true);
				area.color = clear_color;
			}

			if (data.bossEnemyList != null && 1 < data.bossEnemyList.Length) {
				MstMonster mstMonster = MstMonsterGetter.GetMstMonster(data.bossEnemyList[1].inventoryId);
				if (mstMonster != null) {
					SetIcon(mstMonster.chara_icon, int.Parse(mstMonster.index));
				}
			}
			break;
		}

		// The crystal count is the number of boss enemies with clearCount 0, counted only when the
		// progress type is not 0 and no raid is running. For example, clearCounts 0, 2, 0 give 2,
		// which lights crystal1 and crystal2. With no boss list at all, the crystal object keeps
		// its previous state.
		if (data.bossEnemyList != null) {
			// 破壊ギミック
			int destroyCount = 0;
			if (data.userProgressType != 0 && !data.raidFlag) {		// 未達成時・レイド中は表示無し
				for (int i = 0; i < data.bossEnemyList.Length; i++) {
					if (data.bossEnemyList[i].clearCount == 0) {
						destroyCount++;
					}
				}
			}
			if (0 < destroyCount) {
				NGUITools.SetActive(this.crystal, true);
				string Cherry = CrystalSprite.crystal_on.ToString();
				string none = CrystalSprite.crystal_off.ToString();
				if (crystal1 != null) {
					crystal1.spriteName = (0 < destroyCount) ? Cherry : none;
				}
				if (crystal2 != null) {
					crystal2.spriteName = (1 < destroyCount) ? Cherry : none;
				}
				if (crystal3 != null) {
					crystal3.spriteName = (2 < destroyCount) ? Cherry : none;
				}
				if (crystal4 != null) {
					crystal4.spriteName = (3 < destroyCount) ? Cherry : none;
				}
			} else {
				NGUITools.SetActive(this.crystal, false);
			}
		}

		if (data.raidFlag && data.raidInfo != null) {
			// A positive elapsed time on the end date counts as the raid having ended: the text is
			// cleared and raidFlag is reset on the passed data object, so later checks here and in
			// updateControll skip the raid branch.
			if (0 < data.raidInfo.endDate.elapsedTime.TotalMilliseconds) {
				if (text_time != null) {
					text_time.text = string.Empty;
				}
				data.raidFlag = false;
			} else {
				MyDateTime end_date = data.raidInfo.endDate;
				if (text_time != null) {
					text_time.text = PvpMapSpot.time_left_title + UtilityGame.RemainingTimeText(end_date);
				}
			}
		} else if (data.campaignFlag) {
			if (this.event_base != null) {
				NGUITools.SetActive(this.event_base.gameObject, true);
			}
			if (this.text_news != null) {
				// The label is set only when the common defines have a name for campaignType,
				// otherwise it keeps its old text; for a value of 2 it renders the name followed
				// by 2倍.
				if(MstDefinesGetter.GetCommon().pvp23_campaign.ContainsKey(data.campaignType))
				{
					text_news.text = string.Format("{0}{1}倍", MstDefinesGetter.GetCommon().pvp23_campaign[data.campaignType], data.campaignValue);
				}
			}
		} else {
			if (this.event_base != null) {
				NGUITools.SetActive(this.event_base.gameObject, false);
			}
		}
	}

	private void SetIcon(string spriteName, int mst_id)
	{
		// Unity's bool conversion on the sprite makes a missing or destroyed chara skip the
		// update.
		if (chara)
		{
			chara.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(mst_id);
			chara.spriteName = spriteName;

			this.SetButtonSetting(chara);
		}
	}




	// 対戦区を選択する
	private void OnClick()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		if (this.onClick != null) {
			// This passes whatever SetParam last stored, which can be null.
			this.onClick(this._pvpDistrictData);
		}
	}

	//--------------------------------
	// UIControllBase abstract implements
	protected override void awakeControll()
	{
		state_rematch = this.getWidget<UISprite>("state_rematch");

		suppression = this.getWidget<UILabel>("suppression");

		Ward = this.getWidget<UILabel>("Ward");

		boss = this.getWidget<UILabel>("boss");

		text_time = this.getWidget<UILabel>("text_time");

		Transform target = this.findTransform("persons");
		if (target != null) {
			persons = target.gameObject;
		}

		rest = this.getWidget<UILabel>("rest");
		icon1 = this.getWidget<UISprite>("icon1");
		icon2 = this.getWidget<UISprite>("icon2");
		icon3 = this.getWidget<UISprite>("icon3");

		target = this.findTransform("spot");
		if (target != null) {
			// Clicks come from the child named spot and invoke OnClick by name.
			this.AddEventTrigger(target.gameObject, this, "OnClick", "onClick");
		}

		chara = this.getWidget<UISprite>("chara");

		event_base = this.getWidget<UISprite>("event_base");
		text_news = this.getWidget<UILabel>("text_news");

		target = this.findTransform("crystal");
		if (target != null) {
			this.crystal = target.gameObject;
		}
		crystal1 = this.getWidget<UISprite>("crystal1");
		crystal2 = this.getWidget<UISprite>("crystal2");
		crystal3 = this.getWidget<UISprite>("crystal3");
		crystal4 = this.getWidget<UISprite>("crystal4");
	}

	protected override void startControll()
	{
	}

	/// <summary>
	/// This repeats the end checks from SetParam on each update, but an ended raid hides the whole
	/// spot instead of clearing raidFlag, and the campaign check uses campaignEndDate.
	/// </summary>
	protected override void updateControll()
	{
		if (this._pvpDistrictData!=null)
		{
			if (_pvpDistrictData.raidFlag && _pvpDistrictData.raidInfo != null)
			{
				if (0 < _pvpDistrictData.raidInfo.endDate.elapsedTime.TotalMilliseconds)
				{
					if (text_time != null)
					{
						text_time.text = string.Empty;
					}
					this.SetView(false);
				}
				else
				{
					MyDateTime end_date = _pvpDistrictData.raidInfo.endDate;
					if (text_time != null)
					{
						text_time.text = PvpMapSpot.time_left_title + UtilityGame.RemainingTimeText(end_date);
					}
				}
			}
			else if (_pvpDistrictData.campaignFlag)
			{
				if (0 < this._pvpDistrictData.campaignEndDate.elapsedTime.TotalMilliseconds)
				{
					if (this.event_base != null)
					{
						NGUITools.SetActive(this.event_base.gameObject, false);
					}
					// Clearing the flag stops this check from running again for the same data.
					this._pvpDistrictData.campaignFlag = false;
				}
			}
		}
	}

	protected override void destroyControll()
	{
	}
}
