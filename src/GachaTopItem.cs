/*
 * Drives one gacha page on the lottery top screen: assigning PageData runs Set, which chooses
 * which of the four GachaObject button groups to show, or the ended state. The choice depends on
 * the page's limited, single and multi settings and the owner's friend points or paid points. Set
 * then fills that group's labels through updateAllActive, setOnceGacha and setMoreGacha. Every
 * frame UpdateLotteryButton checks the end dates for the current mViewMode and re-runs Set when
 * one expires. Taps pass through OnButtonOnce and OnButtonMoreTimes, which use the lotteryButtonOn
 * flag shared with gachaTopMenu, then either send a top-up message or send Event_Select_Lottery
 * with the chosen setting.
 */
using GameDefine;
using System;
using UnityEngine;

public class GachaTopItem : UIControllBase
{
	public GachaTopMenu gachaTopMenu;
	private GameObject btn_detail;
	private Transform start_dash;
	private UILabel start_dash_Label;
	private UILabel Label_possess;
	private UIEventTrigger _btn_detailMsg;
	private UIEventTrigger _btn_onceMsg;
	private UIEventTrigger _btn_moreMsg;
	/// <summary>
	/// Read by nearly every method; while it is null, Set, setOnceGacha, setMoreGacha and
	/// UpdateLotteryButton return without touching the UI.
	/// </summary>
	private GachaTopMenu.PageData _pageData;
	private int old_point;
	/// <summary>
	/// Button groups are structs whose fields awakeControll assigns in place; updateAllActive
	/// receives a copy, which is enough because it only reads the references.
	/// </summary>
	private GachaTopItem.GachaObject normalGacha;
	private GachaTopItem.GachaObject normalMultiGacha;
	private GachaTopItem.GachaObject rareGacha;
	private GachaTopItem.GachaObject rareMultiGacha;
	private Transform btn_end;
	/// <summary>
	/// Written only by Set; UpdateLotteryButton reads it to decide which end dates to watch, so
	/// None and offOnce cause no per-frame re-check.
	/// </summary>
	private GachaTopItem.eViewMode mViewMode;
	private int nowPossess;
	public GachaTopMenu.PageData PageData
	{
		get
		{
			return this._pageData;
		}
		// Every assignment, even of the same object, rebuilds the page through Set; changing
		// fields inside the current PageData does not refresh it until UpdateLotteryButton
		// triggers Set.
		set
		{
			this._pageData = value;
			this.Set();
		}
	}
	/// <summary>
	/// Caches buttons and labels by child path and wires each click to a handler by method name.
	/// Every single-draw button goes to OnButtonOnce and every multi-draw button to
	/// OnButtonMoreTimes, so the handler chooses the setting from the page data, not from the
	/// button tapped.
	/// </summary>
	protected override void awakeControll()
	{
		this.start_dash = base.findObject<Transform>("start_dash");
		Transform startDashLabel = base.findObject<Transform>("start_dash/Label");
		if (startDashLabel != null)
		{
			this.start_dash_Label = startDashLabel.gameObject.GetComponent<UILabel>();
		}
		UIButton button = base.findMonoBehaviour<UIButton>(base.gameObject, "btn_details_confirmation", false);
		if (button)
		{
			this.btn_detail = button.gameObject;
			this._btn_detailMsg = base.AddEventTrigger(this.btn_detail, this, "OnButtonDetail", "onClick");
		}
		button = base.getWidgetContainer<UIButton>("btn_gasha");
		if (button)
		{
			this.rareGacha.btn_once = button.gameObject;
			// FindChild and GetComponent are chained without checks, so the "Label" child must
			// exist under btn_gasha.
			this.rareGacha.Label_btn_once_cost = button.transform.FindChild("Label").GetComponent<UILabel>();
			this._btn_onceMsg = base.AddEventTrigger(this.rareGacha.btn_once, this, "OnButtonOnce", "onClick");
		}
		button = base.getWidgetContainer<UIButton>("btn_gasha_premium_01");
		if (button)
		{
			this.rareMultiGacha.btn_once = button.gameObject;
			Transform onceCost = base.findTransform(button.gameObject, "point_01");
			if (onceCost != null)
			{
				this.rareMultiGacha.Label_btn_once_cost = onceCost.GetComponent<UILabel>();
			}
			base.AddEventTrigger(this.rareMultiGacha.btn_once, this, "OnButtonOnce", "onClick");
		}
		button = base.getWidgetContainer<UIButton>("btn_gasha_premium_02");
		if (button)
		{
			this.rareMultiGacha.btn_more_times = button.gameObject;
			Transform moreTimesLabel = base.findTransform(button.gameObject, "Label");
			if (moreTimesLabel != null)
			{
				this.rareMultiGacha.Label_btn_more_times = moreTimesLabel.GetComponent<UILabel>();
			}
			Transform moreTimesCost = base.findTransform(button.gameObject, "point_02");
			if (moreTimesCost != null)
			{
				this.rareMultiGacha.Label_btn_more_times_cost = moreTimesCost.GetComponent<UILabel>();
			}
			base.AddEventTrigger(this.rareMultiGacha.btn_more_times, this, "OnButtonMoreTimes", "onClick");
		}
		button = base.getWidgetContainer<UIButton>("btn_gasha_point");
		if (button)
		{
			this.normalGacha.btn_once = button.gameObject;
			// The point buttons likewise need the gasha_label_01 and point_01 children, or this
			// chain throws during awake.
			this.normalGacha.Label_btn_once = button.transform.FindChild("gasha_label_01").GetComponent<UILabel>();
			this.normalGacha.Label_btn_once_cost = button.transform.FindChild("point_01").GetComponent<UILabel>();
			this._btn_onceMsg = base.AddEventTrigger(this.normalGacha.btn_once, this, "OnButtonOnce", "onClick");
		}
		button = base.getWidgetContainer<UIButton>("btn_gasha_point_01");
		if (button)
		{
			this.normalMultiGacha.btn_once = button.gameObject;
			this.normalMultiGacha.Label_btn_once = button.transform.FindChild("gasha_label_01").GetComponent<UILabel>();
			this.normalMultiGacha.Label_btn_once_cost = button.transform.FindChild("point_01").GetComponent<UILabel>();
			this._btn_onceMsg = base.AddEventTrigger(this.normalMultiGacha.btn_once, this, "OnButtonOnce", "onClick");
		}
		button = base.getWidgetContainer<UIButton>("btn_gasha_point_02");
		if (button)
		{
			this.normalMultiGacha.btn_more_times = button.gameObject;
			this.normalMultiGacha.Label_btn_more_times = button.transform.FindChild("gasha_label_02").GetComponent<UILabel>();
			this.normalMultiGacha.Label_btn_more_times_cost = button.transform.FindChild("point_02").GetComponent<UILabel>();
			this._btn_moreMsg = base.AddEventTrigger(this.normalMultiGacha.btn_more_times, this, "OnButtonMoreTimes", "onClick");
		}
		this.btn_end = base.findTransform("btn_end");
	}
	protected override void startControll()
	{
	}
	protected override void updateControll()
	{
		// Runs every frame so that a draw which expires while the page is open swaps its buttons
		// without a new PageData assignment.
		this.UpdateLotteryButton();
	}
	protected override void destroyControll()
	{
	}
	/// <summary>
	/// Possession count is read before the null checks, so it updates even when nothing else can be
	/// drawn. A limited campaign (onceGachaLimit) takes precedence over the regular onceGacha and
	/// ends Set early; with neither present, the buttons keep their previous state.
	/// </summary>
	private void Set()
	{
		this.nowPossess = ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Count;
		UserProfile ownerProfile = ParameterUserProfile.OwnerProfile;
		if (ownerProfile == null)
		{
			return;
		}
		if (this._pageData == null)
		{
			return;
		}
		if (this.Label_possess)
		{
			this.Label_possess.text = string.Format("{0}/{1}", this.nowPossess, ownerProfile.maxInventory);
		}
		// Limited branch: the campaign banner is shown and no end date is checked here or in
		// UpdateLotteryButton.
		if (this._pageData.onceGachaLimit != null)
		{
			if (this.start_dash != null)
			{
				NGUITools.SetActive(this.start_dash.gameObject, true);
			}
			if (this.start_dash_Label != null)
			{
				string str = string.Empty;
				// A rest count of 0 or below uses the zero-count message; for example 3 fills the
				// GachaRestCount format with 3.
				if (0 < this._pageData.onceGachaLimit.campaignRestCount)
				{
					str = Messages.get(base.transform, "GachaTopItem.GachaRestCount", new object[]
					{
						this._pageData.onceGachaLimit.campaignRestCount
					});
				}
				else
				{
					str = Messages.get(base.transform, "GachaTopItem.GachaRestCountZero", new object[0]);
				}
				this.start_dash_Label.text = str;
			}
			string priceType;
			// Point campaigns use the normal multi group; Stone and every other price type use the
			// rare single group.
			switch (priceType = this._pageData.onceGachaLimit.PriceType)
			{
			case "Point":
				this.mViewMode = GachaTopItem.eViewMode.normalMulti;
				this.updateAllActive(this.normalGacha, false);
				this.updateAllActive(this.normalMultiGacha, true);
				this.updateAllActive(this.rareGacha, false);
				this.updateAllActive(this.rareMultiGacha, false);
				if (this.btn_end != null)
				{
					NGUITools.SetActive(this.btn_end.gameObject, false);
				}
				return;
			case "Stone":
				this.mViewMode = GachaTopItem.eViewMode.rareOnce;
				this.updateAllActive(this.normalGacha, false);
				this.updateAllActive(this.normalMultiGacha, false);
				this.updateAllActive(this.rareGacha, true);
				this.updateAllActive(this.rareMultiGacha, false);
				if (this.btn_end != null)
				{
					NGUITools.SetActive(this.btn_end.gameObject, false);
				}
				return;
			default:
				this.mViewMode = GachaTopItem.eViewMode.rareOnce;
				this.updateAllActive(this.normalGacha, false);
				this.updateAllActive(this.normalMultiGacha, false);
				this.updateAllActive(this.rareGacha, true);
				this.updateAllActive(this.rareMultiGacha, false);
				if (this.btn_end != null)
				{
					NGUITools.SetActive(this.btn_end.gameObject, false);
				}
				return;
			}
		}
		// Regular branch: the banner is hidden, then onceGacha's end date decides between an
		// active group and the ended state.
		if (this._pageData.onceGacha != null)
		{
			if (this.start_dash != null)
			{
				NGUITools.SetActive(this.start_dash.gameObject, false);
			}
			// flag stays true only while onceGacha's elapsedTime is not positive; flag2 is true
			// only when moreGacha exists and its elapsedTime is not positive.
			bool flag = true;
			bool flag2 = false;
			MyDateTime endDate;
			TimeSpan value;
			TimeSpan value2;
			if (flag)
			{
				endDate = this._pageData.onceGacha.endDate;
				value = endDate.elapsedTime;
				flag = !(value.TotalMilliseconds > 0.0);
			}
			if (flag)
			{
				if (this._pageData.moreGacha != null)
				{
					endDate = this._pageData.moreGacha.endDate;
					value2 = endDate.elapsedTime;
					flag2 = !(value2.TotalMilliseconds > 0.0);
				}
				string priceType;
				switch (priceType = this._pageData.onceGacha.PriceType)
				{
				case "Point":
					// isEnough returns true on a shortfall, including a null moreGacha. So when
					// the multi draw cannot be afforded and the single point button exists, the
					// single group is shown; otherwise the multi group is shown.
					if (GachaTopItem.isEnough(this._pageData.moreGacha) && this.normalGacha.btn_once)
					{
						this.mViewMode = GachaTopItem.eViewMode.normalOnce;
						this.updateAllActive(this.normalGacha, true);
						this.updateAllActive(this.normalMultiGacha, false);
						this.updateAllActive(this.rareGacha, false);
						this.updateAllActive(this.rareMultiGacha, false);
						if (this.btn_end != null)
						{
							NGUITools.SetActive(this.btn_end.gameObject, false);
						}
					}
					else
					{
						this.mViewMode = GachaTopItem.eViewMode.normalMulti;
						this.updateAllActive(this.normalGacha, false);
						this.updateAllActive(this.normalMultiGacha, true);
						this.updateAllActive(this.rareGacha, false);
						this.updateAllActive(this.rareMultiGacha, false);
						if (this.btn_end != null)
						{
							NGUITools.SetActive(this.btn_end.gameObject, false);
						}
					}
					return;
				case "Stone":
					// The rare multi group needs a moreGacha that has not passed its end date;
					// otherwise the page falls back to the rare single group.
					if (this._pageData.moreGacha != null && flag2)
					{
						this.mViewMode = GachaTopItem.eViewMode.rareMulti;
						this.updateAllActive(this.normalGacha, false);
						this.updateAllActive(this.normalMultiGacha, false);
						this.updateAllActive(this.rareGacha, false);
						this.updateAllActive(this.rareMultiGacha, true);
						if (this.btn_end != null)
						{
							NGUITools.SetActive(this.btn_end.gameObject, false);
						}
					}
					else
					{
						this.mViewMode = GachaTopItem.eViewMode.rareOnce;
						this.updateAllActive(this.normalGacha, false);
						this.updateAllActive(this.normalMultiGacha, false);
						this.updateAllActive(this.rareGacha, true);
						this.updateAllActive(this.rareMultiGacha, false);
						if (this.btn_end != null)
						{
							NGUITools.SetActive(this.btn_end.gameObject, false);
						}
					}
					return;
				default:
					this.mViewMode = GachaTopItem.eViewMode.rareOnce;
					this.updateAllActive(this.normalGacha, false);
					this.updateAllActive(this.normalMultiGacha, false);
					this.updateAllActive(this.rareGacha, true);
					this.updateAllActive(this.rareMultiGacha, false);
					if (this.btn_end != null)
					{
						NGUITools.SetActive(this.btn_end.gameObject, false);
					}
					return;
				}
			}
			// Reached when onceGacha's elapsedTime is positive: every draw group is hidden and
			// btn_end is shown, and UpdateLotteryButton stops re-checking.
			this.mViewMode = GachaTopItem.eViewMode.offOnce;
			this.updateAllActive(this.normalGacha, false);
			this.updateAllActive(this.normalMultiGacha, false);
			this.updateAllActive(this.rareGacha, false);
			this.updateAllActive(this.rareMultiGacha, false);
			if (this.btn_end != null)
			{
				NGUITools.SetActive(this.btn_end.gameObject, true);
			}
		}
	}
	/// <summary>
	/// Shows or hides a group's buttons and effect. Labels are filled only when the group is
	/// activated, and the more-draw setup runs only for groups that have a btn_more_times.
	/// </summary>
	private void updateAllActive(GachaTopItem.GachaObject obj, bool active)
	{
		if (obj.btn_once)
		{
			NGUITools.SetActive(obj.btn_once, active);
		}
		if (obj.btn_more_times)
		{
			NGUITools.SetActive(obj.btn_more_times, active);
		}
		if (obj.effect != null)
		{
			NGUITools.SetActive(obj.effect.gameObject, active);
		}
		if (active)
		{
			// The cost label is passed in as the label to write. canMore lets setOnceGacha write
			// the short "×cost" form for rare groups that also have a multi button.
			this.setOnceGacha(obj.btn_once, obj.Label_btn_once_cost, obj.btn_more_times != null);
			if (obj.btn_more_times != null)
			{
				this.setMoreGacha(obj.btn_more_times, obj.Label_btn_more_times, obj.Label_btn_more_times_cost);
			}
		}
	}
	/// <summary>
	/// Visibility follows onceGacha, but a limited campaign forces the button on even without a
	/// regular single draw. The limited setting is used in place of onceGacha whenever both exist.
	/// </summary>
	private void setOnceGacha(GameObject btn_once, UILabel Label_btn_once, bool canMore = false)
	{
		UserProfile ownerProfile = ParameterUserProfile.OwnerProfile;
		if (ownerProfile == null)
		{
			return;
		}
		if (this._pageData == null)
		{
			return;
		}
		NGUITools.SetActive(btn_once, this._pageData.onceGacha != null);
		if (this._pageData.onceGachaLimit != null)
		{
			NGUITools.SetActive(btn_once, true);
			string priceType;
			switch (priceType = this._pageData.onceGachaLimit.PriceType)
			{
			case "Point":
			{
				// The enable value combines no shortfall with a remaining campaign count. For
				// example, a rest count of 0 gives false even when the points suffice.
				GachaTopItem.SetButtonEnable(btn_once, !GachaTopItem.isEnough(this._pageData.onceGachaLimit) && 0 < this._pageData.onceGachaLimit.campaignRestCount);
				if (Label_btn_once)
				{
					Label_btn_once.text = string.Format("フレンドP ×{0}", this._pageData.onceGachaLimit.cost);
				}
				this.old_point = ownerProfile.friendPoint;
				break;
			}
			case "Stone":
			{
				if (btn_once)
				{
					// The button's TweenColor is switched with the rest count, so it must carry
					// that component whenever this branch runs.
					bool flag = 0 < this._pageData.onceGachaLimit.campaignRestCount;
					TweenColor component = btn_once.GetComponent<TweenColor>();
					component.enabled = flag;
					SetButtonEnable(btn_once, flag);
				}
				if (Label_btn_once)
				{
					Label_btn_once.text = string.Format("ガシャを引く      ×{0}", this._pageData.onceGachaLimit.cost);
				}
				this.old_point = ownerProfile.totalPaidPoint;
				break;
			}
			default:
			{
				GachaTopItem.SetButtonEnable(btn_once, !GachaTopItem.isEnough(this._pageData.onceGachaLimit) && 0 < this._pageData.onceGachaLimit.campaignRestCount);
				this.old_point = ownerProfile.friendPoint;
				break;
			}
			}
		}
		else if (this._pageData.onceGacha != null)
		{
			string priceType;
			switch (priceType = this._pageData.onceGacha.PriceType)
			{
			case "Point":
			{
				// For regular point draws the enable value is simply the inverse of isEnough's
				// shortfall result.
				GachaTopItem.SetButtonEnable(btn_once, !GachaTopItem.isEnough(this._pageData.onceGacha));
				if (Label_btn_once)
				{
					Label_btn_once.text = string.Format("フレンドP ×{0}", this._pageData.onceGacha.cost);
				}
				this.old_point = ownerProfile.friendPoint;
				break;
			}
			case "Stone":
			{
				SetButtonEnable(btn_once, true);
				if (Label_btn_once)
				{
					// Rare multi groups put the draw text on a separate label, so only the "×cost"
					// count is written here; a lone rare button gets the full "draw gacha" text.
					if (canMore)
					{
						Label_btn_once.text = string.Format("×{0}", this._pageData.onceGacha.cost);
					}
					else
					{
						Label_btn_once.text = string.Format("ガシャを引く      ×{0}", this._pageData.onceGacha.cost);
					}
				}
				this.old_point = ownerProfile.totalPaidPoint;
				break;
			}
			default:
			{
				GachaTopItem.SetButtonEnable(btn_once, !GachaTopItem.isEnough(this._pageData.onceGacha));
				this.old_point = ownerProfile.friendPoint;
				break;
			}
			}
		}
	}
	/// <summary>
	/// Shows the multi button only when moreGacha exists and fills its count and cost labels by
	/// price type. Unknown price types use GetLotteryButtonLabelText instead.
	/// </summary>
	private void setMoreGacha(GameObject btn_more_times, UILabel Label_btn_more_times, UILabel Label_btn_more_times_cost)
	{
		UserProfile ownerProfile = ParameterUserProfile.OwnerProfile;
		if (ownerProfile == null)
		{
			return;
		}
		if (this._pageData == null)
		{
			return;
		}
		NGUITools.SetActive(btn_more_times, this._pageData.moreGacha != null);
		if (this._pageData.moreGacha != null)
		{
			string priceType;
			switch (priceType = this._pageData.moreGacha.PriceType)
			{
			case "Point":
			{
				// flag is true when isEnough reports a shortfall; in that case the label shows the
				// full dischargeNumber.
				bool flag = GachaTopItem.isEnough(this._pageData.moreGacha);
				GachaTopItem.SetButtonEnable(btn_more_times, !flag);
				if (flag)
				{
					if (Label_btn_more_times && Label_btn_more_times_cost)
					{
						Label_btn_more_times.text = string.Format("{0}連ガシャを引く", this._pageData.moreGacha.dischargeNumber);
						Label_btn_more_times_cost.text = string.Format("フレンドP ×{0}", this._pageData.moreGacha.cost);
					}
				}
				else
				{
					// Otherwise the draw count shown is what friendPoint covers at the per-draw
					// price. For example, Price 1000 over 10 draws gives 100 each; with 350
					// points, min(3, 10) gives "3連". A zero dischargeNumber or per-draw price
					// leaves the count at 0.
					int num = 0;
					int num2 = 0;
					if (this._pageData.moreGacha.dischargeNumber > 0)
					{
						num2 = this._pageData.moreGacha.Price / this._pageData.moreGacha.dischargeNumber;
						if (num2 > 0)
						{
							num = Math.Min(ownerProfile.friendPoint / num2, this._pageData.moreGacha.dischargeNumber);
						}
					}
					if (Label_btn_more_times)
					{
						Label_btn_more_times.text = string.Format("{0}連ガシャを引く", num);
						Label_btn_more_times_cost.text = string.Format("フレンドP ×{0}", this._pageData.moreGacha.cost);
					}
				}
				this.old_point = ownerProfile.friendPoint;
				break;
			}
			case "Stone":
			{
				// Stone multi draws are always passed true and show the full draw count;
				// affordability is checked only when the button is tapped.
				GachaTopItem.SetButtonEnable(btn_more_times, true);
				if (Label_btn_more_times)
				{
					Label_btn_more_times.text = string.Format("{0}連ガシャを引く", this._pageData.moreGacha.dischargeNumber);
				}
				if (Label_btn_more_times_cost)
				{
					Label_btn_more_times_cost.text = string.Format("×{0}", this._pageData.moreGacha.cost);
				}
				this.old_point = ownerProfile.totalPaidPoint;
				break;
			}
			default:
			{
				// Unknown price types also get a shortfall check, but isEnough returns true for
				// them whenever a profile exists, so the value passed is false.
				GachaTopItem.SetButtonEnable(btn_more_times, !GachaTopItem.isEnough(this._pageData.moreGacha));
				if (Label_btn_more_times)
				{
					Label_btn_more_times.text = GachaTopItem.GetLotteryButtonLabelText(this._pageData.moreGacha);
				}
				this.old_point = ownerProfile.friendPoint;
				break;
			}
			}
		}
	}
	/// <summary>
	/// True when there is no page or no single draw, or when isEnough reports a shortfall for it.
	/// </summary>
	private bool isOnceEnough()
	{
		return this._pageData == null || this._pageData.onceGacha == null || GachaTopItem.isEnough(this._pageData.onceGacha);
	}
	private bool isMoreEnough()
	{
		return this._pageData == null || this._pageData.moreGacha == null || GachaTopItem.isEnough(this._pageData.moreGacha);
	}
	/// <summary>
	/// Re-runs Set once an active draw's elapsedTime turns positive. Set then moves the page to
	/// offOnce or rareOnce, and because those modes are not watched for the same date, Set is not
	/// called again every frame.
	/// </summary>
	private void UpdateLotteryButton()
	{
		if (this._pageData == null)
		{
			return;
		}
		bool flag = false;
		// Limited campaigns have no expiry watch, so flag stays false and Set is never re-run from
		// here.
		if (this._pageData.onceGachaLimit != null)
		{
			flag = false;
		}
		else
		{
			if (this._pageData.onceGacha != null && !flag)
			{
				// Any active mode watches onceGacha's end date; None and offOnce fall through
				// without a check.
				GachaTopItem.eViewMode eViewMode = this.mViewMode;
				switch (eViewMode)
				{
				case GachaTopItem.eViewMode.normalOnce:
				case GachaTopItem.eViewMode.normalMulti:
				case GachaTopItem.eViewMode.rareOnce:
				case GachaTopItem.eViewMode.rareMulti:
				{
					MyDateTime endDate = this._pageData.onceGacha.endDate;
					TimeSpan value = endDate.elapsedTime;
					if (value.TotalMilliseconds > 0.0)
					{
						flag = true;
					}
					break;
				}
				}
			}
			if (this._pageData.moreGacha != null && !flag)
			{
				MyDateTime endDate;
				TimeSpan value;
				// moreGacha's end date matters only while its button group is shown, that is in
				// rareMulti mode; Set then falls back to rareOnce.
				switch (this.mViewMode)
				{
				case GachaTopItem.eViewMode.rareMulti:
					endDate = this._pageData.moreGacha.endDate;
					value = endDate.elapsedTime;
					if (value.TotalMilliseconds > 0.0)
					{
						flag = true;
					}
					break;
				}
			}
		}
		if (flag)
		{
			this.Set();
		}
	}
	/// <summary>
	/// Ignored while a lottery request is pending on the menu.
	/// </summary>
	private void OnButtonDetail()
	{
		if (!this.gachaTopMenu.lotteryButtonOn)
		{
			this.gachaTopMenu.SendMessage("OnDetail");
		}
	}
	/// <summary>
	/// Plays the accept sound and forwards OnBuy to the menu unless one of the windows checked by
	/// IsOtherWindowActive is open.
	/// </summary>
	private void OnButtonBuy()
	{
		if (this.IsOtherWindowActive())
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		this.gachaTopMenu.SendMessage("OnBuy");
	}
	private void OnButtonOnce()
	{
		if (this.IsOtherWindowActive())
		{
			return;
		}
		// The limited campaign handles the tap only while its rest count is positive and no
		// lottery is pending. Otherwise a regular onceGacha, if present, takes the tap, so a
		// campaign at zero falls back to the normal single draw.
		if (this._pageData != null && this._pageData.onceGachaLimit != null && 0 < this._pageData.onceGachaLimit.campaignRestCount && !this.gachaTopMenu.lotteryButtonOn)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			if (!this.isEnoughAndSendMessage(this._pageData.onceGachaLimit))
			{
				// The flag is set before the message is sent, so later taps and the detail button
				// are ignored until the menu clears it.
				this.gachaTopMenu.lotteryButtonOn = true;
				this.gachaTopMenu.SendMessage("Event_Select_Lottery", this._pageData.onceGachaLimit);
			}
		}
		else if (this._pageData != null && this._pageData.onceGacha != null && !this.gachaTopMenu.lotteryButtonOn)
		{
			// A positive elapsedTime rejects the tap silently, before any sound plays, covering
			// the frame before UpdateLotteryButton swaps the buttons.
			MyDateTime endDate = this._pageData.onceGacha.endDate;
			TimeSpan value = endDate.elapsedTime;
			if (value.TotalMilliseconds > 0.0)
			{
				return;
			}
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			if (!this.isEnoughAndSendMessage(this._pageData.onceGacha))
			{
				this.gachaTopMenu.lotteryButtonOn = true;
				this.gachaTopMenu.SendMessage("Event_Select_Lottery", this._pageData.onceGacha);
			}
		}
	}
	private void OnButtonMoreTimes()
	{
		if (this.IsOtherWindowActive())
		{
			return;
		}
		// Same flow as the regular single draw but for moreGacha; it is guarded by that setting's
		// own end date and the shared lotteryButtonOn flag.
		if (this._pageData != null && this._pageData.moreGacha != null && !this.gachaTopMenu.lotteryButtonOn)
		{
			MyDateTime endDate = this._pageData.moreGacha.endDate;
			TimeSpan value = endDate.elapsedTime;
			if (value.TotalMilliseconds > 0.0)
			{
				return;
			}
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			if (!this.isEnoughAndSendMessage(this._pageData.moreGacha))
			{
				this.gachaTopMenu.lotteryButtonOn = true;
				this.gachaTopMenu.SendMessage("Event_Select_Lottery", this._pageData.moreGacha);
			}
		}
	}
	/// <summary>
	/// Returns true when the draw must not start: either a shortfall message was sent to the menu,
	/// or the profile or setting is missing. Returns false for an affordable Point or Stone draw
	/// and for any other price type, letting the caller send Event_Select_Lottery.
	/// </summary>
	private bool isEnoughAndSendMessage(Gachasetting setting)
	{
		UserProfile ownerProfile = ParameterUserProfile.OwnerProfile;
		if (ownerProfile != null && setting != null)
		{
			string priceType;
			switch (priceType = setting.PriceType)
			{
			case "Point":
				if (GachaTopItem.isEnough(setting))
				{
					this.gachaTopMenu.SendMessage("Event_Select_Friend_Point");
					return true;
				}
				break;
			case "Stone":
				if (GachaTopItem.isEnough(setting))
				{
					this.gachaTopMenu.SendMessage("Event_Select_StoneShop");
					return true;
				}
				break;
			}
			return false;
		}
		return true;
	}
	/// <summary>
	/// True while the gacha detail, other specific or purchase state is active on the background
	/// frame; tap handlers then do nothing.
	/// </summary>
	private bool IsOtherWindowActive()
	{
		return LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_GachaDetail>() || LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Lobby_OtherSpecific>() || LocationEntityBase<BackGroundFrame>.getInstance().ConfirmAdditionStateInstance<LLState_Purchase>();
	}
	public static void SetButtonEnable(GameObject gobj, bool value)
	{
	}
	/// <summary>
	/// Returns true for a shortfall and also as a fallback for a missing profile or setting, an
	/// unknown price type, and a non-positive per-draw point price.
	/// </summary>
	public static bool isEnough(Gachasetting setting)
	{
		UserProfile ownerProfile = ParameterUserProfile.OwnerProfile;
		if (ownerProfile != null && setting != null)
		{
			string priceType;
			switch (priceType = setting.PriceType)
			{
			case "Point":
			{
				int num = 0;
				// The per-draw price uses integer division; for example, Price 1000 over
				// dischargeNumber 10 gives 100, and dischargeNumber 0 leaves it at 0.
				if (setting.dischargeNumber > 0)
				{
					num = setting.Price / setting.dischargeNumber;
				}
				Debug.Log("**************** isEnough: friendPoint:{0}, oneTimePrice:{1}, dischargeNumber:{2}", new object[]
				{
					ownerProfile.friendPoint,
					num,
					setting.dischargeNumber
				});
				// A per-draw price of 0 or less is logged as an error and counted as a shortfall.
				if (num <= 0)
				{
					Debug.LogError("oneTimePrice is {0}", new object[]
					{
						num
					});
					return true;
				}
				// A single-draw setting needs one per-draw price in friendPoint; any other draw
				// count needs two. For example, a per-draw price of 100 with 150 points returns
				// true.
				if (setting.dischargeNumber == 1)
				{
					return num > ownerProfile.friendPoint;
				}
				return num * 2 > ownerProfile.friendPoint;
			}
			case "Stone":
				// Stone compares the full Price with totalPaidPoint; the draw count plays no part.
				return setting.Price > ownerProfile.totalPaidPoint;
			}
		}
		// Also reached for Ticket and other price types.
		return true;
	}
	/// <summary>
	/// Builds the two-line multi-draw caption in NGUI colour markup: currency name and Price on the
	/// first line, dischargeNumber draws on the second. Unknown types use an unformatted fallback,
	/// and a null setting gives an empty string.
	/// </summary>
	public static string GetLotteryButtonLabelText(Gachasetting setting)
	{
		if (setting != null)
		{
			string priceType;
			switch (priceType = setting.PriceType)
			{
			case "Point":
				return string.Format("[ffcc01]フレンドpt[00ff90]{0}[-]で\n[e54500]{1}回[-]ガシャを引く", setting.Price, setting.dischargeNumber);
			case "Stone":
				return string.Format("[FE6800]緋水晶[00ff90]{0}個[-]で\n[FFFF00]{1}回[-]ガシャを引く", setting.Price, setting.dischargeNumber);
			case "Ticket":
				return string.Format("[FE6800]チケット[00ff90]{0}枚[-]で\n[FFFF00]{1}回[-]ガシャを引く", setting.Price, setting.dischargeNumber);
			default:
				return string.Format("{0}:{1}で{2}回ガシャを引く", setting.PriceType.ToString(), setting.Price, setting.dischargeNumber);
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Widget references for one button group. Only the fields found in awakeControll are set;
	/// updateAllActive skips null buttons and a null effect.
	/// </summary>
	private struct GachaObject
	{
		public GameObject btn_once;
		public GameObject btn_more_times;
		public UILabel Label_token;
		public UISprite title;
		public UILabel Label_btn_once;
		public UILabel Label_btn_more_times;
		public UILabel Label_btn_once_cost;
		public UILabel Label_btn_more_times_cost;
		public UISprite bg;
		public UISprite wall;
		public Transform effect;
	}
	/// <summary>
	/// Which group Set last displayed. offOnce marks a page whose single draw has expired, and None
	/// is the value before Set chooses a group.
	/// </summary>
	private enum eViewMode
	{
		None,
		normalOnce,
		normalMulti,
		rareOnce,
		rareMulti,
		offOnce
	}
}
